/*
 * Runs a test screen that drives CampaignWrapper through a state machine. Update polls the
 * wrapper's start, finished and result calls, while OnGUI draws the state and error and turns
 * button taps into state changes. One path fetches the campaign list and shows it. A distribution
 * campaign fetches a code into the text field, then returns to the list. An auth campaign checks
 * the typed code and can then save the result into a chosen slot through CampaignItem. Start must
 * run the wrapper's Init before any other wrapper call.
 */
using UnityEngine;

/// <summary>
/// 広告TEST用
/// </summary>
public class CampaignTest : MonoBehaviour {
    // ステートイベント
    private enum	State {
        STATE_INIT,
        STATE_GET_CAMPAIGN,
        STATE_WAIT_CAMPAIGN,
        STATE_SELECT_CAMPAIGN,
        STATE_GET_DISTCODE,
        STATE_WAIT_DISTCODE,
        STATE_CONFIRM_AUTHCODE,
        STATE_START_AUTHCODE,
        STATE_WAIT_AUTHCODE,
        STATE_GET_AUTHRESULT,

        STATE_START_SYSTEM_SAVE,

        STATE_SELECT_SAVEDATA,
        STATE_START_SAVE,
        STATE_FINISH_SAVE,

        STATE_ERROR,
    };
	
	/// <summary>
	/// Update only acts on states that have a request pending. The remaining states wait for a tap
	/// in OnGUI: INIT, SELECT_CAMPAIGN, CONFIRM_AUTHCODE, GET_AUTHRESULT, SELECT_SAVEDATA,
	/// FINISH_SAVE and ERROR.
	/// </summary>
	private State				state;

	/// <summary>
	/// Bound to the on-screen text field and seeded with the library version. It is replaced by a
	/// returned distribution code or error text, and is sent as the auth code and to both save
	/// calls.
	/// </summary>
	private string campaignCode;
	private string breakSession;
	private string	authResult;
	/// <summary>
	/// Index into campaignInfo.info; Start sets it to -1 until a campaign button is tapped, and
	/// every state that reads it is reached only after such a tap.
	/// </summary>
	private int	selectCampaign = 0;

    /// <summary>
    /// Replaced by the tapped slot index (0 to 2) cast to eSaveCommonProcess before
    /// STATE_START_SAVE runs.
    /// </summary>
    private eSaveCommonProcess  saveSlot = eSaveCommonProcess.Slot01;
    private CampaignWrapper.Campaign_Error	errorCode;
	/// <summary>
	/// Stays null until the wrapper returns a non-empty list; the distribution and auth states read
	/// .Value only after the list was shown.
	/// </summary>
	private CampaignWrapper.CampaignInfo?	campaignInfo;

    private CampaignItem mCampaignItem = null;

    //==================================================================================================
    void Start () {
        // 製品名をつける
        GameObject obj = GameObject.Find("TestTitle");
        // GameObject.Find returns null when no object is named TestTitle, so that object must
        // exist in the scene.
        obj.guiText.text += " Android";

		state = State.STATE_INIT;
		// 必ずInitする事
		GetComponent<CampaignWrapper>().Init();
		// GetLibVersion returns null when the Java object could not be created, leaving the text
		// field empty.
		campaignCode = GetComponent<CampaignWrapper>().GetLibVersion();
		selectCampaign = -1;
		authResult = string.Empty;

        errorCode = CampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NONE;

        // アイテム加算情報
        mCampaignItem = new CampaignItem();
        // Loaded once here; the slot buttons in OnGUI query this same instance.
        mCampaignItem.LoadSaveData();
	}

	void Update () {
		// States without a case fall through untouched each frame.
		switch (state){
//キャンペーン情報取得開始
                case State.STATE_GET_CAMPAIGN:
			if (GetComponent<CampaignWrapper>().StartGetCampaignInfo()){
				state = State.STATE_WAIT_CAMPAIGN;
			}
			else {
				errorCode = GetComponent<CampaignWrapper>().GetError();
				state = State.STATE_ERROR;
			}
			break;
//キャンペーン情報上がってくるまで	
                case State.STATE_WAIT_CAMPAIGN:
			// Polled every frame until finished. A null result, which includes a list with zero
			// campaigns, leads to ERROR with whatever GetError reports.
			if (GetComponent<CampaignWrapper>().IsEndGetCampaignInfo()){
				campaignInfo = GetComponent<CampaignWrapper>().GetCampaignInfo();
				if (campaignInfo != null){
					state = State.STATE_SELECT_CAMPAIGN;
				}
				else {
					errorCode = GetComponent<CampaignWrapper>().GetError();
					state = State.STATE_ERROR;
				}
			}
			break;
//配布コードをサーバーに問い合わせ始める
                case State.STATE_GET_DISTCODE:
			// selectCampaign and campaignInfo were set by the tap in OnGUI that chose this state.
			if (GetComponent<CampaignWrapper>().StartDistCode(campaignInfo.Value.info[selectCampaign].campaignId)){
				state = State.STATE_WAIT_DISTCODE;
			}
			else {
				errorCode = GetComponent<CampaignWrapper>().GetError();
				state = State.STATE_ERROR;
			}
			break;	
//問い合わせ終わるまで
			case State.STATE_WAIT_DISTCODE:
			if (GetComponent<CampaignWrapper>().IsEndDistCode()){
				CampaignWrapper.CampaignDistCode? campaignDistCode = GetComponent<CampaignWrapper>().GetDistCode();
				// A failed query does not enter ERROR; the text field shows "Dist code error" and
				// the list comes back. On success only the first returned entry's code is used.
				if (campaignDistCode == null){
					errorCode = GetComponent<CampaignWrapper>().GetError();
					campaignCode = "Dist code error";
				}
				else{
					// 配布コードが返ってくる
					campaignCode = campaignDistCode.Value.data[0].distCode;
				}

				// Both outcomes return to the list, so the fetched code can be seen in the text
				// field and the campaign picked again.
				state = State.STATE_SELECT_CAMPAIGN;
			}
			break;
//認証コードのチェック開始
			case State.STATE_START_AUTHCODE:
			// Whatever is in the text field at this moment is sent as the code to check.
			if (GetComponent<CampaignWrapper>().StartAuthCode(campaignInfo.Value.info[selectCampaign].campaignId, campaignCode)){
				state = State.STATE_WAIT_AUTHCODE;
			}
			else {
				errorCode = GetComponent<CampaignWrapper>().GetError();
				state = State.STATE_ERROR;
			}
			break;
//認証コードのチェック終わるまで
		case State.STATE_WAIT_AUTHCODE:
			if (GetComponent<CampaignWrapper>().IsEndAuthCode()){
				// GetAuthCodeでサーバーから返ってきた結果を取得する
				authResult = GetComponent<CampaignWrapper>().GetAuthCodeResult();
				// Null means the check failed or returned no entries; the placeholder gives the
				// result box text to show, and errorCode is refreshed either way.
				if (authResult == null){
					authResult = "Error";
				}

				errorCode = GetComponent<CampaignWrapper>().GetError();
				state = State.STATE_GET_AUTHRESULT;
			}
			break;

        // セーブ開始
        case State.STATE_START_SYSTEM_SAVE:
            // A false result keeps this state, so the call is retried on every frame until it
            // succeeds.
            if( mCampaignItem.SaveGetCode(campaignCode, authResult) == true ){
                state = State.STATE_SELECT_SAVEDATA;
            }
            break;

        // セーブ実行
        case State.STATE_START_SAVE:
            if( mCampaignItem.AddItemAndSave(authResult, saveSlot, campaignCode) == true ){
                state = State.STATE_FINISH_SAVE;
            } else {
                state = State.STATE_ERROR;
            }
            break;
        }
	}

	/// <summary>
	/// Unity can call this several times per frame, so taps change state between Update calls.
	/// </summary>
	void OnGUI()
	{
		GUI.backgroundColor = new Color(1.0f, 1.0f, 1.0f,1.0f);

		// ステート表示
		string str = "State : " + state.ToString();
		GUI.Box(new Rect(10.0f, 100.0f, Screen.width - 20.0f, 40.0f), str);

		// エラー表示
		str = "Error : " + errorCode.ToString();
		GUI.Box(new Rect(10.0f, 140.0f, Screen.width - 20.0f, 40.0f), str);

		// キャンペーン情報取得
		bool isTapBtn = GUI.Button(new Rect(10.0f, 280.0f, Screen.width - 20.0f, 40.0f), "Get Campaign Info");

		// キャンペーンコード編集バー
		GUI.Box(new Rect(10.0f, 180.0f, 100.0f, 40.0f), "CampaignCode");
		// Reassigned on every GUI pass, so typing here overwrites any code set by Update.
		campaignCode = GUI.TextField(new Rect(110.0f, 180.0f, Screen.width - 120.0f, 40.0f), campaignCode);

		// The fetch button restarts the flow from any state, even while a request is pending.
		if (isTapBtn){
			state = State.STATE_GET_CAMPAIGN;
		}

		// キャンペーン情報が上がってきている
		if (state == State.STATE_SELECT_CAMPAIGN){
			if (campaignInfo != null){
				// Buttons are drawn first and acted on in a second loop, stacked 40 pixels apart
				// from y 360; with 3 campaigns they sit at 360, 400 and 440.
				bool[] btns = new bool[campaignInfo.Value.num];
				for (int i = 0; i < campaignInfo.Value.num; i++){
					btns[i] = GUI.Button(new Rect(10.0f, 360.0f + i * 40.0f, Screen.width - 20.0f, 40.0f), 
					                     "Campaign " + campaignInfo.Value.info[i].campaignId + " : " + campaignInfo.Value.info[i].campaignName + "\n" + campaignInfo.Value.info[i].msg1);
				}
				for(int j= 0; j< campaignInfo.Value.num; j++){
					if (btns[j]){
						// 選ばれたキャンペーンの番号
						selectCampaign = j;
						// A campaign type other than distribution or auth still updates
						// selectCampaign but leaves the state on the list.
						if (campaignInfo.Value.info[j].campaignType == (int)CampaignWrapper.CampaignType.TYPE_DIST){
							state = State.STATE_GET_DISTCODE;
						}
						else if (campaignInfo.Value.info[j].campaignType == (int)CampaignWrapper.CampaignType.TYPE_AUTH){
							state = State.STATE_CONFIRM_AUTHCODE;
						}
					}
				}
			}
		}

		// In every distribution and auth state the chosen campaign is drawn where the list was.
		if ((state == State.STATE_GET_DISTCODE)
		    || (state == CampaignTest.State.STATE_WAIT_DISTCODE)
		    || (state == CampaignTest.State.STATE_CONFIRM_AUTHCODE)
		    || (state == CampaignTest.State.STATE_START_AUTHCODE)
		    || (state == CampaignTest.State.STATE_WAIT_AUTHCODE)
		    || (state == CampaignTest.State.STATE_GET_AUTHRESULT)){
			GUI.Box(new Rect(10.0f, 360.0f, Screen.width - 20.0f, 40.0f), 
			        "Campaign " + campaignInfo.Value.info[selectCampaign].campaignId + " : " + campaignInfo.Value.info[selectCampaign].campaignName + "\n" + campaignInfo.Value.info[selectCampaign].msg1);
		}

		if (state == State.STATE_CONFIRM_AUTHCODE){
			// 認証コードを入力してから認証を開始する
			GUI.Box(new Rect(10.0f, 420.0f, Screen.width - 20.0f, 40.0f), "Edit CampaignCode and tap StartAuthCode");

			bool isTapAuthCode = GUI.Button(new Rect(10.0f, 460.0f, Screen.width - 20.0f, 40.0f), "StartAuthCode");
			if (isTapAuthCode){
				state = State.STATE_START_AUTHCODE;
			}

			bool isTapReturn = GUI.Button(new Rect(10.0f, 500.0f, Screen.width - 20.0f, 40.0f), "Cancel");
			if (isTapReturn){
				// Cancel returns to the list without sending anything.
				state = State.STATE_SELECT_CAMPAIGN;
			}
		}

		// 認証コードチェックの結果
		if (state == State.STATE_GET_AUTHRESULT){
			GUI.Box(new Rect(10.0f, 420.0f, Screen.width - 20.0f, 40.0f), authResult);

			bool isTapSave = GUI.Button(new Rect(10.0f, 460.0f, Screen.width - 20.0f, 40.0f), "Save");
			if (isTapSave){
				state = State.STATE_START_SYSTEM_SAVE;
			}
		}

		// セーブ関連
		if (state == State.STATE_SELECT_SAVEDATA) {
			// Three slots, 0 to 2, drawn at y 320, 360 and 400. "Already Saved" takes priority
			// over "load failed" in the label, and a tap on either kind is ignored.
			for (int i = 0; i <= 2; i++) {
			    bool bSaveFlag = mCampaignItem.IsUsedCodeSave( i, campaignCode );
			    bool bLoad = mCampaignItem.IsLoadSuccess(i);
				bool isTapBtn1 = GUI.Button(new Rect( 10.0f, 320.0f + 40.0f*i, Screen.width - 20.0f, 40.0f), "Save Slot " + i
									+ ( (bSaveFlag == true) ?  "(Already Saved)" : ( (bLoad == false) ? "(load failed)" : "" ) ) );
				if (isTapBtn1 && bSaveFlag == false && bLoad == true ){
				    // The cast picks whichever eSaveCommonProcess member has numeric value i.
				    saveSlot = (eSaveCommonProcess)i;
					state = State.STATE_START_SAVE;
				}
			}
		    // Shows the auth result string that AddItemAndSave will receive.
		    GUI.Box(new Rect(10.0f, 460.0f, Screen.width - 20.0f, 40.0f), "item : " + authResult);
		}
	}
}
