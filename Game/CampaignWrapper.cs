/*
 * Wraps an Android Java plugin object through Unity's AndroidJavaObject. Init creates it from the
 * current activity and Term disposes of it. Campaign info, distribution codes and auth checks each
 * follow the same order: start, poll the is-end call, check GetError, then fetch the result, which
 * copies the Java list into the C# structs. Every call first checks that the Java object exists
 * and has a nonzero raw pointer. If it does not, start calls return false, is-end calls return
 * true, result calls return null and GetError returns CAMPAIGN_ERROR_MEMORY_SHORTAGE, so a polling
 * caller stops waiting at once and sees an error.
 */
using System;
using UnityEngine;

/// <summary>
/// 認証コード用モジュールWrapperクラス
/// </summary>
public class CampaignWrapper : MonoBehaviour {
	/// <summary>
	/// 認証コードエラー
	/// </summary>
	public enum Campaign_Error
	{
		/// <summary>
		/// GetError casts the plugin's integer by position: 0 is this member, 1 is maintenance, and
		/// so on. Reordering or inserting members changes how every code is read.
		/// </summary>
		CAMPAIGN_ERROR_NONE,						// エラーなし
		CAMPAIGN_ERROR_SERVER_MAINTENACNCE,			// サーバー・メンテナンス中
		CAMPAIGN_ERROR_NETWORK,						// 通信エラー
		CAMPAIGN_ERROR_PARAMETER,					// パラメータエラー
		CAMPAIGN_ERROR_SERVER_VERIFICATION,			// サーバ検証エラー
		CAMPAIGN_ERROR_DOWNLOAD_CANCEL,				// 利用規約が最新ではないためキャンセルされた場合
		CAMPAIGN_ERROR_MEMORY_SHORTAGE,				// 端末側でメモリが足りない場合
		CAMPAIGN_ERROR_DIST_ENDED,					// 配布コード受け入れ終了
		CAMPAIGN_ERROR_DIST_UNEXIST,				// 配布コードが存在しない
		CAMPAIGN_ERROR_DIST_NG_MEMBER_ONLY,			// 対象ではない会員特典
		CAMPAIGN_ERROR_DIST_NG_REACHEDMAX,			// 配布上限に達している
		CAMPAIGN_ERROR_DIST_NG,						// 配布コードNG
		CAMPAIGN_ERROR_AUTH_UNMATCH,				// 入力認証コード不一致
		CAMPAIGN_ERROR_AUTH_USED,					// 認証コード使用済み
		CAMPAIGN_ERROR_AUTH_ENDED,					// 認証コード受け入れ終了
		CAMPAIGN_ERROR_AUTH_UNEXIST,				// 認証コードが存在しない
		CAMPAIGN_ERROR_AUTH_NG_MEMBER_ONLY,			// 認証コード対象ではない会員特典
		CAMPAIGN_ERROR_AUTH_NG,						// 認証コードNG
        CAMPAIGN_ERROR_SAVEDATA_FAIL,               // セーブデータエラー
		CAMPAIGN_ERROR_OTHER,						// その他のエラー
	}

    /// <summary>
    /// キャンペーンに必要な情報の構造
    /// </summary>
    public struct CampaignInfoData{
        public string campaignId;
        public string campaignName;
        public int status;
        public int memberType;
        public int campaignType;
        public DateTime startDate;
        public DateTime endDate;
        public string msg1;
        public string msg2;
        public string msg3;
    };

    /// <summary>
    /// キャンペーンの種類
    /// </summary>
    public enum CampaignType{
        /// <summary>
        /// Kept as a plain int in CampaignInfoData.campaignType, so callers cast these members to
        /// int to compare.
        /// </summary>
        TYPE_AUTH = 0,    // 認証コード
        TYPE_DIST = 1,    // 配布コード
    };

    /// <summary>
    /// キャンペーン返答パッケージ
    /// </summary>
    public struct CampaignInfo{
        /// <summary>
        /// Set to the array length by GetCampaignInfo, which never returns a zero count.
        /// </summary>
        public int num;
        public CampaignInfoData[] info;
    };

    /// <summary>
    /// 配布コードのパッケージ
    /// </summary>
    public struct CampaignDistCodeData{
        /// <summary>
        /// Filled from the plugin's GetReturnCode.
        /// </summary>
        public string distCode;
        public int status;
    };

    public struct CampaignDistCode{
        public int num;
        public CampaignDistCodeData[] data;
    };

    /// <summary>
    /// 認証コードのパッケージ
    /// </summary>
    public struct CampaignAuthCodeData
    {
        /// <summary>
        /// Filled from the plugin's GetStatus; restype comes from GetRestype and returnInfo from
        /// GetReturnInfo1.
        /// </summary>
        public int result;//:Int 認証コード取得
	    public int restype;//:Int 認証コード取得
	    public string returnInfo;//:String レスポンス付帯情報
    };

    public struct CampaignAuthCode{
        public int num;
        public CampaignAuthCodeData[] data;
    };

	/// <summary>
	/// Null before Init and after Term; every public call checks it before reaching Java.
	/// </summary>
	private AndroidJavaObject	mDALTALORMarketEx;

	public void Start()
	{

	}

	/// <summary>
	/// 初期化（最初に必ず１回呼ぶこと。）
	/// </summary>
	public void Init()
	{
		// The using block disposes only the UnityPlayer class handle; the activity and a
		// configuration string are passed to the plugin constructor.
		using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			mDALTALORMarketEx = new AndroidJavaObject("com/lanritix/android_googleplay/dq8j/plugin/DALTALORMarketEx", obj_Activity, "dev-gp.market.example");
		}
	}

	/// <summary>
	/// バージョンを取得する
	/// </summary>
	public string GetLibVersion()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero) {
			return mDALTALORMarketEx.Call<string>("GetLibVersion");
		}
		return null;
	}

	/// <summary>
	/// 中断情報取得
	/// </summary>
	/// <returns>The break session.</returns>
	public string GetBreakSession()
	{
		// Makes no plugin call and always returns an empty string.
		return string.Empty;
	}

	/// <summary>
	/// キャンペーンの情報を取得開始をする
	/// </summary>
	public bool StartGetCampaignInfo()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("StartGetCampaignInfo");
		}
		return false;
	}

	/// <summary>
	/// キャンペーン情報取得終わった flag
	/// </summary>
	public bool IsEndGetCampaignInfo()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("IsEndGetCampaignInfo");
		}
		// With no Java object this reports finished, so a polling loop moves on to the error path
		// instead of waiting forever.
		return true;
	}

	/// <summary>
	/// キャンペーンの情報結果を取得
	///  IsEndGetで終了とった場合、
	///  GetErrorでエラーは無い判定になっている時実行
	/// </summary>
	public CampaignInfo? GetCampaignInfo()
	{
		// Repeats the finished and error checks, so calling this too early or after a failure
		// returns null rather than partial data.
		if (mDALTALORMarketEx != null
		    && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero
		    && IsEndGetCampaignInfo()
		    && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE
		    ){

			AndroidJavaObject resultList = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignInfo");
			if (resultList != null
			    && resultList.GetRawObject() != System.IntPtr.Zero){

				// キャンペーン数
				int num = resultList.Call<int>("GetCount");

				// キャンペーンがあったら取得
				CampaignInfoData[] campain;

				// Zero campaigns also return null, so callers cannot tell an empty list from a
				// failure.
				if (num > 0){
					campain = new CampaignInfoData[num];
					for(int i=0; i < num; i++){
						campain[i].campaignId = resultList.Call<string>("GetCampaignId",i);
						campain[i].campaignName = resultList.Call<string>("GetCampaignName",i);
						campain[i].status = resultList.Call<int>("GetStatus",i);
						campain[i].memberType = resultList.Call<int>("GetMemberType",i);
						campain[i].campaignType = resultList.Call<int>("GetCampaignType",i);

						// StartとEndはDateTime型で取ってくる。
						AndroidJavaObject jStartDate = resultList.Call<AndroidJavaObject>("GetStartDate", i);
						// java.util.Date counts years from 1900 and months from 0, hence the +1900
						// and +1 to fit DateTime, whose month runs 1 to 12. The getters use the
						// device's local time zone, and DateTime throws on out-of-range fields.
						int startDateToDatetime_Year = jStartDate.Call<int> ("getYear") + 1900;
						int startDateToDatetime_Month = jStartDate.Call<int> ("getMonth") + 1;
						int startDateToDatetime_Date = jStartDate.Call<int> ("getDate");
						int startDateToDatetime_Hours = jStartDate.Call<int> ("getHours");
						int startDateToDatetime_Minutes = jStartDate.Call<int> ("getMinutes");
						int startDateToDatetime_Seconds = jStartDate.Call<int> ("getSeconds");
						campain[i].startDate = new DateTime(startDateToDatetime_Year,
						                                    startDateToDatetime_Month,
						                                    startDateToDatetime_Date,
						                                    startDateToDatetime_Hours,
						                                    startDateToDatetime_Minutes,
						                                    startDateToDatetime_Seconds);

						// Converted the same way as the start date.
						AndroidJavaObject jEndDate = resultList.Call<AndroidJavaObject>("GetEndDate", i);
						int endDateToDatetime_Year = jEndDate.Call<int> ("getYear") + 1900;
						int endDateToDatetime_Month = jEndDate.Call<int> ("getMonth") + 1;
						int endDateToDatetime_Date = jEndDate.Call<int> ("getDate");
						int endDateToDatetime_Hours = jEndDate.Call<int> ("getHours");
						int endDateToDatetime_Minutes = jEndDate.Call<int> ("getMinutes");
						int endDateToDatetime_Seconds = jEndDate.Call<int> ("getSeconds");
						campain[i].endDate = new DateTime (endDateToDatetime_Year,
						                                   endDateToDatetime_Month,
						                                   endDateToDatetime_Date,
						                                   endDateToDatetime_Hours,
						                                   endDateToDatetime_Minutes,
						                                   endDateToDatetime_Seconds);
						campain[i].msg1 = resultList.Call<string>("GetMsg1",i);
						campain[i].msg2 = resultList.Call<string>("GetMsg2",i);
						campain[i].msg3 = resultList.Call<string>("GetMsg3",i);
					}
					CampaignInfo info;
					info = new CampaignInfo();
					info.num = num;
					info.info = campain;
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 配布コード問い合わせる
	/// </summary>
	public bool StartDistCode(string campaignID)
	{
		// Forwards to the plugin's StartGetCampaignDistCode, whose name differs from this
		// method's.
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("StartGetCampaignDistCode",campaignID);
		}
		return false;
	}

	/// <summary>
	/// 配布コード問い合わせ完了
	/// </summary>
	public bool IsEndDistCode()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("IsEndGetCampaignDistCode");
		}
		// Reports finished when there is no Java object, as IsEndGetCampaignInfo does.
		return true;
	}

	/// <summary>
	/// 配布コードでサーバーから返ってきた結果を取得する
	/// </summary>
	public CampaignDistCode? GetDistCode()
	{
		// Same guards as GetCampaignInfo: null unless the query has finished without error.
		if (mDALTALORMarketEx != null
		    && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero
		    && IsEndDistCode()
		    && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE
		    ){
			AndroidJavaObject resultList = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignDistCode");
			if (resultList != null
			    && resultList.GetRawObject() != System.IntPtr.Zero){
				int num = resultList.Call<int>("GetCount");
				CampaignDistCodeData[] data;
				// An empty result returns null, so the caller shows "Dist code error".
				if (num > 0){
					data = new CampaignDistCodeData[num];
					for(int i=0; i < num; i++){
						data[i].distCode = resultList.Call<string>("GetReturnCode",i);
						data[i].status = resultList.Call<int>("GetStatus",i);
					}
					CampaignDistCode info;
					info = new CampaignDistCode();
					info.num = num;
					info.data = data;
					return info;
				}
			}
		}
		return null;
	}


	/// <summary>
	/// 認証コードチェック（ちゃんとあっているか確認）
	/// </summary>
	public bool StartAuthCode(string campaignID, string campaignCode)
	{
		// Passes the campaign ID and the typed code unchanged.
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("StartAuthCode",campaignID,campaignCode);
		}
		return false;
	}

	/// <summary>
	/// 認証コードチェック結果が返ってきたか確認
	/// </summary>
	public bool IsEndAuthCode()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			return mDALTALORMarketEx.Call<bool>("IsEndAuthCode");
		}
		// Reports finished when there is no Java object, as the other is-end calls do.
		return true;
	}

	/// <summary>
	/// 認証コードでサーバーから返ってきた結果を取得する
	/// </summary>
	public string GetAuthCodeResult()
	{
		// Null unless the check has finished and GetError reports no error.
		if (mDALTALORMarketEx != null
		    && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero
		    && IsEndAuthCode()
		    && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE
		    ){
			AndroidJavaObject resultList = mDALTALORMarketEx.Call<AndroidJavaObject>("GetAuthCode");
			if (resultList != null
			    && resultList.GetRawObject() != System.IntPtr.Zero){
				int num = resultList.Call<int>("GetCount");
				CampaignAuthCodeData[] data;
				if (num > 0){
					data = new CampaignAuthCodeData[num];
					for(int i=0; i < num; i++){
						// Status and restype are read for every entry but not returned.
						data[i].restype = resultList.Call<int>("GetRestype",i);
						data[i].result = resultList.Call<int>("GetStatus",i);
						data[i].returnInfo = resultList.Call<string>("GetReturnInfo1",i);
					}
					CampaignAuthCode info;
					info = new CampaignAuthCode();
					info.num = num;
					info.data = data;

					// Callers receive only the first entry's returnInfo string.
					return data[0].returnInfo;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// エラーが無いか確認するもの
	/// </summary>
	public Campaign_Error GetError()
	{
		if (mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != System.IntPtr.Zero){
			// The integer is cast by position into Campaign_Error.
			return (Campaign_Error)mDALTALORMarketEx.Call<int>("GetError");
		}
		// Without a Java object, every result getter fails its error check and returns null.
		return Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE;
	}


	// Javaオブジェクトを破棄する
	public void Term()
	{
		// Setting the field to null sends every later call down its fallback path until Init runs
		// again.
		if (mDALTALORMarketEx != null){
			mDALTALORMarketEx.Dispose();
			mDALTALORMarketEx = null;
		}
	}
}
