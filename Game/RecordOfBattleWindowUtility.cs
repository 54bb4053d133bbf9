/*
 * Drives one GUIDelayWindow: it opens and closes the window by playing one of its prefab tweens,
 * tracks whether it is open and whether it is moving, and hands out the widgets, tweens and
 * objects listed on its prefab tag. Open and Close flip openFlg at once but raise moveFlg, which
 * stays set until MoveFinishCallback runs, so IsMove covers the whole tween. The Enable helpers
 * dim or restore widget colors through a shared ColorChanger and toggle box colliders, keeping a
 * snapshot of the last collider change so RevertObjectCollider can undo it. The window must be
 * assigned before any member that touches it is called.
 */
using System;
using UnityEngine;


public class RecordOfBattleWindowUtility
{
	/// <summary>
	/// Must be set through Window before Open, Close, SetActivity, the getters or SetEnable are
	/// called; only Destroy checks it for null.
	/// </summary>
	GUIDelayWindow window;
	public GUIDelayWindow Window
	{
		get { return window; }
		set { window = value; }
	}
	protected bool openFlg;				// ウィンドウの開閉フラグ
	protected bool moveFlg;				// ウィンドウのアクション中フラグ
	protected ColorChanger colorChanger;
	/// <summary>
	/// Snapshot from the most recent EnableObjectCollider call, paired index by index with
	/// enabled_list; each call replaces it.
	/// </summary>
	private BoxCollider[] boxcol_list;
	private bool[] enabled_list;
	// コンストラクター -------------------------------------------

	public RecordOfBattleWindowUtility()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
	}


	public void SetActivity(bool activity)
	{
		window.gameObject.SetActive(activity);
	}

	/// <summary>
	/// Returns false and plays nothing when already open, so repeated calls start only one tween;
	/// move_no picks the tween in the prefab tag's list.
	/// </summary>
	public bool Open(int move_no = 0)
	{
		if (!openFlg) {
			moveFlg = true;
			MoveWindowAndFinished(true, window.gameObject, "MoveFinishCallback", move_no);
			openFlg = true;
			return true;
		}
		return false;
	}
	
	public bool Close(int move_no = 0)
	{
		if (openFlg ) {
			moveFlg = true;
			MoveWindowAndFinished(false,window.gameObject,"MoveFinishCallback", move_no);
			openFlg = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clears moveFlg; nothing else in this class resets it, so IsMove stays true until this runs.
	/// </summary>
	public void MoveFinishCallback()
	{
		moveFlg = false;
	}
	
	/// <summary>
	/// タイムリストから呼び出されるウインドウコントローラーのtween
	/// </summary>
	public void MoveWindowAndFinished(bool sw, GameObject callTarget, String callMethod, int twn_list_id)
	{
		//元に戻す
		window.SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);

		//動かす
		window.windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}

	/// <summary>
	/// 移動中か？
	/// </summary>
	public bool IsMove
	{
		get { return moveFlg; }
	}
	
	/// <summary>
	/// ウィンドウが開いているか？
	/// </summary>
	public bool IsOpen
	{
		get { return openFlg; }
	}
	
	public void Destroy()
	{
		if (window != null)
		{
			window.TweenFinished();
		}
	}
	
	/// <summary>
	/// These getters index the prefab tag's lists directly, so the window must be set and lno must
	/// be in range.
	/// </summary>
	public PrefabChildTag GetPrefabChild(int lno)
	{
		return (window.windowPrefabTag.prefabChildList[lno]);
	}
	public PrefabChildTag[] GetPrefabChildList()
	{
		return (window.windowPrefabTag.prefabChildList);
	}
	public UITweener GetTween(int lno)
	{
		return (window.windowPrefabTag.tweenList[lno]);
	}
	public UITweener[] GetTweenList()
	{
		return (window.windowPrefabTag.tweenList);
	}
	public UIAreaItemPanelRadioButton GetAreaPanel(int lno )
	{
		return (window.windowPrefabTag.areaItemPanelList[lno]);
	}
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return (window.windowPrefabTag.areaItemPanelList);
	}
	/// <summary>
	/// The default of 0 reads the description of the first area panel.
	/// </summary>
	public DescriptionTag GetDescriptionTag(int lno=0)
	{
		return (window.windowPrefabTag.areaItemPanelList[lno].descriptionTag);
	}
	public GameObject GetOtherGameObject(int lno)
	{
		return (window.windowPrefabTag.otherGameObjectList[lno]);
	}
	public GameObject[] GetOtherGameObjectList()
	{
		return (window.windowPrefabTag.otherGameObjectList);
	}

	public UIButtonInvoke GetInvoke(int lno)
	{
		return (window.windowPrefabTag.setInvokeList[lno]);
	}
	public UIButtonInvoke[] GetInvokeList()
	{
		return (window.windowPrefabTag.setInvokeList);
	}
	public UILabel GetText(int lno)
	{
		return (window.windowPrefabTag.textList[lno]);
	}
	public UILabel[] GetTextList()
	{
		return (window.windowPrefabTag.textList);
	}
	
	/// <summary>
	/// オブジェクトの中のカラー設定
	/// </summary>
	/// <param name="go"></param>
	/// <param name="enb"></param>
public void EnableObjectColor(GameObject go, bool enb)
{

	UIWidget[] widget =  go.GetComponentsInChildren<UIWidget>();
	if (enb) {
		colorChanger.Revert(widget);
	} else {
		colorChanger.ChangeBrightness(widget, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
	}

}
	/// <summary>
	/// オブジェクトの中のコライダー設定
	/// </summary>
	/// <param name="go"></param>
	/// <param name="enb"></param>
public void EnableObjectCollider(GameObject go, bool enb)
{

	// Each call overwrites the saved snapshot, so two calls before RevertObjectCollider lose the
	// first states; EnableObject and SetEnable call this too.
	boxcol_list = go.GetComponentsInChildren<BoxCollider>();
	enabled_list = new bool[boxcol_list.Length];
	for (int i = 0; i < boxcol_list.Length; i++)
	{
		// Saves the prior state before forcing the new one, e.g. colliders [on, off] set to off
		// save [true, false] for the revert.
		enabled_list[i] = boxcol_list[i].enabled;
		boxcol_list[i].enabled = enb;
	}
}
	/// <summary>
	/// オブジェクトの中のコライダー設定を元に戻す。
	/// 前提。このメソッドを呼び出す前にEnableObjectColliderを読んで
	/// boxcol_listとenabled_listに情報が上がっていること。
	/// </summary>
	public void RevertObjectCollider()
	{
		// Does nothing until EnableObjectCollider has run, or after ClearColliderListInfo.
		if (boxcol_list == null || enabled_list == null) return;

		for (int i = 0; i < boxcol_list.Length; i++)
		{

			// Skips colliders destroyed since the snapshot was taken.
			if (boxcol_list[i] == null) continue;

			boxcol_list[i].enabled = enabled_list[i];
		}
	}
	/// <summary>
	///  情報をクリアする
 	/// </summary>
	public void ClearColliderListInfo()
	{
		boxcol_list = null;
		enabled_list = null;
	}
	
	/// <summary>
	/// Colliderの有効が設定されているかどうか
	/// </summary>
	/// <param name="go"></param>
	public bool IsEnableObjetCollider(GameObject go)
	{
		var Children = go.GetComponentsInChildren<BoxCollider>();
		// Starts true and ANDs in each collider, so an object with no box colliders reports true
		// and one disabled collider makes the result false.
		bool retobj = true;
		for (int i = 0; i < Children.Length; i++)
		{
			retobj = retobj & Children[i].enabled;
		}
		return retobj;
	}

	/// <summary>
	/// オブジェクトの中のカラーとコライダー
	/// </summary>
	/// <param name="go"></param>
	/// <param name="enb"></param>
	public void EnableObject(GameObject go, bool enb)
	{
		EnableObjectColor(go, enb);
		EnableObjectCollider(go, enb);
	}

	/// <summary>
	/// このウインドウ全体を
	/// </summary>
	/// <param name="enb"></param>
	public void SetEnable(bool enb)
	{
		EnableObject(window.gameObject, enb);
	}
	

	/// <summary>
	/// 渡した文字列に含まれるタグを処理した文字列を返します
	/// </summary>
	public string ParseTag(string text)
	{
		// Runs the text through a CMessage loaded with the common message buffer, with a
		// TempMessageControl collecting the output.
		TempMessageControl tmc = new TempMessageControl();
		CMessage ins = new CMessage(tmc);
		ins.SetBuff(MessageManager.GetCommonMsg());
		ins.MakeMesWin(text);
		// Joins the collected text pieces with no separator.
		return String.Join(null, tmc.Text);
	}
}
