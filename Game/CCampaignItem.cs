/*
 * Tracks gift codes entered into the game. The system save holds the list of entered codes and the
 * item JSON for each, at matching positions. Each of three save slots holds a row of 500 used
 * flags indexed by that same position. LoadSaveData must run first, because it fills the arrays
 * that every lookup reads. SaveGetCode records a code, after which AddItemAndSave can find its
 * position, grant the parsed items to one slot and set that slot's flag.
 */
using Debug = cpp.Debug;
using	System;
using	System.Collections.Generic;

using	UnityEngine;


/// <summary>
/// キャンペーンコード
/// </summary>
public class CCampaignItem
{
	// プレゼントアイテム最大数
	public static readonly int PRESENT_ITEM_MAX = 10;

	// private  メンバ変数:
	private string[] mSavedCodes;
	private string[] mItemData;
	private int[,] mUsedCodeIndex;
	private bool[] mIsLoadSuccess;

	/// <summary>
	/// コンストラクタ:
	/// </summary>
   	public CCampaignItem()
	{
	}

	/// <summary>
	/// セーブファイルのロード(カタログコードデータのみロードする)
	/// カタログコードをロード後、セーブファイルをロードしているため, ロード毎にロード成功状態が変わる
	/// </summary>
	public bool LoadSaveData()
	{
		bool bLoad	= true;

		//  配布コードを取得
		mSavedCodes = dq_main.SystemSaveData.PresentCode.Code;
		mItemData = dq_main.SystemSaveData.PresentCode.Id;

		// One row per slot and one column per position in the system code list; a slot that fails
		// to load keeps a row of zeros.
		mUsedCodeIndex = new int[3, 500];
		mIsLoadSuccess = new bool[3];

		// The loop variable doubles as the row index, so it runs while the slot's numeric value is
		// at most 2.
		for( eSaveCommonProcess i = eSaveCommonProcess.Slot01; (int)i <= 2; i++ )
		{
			if( dq_main.SaveData.Load( i, null ) )
			{
				for( int j = 0; j < 500; j++ )
				{
					// Copied right after each slot's Load, before the next iteration loads another
					// slot into dq_main.SaveData.
					mUsedCodeIndex[(int)i ,j]  = dq_main.SaveData.UsedPresentCode.Code[j];
				}
				mIsLoadSuccess[(int)i] = true;
			}
			else
			{
				// One failed slot makes the whole result false, but the remaining slots are still
				// loaded.
				bLoad = false;
				mIsLoadSuccess[(int)i] = false;
			}
		}

		return bLoad;
	}

	/// <summary>
	/// セーブファイルのロード成功判定
	/// </summary>
	public bool IsLoadSuccess( int slot )
	{
		// ロード成功した場合
		return mIsLoadSuccess[slot];
	}

	/// <summary>
	/// 該当する取得済みキャンペーンコードのインデックスを取得（存在しない場合は-1を返す）
	/// </summary>
	private int GetUsedCodeIndex( string campaignCode )
	{
		int index = 0;
		// Returns the first match, so a later duplicate of the same code is never reached.
		foreach( string code in mSavedCodes )
		{
			// すでに交換済みのコードが来たとき
			if( code == campaignCode )
			{
				// インデックスを返す
				return index;
			}
			index++;
		}

		return -1;	// 存在しないので-1
	}

	/// <summary>
	/// 受け取っていないコードかチェックします
	/// @param [in] campaignCode	チェックするキャンペーンコード
	/// @return	受取済みのコードのときtrue,未受取ならfalse
	/// </summary>
	public bool IsUsedCode( string campaignCode )
	{
		foreach( string code in mSavedCodes )
		{
			// すでに交換済みのコードが来たとき
			if( code == campaignCode )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// キャンペーンフラグで受け取っていないか<br />
	/// 指定したコードをチェックし、同一キャンペーンだったらもうチェックしない。<br />
	/// @param [in] campaignCode	チェックするキャンペーンコード
	/// @return	受取済みのキャンペーンのときtrue,未受取ならfalse
	/// </summary>                       
	public bool IsUsedCodeCampaign( string campaignCode )
	{
		// Codes of one campaign share their first four characters: "ABCD1234" and "ABCD9999" both
		// yield "ABCD", so either counts as already used.
		string camp_id = GetCampaignID( campaignCode );

		foreach( string code in mSavedCodes )
		{
			// 同一キャンペーンが登録を制限してあるので、一つだけ配布される
			string id = GetCampaignID( code );
			if( id == camp_id )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// キャンペーンコードからキャンペーンIDを取得
	/// </summary>
	public static string GetCampaignID( string campaignCode )
	{
		if( campaignCode == null ) return string.Empty ;
		return campaignCode.Substring( 0, 4 );
	}

	/// <summary>
	/// 入力していたコードから配布アイテムを取得
	/// </summary>
	public bool GetItemByUsedCode( string campaignCode, ref string item_json )
	{
		int index = GetUsedCodeIndex(campaignCode);

		// An index of -1 fails this check, and item_json is left unchanged whenever false is
		// returned.
		if ( mItemData.Length > index && index != -1 )
		{
			item_json = mItemData[index];

			return true;
		}

		return false;
	}

	/// <summary>
	/// 対象ユーザに対するフラグが有効か
	/// @param [in] slot	確認するスロット番号
	/// @param [in] campaignCode	確認するキャンペーンコード
	/// @return	有効:true,無効:false
	/// </summary>
	public bool IsUsedCodeSave( int slot, string campaignCode )
	{
		int index = GetUsedCodeIndex( campaignCode );

		// ユーザデータのフラグが立っている場合
		if( index != -1 && mUsedCodeIndex[slot, index] == 1 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// システムデータのみ保存
	/// </summary>
	public bool SaveGetCode( string campaignCode, string json_item )
	{
		// システムデータに受取ったフラグを登録し、ローカル保存
		dq_main.SystemSaveData.PresentCode.Set( campaignCode, json_item );
		// Touches only the system save; slot flags and items are written by AddItemAndSave.
		if( dq_main.SystemSaveData.Save() )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// セーブファイルに対して、フラグの登録と登録するアイテムの付与を行い保存する<br />
	/// 保存スロットを指定してください<br />
	/// @param [in] json_item	付与するアイテム情報
	/// @param [in] slot   セーブするスロット番号
	/// @param [in] campaignCode	フラグを登録するキャンペーンコード
	/// </summary>
	public bool AddItemAndSave( string json_item, eSaveCommonProcess slot, string campaignCode )
	{
		// アイテムと個数を取得
		int [] items;
		int [] nums;
		// Parsed before the slot is loaded, so a malformed JSON throws before any save data
		// changes.
		int length = GetItemByJson( json_item, out items, out nums );

		// セーブファイルに対して、保存情報を変更
		if( dq_main.SaveData.Load( slot, null ) )
		{
			// アイテムGET処理(複数可に対応)
			for( int i = 0; i < length; i++ )
			{
				dq_main.SaveData.UserData.SetBitGotItem( items[i], 1 );
				dq_main.SaveData.UserData.PartyItemData.GetItemHukuro( (short)items[i], nums[i]);
			}

			// コードフラグを登録
			int index = GetUsedCodeIndex(campaignCode);
			// If SaveGetCode has not recorded this code yet, the items are still granted but no
			// flag is set.
			if( index != -1 )
            {
				dq_main.SaveData.UsedPresentCode.Set(index);
            }
			
			// それぞれのスロットで保存
			if( dq_main.SaveData.Save( slot, null ) )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 保存したjson_itemストリングを読み取りアイテムと数を返す。
	/// @param [in] json_item
	/// @para [out] item	アイテム
	/// @para [out] num	アイテム数
	/// @return アイテム数
	/// </summary>
	public int GetItemByJson( string json_item, out int[] items, out int[] nums )
	{
		FakeJSON param;
		try {
			param = FakeJSON.Parse(json_item);
		} catch (FormatException e) {
			Debug.Log(e);
			throw e;
		}

		List<int> itemList = new List<int>();
		List<int> numList = new List<int>();
		int count = 0;

		// Checks 11 key pairs: "item"/"num", then "item1"/"num1" up to "item10"/"num10".
		for (int i = 0; i <= PRESENT_ITEM_MAX; i++)
		{
			string keyItem;
			string keyNum;

			if (i == 0)
			{
				keyItem = "item";
				keyNum = "num";
			}
			else
			{
				keyItem = "item" + i;
				keyNum = "num" + i;
			}

			string item = param.GetValue(keyItem);
			string num = param.GetValue(keyNum);

			// A pair is taken only when both values are present: {item:5, num:2, item3:7, num3:1}
			// gives items [5,7] and nums [2,1] and returns 2; int.Parse throws on non-numeric
			// values.
			if (string.IsNullOrEmpty(item) == false && string.IsNullOrEmpty(num) == false)
			{
				int id = int.Parse(item);
				int val = int.Parse(num);
				itemList.Add(id);
				numList.Add(val);
				count++;
				Debug.Log("item" + i + " : " + id + " num" + i + " : " + val);
			}
		}

		items = itemList.ToArray();
		nums = numList.ToArray();

		return count;
	}
}
