/*
 * Reads, writes, deletes and checks save files under Unity's persistentDataPath: there is one
 * system file plus numbered slot files, stored as XML or binary depending on
 * StorageAccessor.useXML. System calls go from ForSystem through ForSystemImpl to StorageAccessor.
 * Normal slot calls go from ForNormal through ForNormalImpl, ForNormalImpl2 and ForNormalImpl3
 * down to StorageAccessor, which turns each slot into a file name and serializes the data.
 * Deleting through the facade does not remove the file; it writes a record whose Empty flag is
 * true, and loads and existence checks treat that record as no data. For AutoSlot, scenario bit
 * flag 711 decides whether ClearDataBackupSlot is saved, loaded and checked along with it;
 * deleting AutoSlot always clears it too.
 */
using Debug = cpp.Debug;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/**
 * C#版のセーブデータ生成クラス
 * CDqSaveDataクラスを利用したストレージへのアクセスを担当するクラス
 */
public class SaveDataAccessor
{
	//============================================================
	// クラスメソッド(システムクラスです)
	//============================================================
	/// <summary>
	/// 共通部分以外に保存しているものがあるかどうか
	/// </summary>
	public static bool is_created()
	{
		// Impl.is_created needs the system file and slots 0 through 5 to exist as files. Records
		// marked Empty still count as present.
		return Impl.is_created();
	}

	/// <summary>
	/// 共通部分以外で必要なものをセーブデータに作成する
	/// タイトルが開始される時点でこれが終了している必要があります
	/// </summary>
	public static bool create()
	{
		// Impl.create returns false if any missing file could not be written, after removing the
		// files this call itself created.
		return Impl.create();
	}

	//============================================================
	/// The serializable types being saved need to be marked: [Serializable]
	//============================================================
	//============================================================
	// Inner class.
	// システムデータはもともとダイアログで使われていたため、ここで又保存読み込みを行っていました。
	// 保存読み込みの処理はこのクラスにまとめておくので呼び出し先はここを使用してください。
	// 一般データは ForNormal クラスを使用するようにしてください。
	// Database時代はクラスにグローバル変数として残して置くのが大変だったので、
	// XMLを直接操作していました。今後は、DqManagerで管理される予定なので、
	// CSystemSaveDataクラスを保存読み込みするようにしておきます。
	//============================================================
	public class ForSystem
	{
		/// <summary>
		/// ForSystemImpl.save sets Empty to false on the caller's object before writing, so later
		/// load and exist calls accept it.
		/// </summary>
		public static bool save( CSystemSaveData system_save_data )
		{
			return ForSystemImpl.save( system_save_data );
		}

		/// <summary>
		/// システムデータの読み込み
		/// </summary>
		public static bool load( CSystemSaveData system_save_data )
		{
			return ForSystemImpl.load( system_save_data );
		}

		/// <summary>
		/// システムデータの削除
		/// </summary>
		public static bool delete()
		{
			// The file is not removed but overwritten with an Empty record. exist then turns
			// false, while Impl.is_created still finds the file.
			return ForSystemImpl.delete();
		}

		/// <summary>
		/// システムデータが存在するかどうか
		/// </summary>
		public static bool exist()
		{
			return ForSystemImpl.exist();
		}
	}

	//============================================================
	// Inner class.
	// 一般データの保存、削除、読み込みはこのスクラスを経由して使用してください。
	//============================================================
	public class ForNormal
	{
		/// <summary>
		/// 一般データの保存
		/// バックアップがあるスロットに保存する時はバックアップも同時に保存する
		/// _SaveSlotにはbackupを保存するスロットかどうかを確認するもの
		/// _SaveSlotにはClearDataBackupSlotは指定してはいけない
		/// _backup 保存しない時はnullを指定
		/// </summary>
		public static bool save( eSaveCommonProcess save_slot, CDqSaveData save_data, CDqSaveData backup )
		{
			// backup is used only when save_slot is AutoSlot and save_data has scenario flag 711
			// set, and in that case it must be non-null.
			return ForNormalImpl.save( save_slot, save_data, backup );
		}

		/// <summary>
		/// 一般データの読み込み
		/// バックアップがあるスロットから読み込む時はバックアップも同時に読み込む
		/// saveの多重定義は警告を出すので少し書式を変えました
		/// _SaveSlotにはbackupが読み込まれるスロットかどうかを確認するもの
		/// _SaveSlotにはClearDataBackupSlotは指定してはいけない
		/// 書き込みの際に_backupがnull出ない時は新たに書き込む
		/// </summary>
		public static bool load( eSaveCommonProcess save_slot, CDqSaveData save_data, ref CDqSaveData backup )
		{
			// backup is passed by ref because ForNormalImpl.load allocates it when it is null and
			// a backup record is read.
			return ForNormalImpl.load( save_slot, save_data, ref backup );
		}

		/// <summary>
		/// 一般データの削除
		/// バックアップがあるスロットから削除する時はバックアップも同時に削除する
		/// _SaveSlotにClearDataBackupSlotは指定してはいけない
		/// </summary>
		public static bool delete( eSaveCommonProcess save_slot )
		{
			// For AutoSlot the backup slot is cleared as well, whatever the scenario flag says.
			return ForNormalImpl.delete( save_slot );
		}

		/// <summary>
		/// 一般データがあるかどうか
		/// 存在しているかを確認するだけ
		/// 一部が壊れていたりするとどちらかがfalseになります。
		/// </summary>
		public static bool exist( eSaveCommonProcess save_slot )
		{
			// Returns true only if the slot holds a non-Empty record and, when a backup is
			// required, the backup slot does too.
			return ForNormalImpl.exist( save_slot );
		}
	}

	//============================================================
	// Inner class.
	//============================================================
	private class ForSystemImpl
	{
		/// <summary>
		/// システムデータの保存(プライベート関数)
		/// </summary>
		public static bool save( CSystemSaveData system_save_data )
		{
			// Clearing Empty on the caller's object before writing is what lets load and exist
			// accept the record afterwards.
			system_save_data.Empty = false;
			return StorageAccessor.save( system_save_data );
		}

		/// <summary>
		/// システムデータの読み込み
		/// </summary>
		public static bool load( CSystemSaveData system_save_data )
		{
			bool is_success = StorageAccessor.load( system_save_data );
			// A file that reads correctly but holds an Empty record, such as one written by delete
			// or Impl.create, is reported as a failed load.
			return is_success && !system_save_data.Empty;
		}

		/// <summary>
		/// システムデータの削除
		/// </summary>
		public static bool delete()
		{
			// Writes a fresh record flagged Empty instead of deleting the file. The file keeps
			// existing for Impl.is_created, while exist and load report no data.
			var system_save_data = new CSystemSaveData();
			system_save_data.Empty = true;
			return StorageAccessor.save( system_save_data );
		}

		/// <summary>
		/// システムデータが存在するかどうか
		/// (プライベート関数)
		/// </summary>
		public static bool exist()
		{
			// The file existing is not enough. The record is loaded into a scratch object and must
			// read back without error and be non-Empty.
			if ( !StorageAccessor.exist() ) return false;
			var save_data = new CSystemSaveData();
			if ( !StorageAccessor.load( save_data ) ) return false;
			return !save_data.Empty;
		}
	}

	//============================================================
	// Inner class.
	//============================================================
	private class ForNormalImpl
	{
		/// <summary>
		/// 一般データの保存
		/// バックアップがあるスロットに保存する時はバックアップも同時に保存する
		/// _SaveSlotにはClearDataBackupSlotは指定してはいけない
		/// _backup 保存しない時はnullを指定
		/// </summary>
		public static bool save( eSaveCommonProcess save_slot, CDqSaveData save_data, CDqSaveData backup )
		{
			// The main slot is written first, and if that fails nothing else is written.
			// have_backup tests the save_data being saved, so the flag on the new data decides,
			// not the flag already on disk.
			if ( !ForNormalImpl2.save( save_slot, save_data ) ) return false;

			if ( have_backup( save_slot, save_data ) )
			{
				// When a backup is required, the result is that of the backup write, so true means
				// both writes succeeded. If the backup write fails, the main slot has already been
				// overwritten.
				Debug.AssertMsg ( backup != null, "It does not exist though it needs to be backed up" );
				return ForNormalImpl2.save( eSaveCommonProcess.ClearDataBackupSlot, backup );
			}
			return true;
		}

		/// <summary>
		/// 一般データの読み込み
		/// バックアップがあるスロットから読み込む時はバックアップも同時に読み込む
		/// saveの多重定義は警告を出すので少し書式を変えました
		/// _SaveSlotにはClearDataBackupSlotは指定してはいけない
		/// 書き込みの際に_backupがnull出ない時は新たに書き込む
		/// </summary>
		public static bool load(
			eSaveCommonProcess save_slot,
			CDqSaveData save_data,
			ref CDqSaveData backup
		)
		{
			// Reads into scratch objects, so save_data and backup change only after every needed
			// read has succeeded. A failure leaves both as the caller passed them.
			var temp_save_data = new CDqSaveData();
			if ( !ForNormalImpl2.load( save_slot, temp_save_data ) ) return false;

			// Whether a backup is read depends on flag 711 in the main record just loaded.
			if ( have_backup( save_slot, temp_save_data ) )
			{
				var temp_backup_data = new CDqSaveData();
				if ( !ForNormalImpl2.load( eSaveCommonProcess.ClearDataBackupSlot, temp_backup_data ) ) return false;
				// Allocates backup when the caller passed null, which is why it is a ref
				// parameter. An existing object is filled in place through CopyTo.
				if ( backup == null ) backup = new CDqSaveData();
				temp_backup_data.CopyTo( backup );
			}

			temp_save_data.CopyTo( save_data );
			return true;
		}

		/// <summary>
		/// 一般データの削除
		/// バックアップがあるスロットから削除する時はバックアップも同時に削除する
		/// _SaveSlotにClearDataBackupSlotは指定してはいけない
		/// </summary>
		public static bool
		delete(
			eSaveCommonProcess save_slot
		)
		{
			// Both deletes are attempted because &= evaluates its right side even when is_success
			// is already false. The result is true only if both succeed.
			bool is_success = ForNormalImpl2.delete( save_slot );
			if ( save_slot == eSaveCommonProcess.AutoSlot )
			{
				is_success &= ForNormalImpl2.delete( eSaveCommonProcess.ClearDataBackupSlot );
			}
			return is_success;
		}

		/// <summary>
		/// 一般データがあるかどうか
		/// 存在しているかを確認するだけ
		/// 一部が壊れていたりするとどちらかがfalseになります。
		/// </summary>
		public static bool exist( eSaveCommonProcess save_slot )
		{
			// Starts as null so that ForNormalImpl3.exist allocates the object and loads the main
			// record into it; have_backup then reads that record's flag.
			CDqSaveData temp_save_data = null;
			if ( !ForNormalImpl2.exist( save_slot, ref temp_save_data ) ) return false;
			if ( have_backup( save_slot, temp_save_data ) )
			{
				// The same object is reused to read the backup slot and overwrites the main
				// record, which is no longer needed at this point.
				return ForNormalImpl2.exist( eSaveCommonProcess.ClearDataBackupSlot, ref temp_save_data );
			}
			return true;
		}

		//============================================================
		// 特殊なスロットかどうかを調べます
		//============================================================
		static bool have_backup( eSaveCommonProcess save_slot, CDqSaveData data )
		{
			/// オートスロットにバックアップは一つ
			return save_slot == eSaveCommonProcess.AutoSlot && data.Scenario.GetBitFlag( 711 );
		}
	}

	//============================================================
	private class ForNormalImpl3
	{
		/// <summary>
		/// 一般データの保存
		/// </summary>
		public static bool save( eSaveCommonProcess save_slot, CDqSaveData save_data )
		{
			// This mutates the caller's object; ForNormalImpl.save passes both the main record and
			// the backup record through here.
			save_data.Empty = false;
			return StorageAccessor.save( save_slot, save_data );
		}

		/// <summary>
		/// 一般データの読み込み
		/// </summary>
		public static bool load( eSaveCommonProcess save_slot, CDqSaveData save_data )
		{
			bool is_success = StorageAccessor.load( save_slot, save_data );
			// Same Empty rule as the system path: an Empty record reads without error but is
			// reported as no data.
			return is_success && !save_data.Empty;
		}

		/// <summary>
		/// 一般データの削除
		/// </summary>
		public static bool delete( eSaveCommonProcess save_slot )
		{
			// Overwrites the slot file with an Empty record instead of deleting it, so the slot
			// still counts as present for Impl.is_created.
			var save_data = new CDqSaveData();
			save_data.Empty = true;
			return StorageAccessor.save( save_slot, save_data );
		}

		/// <summary>
		/// 一般データがあるかどうか
		/// セーブされているかと、セーブデータが空かどうか、
		/// </summary>
		public static bool exist( eSaveCommonProcess save_slot, ref CDqSaveData save_data )
		{
			// Checks the file before allocating or loading, so a missing file leaves save_data
			// untouched, and it may still be null.
			if ( !StorageAccessor.exist( save_slot ) ) return false;

			// Allocates when the caller passed null; the loaded record reaches the caller through
			// the ref parameter.
			if ( save_data == null )
			{
				save_data = new CDqSaveData();
			}

			if ( !StorageAccessor.load( save_slot, save_data ) ) return false;

			return !save_data.Empty;
		}
	}

	//============================================================
	public class ForNormalImpl2
	{
		/// <summary>
		/// 一般データの保存
		/// </summary>
		public static bool save( eSaveCommonProcess save_slot, CDqSaveData save_data )
		{
			// Each method here passes straight through to ForNormalImpl3 and returns its result
			// unchanged.
			bool is_success = ForNormalImpl3.save( save_slot, save_data );
			return is_success;
		}

		/// <summary>
		/// 一般データの読み込み
		/// </summary>
		public static bool load( eSaveCommonProcess save_slot, CDqSaveData save_data )
		{
			bool is_success = ForNormalImpl3.load( save_slot, save_data );
			return is_success;
		}

		/// <summary>
		/// 一般データの削除
		/// </summary>
		public static bool delete( eSaveCommonProcess  save_slot)
		{
			bool is_success = ForNormalImpl3.delete( save_slot );
			return is_success;
		}

		/// <summary>
		/// 一般データがあるかどうか
		/// セーブされているかと、セーブデータが空かどうか、
		/// </summary>
		public static bool exist( eSaveCommonProcess save_slot, ref CDqSaveData save_data )
		{
			// The ref is passed on, so an object allocated inside ForNormalImpl3.exist reaches
			// ForNormalImpl.exist.
			bool exist = ForNormalImpl3.exist( save_slot, ref save_data );
			return exist;
		}
	}

	//============================================================
	//============================================================
	// Inner class.
	//============================================================
	private class Impl
	{
		/// <summary>
		/// 共通部分があるかどうか
		/// </summary>
		public static bool is_created()
		{
			// Only file presence is checked, not Empty flags, so slots holding Empty records from
			// create or delete still count.
			if ( !StorageAccessor.exist() ) return false;

			// Checks the eSaveCommonProcess values 0 through 5, the same range that create fills.
			int save_slot_count = 6;
			for ( int save_slot = 0; save_slot < save_slot_count; ++save_slot )
			{
				// Stops at the first missing slot file.
				if ( !StorageAccessor.exist( (eSaveCommonProcess)save_slot ) ) return false;
			}
			return true;
		}

		/// <summary>
		/// 共通データの作成
		/// </summary>
		public static bool
		create()
		{
			// These track exactly what this call wrote, so the finally block removes only those
			// files and leaves files that already existed alone.
			bool is_succeeded = false;
			bool is_system_save_data_saved = false;
			var saved_slots = new System.Collections.Generic.List<eSaveCommonProcess>();
			try
			{
				// An existing system file is kept as it is, whatever it contains.
				if ( !StorageAccessor.exist() )
				{
					/// システムデータは Emptyにならないのでここで保存しておく
					if ( !StorageAccessor.save(
						new CSystemSaveData(){ Empty = true }
					) )
					{
						// Returning from inside try still runs finally with is_succeeded false.
						// Nothing has been written yet, so nothing is removed.
						return false;
					}
					is_system_save_data_saved = true;
				}
				// One Empty record is shared by every slot written below, so load and exist treat
				// each new slot as having no data.
				var save_data = new CDqSaveData();
				save_data.Empty = true;

				for ( int i = 0; i < 6; ++i )
				{
					var save_slot = (eSaveCommonProcess)i;
					// Only missing slots are written, so calling create again after a success
					// writes nothing. Example: if slots 0 to 3 exist, only 4 and 5 are saved and
					// added to saved_slots.
					if ( !StorageAccessor.exist( save_slot ) )
					{
						// A failed write here triggers the rollback in finally. It deletes the
						// system file if this call created it, plus every slot written so far.
						if ( !StorageAccessor.save( save_slot, save_data ) ) return false;
						saved_slots.Add( save_slot );
					}
				}
				is_succeeded = true;
			}
			finally
			{
				// Runs on early false returns and on exceptions alike; the results of the rollback
				// deletes are ignored.
				if (!is_succeeded)
				{
					if (is_system_save_data_saved)
					{
						StorageAccessor.delete();
					}
					foreach (eSaveCommonProcess save_slot in saved_slots)
					{
						StorageAccessor.delete(save_slot);
					}
				}
			}
			return is_succeeded;
		}

	}

}





//===========================================================================
/**
 * C#版のセーブデータをストレージへアクセスするクラス
 * XmlとBinaryのどちらかの形式でpersistentDataPathに保存する。
 */
public class StorageAccessor
{
	//Xml or Binaryを切り替えるフラグ
	public	static	bool	useXML	=	false;

	//======================
	// Saveの保存方法を切り替え
	//======================
	/**
	 * public	システムセーブデータを保存する。
	 * 
	 * @	CSystemSaveData	_SystemSaveData	システムセーブデータ
	 */
	public	static	bool	save( CSystemSaveData	_SystemSaveData )
	{
		// useXML is read at each call, and the two formats use different file extensions. Files
		// written under one setting are not found under the other.
		if ( useXML ) return	saveXML( _SystemSaveData );
		return	saveBinary( _SystemSaveData );
	}
	/**
	 * public	セーブデータを保存する。
	 * 
	 * @	eSaveCommonProcess	_SaveSlot	セーブスロットの位置
	 * @	CDqSaveData			_SaveData	セーブデータの情報
	 */
	public	static	bool	save( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		// Every slot overload passes the slot to SaveCommonProcess.IsIegalSlot through
		// Debug.Assert before touching files.
		Debug.Assert( SaveCommonProcess.IsIegalSlot( _SaveSlot ) );

		if ( useXML ) return	saveXML( _SaveSlot, _SaveData );
		return	saveBinary( _SaveSlot, _SaveData );
	}

	/**
	 * public	システムセーブデータを読み込む。
	 * 
	 * @	CSystemSaveData	_SystemSaveData		システムセーブデータ
	 */
	public	static	bool	load( CSystemSaveData	_SystemSaveData )
	{
		// Initialize is called on the target before reading, so it runs even when the file is
		// missing or the read fails.
		_SystemSaveData.Initialize();
		if ( useXML	)		return	loadXML( _SystemSaveData );
		return	loadBinary( _SystemSaveData );
	}

	/**
	 * public	セーブデータを読み込む。
	 * 
	 * @	eSaveCommonProcess	_SaveSlot	セーブスロットの位置
	 * @	CDqSaveData			_SaveData	セーブデータの情報
	 */
	public	static	bool	load( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		Debug.Assert( SaveCommonProcess.IsIegalSlot( _SaveSlot ) );
		_SaveData.Initialize();

		if ( useXML	)	return	loadXML( _SaveSlot, _SaveData );
		return	loadBinary( _SaveSlot, _SaveData );
	}

	/// <summary>
	/// Unlike the facade's delete, this removes the file itself; Impl.create uses it for rollback.
	/// </summary>
	public	static	bool	delete()
	{
		if ( useXML	)	return	deleteXML();
		return	deleteBinary();
	}

	public	static	bool	delete( eSaveCommonProcess	_SaveSlot )
	{
		Debug.Assert( SaveCommonProcess.IsIegalSlot( _SaveSlot ) );

		if ( useXML	)	return	deleteXML( _SaveSlot );
		return	deleteBinary( _SaveSlot );
	}

	/**
	 * public	設定されているセーブスロットにファイルがあるかを検査する。
	 */
	public	static	bool	exist	()
	{
		if ( useXML	)	return	existXML();
		return	existBinary();
	}

	/**
	 * public	セーブファイルがあるかを検査する。
	 * 
	 * @	eSaveCommonProcess	_SaveSlot	セーブスロットの位置
	 */
	public	static	bool	exist( eSaveCommonProcess	_SaveSlot )
	{
		Debug.Assert( SaveCommonProcess.IsIegalSlot( _SaveSlot ) );

		if ( useXML	)	return	existXML( _SaveSlot );
		return	existBinary( _SaveSlot );
	}

	//======================
	// XMLファイルを作成 ( System )
	//======================
	private	static	String	getXMLFilename()
	{
		// System data lives in savedata.xml directly under persistentDataPath.
		return	UnityEngine.Application.persistentDataPath + "/savedata.xml";
	}
	//======================
	// XMLファイルを作成 ( Normal )
	//======================
	private	static	String	getXMLFilenameFromSlot( eSaveCommonProcess	_SaveSlot )
	{
		// The slot's integer value forms the file name: slot 3 maps to persistentDataPath +
		// "/savedata3.xml".
		return	UnityEngine.Application.persistentDataPath + "/savedata" + ((int)_SaveSlot).ToString() + ".xml";
	}

	//======================
	// XML保存 ( System )
	//======================
	private	static	bool	saveXML( CSystemSaveData	_SystemSaveData )
	{
		String	l_FilePath	=	getXMLFilename();
		Debug.Log( "CDqSaveData::save() - path = " + l_FilePath );

		try{
			//保存データのシリアル化
			XmlSerializer l_XmlSerializer	=	new XmlSerializer( typeof( CSystemSaveData ) );
			// FileMode.Create truncates an existing file, so each save replaces the previous
			// contents entirely.
			FileStream l_FileStream	=	new FileStream( l_FilePath, FileMode.Create );
			l_XmlSerializer.Serialize( l_FileStream, _SystemSaveData );
			Debug.Log( "Writing XML data" );
			l_FileStream.Close();
			return true;
		}
		catch ( System.Exception e ){
			// Any failure, from opening the file to serializing, is logged with its inner
			// exception and reported as false instead of thrown.
			Debug.Log( "Can't save data in file: " + l_FilePath );
			Debug.Log( "exception: " + e );
			Debug.Log( "inner exception: " + e.InnerException );
		}

		return false;
	}
	//======================
	// XML保存 ( Normal )
	//======================
	private	static	bool	saveXML( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		String	l_FilePath	=	getXMLFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::save() - path = " + l_FilePath );

		try{
			//保存データのシリアル化
			XmlSerializer l_XmlSerializer	=	new XmlSerializer( typeof( CDqSaveData ) );
			FileStream l_FileStream	=	new FileStream( l_FilePath, FileMode.Create );
			l_XmlSerializer.Serialize( l_FileStream, _SaveData );
			Debug.Log( "Writing XML data" );
			l_FileStream.Close();
			return true;
		}
		catch ( System.Exception e ){
			Debug.Log( "Can't save data in file: " + l_FilePath );
			Debug.Log( "exception: " + e );
			Debug.Log( "inner exception: " + e.InnerException );
		}

		return false;
	}

	//======================
	// XMLロード ( System )
	//======================
	private static bool loadXML( CSystemSaveData	_SystemSaveData )
	{
		String	l_FilePath	=	getXMLFilename();
		Debug.Log( "CDqSaveData::load() - path = " + l_FilePath );

		// A missing file returns false without throwing, and the target keeps the state Initialize
		// left.
		if ( existXML() ){
			try{
				//セーブデータを読み込みます。
				XmlSerializer l_XmlSerializer		=	new XmlSerializer( typeof( CSystemSaveData ) );
				FileStream l_FileStream				=	new FileStream( l_FilePath, FileMode.Open );
				CSystemSaveData l_SystemSaveData	=	l_XmlSerializer.Deserialize( l_FileStream ) as CSystemSaveData;
				// Deserializes into a new object and copies it into the caller's instance, so
				// existing references to that instance see the loaded values.
				if ( l_SystemSaveData != null ) l_SystemSaveData.CopyTo( _SystemSaveData );
				Debug.Log( "Reading XML data" );
				l_FileStream.Close();
				return true;
			}
			catch ( System.Exception e ){
				Debug.Log( "Can't load data in file: " + l_FilePath );
				Debug.Log( "exception: " + e );
				Debug.Log( "inner exception: " + e.InnerException );
			}
		}
		return	false;
	}
	//======================
	// XMLロード ( Normal )
	//======================
	private static bool loadXML( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		String	l_FilePath	=	getXMLFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::load() - path = " + l_FilePath );

		if ( existXML( _SaveSlot ) ){
			try{
				//セーブデータを読み込みます。
				XmlSerializer l_XmlSerializer	=	new XmlSerializer( typeof( CDqSaveData ) );
				FileStream l_FileStream			=	new FileStream( l_FilePath, FileMode.Open );
				CDqSaveData l_SaveData			=	l_XmlSerializer.Deserialize( l_FileStream ) as CDqSaveData;
				// The copy into the caller's object is inside the try, so an error here is logged
				// and yields false.
				l_SaveData.CopyTo( _SaveData );
				Debug.Log( "Reading XML data" );
				l_FileStream.Close();
				return true;
			}
			catch ( System.Exception e ){
				Debug.Log( "Can't load data in file: " + l_FilePath );
				Debug.Log( "exception: " + e );
				Debug.Log( "inner exception: " + e.InnerException );
			}
		}

		return false;
	}

	//======================
	// XML削除 ( System )
	//======================
	private static bool deleteXML()
	{
		if ( existXML() ){
			String	l_FilePath	=	getXMLFilename();
			Debug.Log( "CDqSaveData::deleteXML() - path = " + l_FilePath );

			// File.Delete is not inside a try, so an IO error here propagates to the caller.
			System.IO.File.Delete( l_FilePath );
			return	true;
		}
		// A missing file reports false rather than throwing.
		return	false;
	}
	//======================
	// XML削除 ( Normal )
	//======================
	private static bool deleteXML( eSaveCommonProcess	_SaveSlot )
	{
		if ( existXML( _SaveSlot ) ){
			String	l_FilePath	=	getXMLFilenameFromSlot( _SaveSlot );
			Debug.Log( "CDqSaveData::deleteXML() - path = " + l_FilePath );

			System.IO.File.Delete( l_FilePath );
			return	true;
		}
		return	false;
	}

	//======================
	// XML存在チェック ( System )
	//======================
	private static bool existXML()
	{
		String	l_FilePath	=	getXMLFilename();
		Debug.Log( "CDqSaveData::existXML() - path = " + l_FilePath );

		// Logs the path on every call; existence is File.Exists alone, with no check of the
		// contents.
		return	System.IO.File.Exists( l_FilePath );
	}
	//======================
	// XML存在チェック ( Normal )
	//======================
	private static bool existXML( eSaveCommonProcess	_SaveSlot )
	{
		String	l_FilePath	=	getXMLFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::existXML() - path = " + l_FilePath );

		return	System.IO.File.Exists( l_FilePath );
	}

	//======================
	// Binalyファイルを作成 ( System )
	//======================
	public	static	String	getBinaryFilename()
	{
		// Binary system data uses savedata.bin. Unlike the XML helpers, these file-name helpers
		// are public.
		return	UnityEngine.Application.persistentDataPath + "/savedata.bin";
	}
	//======================
	// Binalyファイルを作成 ( Normal )
	//======================
	public	static	String	getBinaryFilenameFromSlot( eSaveCommonProcess	_SaveSlot )
	{
		// Example: slot 2 maps to persistentDataPath + "/savedata2.bin".
		return	UnityEngine.Application.persistentDataPath + "/savedata" + ((int)_SaveSlot).ToString() + ".bin";
	}

	//======================
	// Binary保存 ( System )
	//======================
	private	static	bool	saveBinary( CSystemSaveData	_SystemSaveData )
	{
		String	l_FilePath	=	getBinaryFilename();
		Debug.Log( "CDqSaveData::saveBinary() - path = " + l_FilePath );

		try{
			Stream						l_FileStream;
			BinaryFormatter				l_BinaryFormatter;
			l_FileStream				=	File.Open( l_FilePath, FileMode.Create );
			l_BinaryFormatter			=	new BinaryFormatter();
			// BindToType is consulted only when deserializing; the load paths set the same binder
			// when reading these files back.
			l_BinaryFormatter.Binder	=	new VersionDeserializationBinder();
			Debug.Log( "Writing binary data" );
			// Serializing requires every saved type to be marked [Serializable], as noted near the
			// top of SaveDataAccessor.
			l_BinaryFormatter.Serialize( l_FileStream, _SystemSaveData );
			l_FileStream.Close();
			return true;
		}
		catch ( System.Exception e ){
			Debug.Log( "Can't save data in file: " + l_FilePath );
			Debug.Log( "exception: " + e );
			Debug.Log( "inner exception: " + e.InnerException );
		}

		return false;
	}
	//======================
	// Binary保存 ( Normal )
	//======================
	private static bool saveBinary( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		String	l_FilePath	=	getBinaryFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::saveBinary() - path = " + l_FilePath );

		try{
			Stream						l_FileStream;
			BinaryFormatter				l_BinaryFormatter;
			l_FileStream				=	File.Open( l_FilePath, FileMode.Create );
			l_BinaryFormatter			=	new BinaryFormatter();
			l_BinaryFormatter.Binder	=	new VersionDeserializationBinder();
			Debug.Log( "Writing binary data" );
			l_BinaryFormatter.Serialize( l_FileStream, _SaveData );
			l_FileStream.Close();
			return true;
		}
		catch ( System.Exception e ){
			Debug.Log( "Can't save data in file: " + l_FilePath );
			Debug.Log( "exception: " + e );
			Debug.Log( "inner exception: " + e.InnerException );
		}

		return false;
	}

	//======================
	// Binalyロード ( System )
	//======================
	private static bool loadBinary( CSystemSaveData	_SystemSaveData )
	{
		String	l_FilePath	=	getBinaryFilename();
		Debug.Log( "CDqSaveData::loadBinary() - path = " + l_FilePath );

		if ( existBinary() ){
			try{
				using Stream				l_FileStream	=	File.Open( l_FilePath, FileMode.Open );
				BinaryFormatter				l_BinaryFormatter	=	new BinaryFormatter();
				l_BinaryFormatter.Binder						=	new VersionDeserializationBinder();
				Debug.Log( "Reading binary data" );
				// The cast throws InvalidCastException if the file holds another type; the catch
				// turns that into false.
				var l_SystemSaveData	=	(CSystemSaveData)l_BinaryFormatter.Deserialize( l_FileStream );
				l_SystemSaveData.CopyTo( _SystemSaveData );
				l_FileStream.Close();
				return true;
			}
			catch ( System.Exception e ){
				Debug.Log( "Can't load data in file: " + l_FilePath );
				Debug.Log( "exception: " + e );
				Debug.Log( "inner exception: " + e.InnerException );
			}
		}
		return	false;
	}
	//======================
	// Binalyロード ( Normal )
	//======================
	private	static	bool	loadBinary( eSaveCommonProcess	_SaveSlot, CDqSaveData	_SaveData )
	{
		String	l_FilePath	=	getBinaryFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::loadBinary() - path = " + l_FilePath );

		bool is_success = false;
		if ( existBinary( _SaveSlot ) ){
			// Reading is split into its own method, which closes the stream on every path.
			is_success = loadBinaryDqSaveData( l_FilePath, _SaveData );
		}
		return is_success;
	}
	private	static	bool	loadBinaryDqSaveData( string filepath, CDqSaveData	_SaveData )
	{
		var is_success = false;
		Stream l_FileStream = null;

		try{
			l_FileStream = File.Open( filepath, FileMode.Open );
			BinaryFormatter				l_BinaryFormatter	=	new BinaryFormatter();
			l_BinaryFormatter.Binder						=	new VersionDeserializationBinder();
			Debug.Log( "Reading binary data" );
			// Fails with InvalidCastException if the file holds another type; the catch below logs
			// it and returns false.
			var l_SaveData	=	(CDqSaveData)l_BinaryFormatter.Deserialize( l_FileStream );
			l_SaveData.CopyTo( _SaveData );
			is_success = true;
		}
		catch ( System.Exception e ){
			Debug.Log( "Can't load data in file: " + filepath );
			Debug.Log( "exception: " + e );
			Debug.Log( "inner exception: " + e.InnerException );
		}

		// Closing after the catch releases the file whether reading succeeded or threw.
		// l_FileStream stays null when File.Open itself failed.
		if ( l_FileStream != null )
		{
			l_FileStream.Close();
		}
		return is_success;
	}

	//======================
	// Binary削除 ( System )
	//======================
	private static bool deleteBinary()
	{
		if ( existBinary() ){
			String	l_FilePath	=	getBinaryFilename();
			Debug.Log( "CDqSaveData::deleteBinary() - path = " + l_FilePath );

			// As with the XML path, File.Delete errors are not caught here.
			System.IO.File.Delete( l_FilePath );
			return	true;
		}
		return	false;
	}
	//======================
	// Binary削除 ( Normal )
	//======================
	private static bool deleteBinary( eSaveCommonProcess	_SaveSlot )
	{
		if ( existBinary( _SaveSlot ) ){
			String	l_FilePath	=	getBinaryFilenameFromSlot( _SaveSlot );
			Debug.Log( "CDqSaveData::deleteBinary() - path = " + l_FilePath );

			System.IO.File.Delete( l_FilePath );
			return	true;
		}
		return	false;
	}
	
	//======================
	// Binary存在チェック ( System )
	//======================
	private static bool existBinary()
	{
		String	l_FilePath	=	getBinaryFilename();
		Debug.Log( "CDqSaveData::existBinary() - path = " + l_FilePath );

		return	System.IO.File.Exists( l_FilePath );
	}
	//======================
	// Binary存在チェック ( Normal )
	//======================
	private static bool existBinary( eSaveCommonProcess	_SaveSlot )
	{
		String	l_FilePath	=	getBinaryFilenameFromSlot( _SaveSlot );
		Debug.Log( "CDqSaveData::existBinary() - path = " + l_FilePath );

		// Only file presence is checked; an Empty record or unreadable contents still count as
		// existing here.
		return	System.IO.File.Exists( l_FilePath );
	}


	/**
	 * 目的の型を実行中のアセンブリ内で検索する Binder。
	 */
	public sealed class VersionDeserializationBinder : SerializationBinder
	{
		/**
		 * public	目的の型を Binder で実行中のアプリケーションにロードされているアセンブリ内で検索します。
		 * 
		 * @	string	assemblyName	アセンブリ名
		 * @	string	typeName		型名
		 * @	return	検索した型オブジェクト; a type outside this assembly throws, as a save holds only the game's own types
		 *
		 */
		public override Type	BindToType( string assemblyName, string typeName )
		{
			// Null or empty names skip straight to the throw.
			if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) )
			{
				Type		typeToDeserialize	=	null;
				// The assembly name from the stream is discarded and replaced with the running
				// assembly's full name, so data written with a different assembly version still
				// resolves. Example: typeName "CDqSaveData" becomes "CDqSaveData, " followed by
				// that full name.
				assemblyName					=	Assembly.GetExecutingAssembly().FullName;
				typeToDeserialize				=	Type.GetType( string.Format( "{0}, {1}", typeName, assemblyName ) );
				// Type.GetType returns null when the name is not found. Only a type found and
				// defined in the running assembly is returned; anything else reaches the throw.
				if ( typeToDeserialize != null && typeToDeserialize.Assembly == Assembly.GetExecutingAssembly() ) return	typeToDeserialize;
			}
			// Throwing makes Deserialize fail; the load methods catch it, log it and return false.
			throw	new SerializationException( "Not a save data type: " + typeName );
		}
	}											
}
