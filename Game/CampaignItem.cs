/*
 * Tracks present codes for three save slots. LoadSaveData must run first: it copies the system
 * save's code and item lists and reads each slot's 500-entry used-code table. Other methods find a
 * code's position in the code list and use that position to look up its item JSON or its used flag
 * in a slot. Saving either adds a code to the system list or grants the item in a slot and marks
 * the code used there.
 */
using System;
using UnityEngine;

public class CampaignItem {
	private string[] mSavedCodes;
	private string[] mItemData;
	private int[,] mUsedCodeIndex;
	private bool[] mIsLoadSuccess;

	/// <summary>
	/// 今回取得したコードを保持しているリストからアイテムと既読かを取得
	/// </summary>
	public bool LoadSaveData(){
		bool ret = true;

		//今回取得したコードリスト
		mSavedCodes = dq_main.SystemSaveData.PresentCode.Code;
		//取得した中たアイテムリスト
		mItemData = dq_main.SystemSaveData.PresentCode.Id;
		// Rows are slots and columns are positions in the code list; a value of 1 marks the code
		// at that position as used in that slot.
		mUsedCodeIndex = new int[ 3, 500 ];
		mIsLoadSuccess = new bool[ 3 ];
		//既読リストの取得
		for( eSaveCommonProcess s = eSaveCommonProcess.Slot01;
			s <= eSaveCommonProcess.Slot03;
			s++ )
		{

			if( dq_main.SaveData.Load( s, (CDqSaveData)null ) != false )
			{
				for( int i=0; i<500; i++ ){
					mUsedCodeIndex[ (int)( s ), i ] = dq_main.SaveData.UsedPresentCode.Code[ i ];
				}
				mIsLoadSuccess[ (int)( s ) ] = true;
			}
			else {
				// One failed slot makes the whole result false, but the other slots still load;
				// check each one with IsLoadSuccess.
				ret = false;
				mIsLoadSuccess[ (int)( s ) ] = false;
			}
			
		}

		return ret;
	}

	/// <summary>
	/// SaveDataのロードに成功したか確認フラグ
	/// </summary>
	/// <param name="slot"></param>
	/// <returns></returns>
	public bool IsLoadSuccess( int slot ){
		return mIsLoadSuccess[ slot ];
	}

	/// <summary>
	/// 今回取得したコードを使用済みコードリストの何番目に入れるか返す。見つからない場合は-1
	/// </summary>
	/// <returns></returns>
	private int GetUsedCodeIndex( string campaignCode )
	{
		int reference = 0;
		foreach ( string code in mSavedCodes) {
			if (code == campaignCode)
			{
				return reference;
			}
			reference++;
		}
		return -1;
	}


	/// <summary>
	/// 今回取得したコードを既に取得しているか？
	/// </summary>
	/// <returns></returns>
	public bool IsUsedCode( string campaignCode ){

		// Only looks in the code list loaded from the system save, not in any slot's used table.
		foreach ( string code in mSavedCodes) {
			if ( code == campaignCode ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 今回取得したコードで換金したアイテムのリストを返す
	/// </summary>
	/// <returns></returns>
	public bool GetItemByUsedCode( string campaignCode, ref string item_json )
	{
		int reference= GetUsedCodeIndex( campaignCode );
		
		// The bound check covers an item list shorter than the code list.
		if( reference < mItemData.Length && reference != -1 )
		{
			item_json = mItemData[reference];
			return true;
		}
		return false;
		
	}

	//■セーブデータ取得
	/// <summary>
	/// 今回取得したコードでキャンペーンアイテムを取得済みか確認
	/// falseなら使用してください
	/// </summary>
	/// <returns></returns>
	public bool IsUsedCodeSave( int slot, string campaignCode ){

		int reference = GetUsedCodeIndex( campaignCode );

		// Example: if the code is third in the list, column 2 of the slot's row is read.
		if( reference != -1 && mUsedCodeIndex[ slot, reference ] == 1 ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// 受け取った欲しいものリクエストコードから
	/// 受け取ったアイテムをセーブに追加
	/// 取得したことを大本のリストにその旨を記録ロード直後に更新
	/// {"item":2,"num":30}
	/// </summary>
	public bool SaveGetCode( string campaignCode, string json_item )
	{

		dq_main.SystemSaveData.PresentCode.Set( campaignCode, json_item );

		if( dq_main.SystemSaveData.Save() != false )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 今取得したアイテムをセーブデータ上に登録してすぐセーブ
	/// 同時にOptionData.dataから同様のレコードを検索、該当があればcodeを記録したことにしセーブ
	/// </summary>
	public bool AddItemAndSave( string json_item, eSaveCommonProcess slot, string campaignCode ){
		int item=0;
		int num=0;

		GetItemByJson( json_item, ref item, ref num );

		if( dq_main.SaveData.Load( slot, (CDqSaveData)null ) != false ) {
			//アイテムのセーブデータ取得and書き込み
			dq_main.SaveData.UserData.SetBitGotItem( item, 1 );
			dq_main.SaveData.UserData.PartyItemData.GetItemHukuro( (short)item, num );

			//キャンペーンコードを使用済みか記録
			int reference = GetUsedCodeIndex( campaignCode );
			// A code missing from the list loaded by LoadSaveData is not marked, but the item is
			// still granted and the slot still saved.
			if( reference != -1 )
			{
				dq_main.SaveData.UsedPresentCode.Set( reference );
			}

			//SaveData.Save
			if( dq_main.SaveData.Save( slot, null) != false ){
				return true;
			}
			//Saveしない分は大本にも反映しない
		}
		return false;

	}

	/// <summary>
	/// json形式で取得したアイテム情報を整数でください。
	/// item, num, ref により出力。
	/// {"item":2,"num":30}
	/// </summary>
	public void GetItemByJson( string json_item, ref int item, ref int num )
	{

		FakeJSON json;
		try{
			json = FakeJSON.Parse( json_item );
		}
		catch( System.FormatException e ){
			Debug.Log( e );
			// Logged and rethrown, so parse errors reach the caller.
			throw e;
		}
		item = int.Parse( json.GetValue( "item" ));
		num = int.Parse( json.GetValue( "num" ));
		Debug.Log( "item : " + item + " num : " + num );
	}
}
