/*
 * Loads the battle action message tables from tag-based script files and answers lookups against
 * them. Each Load* method clears its list, reads a file, and passes the buffer to a g_Load*File
 * method. That method resets the shared cursors, clears the list again, registers a tag table on a
 * CScriptInterpreter and runs the script. Each tag table pairs tag names with callbacks that read
 * arguments from the SPI_STACK and write into the static lists, so a count tag must come before
 * its entries and an ID tag before its SCENE tags. The lookups then scan those lists in load
 * order.
 */
using System;
using UnityEngine;

//---とりあえず定義
public class IF_ANALYZE_INFO {
	public short now_code;		//この行の命令番号
	public short actor_num;		//この命令のActor数
	public short target_num;	//この命令のTarget数
};

//---------------------------------------------------------------------------
//	インタープリタファンクション用読み込みテーブル
//--
public class BtlIfCode {
	public BTLIF if_code;     //命令番号
	public sbyte key_word_len;//キーワードのバイト数
	public string key_word;    //キーワードの文字へのポインタ
	public BtlIfFunc pFunc;    //実行するファンクション
	public BtlIfCode() {
		if_code = BTLIF.NONE;
		key_word_len = 0;
		key_word = String.Empty;
		pFunc = null;
	}
	/// <summary>
	/// Fields are stored exactly as given; key_word_len is not derived from key_word here, so the
	/// caller keeps the two consistent.
	/// </summary>
	public BtlIfCode(BTLIF ifc, sbyte kwl, string kwd, BtlIfFunc fnc) {
		if_code = ifc;
		key_word_len = kwl;
		key_word = kwd;
		pFunc = fnc;
	}
};

//---------------------------------------------------------------------
//	ドイツ語版専用
//リファレンスネームを再格納用
public class GERMAN_REFER_NAME {
	public string str;				//名前を格納しているマクロポインタ
	public string replacePtr;				//置換箇所
	public CBtlMessage.CBTLMES_NAMEINFO replaceInfo = CBtlMessage.CBTLMES_NAMEINFO.empty;		//置換した変数の情報

	public GERMAN_REFER_NAME(string str, string replacePtr, ref CBtlMessage.CBTLMES_NAMEINFO replaceInfo) {
		this.str = str;
		this.replacePtr = replacePtr;
		this.replaceInfo = replaceInfo;
	}
}

//マクロ呼び出しの引数格納用
public class GERMAN_MACRO_ARGUMENT {
	public string beginSrc;		//置換する文字列
	public string dstName;		//置換後の名前				
	public int codeLength;		//名前の長さ

	/// <summary>
	/// Only codeLength is set; beginSrc and dstName stay null until assigned.
	/// </summary>
	public GERMAN_MACRO_ARGUMENT() {
		codeLength = 0;
	}
}

//-------------------------------------------------------------------

//---------------------------------------------------------------------------
//	アクションメッセージファイル読み込み用
//--
public static class btl_msg_act {

    /// <summary>
    /// The two scene tables are read through file.LoadFile2, while the three text tables go through
    /// lang_func.LoadFile2_Lang.
    /// </summary>
    public const string ACT_MES_FILE_MAPPATH = "actmsg_4.txt";
    public const string ACT_MES_TEXT_FILE_MAPPATH = "actmsg_text_3.txt";
    public const string ACT_EFF_MES_FILE_MAPPATH = "acteffmsg_2.txt";
    public const string ACT_EFF_MES_TEXT_FILE_MAPPATH = "acteffmsg_text_2.txt";
    public const string ACT_EXT_MES_TEXT_FILE_MAPPATH = "actextmsg_text_2.txt";

	/// <summary>
	/// Cursors written by the ID and TEXT callbacks and read by the SCENE callbacks that follow
	/// them; each g_Load*File method sets the relevant ones to null before running, so they only
	/// refer to entries of the current load.
	/// </summary>
	public static ACTION_MESSAGE	nowActionMessage = null;
	public static ACTION_MESSAGE_SCENE	nowActionMessageScene = null;
	public static ACTION_EFF_MESSAGE	nowActionEffMessage = null;
	public static ACTION_MESSAGE_SCENE	nowActionEffMessageScene = null;
	public static ACTION_MESSAGE_TEXT	nowActionMessageText = null;
	public static ACTION_MESSAGE_TEXT	nowActionEffMessageText = null;
	public static ACTION_MESSAGE_TEXT	nowActionExtMessageText = null;
	/// <summary>
	/// Static stores filled by the callbacks and searched by the lookup methods; their contents
	/// persist across scenes until Initialize clears them.
	/// </summary>
	public static CActionMessageList	ActionMessageList = new CActionMessageList();
	public static CActionEffMessageList	ActionEffMessageList = new CActionEffMessageList();
	public static CActionMessageTextList	ActionMessageTextList = new CActionMessageTextList();
	public static CActionEffMessageTextList	ActionEffMessageTextList = new CActionEffMessageTextList();
	public static CActionExtMessageTextList	ActionExtMessageTextList = new CActionExtMessageTextList();
	public static CActionMessageManager	ActionMessageMan = new CActionMessageManager();

	//デバッグメッセージ
	public static sbyte	_extern_debug_message_type = -1;			//message_type 0:no 1:message 2:effect
	public static BTLMES_ID	_extern_debug_message_id = BTLMES_ID.INVALID;

	/// <summary>
	/// Tag names of the action scene file and their handlers; handlers return 1 on success and 0
	/// when a table could not be allocated.
	/// </summary>
	private static SPI_TAG_PARAM[]	_tagparam_actmes = {
		new SPI_TAG_PARAM("VERSION", _ACTMES_VERSION),
		new SPI_TAG_PARAM("DATE", _ACTMES_DATE),
		new SPI_TAG_PARAM("ACT_MES_NUM", _ACTMES_ACT_MES_NUM),
		new SPI_TAG_PARAM("ACT_ID", _ACTMES_ACT_ID),
		new SPI_TAG_PARAM("SCENE", _ACTMES_SCENE),
		new SPI_TAG_PARAM("ACT_END", _ACTMES_ACT_END)
	};

	/// <summary>
	/// Same layout for the effect scene file, except that its ID tag carries an effect id, a
	/// subeffect id and a scene count.
	/// </summary>
	private static SPI_TAG_PARAM[]	_tagparam_acteffmes = {
		new SPI_TAG_PARAM("VERSION", _ACTEFFMES_VERSION),
		new SPI_TAG_PARAM("DATE", _ACTEFFMES_DATE),
		new SPI_TAG_PARAM("ACT_EFF_MES_NUM", _ACTEFFMES_ACT_EFF_MES_NUM),
		new SPI_TAG_PARAM("ACT_EFF_ID", _ACTEFFMES_ACT_EFF_ID),
		new SPI_TAG_PARAM("SCENE", _ACTEFFMES_SCENE),
		new SPI_TAG_PARAM("ACT_EFF_END", _ACTEFFMES_ACT_EFF_END)
	};

	/// <summary>
	/// Text file tags: a count tag followed by TEXT tags, each holding a message id and its string.
	/// </summary>
	private static SPI_TAG_PARAM[]	_tagparam_actmes_text = {
		new SPI_TAG_PARAM("VERSION", _ACTMESTXT_VERSION),
		new SPI_TAG_PARAM("DATE", _ACTMESTXT_DATE),
		new SPI_TAG_PARAM("ACT_MES_TEXT_NUM", _ACTMESTXT_NUM),
		new SPI_TAG_PARAM("ACT_MES_TEXT", _ACTMESTXT_TEXT)
	};


	private static SPI_TAG_PARAM[]	_tagparam_acteffmes_text = {
		new SPI_TAG_PARAM("VERSION", _ACTEFFMESTXT_VERSION),
		new SPI_TAG_PARAM("DATE", _ACTEFFMESTXT_DATE),
		new SPI_TAG_PARAM("ACT_EFF_MES_TEXT_NUM", _ACTEFFMESTXT_NUM),
		new SPI_TAG_PARAM("ACT_EFF_MES_TEXT", _ACTEFFMESTXT_TEXT)
	};


	private static SPI_TAG_PARAM[]	_tagparam_actextmes_text = {
		new SPI_TAG_PARAM("VERSION", _ACTEXTMESTXT_VERSION),
		new SPI_TAG_PARAM("DATE", _ACTEXTMESTXT_DATE),
		new SPI_TAG_PARAM("ACT_EXT_MES_TEXT_NUM", _ACTEXTMESTXT_NUM),
		new SPI_TAG_PARAM("ACT_EXT_MES_TEXT", _ACTEXTMESTXT_TEXT)
	};

	//======================================================================================
	//	アクションメッセージ用コールバック関数
	//======================================================================================
	public static int _ACTMES_VERSION(SPI_STACK st, int n){
		// Each spiGetStack* call reads the argument at st, and st++ moves to the next one, so
		// arguments are consumed in the order they appear after the tag.
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionMessageList.version_info.m_Version, str1);

		return 1;
	}
	public static int _ACTMES_DATE(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionMessageList.version_info.m_CreatedDateTime, str1); 

		return 1;
	}

	public static int _ACTMES_ACT_MES_NUM(SPI_STACK st, int n){
		var num = strinput.spiGetStackInt(st++);

		// Allocates capacity for num entries; message_num starts from the zero set by Initialize,
		// so this tag must precede every ACT_ID tag, and num must be at least the number of ACT_ID
		// tags that follow.
		ActionMessageList.message_list = mg_memory.NEW_TABLE<ACTION_MESSAGE>(null, num);
		if (ActionMessageList.message_list == null)
			return 0; //エラー

		return 1;
	}

	public static int _ACTMES_ACT_ID(SPI_STACK st, int n){
		var act_id = strinput.spiGetStackInt(st++);
		var scene_num = strinput.spiGetStackInt(st++);

		// Takes the next unused slot: with message_num at 2, the entry goes to index 2 and
		// message_num becomes 3.
		nowActionMessage = ActionMessageList.message_list[ActionMessageList.message_num];
		ActionMessageList.message_num++;

		nowActionMessage.action_id = (short)act_id;
		// The file's scene count is used only as capacity; scene_num is reset to 0 and then counts
		// SCENE tags as they arrive, so after loading it holds the number actually read, which
		// GetSceneMessage uses as its loop bound.
		nowActionMessage.scene_list = mg_memory.NEW_TABLE<ACTION_MESSAGE_SCENE>(null, scene_num);
		if (nowActionMessage.scene_list == null)
			return 0; //エラー
		nowActionMessage.scene_num = 0;

		return 1;
	}

	//	SCENE TYPE SPECIAL FOR_FIELD
	public static int _ACTMES_SCENE(SPI_STACK st, int n){
		// Appends to the scene list of the ACT_ID read last, so every SCENE tag belongs to the
		// preceding ACT_ID; its four values are read in the order type, special id, field flag,
		// message id, and each is narrowed to short.
		nowActionMessageScene = nowActionMessage.scene_list[nowActionMessage.scene_num];
		nowActionMessage.scene_num++;

		var scene_type = strinput.spiGetStackInt(st++);
		nowActionMessageScene.scene_type = (short)scene_type;

		var special_id = strinput.spiGetStackInt(st++);
		nowActionMessageScene.special_id = (short)special_id;

		var for_field = strinput.spiGetStackInt(st++);
		nowActionMessageScene.for_field = (short)for_field;

		var mes_id = strinput.spiGetStackInt(st++);
		nowActionMessageScene.mes_id = (short)mes_id;

		return 1;
	}

	/// <summary>
	/// Accepts the end tag without changing state; the next ACT_ID simply moves the cursor on.
	/// </summary>
	public static int _ACTMES_ACT_END(SPI_STACK st, int n){
		return 1;
	}

	//============================================
	//	アクション効果メッセージ用コールバック関数
	//============================================
	
	public static int _ACTEFFMES_VERSION(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionEffMessageList.version_info.m_Version, str1);

		return 1;
	}

	public static int _ACTEFFMES_DATE(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionEffMessageList.version_info.m_CreatedDateTime, str1); 

		return 1;
	}

	public static int _ACTEFFMES_ACT_EFF_MES_NUM(SPI_STACK st, int n){
		var num = strinput.spiGetStackInt(st++);

		ActionEffMessageList.message_list = mg_memory.NEW_TABLE<ACTION_EFF_MESSAGE>(null, num);
		if (ActionEffMessageList.message_list == null)
			return 0; //エラー

		return 1;
	}

	public static int _ACTEFFMES_ACT_EFF_ID(SPI_STACK st, int n){
		var act_effect_id = strinput.spiGetStackInt(st++);
		// A negative subeffect id stored here acts as a wildcard in GetActionEffMessage.
		var act_subeffect_id = strinput.spiGetStackInt(st++);
		var scene_num = strinput.spiGetStackInt(st++);

		nowActionEffMessage = ActionEffMessageList.message_list[ActionEffMessageList.message_num];
		ActionEffMessageList.message_num++;

		nowActionEffMessage.action_effect_id = (short)act_effect_id;
		nowActionEffMessage.action_subeffect_id = (short)act_subeffect_id;
		nowActionEffMessage.scene_list = mg_memory.NEW_TABLE<ACTION_MESSAGE_SCENE>(null, scene_num);
		if (nowActionEffMessage.scene_list == null)
			return 0; //エラー
		nowActionEffMessage.scene_num = 0;

		return 1;
	}

	//	SCENE TYPE SPECIAL FOR_FIELD
	public static int _ACTEFFMES_SCENE(SPI_STACK st, int n){
		// Same append rule as _ACTMES_SCENE, targeting the effect entry read last.
		nowActionEffMessageScene = nowActionEffMessage.scene_list[nowActionEffMessage.scene_num];
		nowActionEffMessage.scene_num++;

		var scene_type = strinput.spiGetStackInt(st++);
		nowActionEffMessageScene.scene_type = (short)scene_type;

		var special_id = strinput.spiGetStackInt(st++);
		nowActionEffMessageScene.special_id = (short)special_id;

		var for_field = strinput.spiGetStackInt(st++);
		nowActionEffMessageScene.for_field = (short)for_field;

		var mes_id = strinput.spiGetStackInt(st++);
		nowActionEffMessageScene.mes_id = (short)mes_id;

		return 1;
	}

	public static int _ACTEFFMES_ACT_EFF_END(SPI_STACK st, int n){
		return 1;
	}

	//============================================
	//	メッセージテキスト用コールバック関数
	//============================================
	
	public static int _ACTMESTXT_VERSION(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionMessageTextList.version_info.m_Version, str1);

		return 1;
	}

	public static int _ACTMESTXT_DATE(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionMessageTextList.version_info.m_CreatedDateTime, str1); 

		return 1;
	}

	//	TEXT_NUM
	public static int _ACTMESTXT_NUM(SPI_STACK st, int n){
		var num = strinput.spiGetStackInt(st++);

		ActionMessageTextList.message_text_list = mg_memory.NEW_TABLE<ACTION_MESSAGE_TEXT>(null, num);
		if (ActionMessageTextList.message_text_list == null)
			return 0; //エラー

		return 1;
	}

	public static int _ACTMESTXT_TEXT(SPI_STACK st, int n){
		var message_id = strinput.spiGetStackInt(st++);
		var message_text = strinput.spiGetStackString(st++);

		// Stores the next text entry at message_text_num; ids are not checked for duplicates, and
		// GetMessageText returns only the first entry with a given id.
		nowActionMessageText = ActionMessageTextList.message_text_list[ActionMessageTextList.message_text_num];
		ActionMessageTextList.message_text_num++;

		nowActionMessageText.message_id = (BTLMES_ID)message_id;
		nowActionMessageText.message_text = message_text;

		return 1;
	}

	public static int _ACTEFFMESTXT_VERSION(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionEffMessageTextList.version_info.m_Version, str1);

		return 1;
	}

	public static int _ACTEFFMESTXT_DATE(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionEffMessageTextList.version_info.m_CreatedDateTime, str1); 

		return 1;
	}

	//	TEXT_NUM
	public static int _ACTEFFMESTXT_NUM(SPI_STACK st, int n){
		var num = strinput.spiGetStackInt(st++);

		ActionEffMessageTextList.message_text_list = mg_memory.NEW_TABLE<ACTION_MESSAGE_TEXT>(null, num);
		if (ActionEffMessageTextList.message_text_list == null)
			return 0; //エラー

		return 1;
	}

	public static int _ACTEFFMESTXT_TEXT(SPI_STACK st, int n){
		var message_id = strinput.spiGetStackInt(st++);
		var message_text = strinput.spiGetStackString(st++);

		// Same append rule as _ACTMESTXT_TEXT, for the effect text table.
		nowActionEffMessageText = ActionEffMessageTextList.message_text_list[ActionEffMessageTextList.message_text_num];
		ActionEffMessageTextList.message_text_num++;

		nowActionEffMessageText.message_id = (BTLMES_ID)message_id;
		nowActionEffMessageText.message_text = message_text;

		return 1;
	}

	public static int _ACTEXTMESTXT_VERSION(SPI_STACK st, int n) {
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionExtMessageTextList.version_info.m_Version, str1);

		return 1;
	}

	public static int _ACTEXTMESTXT_DATE(SPI_STACK st, int n){
		var str1 = strinput.spiGetStackString(st++);

		Conversion.strcpy(out ActionExtMessageTextList.version_info.m_CreatedDateTime, str1); 

		return 1;
	}

	//	TEXT_NUM
	public static int _ACTEXTMESTXT_NUM(SPI_STACK st, int n){
		var num = strinput.spiGetStackInt(st++);

		ActionExtMessageTextList.message_text_list = mg_memory.NEW_TABLE<ACTION_MESSAGE_TEXT>(null, num);
		if (ActionExtMessageTextList.message_text_list == null)
			return 0; //エラー

		return 1;
	}

	public static int _ACTEXTMESTXT_TEXT(SPI_STACK st, int n){
		var message_id = strinput.spiGetStackInt(st++);
		var message_text = strinput.spiGetStackString(st++);

		// Same append rule as _ACTMESTXT_TEXT, for the extended text table.
		nowActionExtMessageText = ActionExtMessageTextList.message_text_list[ActionExtMessageTextList.message_text_num];
		ActionExtMessageTextList.message_text_num++;

		nowActionExtMessageText.message_id = (BTLMES_ID)message_id;
		nowActionExtMessageText.message_text = message_text;

		return 1;
	}

	//---------------------------------------------------------------------------
	//	アクションメッセージ
	//--
	public static bool g_LoadActMesFile(ref BytePtr buff, int size, mgCStack stack){
		// Returns true whenever a buffer is given; the outcome of the script run is not examined
		// here.
		CScriptInterpreter	sip = new CScriptInterpreter();

		// A false buffer returns before anything is cleared, so data from an earlier load stays in
		// place.
		if (!buff) {
			return false;
		}

		nowActionMessage = null;
		nowActionMessageScene = null;

		// Clearing before the run keeps entries from a previous file from mixing with this one,
		// because the callbacks append from message_num.
		ActionMessageList.Initialize();

		sip.SetTag(_tagparam_actmes);
		sip.SetScript(buff, size);

		//	実行
		sip.Run();

		return true;
	}

	//---------------------------------------------------------------------------
	//	アクション効果メッセージ
	//--
	public static bool g_LoadActEffMesFile(ref BytePtr buff, int size, mgCStack stack){
		// Same sequence as g_LoadActMesFile, dispatching through the effect tag table.
		CScriptInterpreter	sip = new CScriptInterpreter();

		if (!buff) {
			return false;
		}

		nowActionEffMessage = null;
		nowActionEffMessageScene = null;

		ActionEffMessageList.Initialize();

		sip.SetTag(_tagparam_acteffmes);
		sip.SetScript(buff, size);

		//	実行
		sip.Run();

		return true;
	}


	//---------------------------------------------------------------------------
	//	アクションメッセージテキスト
	//--
	public static bool g_LoadActMesTextFile(ref BytePtr buff, int size, mgCStack stack){
		// Same sequence for the action text table; only the text cursor needs resetting because
		// text tags have no nested entries.
		CScriptInterpreter	sip = new CScriptInterpreter();

		if (!buff) {
			return false;
		}

		nowActionMessageText = null;

		ActionMessageTextList.Initialize();

		sip.SetTag(_tagparam_actmes_text);
		sip.SetScript(buff, size);

		//	実行
		sip.Run();

		return true;
	}

	//---------------------------------------------------------------------------
	//	アクション効果メッセージテキスト
	//--
	public static bool g_LoadActEffMesTextFile(ref BytePtr buff, int size, mgCStack stack){
		// Same sequence for the effect text table.
		CScriptInterpreter	sip = new CScriptInterpreter();

		if (!buff) {
			return false;
		}

		nowActionEffMessageText = null;

		ActionEffMessageTextList.Initialize();

		sip.SetTag(_tagparam_acteffmes_text);
		sip.SetScript(buff, size);

		//	実行
		sip.Run();

		return true;
	}

	//---------------------------------------------------------------------------
	//	拡張メッセージテキスト
	//--
	public static bool g_LoadActExtMesTextFile(ref BytePtr buff, int size, mgCStack stack){
		// Same sequence for the extended text table.
		CScriptInterpreter sip = new CScriptInterpreter();

		if (!buff) {
			return false;
		}


		nowActionExtMessageText = null;

		ActionExtMessageTextList.Initialize();

		sip.SetTag(_tagparam_actextmes_text);
		sip.SetScript(buff, size);

		//	実行
		sip.Run();

		return true;
	}

	public static void g_InitBtlActionMessage(){
		ActionMessageList.Initialize();
	}

	public static void g_InitBtlActionEffMessage(){
		ActionEffMessageList.Initialize();
	}

	public static void g_InitBtlActionMessageText(){
		ActionMessageTextList.Initialize();
	}

	public static void g_InitBtlActionEffMessageText(){
		ActionEffMessageTextList.Initialize();
	}

	public static void g_InitBtlActionExtMessageText() {
		ActionExtMessageTextList.Initialize();
	}

	public static void LoadActionMessageData(FileBytePtr readbuff, mgCStack stack){
		// Clearing first means that if the file cannot be loaded, the list stays empty with count
		// 0, and every lookup on it returns null.
		g_InitBtlActionMessage();

		int filesize;
		if (file.LoadFile2(ACT_MES_FILE_MAPPATH, ref readbuff, out filesize)) {
			var bptr = (BytePtr)readbuff;
			// filesize from the loader bounds how much of the buffer the interpreter reads.
			g_LoadActMesFile(ref bptr, filesize, stack);
		}
	}

	public static void LoadActionEffMessageData(FileBytePtr readbuff, mgCStack stack){
		g_InitBtlActionEffMessage();

		int filesize;
		if (file.LoadFile2(ACT_EFF_MES_FILE_MAPPATH, ref readbuff, out filesize)) {
			var bptr = (BytePtr)readbuff;
			g_LoadActEffMesFile(ref bptr, filesize, stack);
		}
	}

	public static void LoadActionMessageText(FileBytePtr readbuff, mgCStack stack){
		g_InitBtlActionMessageText();

		int filesize;
		// Text files go through the language-aware loader, while the scene file above uses the
		// plain loader.
		if (lang_func.LoadFile2_Lang(ACT_MES_TEXT_FILE_MAPPATH, ref readbuff, out filesize)) {
			var bptr = (BytePtr)readbuff;
			g_LoadActMesTextFile(ref bptr, filesize, stack);
		}
	}

	public static void LoadActionEffMessageText(FileBytePtr readbuff, mgCStack stack){
		g_InitBtlActionEffMessageText();

		int filesize;
		if (lang_func.LoadFile2_Lang(ACT_EFF_MES_TEXT_FILE_MAPPATH, ref readbuff, out filesize)) {
			var bptr = (BytePtr)readbuff;
			g_LoadActEffMesTextFile(ref bptr, filesize, stack);
		}
	}

	public static void LoadActionExtMessageText(FileBytePtr readbuff, mgCStack stack) {
		g_InitBtlActionExtMessageText();

		int filesize;
		if (lang_func.LoadFile2_Lang(ACT_EXT_MES_TEXT_FILE_MAPPATH, ref readbuff, out filesize)) {
			var bptr = (BytePtr)readbuff;
			g_LoadActExtMesTextFile(ref bptr, filesize, stack);
		}
	}

	/// <summary>
	/// Chooses the best scene among the first scene_list_num entries for an ordered list of
	/// acceptable types. It then returns the progress-th scene that shares the winner's type,
	/// special id and field flag. message_priority receives the index of the winning type in
	/// search_scene_type, or stays -1 if nothing matched.
	/// </summary>
	public static ACTION_MESSAGE_SCENE SearchMessage(ACTION_MESSAGE_SCENE[] scene_list, int scene_list_num, ACTION_MESSAGE_SCENE_TYPE[] search_scene_type, int search_scene_type_num, ref int message_priority, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id, bool for_field, int progress){

		ACTION_MESSAGE_SCENE	dest_scene = null;
		//	優先順位
		message_priority = -1;

		for(int i=0;i<scene_list_num;i++){
			ACTION_MESSAGE_SCENE	scene = scene_list[i];
			if(scene == null) continue;

			for(int j=0;j<search_scene_type_num;j++){
				ACTION_MESSAGE_SCENE_TYPE	st = search_scene_type[j];

				if((int)st == scene.scene_type && special_id==scene.special_id){
					// A scene is accepted when its field flag equals the request, or as a fallback
					// when a field scene is requested and the scene is a non-field one; a
					// field-only scene never matches a non-field request.
					if((scene.for_field!=0) == for_field || for_field && scene.for_field==0){
						var b_change = false;
						if(!dest_scene){
							b_change = true;
						}
						else if(message_priority > j){
							b_change = true;
						}
						else if(message_priority == j && (dest_scene.for_field!=0)!=for_field && (scene.for_field!=0)==for_field){
							b_change = true;
						}
						//	入れ替え
						if(b_change){
							dest_scene = scene;
							message_priority = j;
						}
					}
				}

			}//j
		}//i

		//	メッセージの順番の判別
		if(dest_scene){
			// Second pass: counts, in list order, scenes identical to the winner in type, special
			// id and field flag. progress 0 gives the first, 1 the second, and with only two such
			// scenes, progress 2 gives null. message_priority keeps the winner's value.
			int	ftmp = 0;
			var bEnd = false;
			for(int i=0;i<scene_list_num;i++){
				ACTION_MESSAGE_SCENE	scene = scene_list[i];
				if(scene == null) continue;
				if(dest_scene.scene_type == scene.scene_type && dest_scene.special_id == scene.special_id && dest_scene.for_field == scene.for_field){
					if(progress==ftmp){
						dest_scene = scene;
						bEnd=true;
						break;
					}
					ftmp++;
				}
			}
			if(!bEnd){
				dest_scene = null;
			}
		}

		return dest_scene;
	}

	public static ACTION_MESSAGE_SCENE GetActionSceneMessage(ACTION_LIST_E action_id, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id=0, int progress=0){
		// Null when no entry has this action id or when no scene in it qualifies.
		return ActionMessageList.GetActionSceneMessage(action_id, scene_type, special_id, progress);
	}

	public static ACTION_MESSAGE_SCENE GetActionEffectSceneMessage(int action_effect_id, int action_subeffect_id, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id, int progress){
		return ActionEffMessageList.GetActionEffSceneMessage(action_effect_id, action_subeffect_id, scene_type, special_id, progress);
	}

	/// <summary>
	/// Null both when the text table is not loaded and when the id is absent, so a caller cannot
	/// tell these apart.
	/// </summary>
	public static string GetBtlActionMessageText(BTLMES_ID message_id){
		ACTION_MESSAGE_TEXT	mtext;
		mtext = ActionMessageTextList.GetMessageText(message_id);
		if(mtext){
			return mtext.message_text;
		}
		return null;
	}

	public static string GetBtlEffectMessageText(BTLMES_ID message_id){
		ACTION_MESSAGE_TEXT	mtext;
		mtext = ActionEffMessageTextList.GetMessageText(message_id);
		if(mtext){
			return mtext.message_text;
		}
		return null;
	}

	public static string GetBtlExtMessageText(BTLMES_ID message_id) {
		ACTION_MESSAGE_TEXT	mtext;
		mtext = ActionExtMessageTextList.GetMessageText(message_id);
		if (mtext) {
			return mtext.message_text;
		}
		return null;
	}

};

//---------------------------------------------------------------------------
//
//--
public class ACTION_MESSAGE_SCENE : CppClass{
	/// <summary>
	/// Stored as short; lookups compare it with the enum value cast to int.
	/// </summary>
	public short scene_type;	// ACTION_MESSAGE_SCENE_TYPE
	public short special_id;	// 単体メッセージかの判別
	public short for_field;		// フィールド時かの判別
	public short mes_id;		// メッセージID
};

/////かぶり条件
//{	TYPE_INFO	SPECIAL_ID FOR_FIELD
//	A0,F0
//	A1,F1
//	A2,F2	
//}

//---------------------------------------------------------------------------
//
//--
public class ACTION_MESSAGE : CppClass{
	public short action_id;
	public short scene_num;
	public ACTION_MESSAGE_SCENE[]	scene_list;

	//取得(ターゲット、進行状況)
	public ACTION_MESSAGE_SCENE GetSceneMessage(ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id=0, int progress=0) {
		int	ftmp;
		ACTION_MESSAGE_SCENE	scene;
		ftmp = 0;
		for (int i = 0; i < scene_num; i++) {
			scene = scene_list[i];
			var ok = false;
			switch (scene_type) {
			case ACTION_MESSAGE_SCENE_TYPE.P_OK:
			case ACTION_MESSAGE_SCENE_TYPE.M_OK:
				if (scene.scene_type == 1) {	//ACTION_MESSAGE_SCENE_TYPE.P_OK
					ok = true;
				}
				break;
			case ACTION_MESSAGE_SCENE_TYPE.P_NG:
			case ACTION_MESSAGE_SCENE_TYPE.M_NG:
				if (scene.scene_type == 2) {	//ACTION_MESSAGE_SCENE_TYPE.P_NG
					ok = true;
				}
				break;
			}

			if (scene.scene_type == (int)scene_type) {
				ok = true;
			}

			if (ok) {
				if (scene.special_id == special_id) {
					// ftmp counts matching scenes skipped so far: with progress 2, the first two
					// matches are skipped and the third is returned; null if fewer exist.
					if (ftmp >= progress) {
						return scene;
					} else {
						ftmp++;
					}
				}
			}

		}//i
		return null;
	}
};

//---------------------------------------------------------------------------
//	アクション効果メッセージ
//--
public class ACTION_EFF_MESSAGE : CppClass{
	public short	action_effect_id;		// ダメージ・回復効果ID
	public short	action_subeffect_id;	// ダメージの種類
	public short	scene_num;
	public ACTION_MESSAGE_SCENE[]	scene_list;
};

//---------------------------------------------------------------------------
//
//--
public class ACTION_MESSAGE_TEXT : CppClass{
	public BTLMES_ID	message_id;
	public string		message_text;
};

//---------------------------------------------------------------------------
//	アクションメッセージ格納用
//--
public class CActionMessageList : CppClass {
	public int						message_num;
	public ACTION_MESSAGE[]			message_list;
	public CVersionInfo				version_info = new CVersionInfo();

	public CActionMessageList() {
	}

	//	データ初期化
	public void Initialize(){
		// Drops the table and resets the count and version info; every lookup then returns null
		// until a load refills the list.
		version_info.Initialize();
		message_num = 0;
		message_list = null;
	}

	//アクションから検索
	public ACTION_MESSAGE GetActionMessage(ACTION_LIST_E action_id) {
		ACTION_MESSAGE	main;
		for(int i=0; i<message_num; ++i){
			main = message_list[i];
			if(main.action_id == (int)action_id){
				return main;
			}
		}
		return null;
	}

	//メッセージターゲット検索
	public ACTION_MESSAGE_SCENE GetActionSceneMessage(ACTION_LIST_E action_id, ACTION_MESSAGE_SCENE_TYPE scene_type, int special_id=0, int progress=0){
		// Returns null when the action has no entry, and otherwise whatever GetSceneMessage finds
		// for it.
		var main = GetActionMessage(action_id);
		if(!main) return null;
		return main.GetSceneMessage(scene_type, special_id, progress);
	}
};

//---------------------------------------------------------------------------
//	アクション効果メッセージ格納用
//--
public class CActionEffMessageList{
	public					int		message_num;
	public					ACTION_EFF_MESSAGE	[]	message_list;
	public					CVersionInfo	version_info = new CVersionInfo();

	public					CActionEffMessageList(){
							}
	//	データ初期化
	public void	Initialize(){
		version_info.Initialize();
		message_num = 0;
		message_list = null;
	}

	//-------------------- アクション効果から検索
	public ACTION_EFF_MESSAGE GetActionEffMessage(ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id){
		ACTION_EFF_MESSAGE	main;
		for(int i=0; i<message_num; ++i){
			main = message_list[i];
			if(main.action_effect_id == (int)action_effect_id){
				if(main.action_subeffect_id < 0 || 
					(main.action_subeffect_id >=0 && main.action_subeffect_id == (int)action_subeffect_id)){
					return main;
				}
			}
		}
		return null;
	}

	//-------------------- メッセージターゲット検索
	public ACTION_MESSAGE_SCENE GetActionEffSceneMessage(int action_effect_id, int action_subeffect_id, 
																		ACTION_MESSAGE_SCENE_TYPE scene_type, 
																		int special_id=0, int progress=0){
		return null;
	}

};

//---------------------------------------------------------------------------
//	アクションメッセージテキスト格納
//--
public class CActionMessageTextList{
	public					int		message_text_num;
	public					ACTION_MESSAGE_TEXT	[]	message_text_list;
	public CVersionInfo	version_info = new CVersionInfo();

	public						CActionMessageTextList(){
							}
	// データ初期化
	public void Initialize(){
		version_info.Initialize();
		message_text_num = 0;
		message_text_list = null;
	}

	/// <summary>
	/// First match in load order; the scan stops at message_text_num, the count of TEXT tags read,
	/// not at the table's capacity.
	/// </summary>
	public ACTION_MESSAGE_TEXT GetMessageText(BTLMES_ID message_id){
		ACTION_MESSAGE_TEXT	main;
		for(int i=0; i<message_text_num; ++i){
			main = message_text_list[i];
			if(main.message_id == message_id){
				return main;
			}
		}
		return null;
	}
};

//---------------------------------------------------------------------------
//	アクション効果メッセージテキスト格納
//--
public class CActionEffMessageTextList{
	public					int		message_text_num;
	public					ACTION_MESSAGE_TEXT	[]	message_text_list;
	public CVersionInfo	version_info = new CVersionInfo();

	public						CActionEffMessageTextList(){
							}
	// データ初期化
	public void Initialize(){
		version_info.Initialize();
		message_text_num = 0;
		message_text_list = null;
	}

	/// <summary>
	/// Same first-match scan as CActionMessageTextList.GetMessageText, over the effect texts.
	/// </summary>
	public ACTION_MESSAGE_TEXT GetMessageText(BTLMES_ID message_id){
		ACTION_MESSAGE_TEXT	main;
		for(int i=0; i<message_text_num; ++i){
			main = message_text_list[i];
			if(main.message_id == message_id){
				return main;
			}
		}
		return null;
	}
};

//---------------------------------------------------------------------------
//	拡張メッセージテキスト格納
//--
public class CActionExtMessageTextList {
	public int	message_text_num;
	public ACTION_MESSAGE_TEXT[]	message_text_list;
	public CVersionInfo	version_info = new CVersionInfo();
	public CActionExtMessageTextList() {
    }
    
	// データ初期化
	public void Initialize() {
		version_info.Initialize();
		message_text_num = 0;
		message_text_list = null;
	}

	/// <summary>
	/// Same first-match scan, over the extended texts.
	/// </summary>
	public ACTION_MESSAGE_TEXT GetMessageText(BTLMES_ID message_id) {
		ACTION_MESSAGE_TEXT	main;
		for(int i=0; i<message_text_num; ++i){
			main = message_text_list[i];
			if(main.message_id == message_id){
				return main;
			}
		}
		return null;
	}
};
