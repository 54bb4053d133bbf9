/*
 * Loads debug script files from the streaming-assets folder and uses them to set up startup state.
 * DebugSetting.Load is the shared path: when the file exists, it hands the bytes and a table of
 * tag handlers to a CScriptInterpreter and runs it. Each handler then pulls its arguments off the
 * interpreter stack. SVNRevision uses this path to read a revision number, while GameSettings
 * fills an InitLoopArg and the scenario save data for a debug start. GameSettings then asks
 * DebugSetStartInit to apply its own file, which that class skips while
 * DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL reads false.
 */
using System;
using System.IO;
using UnityEngine;

public static class SVNRevision
{
    /// <summary>
    /// This stays 0 until the SVN_REVISION tag handler runs, and ToString then yields "Revision:0".
    /// </summary>
    public static int revision;
    public static string ToString()
    {
        return "Revision:" + revision;
    }
    public static void Load()
    {
        SPI_TAG_PARAM[] tagLst = {
			new SPI_TAG_PARAM("SVN_REVISION", SVN_REVISION),
        };
        // If SVNRevision.txt is absent, nothing runs and revision keeps its earlier value.
        DebugSetting.Load("SVNRevision.txt", tagLst);
    }
    static int SVN_REVISION(SPI_STACK st, int n)
    {
        // The handler takes the tag's first stack argument as the revision number.
        revision = strinput.spiGetStackInt(st++);
        return 0;
    }
}

public class DebugSetStartInit
{
    /// <summary>
    /// The argument is kept here because the tag handlers receive only the stack, yet they must
    /// write map and event values into the argument passed to Load.
    /// </summary>
    InitLoopArg set_arg;

    public void Load(InitLoopArg arg)
    {
        // スクリプト機能が無効
        if (!DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL) return;

        set_arg = arg;

        // Each tag name in the script calls the handler paired with it here, so a tag missing from
        // this table cannot be acted on.
        SPI_TAG_PARAM[] tagLst = {
			new SPI_TAG_PARAM("FLAG", DebugInitFlag),
            new SPI_TAG_PARAM("MAP_FLAG", DebugInitMapFlag),
			new SPI_TAG_PARAM("CHAPTER", DebugInitChapter),
            new SPI_TAG_PARAM("PROG_NO", DebugInitProgNo),
            new SPI_TAG_PARAM("SET_ITEM", DebugInitSetItem),
            new SPI_TAG_PARAM("MAP_COUNTER", DebugInitMapCounter),
			new SPI_TAG_PARAM("DEBUG_EVENTJUMPLINE", DebugInitEventJumpLine),
            new SPI_TAG_PARAM("TIME_SPEED", TimeSpeed),
        };
        DebugSetting.Load("DebugSetStartInit.txt", tagLst);
    }
    int DebugInitFlag(SPI_STACK st, int n)
    {
        // FLAG takes two arguments in order: the flag number, then its on/off value.
        int FlagNo = strinput.spiGetStackInt(st++);
        bool flag = strinput.spiGetStackBool(st++);
        dq_main.SaveData.Scenario.SetBitFlag(FlagNo, flag);
        return 0;
    }

    int DebugInitMapFlag(SPI_STACK st, int n)
    {
        int MapNo = strinput.spiGetStackInt(st++);
        bool flag = strinput.spiGetStackBool(st++);
        dq_main.SaveData.SetMapFlagOnOff(MapNo, flag);
        return 0;
    }

    int DebugInitChapter(SPI_STACK st, int n)
    {
        int ChapterNo = strinput.spiGetStackInt(st++);
        int FlagNo = strinput.spiGetStackInt(st++);
        dq_main.SaveData.Scenario.SetChapter(ChapterNo, FlagNo);
        return 0;
    }

    int DebugInitProgNo(SPI_STACK st, int n)
    {
        set_arg.EventNo = strinput.spiGetStackInt(st++);
        return 0;
    }

    int DebugInitSetItem(SPI_STACK st, int n)
    {
        int ItemType = strinput.spiGetStackInt(st++);
        // The cast to short keeps only 16 bits, so a value outside -32768 to 32767 wraps.
        short MenmaId = (short)strinput.spiGetStackInt(st++);
        int Num = strinput.spiGetStackInt(st++);

        dq_main.SaveData.UserData.GetItem(ItemType, MenmaId, Num);
        return 0;
    }

    int DebugInitMapCounter(SPI_STACK st, int n)
    {
        int ID = strinput.spiGetStackInt(st++);
        int Value = strinput.spiGetStackInt(st++);

        dq_main.SaveData.Scenario.SetMapCounter(ID, Value);
        return 0;
    }

	int DebugInitEventJumpLine(SPI_STACK st,int n)
	{
		// イベントジャンプビュワーのデバッグ機能の初期化
		var No = strinput.spiGetStackInt(st++);
		var fp = new FileBytePtr();
		// This reads from a fixed path through @file.LoadFile2, not through the streaming-assets
		// lookup in DebugSetting.Load.
		@file.LoadFile2( "dbg/evview2.txt" , ref fp );
		System.IO.StringReader sr = new System.IO.StringReader(System.Text.Encoding.UTF8.GetString( fp.bytes ));
		string line;
		int lineCnt = 0;
		while(sr.Peek() > -1){
			line = sr.ReadLine();
			// Lines are counted from 1: for No = 3 the loop passes lineCnt 0 and 1 and acts on the
			// third line; if No is below 1 or past the last line, nothing is set.
			if(No == lineCnt+1){
				// The matched line needs at least two tab-separated fields, the map name and then
				// the event number; fewer fields, or a non-numeric second field, throw an
				// exception.
				string[] wk = line.Split('\t');
				set_arg.MapNo = dq_mapinfo.SearchMapNo( wk[0] );
				set_arg.MapName = wk[0];
				set_arg.EventNo = int.Parse( wk[1] );
				// The name "f01dbg" is replaced by "a_01", and the map number is set directly to
				// 27 instead of being looked up.
				if( set_arg.MapName == "f01dbg" ){
					set_arg.MapName = "a_01";
					set_arg.MapNo = 27;
				}
				break;
			}
			lineCnt++;
		}
		sr.Close();
		return 0;
	}

    // 戦闘・フィールド時のゴリ押し
    int TimeSpeed(SPI_STACK st, int n)
    {
        // The handler reads no arguments and changes nothing, so a TIME_SPEED tag is accepted with
        // no effect.
        return 0;
    }
}

/// <summary>
/// デバッグメニューのデバッグ設定
/// </summary>
public static class DebugSetting
{
    /// <summary>
    /// This is 70 * 1024 = 71680 bytes, the size of the fresh buffer passed to dqLoadMapName.
    /// </summary>
    public const int MAP10CFG_SIZE = 70 * 1024;

    public static void AppSettings()
    {
        SVNRevision.Load();
    }

    public static void GameSettings(ref InitLoopArg arg, string startMap, string oldMap,
        float posX = 0, float posY = 0, float posZ = 0, float rot = 0, bool fieldResume = false,
        int prog = 5, int chapCh = 0, int chapCnt = 0, int mapcID = 0, int mapcCnt = 0)
    {
        // バトルデバッグなら，開始マップは地図 (切り替え変更するなら m02，新マップ等なら地図)
        if (DebugDefs.BATTLE_DEBUG)
        {
            // This block is skipped while DebugDefs.BATTLE_DEBUG reads false; if it ran,
            // ChangeMapName would later turn "field" into "g_24".
            startMap = "field";	// "field" "g_24","m02" "space"
            oldMap = "m02";		// g_24 m02
            fieldResume = false;
        }

        mgCStack buf0 = new mgCStack() ;
        buf0.SetBuffer( new BytePtr( new byte [ 3200 * 16 ] ) , 3200 ) ;
        dq_mapinfo.dqLoadMapName(new BytePtr(new byte[MAP10CFG_SIZE]), buf0, 0);

        //特殊マップチャット用
		string wName = ChangeMapName( startMap );
        // Both the start and old names go through ChangeMapName, so "field" is looked up as
        // "g_24".
        arg.MapNo = dq_mapinfo.SearchMapNo(wName);
		arg.MapName = wName;
		arg.McLoad = false;
		arg.EventNo = 0;
		arg.AreaType = FIELD_AREA.INVALID;
        arg.Position = new Vector3(posX, posY, posZ);
        arg.RotationY = rot;
        arg.ResumeFlag = fieldResume;

		var wOldName =  ChangeMapName( oldMap );
		// The lookup result is cast to short, so only its low 16 bits are kept.
		dq_main.dbg_field_jump_oldmapno = (short)dq_mapinfo.SearchMapNo(wOldName);
		
        CScenario sss = dq_main.SaveData.Scenario;
        CUserData ssu = dq_main.SaveData.UserData;
        sss.SetProgress(prog);
        sss.SetChapter(chapCh, chapCnt);
        sss.SetMapCounter(mapcID, mapcCnt);

        // Every debug start sets money to 10000, replacing any earlier amount.
        ssu.Money = 10000;

        // 指定のスクリプトを実行する
        DebugSetStartInit initObj = new DebugSetStartInit();
        // This runs after the scenario values above, so tags in DebugSetStartInit.txt could
        // override progress, chapter and map counter; it returns at once while
        // SCRIPT_DEBUG_SCRIPT_INITIAL reads false.
        initObj.Load(arg);
    }

    static string ChangeMapName(string map_name) {
        // Only the exact string "field" is rewritten; any other name, including null, is returned
        // unchanged.
        if (map_name == "field") {
            map_name = "g_24";	// 切り替わり変更
        }
        return map_name ;
    }

    /// <summary>
    /// スクリプトの読み込みと実行(汎用化、SPI_TAG_PARAM[]の入れ物はこちらで用意しますのでパラメータを渡してくだされ)
    /// ファイルが無いときは無理はいかんのです
    /// </summary>
    public static void Load(string fname, SPI_TAG_PARAM[] tags)
    {
        string FilePath = PathManager.GetStreamingAssetsPath() + fname;
        // A missing file is skipped with no log or error, so no handler is called and the caller
        // sees no change.
        if (PathManager.IsExist(FilePath))
        {
            CScriptInterpreter scr = new CScriptInterpreter();
            byte[] script = @file.ReadAllBytes(FilePath);

            scr.SetTag(tags);
            scr.SetScript(script, script.Length);
            scr.Run();
        }
    }
}
