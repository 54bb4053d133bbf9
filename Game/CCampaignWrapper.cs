/*
 * Wraps a Java-side campaign object created through Unity's Android bridge and exposes three
 * asynchronous request flows: campaign info, distribution codes for a campaign ID, and
 * authorization of a campaign code. Init must run before anything else and Term releases the Java
 * object. Between them each flow follows the same order: Start, poll IsEnd until it returns true,
 * then read the result, which is only built when GetError reports no error. Every call first
 * checks that the Java object exists and still has a native handle, and falls back to a fixed
 * value when it does not. Results are copied from Java accessor objects into the plain structs
 * declared here.
 */
using UnityEngine;
using System;

public class CCampaignWrapper : MonoBehaviour
{
	public enum CampaignType : int
	{
		TYPE_AUTH,
		TYPE_DIST,
	};
	
	//エラーの列挙
	public enum Campaign_Error : int
	{
		/// <summary>
		/// Member order fixes the integer values, because GetError casts the Java int straight to
		/// this enum; 0 means no error, and reordering or inserting members changes how every Java
		/// code is read.
		/// </summary>
		CAMPAIGN_ERROR_NONE,							//エラーなし
		CAMPAIGN_ERROR_SERVER_MAINTENACNCE,				//サーバーメンテ中のエラー
		CAMPAIGN_ERROR_NETWORK,							//ネットワーク発生のエラー
		CAMPAIGN_ERROR_PARAMETER,						//パラメータエラー
		CAMPAIGN_ERROR_SERVER_VERIFICATION,				//サーバーの受信エラー
		CAMPAIGN_ERROR_DOWNLOAD_CANCEL,					//キャンペーン関連の認証コードのダウンロードのキャンセルを返すエラー
		CAMPAIGN_ERROR_MEMORY_SHORTAGE,					//メモリ不足
		CAMPAIGN_ERROR_DIST_ENDED,						//配布キャンペーンが終了している
		CAMPAIGN_ERROR_DIST_UNEXIST,					//配布キャンペーンが存在しない
		CAMPAIGN_ERROR_DIST_NG_MEMBER_ONLY,				//配需対象じゃない人
		CAMPAIGN_ERROR_DIST_NG_REACHEDMAX,				//配布上限に到達したキャンペーンコード（Error_Campaign_MaximumArriverd）
		CAMPAIGN_ERROR_DIST_NG,							//その他のエラー
		CAMPAIGN_ERROR_AUTH_UNMATCH,					//認証コードが一致しない
		CAMPAIGN_ERROR_AUTH_USED,						//認証済み（Error_Campaign_AuthCompleted）
		CAMPAIGN_ERROR_AUTH_ENDED,						//認証キャンペーンが終了している
		CAMPAIGN_ERROR_AUTH_UNEXIST,					//認証キャンペーンが存在しない
		CAMPAIGN_ERROR_AUTH_NG_MEMBER_ONLY,				//認証対象じゃない人
		CAMPAIGN_ERROR_AUTH_NG,							//その他のエラー
		CAMPAIGN_ERROR_SAVEDATA_FAIL,					//セーブデータ関連のエラー
		CAMPAIGN_ERROR_OTHER							//その他
	}
	
	/// <summary>
	/// num holds the Java-side count and data holds one entry per index, filled by
	/// GetAuthCodeResult.
	/// </summary>
	public struct CampaignAuthCode
	{
		public int num;
		public CampaignAuthCodeData[] data;
	};
	
	public struct CampaignAuthCodeData
	{
		public int result;
		public int restype;
		public string returnInfo;
	};
	
	/// <summary>
	/// Built by GetDistCode with num equal to data.Length.
	/// </summary>
	public struct CampaignDistCode
	{
		public int num;
		public CampaignDistCodeData[] data;
	};
	
	public struct CampaignDistCodeData
	{
		public string distCode;
		public int status;
	};
	
	/// <summary>
	/// Built by GetCampaignInfo with num equal to info.Length; it is never returned with num 0,
	/// because an empty list yields null instead.
	/// </summary>
	public struct CampaignInfo
	{
		public int num;
		public CampaignInfoData[] info;
	};
	
	public struct CampaignInfoData
	{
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
	/// Java-side campaign object; it is null before Init and after Term, and each method checks it
	/// and its raw handle before calling into Java.
	/// </summary>
	private AndroidJavaObject mDALTALORMarketEx;
	
    public void Start()
    {
	}
	
	// 初期化する
	public void Init()
	{
		// The current activity is passed to the Java constructor; the UnityPlayer class reference
		// is disposed by the using block once the activity is fetched, while the created object is
		// kept until Term.
		using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
			mDALTALORMarketEx = new AndroidJavaObject("com/lanritix/android_googleplay/dq8j/plugin/DALTALORMarketEx", activity, "gp.market.example");
		}
	}
	
	// ライブラリのバージョン取得
	public string GetLibVersion()
	{
		// 取れなければnull

		string ret = null;
		
		// Returns null rather than throwing when Init has not run or Term has already released the
		// object.
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			ret = mDALTALORMarketEx.Call<string>("GetLibVersion");
		}
		
		return ret;
	}
	
	/// <summary>
	/// デモでは返さないので
	/// </summary>
	public string GetBreakSession()
	{
		// Always returns an empty string and never calls into Java.
		return string.Empty;
	}
	
	// キャンペーン情報取得開始
	public bool StartGetCampaignInfo()
	{
		bool ret = false;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			// false means the request was not started, either because the Java call declined it or
			// because no Java object exists.
			ret = mDALTALORMarketEx.Call<bool>("StartGetCampaignInfo");
		}
		
		return ret;
	}
	
	// キャンペーン情報取得が終了したか
	public bool IsEndGetCampaignInfo()
	{
		// Defaults to true so a polling loop waiting on this method ends instead of spinning when
		// the Java object is missing.
		bool ret = true;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			ret = mDALTALORMarketEx.Call<bool>("IsEndGetCampaignInfo");			
		}
		
		return ret;
	}
	
	// キャンペーン情報取得
	public CampaignInfo? GetCampaignInfo()
	{
		// 取れなければnull
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndGetCampaignInfo() != false && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE )
		{
			// Reached only when the request has finished and GetError is CAMPAIGN_ERROR_NONE; in
			// every other case, and when the Java result is empty, the method returns null, so
			// callers check GetError to tell a failure from an empty list.
			AndroidJavaObject info = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignInfo");
			if( info != null && info.GetRawObject() != IntPtr.Zero )
			{
				int count = info.Call<int>("GetCount");
				if(count > 0){
					CampaignInfoData[] data = new CampaignInfoData[count];
					for(int i=0; i<count; i++){
						data[i].campaignId = info.Call<string>("GetCampaignId", i);
						data[i].campaignName = info.Call<string>("GetCampaignName", i);
						data[i].status = info.Call<int>("GetStatus", i);
						data[i].memberType = info.Call<int>("GetMemberType", i);
						data[i].campaignType = info.Call<int>("GetCampaignType", i);
						
						//開始時間
						AndroidJavaObject startDate = info.Call<AndroidJavaObject>("GetStartDate", i);
						// The Java date object reports the year minus 1900 and a zero-based month,
						// so a year value of y becomes y + 1900 and month 0 becomes 1; DateTime
						// throws ArgumentOutOfRangeException if the combined fields do not form a
						// valid date.
						int startYear = startDate.Call<int>("getYear") + 1900;
						int startMonth = startDate.Call<int>("getMonth") + 1;
						int startDay = startDate.Call<int>("getDate");
						int startHour = startDate.Call<int>("getHours");
						int startMin = startDate.Call<int>("getMinutes");
						int startSec = startDate.Call<int>("getSeconds");
						data[i].startDate = new DateTime(startYear, startMonth, startDay, startHour, startMin, startSec);
						
						//終了時間
						AndroidJavaObject endDate = info.Call<AndroidJavaObject>("GetEndDate", i);
						// Same year and month conversion as for the start date.
						int endYear = endDate.Call<int>("getYear") + 1900;
						int endMonth = endDate.Call<int>("getMonth") + 1;
						int endDay = endDate.Call<int>("getDate");
						int endHour = endDate.Call<int>("getHours");
						int endMin = endDate.Call<int>("getMinutes");
						int endSec = endDate.Call<int>("getSeconds");
						data[i].endDate = new DateTime(endYear, endMonth, endDay, endHour, endMin, endSec);
						
						data[i].msg1 = info.Call<string>("GetMsg1", i);
						data[i].msg2 = info.Call<string>("GetMsg2", i);
						data[i].msg3 = info.Call<string>("GetMsg3", i);
					}
					
					CampaignInfo data1;
					data1.info = data;
					data1.num = count;
					return data1;
				}
			}
		}
		
		return null;
	}
	
	// キャンペーンIDに対応する配布コード取得開始
	public bool StartDistCode(string campaignID)
	{
		bool ret = false;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			ret = mDALTALORMarketEx.Call<bool>("StartGetCampaignDistCode", campaignID);
		}
		
		return ret;
	}
	
	// キャンペーンIDに対応する配布コード取得が終了したか
	public bool IsEndDistCode()
	{
		// Like IsEndGetCampaignInfo, this defaults to true when no Java object exists.
		bool ret = true;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			ret = mDALTALORMarketEx.Call<bool>("IsEndGetCampaignDistCode");
		}
		
		return ret;
	}
	
	// キャンペーンIDに対応する配布コードを取得
	public CampaignDistCode? GetDistCode()
	{
		// 取れなければnull
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndDistCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE )
		{
			// Same gating as GetCampaignInfo: null covers an unfinished request, any reported
			// error, a missing Java result and zero codes.
			AndroidJavaObject info = mDALTALORMarketEx.Call<AndroidJavaObject>("GetCampaignDistCode");
			if( info != null && info.GetRawObject() != IntPtr.Zero )
			{
				int count = info.Call<int>("GetCount");
				if(count > 0){
					CampaignDistCodeData[] data = new CampaignDistCodeData[count];
					for(int i=0; i<count; i++){
						// Each entry pairs the code returned by GetReturnCode with its per-code
						// status.
						data[i].distCode = info.Call<string>("GetReturnCode", i);
						data[i].status = info.Call<int>("GetStatus", i);
					}
					
					CampaignDistCode data1;
					data1.num = count;
					data1.data = data;
					return data1;
				}
			}
		}
		
		return null;
	}
	
	//認証コードを取得するAPIを呼び出す
	public bool StartAuthCode(string campaignID, string campaignCode)
	{
		bool ret = false;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			// Both IDs are forwarded unchanged; the outcome is read later with GetAuthCodeResult
			// after IsEndAuthCode returns true.
			ret = mDALTALORMarketEx.Call<bool>("StartAuthCode", campaignID, campaignCode);
		}
		
		return ret;
	}
	
	//認証コードを取得するAPI呼出が終了したか
	public bool IsEndAuthCode()
	{
		bool ret = true;
		
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			ret = mDALTALORMarketEx.Call<bool>("IsEndAuthCode");
		}
		
		return ret;
	}
	
	//認証コード取得APIの結果取得
	public string GetAuthCodeResult()
	{
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero && IsEndAuthCode() && GetError() == Campaign_Error.CAMPAIGN_ERROR_NONE )
		{
			AndroidJavaObject info = mDALTALORMarketEx.Call<AndroidJavaObject>("GetAuthCode");
			if( info != null && info.GetRawObject() != IntPtr.Zero )
			{
				int count = info.Call<int>("GetCount");
				if(count > 0){
					// Every entry is read from Java, but only the first entry's return info is
					// returned, so with count 3 the caller gets data[0].returnInfo; null means not
					// finished, an error, or no entries.
					CampaignAuthCodeData[] data = new CampaignAuthCodeData[count];
					for(int i=0; i<count; i++){
						data[i].restype = info.Call<int>("GetRestype", i);
						data[i].result = info.Call<int>("GetStatus", i);
						data[i].returnInfo = info.Call<string>("GetReturnInfo1", i);
					}
					
					CampaignAuthCode data1;
					data1.num = count;
					data1.data = data;
					return data[0].returnInfo;
				}
			}
		}
		
		return null;
	}
	
	public Campaign_Error GetError()
	{
		if( mDALTALORMarketEx != null && mDALTALORMarketEx.GetRawObject() != IntPtr.Zero )
		{
			// Each result getter calls this and proceeds only on CAMPAIGN_ERROR_NONE.
			return (Campaign_Error)mDALTALORMarketEx.Call<int>("GetError");
		}		
		
		// Without a live Java object this reports CAMPAIGN_ERROR_MEMORY_SHORTAGE, which also makes
		// every result getter return null.
		return Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE;
	}
	
	// 終了する
	public void Term()
	{
		if( mDALTALORMarketEx != null )
		{
			// Disposing releases the Java reference, and setting the field to null makes every
			// later call fall back to its default until Init runs again.
			mDALTALORMarketEx.Dispose();
			mDALTALORMarketEx = null;
		}
	}
}
