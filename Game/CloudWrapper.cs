/*
 * Packs the local save files into one versioned blob, splits it into at most four Google Play
 * Games cloud state slots, and uploads or downloads those slots one at a time, unpacking a
 * download back into the files. Save and Load only arm a run. Update then issues one LoadState or
 * UpdateStateImmediate call whenever mRequest is set, and each OnStateLoaded or OnStateSaved
 * callback sets mRequest again to release the next slot. A failing callback pushes mSlot to
 * mSlotMax and clears mSlotData, so the next Update ends the run with ERROR. Callers poll isBusy
 * and then read result.
 */
using UnityEngine;
using System;
using System.IO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Registered as the listener on every slot call, so the three callbacks below receive the Play
/// Games results.
/// </summary>
public class CloudWrapper : MonoBehaviour, OnStateLoadedListener {
	private const int INT_SIZE = 4;
	private const int LONG_SIZE = 8;

	/// <summary>
	/// Each cloud slot holds at most 262144 bytes, header included.
	/// </summary>
	private const int CLOUD_SLOT_SIZE = 256 * 1024;
	private const int CLOUD_SLOT_COUNT = 4;

	/// <summary>
	/// A file record is an 8-byte header, a 4-byte id then a 4-byte payload length, followed by the
	/// file bytes.
	/// </summary>
	private const int FILE_HEADER_ID_OFFSET = 0;
	private const int FILE_HEADER_ID_SIZE = INT_SIZE;
	private const int FILE_HEADER_LENGTH_OFFSET = FILE_HEADER_ID_OFFSET + FILE_HEADER_ID_SIZE;
	private const int FILE_HEADER_LENGTH_SIZE = INT_SIZE;
	private const int FILE_HEADER_SIZE = FILE_HEADER_LENGTH_OFFSET + FILE_HEADER_LENGTH_SIZE;
	private const int FILE_DATA_OFFSET = FILE_HEADER_SIZE;
	
	/// <summary>
	/// The packed blob starts with an 8-byte header, the app version code then the record count,
	/// followed by the records.
	/// </summary>
	private const int FILES_HEADER_VERSION_OFFSET = 0;
	private const int FILES_HEADER_VERSION_SIZE = INT_SIZE;
	private const int FILES_HEADER_COUNT_OFFSET = FILES_HEADER_VERSION_OFFSET + FILES_HEADER_VERSION_SIZE;
	private const int FILES_HEADER_COUNT_SIZE = INT_SIZE;
	private const int FILES_HEADER_SIZE = FILES_HEADER_COUNT_OFFSET + FILES_HEADER_COUNT_SIZE;
	private const int FILES_DATA_OFFSET = FILES_HEADER_SIZE;

	/// <summary>
	/// Every slot starts with a 20-byte header: timestamp at 0, slot index at 8, slot count at 12
	/// and payload length at 16, so SLOT_DATA_SIZE_MAX is 262124.
	/// </summary>
	private const int SLOT_HEADER_TIMESTAMP_OFFSET = 0;
	private const int SLOT_HEADER_TIMESTAMP_SIZE = LONG_SIZE;
	private const int SLOT_HEADER_SLOT_OFFSET = SLOT_HEADER_TIMESTAMP_OFFSET + SLOT_HEADER_TIMESTAMP_SIZE;
	private const int SLOT_HEADER_SLOT_SIZE = INT_SIZE;
	private const int SLOT_HEADER_COUNT_OFFSET = SLOT_HEADER_SLOT_OFFSET + SLOT_HEADER_SLOT_SIZE;
	private const int SLOT_HEADER_COUNT_SIZE = INT_SIZE;
	private const int SLOT_HEADER_LENGTH_OFFSET = SLOT_HEADER_COUNT_OFFSET + SLOT_HEADER_COUNT_SIZE;
	private const int SLOT_HEADER_LENGTH_SIZE = INT_SIZE;
	private const int SLOT_HEADER_SIZE = SLOT_HEADER_LENGTH_OFFSET + SLOT_HEADER_LENGTH_SIZE;
	private const int SLOT_DATA_OFFSET = SLOT_HEADER_SIZE;
	private const int SLOT_DATA_SIZE_MAX = CLOUD_SLOT_SIZE - SLOT_HEADER_SIZE;
	
	/// <summary>
	/// Values are stored as record ids; Id2Name maps SAVEDATA0_BIN through SAVEDATA5_BIN in order
	/// onto eSaveCommonProcess, and FILE_MAX is the record count a save writes.
	/// </summary>
	public enum eFileId {
		SAVEDATA_BIN,
		SAVEDATA0_BIN,
		SAVEDATA1_BIN,
		SAVEDATA2_BIN,
		SAVEDATA3_BIN,
		SAVEDATA4_BIN,
		SAVEDATA5_BIN,
		FILE_MAX,
	}
	
	public enum eResult {
		SUCCESS,
		ERROR,
		ERROR_VERSION,
	}

	/// <summary>
	/// Only LOAD and SAVE are advanced by Update; SIGNIN returns to IDLE from the Authenticate
	/// callback.
	/// </summary>
	private enum eState {
		IDLE,
		SIGNIN,
		SIGNOUT,
		LOAD,
		SAVE,
	}

	private eState mState;
	/// <summary>
	/// Cleared by Update as it issues a slot call and set again by each callback, so only one call
	/// is in flight at a time.
	/// </summary>
	private bool mRequest;
	private eResult mResult;
	
	/// <summary>
	/// mSlot is the next slot to request and mSlotMax the number to process; a null mSlotData when
	/// the run ends means it failed.
	/// </summary>
	private int mSlot;
	private int mSlotMax;
	private byte[][] mSlotData;
	
	private void Start() {
		mState = eState.IDLE;
		mRequest = false;
		// Makes Play Games the active Social platform, which the casts of Social.Active below
		// depend on.
		PlayGamesPlatform.Activate();
	}

	private void Update() {
		switch ( mState ) {
		case eState.LOAD:
			LoadUpdata();
			break;

		case eState.SAVE:
			SaveUpdate();
			break;
		}
	}

	/// <summary>
	/// Ignored when already signed in or while another run is active; result is set only when
	/// Authenticate calls back.
	/// </summary>
	public void SignIn() {
		if ( authenticated == true ) {
			return;
		}
		
		if ( mState != eState.IDLE ) {
			return;
		}
		mState = eState.SIGNIN;

		Social.localUser.Authenticate( (bool success) => {
			mState = eState.IDLE;
			mResult = (success == true)? eResult.SUCCESS : eResult.ERROR;
		} );
	}
	
	/// <summary>
	/// Leaves mState and mResult unchanged, so callers see no busy period or new result for a
	/// sign-out.
	/// </summary>
	public void SignOut() {
		if ( authenticated == false ) {
			return;
		}
		
		if ( mState != eState.IDLE ) {
			return;
		}
		
		((PlayGamesPlatform)Social.Active).SignOut();
	}
	
	/// <summary>
	/// mSlotMax starts at 1 because the real slot count is only known from slot 0's header;
	/// OnStateLoaded then raises it.
	/// </summary>
	public void Load() {
		if ( authenticated == false ) {
			return;
		}
		
		if ( mState != eState.IDLE ) {
			return;
		}
		mState = eState.LOAD;
		
		// Arms the first request so the next Update asks for slot 0.
		mRequest = true;

		mSlot = 0;
		mSlotMax = 1;
	}
	
	public void Save() {
		if ( authenticated == false ) {
			return;
		}
		
		if ( mState != eState.IDLE ) {
			return;
		}
		mState = eState.SAVE;
		
		mRequest = true;
		
		// The whole save is read, packed and split here synchronously, before any upload starts.
		mSlotData = MakeSaveData();

		mSlot = 0;
		mSlotMax = mSlotData.Length;
		// A save needing more slots than the loader accepts is not uploaded and ends as ERROR.
		if ( mSlotMax > CLOUD_SLOT_COUNT ) {
			mSlotMax = 0;
			mSlotData = null;
		}
	}
	
	/// <summary>
	/// Issues at most one request per callback. Once mSlot reaches mSlotMax it joins and unpacks
	/// the collected slots, or reports ERROR if a callback cleared mSlotData.
	/// </summary>
	private void LoadUpdata() {
		if ( mRequest == false ) {
			return;
		}
		mRequest = false;

		if ( mSlot < mSlotMax ) {
			((PlayGamesPlatform)Social.Active).LoadState( mSlot, this );
			
			mSlot++;
		}
		else {
			mState = eState.IDLE;

			if ( mSlotData != null ) {
				mResult = MakeLoadData( mSlotData );
			}
			else {
				mResult = eResult.ERROR;
			}

			mSlotData = null;
		}
	}

	/// <summary>
	/// When the size check left mSlotMax at 0, the first call goes straight to the else branch and
	/// reports ERROR because mSlotData is null.
	/// </summary>
	private void SaveUpdate() {
		if ( mRequest == false ) {
			return;
		}
		mRequest = false;
		
		if ( mSlot < mSlotMax ) {
			((PlayGamesPlatform)Social.Active).UpdateStateImmediate( mSlot, mSlotData[mSlot], this );
			
			mSlot++;
		}
		else {
			mState = eState.IDLE;
			
			if ( mSlotData != null ) {
				mResult = eResult.SUCCESS;
			}
			else {
				mResult = eResult.ERROR;
			}
			
			mSlotData = null;
		}
	}

	/// <summary>
	/// Slot 0 must carry a count from 1 to CLOUD_SLOT_COUNT; that count allocates mSlotData and
	/// becomes mSlotMax, and later slots are kept only with an index inside that array.
	/// </summary>
	public void OnStateLoaded( bool success, int slot, byte[] data ) {
		GooglePlayGames.OurUtils.Logger.d( "OnStateLoaded(" + success + ", " + slot + ", " + data + ")" );

		// Forcing mSlot to mSlotMax makes the next Update finish the run, and the null mSlotData
		// turns that finish into ERROR.
		if ( success == false || data == null ) {
			mSlot = mSlotMax;
			mSlotData = null;
		}
		else if ( mState == eState.LOAD ) {
			bool valid = data.Length >= SLOT_HEADER_SIZE;
			if ( valid && slot == 0 ) {
				int count = GetInt( data, SLOT_HEADER_COUNT_OFFSET );
				valid = count > 0 && count <= CLOUD_SLOT_COUNT;
				if ( valid ) {
					mSlotMax = count;
					mSlotData = new byte[count][];
				}
			}
			if ( valid && mSlotData != null && slot >= 0 && slot < mSlotData.Length ) {
				mSlotData[slot] = data;
			}
			else {
				mSlot = mSlotMax;
				mSlotData = null;
			}
		}

		// Set on every path, so Update always moves on to either the next slot or the end of the
		// run.
		mRequest = true;
	}

	/// <summary>
	/// On a conflict the server copy wins while loading and the local copy wins while saving.
	/// </summary>
	public byte[] OnStateConflict ( int slot, byte[] localData, byte[] serverData ) {
		GooglePlayGames.OurUtils.Logger.d( "OnStateConflict(" + slot + ", " + localData + ", " + serverData + ")" );
		
		if ( mState == eState.LOAD ) {
			return serverData;
		}
		else {
			return localData;
		}
	}
	
	/// <summary>
	/// A failed save ends the run as ERROR the same way a failed load does.
	/// </summary>
	public void OnStateSaved( bool success, int slot ) {
		GooglePlayGames.OurUtils.Logger.d( "OnStateSaved(" + success + ", " + slot + ")" );
		
		if ( success == false ) {
			mSlot = mSlotMax;
			mSlotData = null;
		}
		
		mRequest = true;
	}
	
	/// <summary>
	/// Runs in two passes. The first walks every record header and checks its length fits in the
	/// remaining bytes without writing anything, so a truncated blob leaves all files untouched;
	/// the second writes each record. A blob with a higher version code than the installed app
	/// returns ERROR_VERSION.
	/// </summary>
	private eResult MakeLoadArray( byte[] files ) {
		if ( files.Length < FILES_HEADER_SIZE ) {
			return eResult.ERROR;
		}

		int version = GetInt( files, FILES_HEADER_VERSION_OFFSET );
		if ( version > GetVersion() ) {
			return eResult.ERROR_VERSION;
		}

		int count = GetInt( files, FILES_HEADER_COUNT_OFFSET );
		GooglePlayGames.OurUtils.Logger.d( "FILE COUNT : " + count );
		if ( count < 0 ) {
			return eResult.ERROR;
		}

		int offset = FILES_DATA_OFFSET;

		for ( int a=0; a<count; a++ ) {
			if ( files.Length - offset < FILE_HEADER_SIZE ) {
				return eResult.ERROR;
			}
			int check_length = GetInt( files, offset + FILE_HEADER_LENGTH_OFFSET );
			// Example: a 100-byte blob at offset 8 leaves 92 bytes, so after the 8-byte header a
			// length above 84 is rejected.
			if ( check_length < 0 || check_length > files.Length - offset - FILE_HEADER_SIZE ) {
				return eResult.ERROR;
			}
			offset += FILE_HEADER_SIZE + check_length;
		}

		offset = FILES_DATA_OFFSET;
		
		for ( int a=0; a<count; a++ ) {
			int file_id = GetInt( files, offset + FILE_HEADER_ID_OFFSET );
			int file_length = GetInt( files, offset + FILE_HEADER_LENGTH_OFFSET );
			
			// Ids that Id2Name cannot map give a null name; their bytes are stepped over by the
			// offset update below.
			string fname = ( file_id >= 0 )? Id2Name( (eFileId)file_id ) : null;
			if ( fname != null ) {
				using( FileStream fs = File.Create( fname ) ) {
					fs.Write( files, offset + FILE_DATA_OFFSET, file_length );
					GooglePlayGames.OurUtils.Logger.d( "FILE WRITE " + fname + " : " + file_length );
				}
			}
			offset += FILE_HEADER_SIZE + file_length;
		}
		
		return eResult.SUCCESS;
	}
	
	/// <summary>
	/// Reads each id below FILE_MAX into its own record and appends them after the blob header,
	/// writing FILE_MAX as the count.
	/// </summary>
	private byte[] MakeSaveArray() {
		byte[][] files = new byte[(int)eFileId.FILE_MAX][];
		int files_length = 0;
		for ( int a=0; a<(int)eFileId.FILE_MAX; a++ ) {
			files[a] = File2Byte( (eFileId)a );
			files_length += files[a].Length;
		}
		
		GooglePlayGames.OurUtils.Logger.d( "TOTAL SIZE : " + files_length );

		int length = GetFilesSize( files_length );
		
		GooglePlayGames.OurUtils.Logger.d( "FILES SIZE : " + length );

		byte[] files_data = new byte[length];
		
		int version = GetVersion();
		SetArray( version, files_data, FILES_HEADER_VERSION_OFFSET );
		
		SetArray( (int)eFileId.FILE_MAX, files_data, FILES_HEADER_COUNT_OFFSET );

		int offset = FILES_DATA_OFFSET;

		for ( int a=0; a<(int)eFileId.FILE_MAX; a++ ) {
			int file_length = files[a].Length;
			Buffer.BlockCopy( files[a], 0, files_data, offset, file_length );
			
			offset += file_length;
		}
		
		return files_data;
	}
	
	/// <summary>
	/// Checks that every slot shares slot 0's timestamp, that indexes run 0, 1, 2 in order, and
	/// that each payload length fits its buffer, then joins the payloads for MakeLoadArray. The
	/// shared timestamp keeps slots of two different saves from being mixed.
	/// </summary>
	private eResult MakeLoadData ( byte[][] slotData ) {
		int length = 0;
		int slotCount = GetInt(slotData[0], SLOT_HEADER_COUNT_OFFSET);
		if ( slotCount != slotData.Length ) {
			return eResult.ERROR;
		}
		int[] slotLength = new int[slotCount];
		int position = 0;
		
		GooglePlayGames.OurUtils.Logger.d( "SLOT COUNT : " + GetInt(slotData[0], SLOT_HEADER_COUNT_OFFSET) );

		long timestamp = GetLong( slotData[0], SLOT_HEADER_TIMESTAMP_OFFSET );
		GooglePlayGames.OurUtils.Logger.d( "SLOT TIMESTAMP : " + timestamp );

		foreach ( byte[] slot in slotData ) {
			GooglePlayGames.OurUtils.Logger.d( "SLOT TIMESTAMP : " + GetLong( slot, SLOT_HEADER_TIMESTAMP_OFFSET ) );

			if ( timestamp != GetLong( slot, SLOT_HEADER_TIMESTAMP_OFFSET ) ) {
				return eResult.ERROR;
			}

			int index = GetInt( slot, SLOT_HEADER_SLOT_OFFSET );
			GooglePlayGames.OurUtils.Logger.d( "SLOT : " + index );
			if ( index != position ) {
				return eResult.ERROR;
			}
			position++;

			int data_length = GetInt( slot, SLOT_HEADER_LENGTH_OFFSET );
			if ( data_length < 0 || data_length > slot.Length - SLOT_DATA_OFFSET ) {
				return eResult.ERROR;
			}
			slotLength[index] = data_length;
			GooglePlayGames.OurUtils.Logger.d( "SLOT SIZE[" + index + "] : " + slotLength[index] );
			
			length += slotLength[index];
		}
		
		GooglePlayGames.OurUtils.Logger.d( "FILES SIZE : " + length );

		byte[] files_data = new byte[length];

		int offset = 0;
		int index2 = 0;
		foreach ( byte[] slot in slotData ) {
			Buffer.BlockCopy( slot, SLOT_DATA_OFFSET, files_data, offset, slotLength[index2] );
			offset += slotLength[index2];
			index2++;
		}

		return MakeLoadArray( files_data );
	}
	
	/// <summary>
	/// One header stamped with DateTime.Now ticks and the slot count is copied into every slot;
	/// each slot then gets its own index and payload length.
	/// </summary>
	private byte[][] MakeSaveData() {
		byte[] data = MakeSaveArray();

		int data_length = data.Length;
		
		byte[] sheader = new byte[SLOT_HEADER_SIZE];
		
		SetArray( DateTime.Now.Ticks, sheader, SLOT_HEADER_TIMESTAMP_OFFSET );
		
		// Ceiling division: a 300000-byte blob needs (300000 + 262123) / 262124 = 2 slots, holding
		// 262124 and 37876 bytes. The 8-byte blob header guarantees at least one slot.
		int slot_max = (data_length + SLOT_DATA_SIZE_MAX - 1) / SLOT_DATA_SIZE_MAX;
		SetArray( slot_max, sheader, SLOT_HEADER_COUNT_OFFSET );

		byte[][] slotData = new byte[slot_max][];
		
		int offset = 0;
		for ( int a=0; a<slot_max; a++ ) {
			int slot_length = (data_length-offset > SLOT_DATA_SIZE_MAX)? SLOT_DATA_SIZE_MAX : data_length-offset;
			
			int slot_size = GetSlotSize( slot_length );
			
			byte[] slot = new byte[slot_size];
			
			Buffer.BlockCopy( sheader, 0, slot, 0, SLOT_HEADER_SIZE );
			
			Buffer.BlockCopy( data, offset, slot, SLOT_DATA_OFFSET, slot_length );
			
			SetArray( a, slot, SLOT_HEADER_SLOT_OFFSET );
			SetArray( slot_length, slot, SLOT_HEADER_LENGTH_OFFSET );
			
			slotData[a] = slot;
			
			offset += slot_length;
		}
		
		return slotData;
	}

	/// <summary>
	/// Reads versionName from the Android package info through JNI and folds each dot-separated
	/// part in base 1000, so "1.2.3" becomes 1002003. A non-numeric part makes Int32.Parse throw.
	/// </summary>
	private int GetVersion() {
		AndroidJavaClass up = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject app = up.GetStatic<AndroidJavaObject>( "currentActivity" );
		String name = app.Call<String>( "getPackageName" );
		
		AndroidJavaObject pm = app.Call<AndroidJavaObject>( "getPackageManager" );
		int flags = new AndroidJavaClass( "android.content.pm.PackageManager" ).GetStatic<int>( "GET_META_DATA" );
		AndroidJavaObject info = pm.Call<AndroidJavaObject>( "getPackageInfo", name, flags );
		String versionName = info.Get<string>( "versionName" );
		GooglePlayGames.OurUtils.Logger.d( "versionName : " + versionName );

		string[] version = versionName.Split( '.' );
		int versionCode = 0;
		foreach ( string sv in version ) {
			versionCode *= 1000;
			versionCode += Int32.Parse( sv );
		}
		
		GooglePlayGames.OurUtils.Logger.d( "versionCode : " + versionCode );
		
		return versionCode;
	}
	
	/// <summary>
	/// Builds one record: the header with the id and the file's length, then the file contents read
	/// in after the header.
	/// </summary>
	private byte[] File2Byte( eFileId id ) {
		byte[] buffer = null;

		string fname = Id2Name( id );
		if ( fname != null ) {
			using ( FileStream fs = File.OpenRead( fname ) ) {
				GooglePlayGames.OurUtils.Logger.d( "FILE OPEN : " + fname );
				int size = (int)fs.Length;
				GooglePlayGames.OurUtils.Logger.d( "FILE LENGTH " + fname + " : " + size );

				buffer = new byte[GetFileSize(size)];
				
				SetArray( (int)id, buffer, FILE_HEADER_ID_OFFSET );
				
				SetArray( size, buffer, FILE_HEADER_LENGTH_OFFSET );

				int read_size = fs.Read( buffer, FILE_DATA_OFFSET, size );
				GooglePlayGames.OurUtils.Logger.d( "FILE READ " + fname + " : " + read_size );
			}
		}
		
		return buffer;
	}
	
	/// <summary>
	/// SAVEDATA_BIN has its own filename; the numbered ids become eSaveCommonProcess values 0 to 5
	/// by subtracting SAVEDATA0_BIN. Ids at or above FILE_MAX give null.
	/// </summary>
	private string Id2Name( eFileId id ) {
		string fname;
		if ( id == eFileId.SAVEDATA_BIN ) {
			fname = StorageAccessor.getBinaryFilename();
		}
		else if ( id < eFileId.FILE_MAX ) {
			eSaveCommonProcess process = (eSaveCommonProcess)( id - eFileId.SAVEDATA0_BIN );
			fname = StorageAccessor.getBinaryFilenameFromSlot( process );
		}
		else {
			GooglePlayGames.OurUtils.Logger.d( "FileID ERROR" );
			fname = null;
		}
		GooglePlayGames.OurUtils.Logger.d( "FILENAME : " + fname );
		return fname;
	}

	/// <summary>
	/// Little-endian, lowest byte first: 0x01020304 is stored as 04,03,02,01.
	/// </summary>
	private void SetArray( int v, byte[] a, int offset ) {
		for ( int i=0; i<INT_SIZE; i++ ) {
			a[offset+i] = (byte)((v>>(8*i))&0xff);
		}
		GooglePlayGames.OurUtils.Logger.d( string.Format("INT : {0:X8}", v ) );
		GooglePlayGames.OurUtils.Logger.d( string.Format("BYTE : {0:X2},{1:X2},{2:X2},{3:X2}", a[offset], a[offset+1], a[offset+2], a[offset+3] ) );
	}
	
	private void SetArray( long v, byte[] a, int offset ) {
		for ( int i=0; i<LONG_SIZE; i++ ) {
			a[offset+i] = (byte)((v>>(8*i))&0xff);
		}
		GooglePlayGames.OurUtils.Logger.d( string.Format("LONG : {0:X16}", v ) );
		GooglePlayGames.OurUtils.Logger.d( string.Format("BYTE : {0:X2},{1:X2},{2:X2},{3:X2},{4:X2},{5:X2},{6:X2},{7:X2}", a[offset], a[offset+1], a[offset+2], a[offset+3], a[offset+4], a[offset+5], a[offset+6], a[offset+7] ) );
	}

	/// <summary>
	/// Reverses SetArray: bytes 04,03,02,01 read back as 0x01020304. A top byte of 0x80 or more
	/// gives a negative int, which the count and length checks reject.
	/// </summary>
	private int GetInt( byte[] a, int offset ) {
		int v = 0;
		for ( int i=0; i<INT_SIZE; i++ ) {
			v += (a[offset+i] & 0xff) << ((8*i) & 0x1F);
		}
		GooglePlayGames.OurUtils.Logger.d( string.Format("BYTE : {0:X2},{1:X2},{2:X2},{3:X2}", a[offset], a[offset+1], a[offset+2], a[offset+3] ) );
		GooglePlayGames.OurUtils.Logger.d( string.Format("INT : {0:X8}", v ) );
		return v;
	}
	
	/// <summary>
	/// Same little-endian decoding as GetInt over eight bytes, used for the slot timestamp.
	/// </summary>
	private long GetLong( byte[] a, int offset ) {
		long v = 0;
		for ( int i=0; i<LONG_SIZE; i++ ) {
			v += ((long)a[offset+i] & 0xff) << ((8*i) & 0x3F);
		}
		GooglePlayGames.OurUtils.Logger.d( string.Format("BYTE : {0:X2},{1:X2},{2:X2},{3:X2},{4:X2},{5:X2},{6:X2},{7:X2}", a[offset], a[offset+1], a[offset+2], a[offset+3], a[offset+4], a[offset+5], a[offset+6], a[offset+7] ) );
		GooglePlayGames.OurUtils.Logger.d( string.Format("LONG : {0:X16}", v ) );
		return v;
	}
	
	private int GetFileSize( int datasize )	{ return FILE_HEADER_SIZE + datasize; }

	private int GetFilesSize( int datasize ) { return FILES_HEADER_SIZE + datasize; }

	private int GetSlotSize( int datasize )	{ return SLOT_HEADER_SIZE + datasize; }

	public bool authenticated {
		get { return Social.localUser.authenticated; }
	}

	/// <summary>
	/// True from a Save, Load or SignIn call until that run finishes; read result only after this
	/// turns false.
	/// </summary>
	public bool isBusy {
		get { return mState != eState.IDLE; }
	}
	
	public eResult result {
		get { return mResult; }
	}

	private string tmpPath {
		get { return Application.temporaryCachePath; }
	}
}
