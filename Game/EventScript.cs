//--------------------------------------------------------------------------
//
//  イベント用スクリプト
//  RunScriptの拡張を行う
//
//--------------------------------------------------------------------------
using UnityEngine;

using System.Collections;
using System.IO;

/// <summary>
/// Runs event scripts: it wraps a RunScript interpreter and a ScriptFunctionData that holds the
/// shared event state (mEvInfo), and it adds map setup, per-frame stepping and the decoding of the
/// interpreter's request codes. EventLoop is the per-frame entry point; EdEventMapInit prepares a
/// freshly entered map.
/// </summary>
public class EventScript
{
    /// <summary>
    /// STACKNUM is the interpreter's value stack size in SetEventScript, and also the capacity of
    /// the treasure and map-parts buffers in UpdateMapobjTreasureStatus.
    /// </summary>
    protected const int                 STACKNUM = 256;     // プログラムのスタック数
    protected const int                 CALLSTACKNUM = 512; // プログラムのコールスタック数
    /// <summary>
    /// GetInputVolumeRestriction compares the stick magnitude against this threshold. For example,
    /// x = 0.5 and y = 0.5 gives about 0.707, which passes; x = 0.4 and y = 0.4 gives about 0.566,
    /// which does not.
    /// </summary>
    private const float                 WALK_MIN_VOLUME = 0.6f; //歩き時の最小入力閾値
        
    protected RunScript                 mRunScript;
    
    protected CScene                    mEventScene;
    public ScriptFunctionData	mScriptData;
    /// <summary>
    /// EdEventStep sets mesExit to 1 once an accepted press closes the message window in MESWINDOW
    /// mode. It clears the flag on every step in any other mode.
    /// </summary>
    public int					mesExit;
    /// <summary>
    /// EdEventStep sets actExit to 1 when the on-screen pad is moved or its centre is pressed
    /// during CAMERA_SEQ_EVENT. It clears the flag on steps in any other mode.
    /// </summary>
    public int					actExit;
    /// <summary>
    /// EdEventStep resets scsExit to 0 at the start of every step.
    /// </summary>
    public int					scsExit;
    public string               mLastEventName; //最後に実行されたイベント名
    
	public EventScript()
	{     
        this.mScriptData = new ScriptFunctionData();
        mRunScript = new RunScript();
        
        // The interpreter dispatches its script-side extension calls through this table.
        // EdEventStep also calls the table directly through mRunScript.mExtFunc, so it must be the
        // table of this same mScriptData.
        mRunScript.SetExtFunc( mScriptData.mExtFunc );
	}
	
    /// <summary>
    /// Every wrapper property below reads and writes the ED_EVENT_INFO owned by mScriptData. Values
    /// set here are therefore the ones that script functions and EventLoop see.
    /// </summary>
    protected ED_EVENT_INFO mEvInfo
    {
        get { return mScriptData.mEvInfo; }
    }   
    public bool main_chara_fade_diet_flag
    { 
        get { return mEvInfo.main_chara_fade_diet_flag; }
        set { mEvInfo.main_chara_fade_diet_flag = value; } 
    }
	
	/// <summary>
	/// 次シーン name.
	/// </summary>
    public string in_name
    { 
        get { return mEvInfo.in_name; }
        set { mEvInfo.in_name = value; } 
    }
	 
	/// <summary>
	/// The part last held (a broken pot's or barrel's name: _GET_BROKENOBJ_ITEMNO reads its contents).
	/// </summary>
    public string last_chrsts_hand_obj_name
    { 
        get { return mEvInfo.last_chrsts_hand_obj_name; }
        set { mEvInfo.last_chrsts_hand_obj_name = value; } 
    }

	/// <summary>
	/// 次シーン開始イベント番号.
	/// </summary>
    public int in_start_event
    { 
        get { return mEvInfo.in_start_event; }
        set { mEvInfo.in_start_event = value; } 
    }
    
    /// <summary>
    /// カメラコントロールモード.
    /// </summary>
    public int cmr_ctrl_mode
    { 
        get { return mEvInfo.cmr_ctrl_mode; }
        set {
            // A failed assertion is reported, but the value is still stored. Code inside this
            // class writes mEvInfo.cmr_ctrl_mode directly, which avoids the assertion.
            Debug.Assert( false );      //外部からのモード操作は禁止
            mEvInfo.cmr_ctrl_mode = value;
        } 
    }
    
	/// <summary>
	/// 壊れたタル、ツボ、木箱のパーツを非表示にする
	/// </summary>
    protected void EdSetBrokenObject()
    {
        // The list ends with null, and the loop below stops at that null rather than at
        // breakable.Length.
        string[] breakable = {
            "p_tarucrj",
            "p_tsubocrj",
            "p_kibakocrj",
            null,
        };

        // GetActiveMap fills at most 28 slots and returns how many it filled. Only that many
        // entries are visited.
        CMap[] maps = new CMap[28];
        int maxMap = mloop.GetMainScene().GetActiveMap(maps, maps.Length);
        // For each listed name, only the part in the first active map that has one is hidden. The
        // break then moves on to the next name.
        for (int idx = 0; breakable[idx] != null; ++idx)
        {
            for (int iMap = 0; iMap < maxMap; ++iMap)
            {
                CMapParts part = maps[iMap].GetPlaceParts(breakable[idx]);
                if (part != null)
                {
                    part.Show(false);
                    break;
                }
            }
        }
        
        
        // The find-item controller is re-initialised after the hiding pass.
        mScriptData.mFindItemCtrl.Initialize();
    }

	/// <summary>
	/// マップ宝箱配置情報の反映.
	/// </summary>
    protected void EdSetMapBrokenObj()
    {
        // A positive sub-map number is used unless that map is a BATTLE_FIELD. For example,
        // sub-map 5 marked BATTLE_FIELD becomes -1, so the main map number from GetNowMapNo is
        // used instead.
        int nowMapno = -1;
        nowMapno = ((dqCScene)mScriptData.mEventScene).GetNowSubMapNo();
        if (nowMapno > 0)
        {
            MAP_NAME mapInfo = dq_mapinfo.GetMapNameInfo(nowMapno);

            if (mapInfo.sel == DQ_MT.BATTLE_FIELD)
            {
                nowMapno = -1;
            }
        }

        if (nowMapno <= 0)
        {
            nowMapno = ((dqCScene)mScriptData.mEventScene).GetNowMapNo();
        }

        CTreasureManager treasureMan = ScriptFunc.GetTreasureManager();
        if (treasureMan != null)
        {
            // Every treasure status is cleared first. UpdateMapobjTreasureStatus then sets
            // STATUS_OPENBOX only for chests whose save flag is set on this map.
            treasureMan.ClearAllTreasureStatus();
        }

        // If GetNowMapNo also returns a negative number, no parts are refreshed.
        if (nowMapno >= 0)
        {
            UpdateMapobjTreasureStatus((dqCScene)mScriptData.mEventScene, dq_mapinfo.GetMapName(nowMapno));
        }
    }

    /// <summary>
    /// Collects the treasure records for this map, then matches each placed part's ID against each
    /// record's admin_id. Destroyed barrel-type parts are hidden and disabled, and flagged chests
    /// are shown open.
    /// </summary>
    protected void UpdateMapobjTreasureStatus( dqCScene scene, string map_name )
    {
		CTreasureManager treasure_man = ScriptFunc.GetTreasureManager();
		if( treasure_man == null ) { return; }
		
		CMap main_cmap = scene.GetMainMap();
		if( main_cmap == null ) { return; }
		
		string file_name;
		int num = 0;
		CTreasure[] treasures = new CTreasure[STACKNUM];
		
		// Only the first three characters of the map name are used as the lookup prefix. Names
		// shorter than that are used whole.
		if( map_name.Length < 3 ) file_name = map_name;
		else file_name = map_name.Substring(0, 3);
        string effectFileName = file_name;
        // Block 0 looks up the bare prefix, and blocks 1–31 add a two-digit suffix. For example,
        // "d01" block 5 gives "d01_05", and a prefix "xyz" block 12 gives "xyzi12".
        for (int block = 0; block < 32; block++)    //0も含む
		{
            if (block != 0)
            {
                if (file_name.Equals("d01"))
                {
                    effectFileName = string.Format("{0}_{1:00}", file_name, block);
                }
                else
                {
                    effectFileName = string.Format("{0}i{1:00}", file_name, block);
                }
            }

            // Each call appends at index num and is given only the remaining capacity. num
            // therefore counts all treasures found across the 32 lookups.
            num += treasure_man.GetListFromMapname(effectFileName, treasures, num, treasures.Length - num);
		}
		
		CMapParts[] parts = new CMapParts[STACKNUM];
		string admin_id; 
		
		int parts_num = 0;
		// Each GetPlaceParts call appends after the previous results and returns how many it
		// added, so parts_num is the combined count of the three kinds.
		parts_num += main_cmap.GetPlaceParts( "p_taru", parts, parts.Length, parts_num );
		parts_num += main_cmap.GetPlaceParts( "p_tsubo", parts, parts.Length, parts_num );
		parts_num += main_cmap.GetPlaceParts( "p_kibako", parts, parts.Length, parts_num );
		
		bool isWasDestroyed;
		for( int i = 0 ; i < parts_num ; ++i )
		{
			if( parts[i] == null ) { continue; }
			
			admin_id = parts[i].GetPartsID();
			if( admin_id == null ) { continue; }

            for (int j = 0; j < num; ++j)
            {
                if (admin_id.Equals(treasures[j].admin_id))
                {
                    // The resume data is consulted only for a part whose ID matches a treasure.
                    // Either that data or a STATUS_DESTROY status hides and disables the part.
                    isWasDestroyed =
                        ResumeExtensionData.
                        IsResumeDestroyTaru(dq_main.SaveData.SuspendData, admin_id);
                    if (treasures[j].status == CTreasure.STATUS.STATUS_DESTROY || isWasDestroyed)
                    {
                        parts[i].Show(false);
                        parts[i].Disable();
                        if (isWasDestroyed)
                        {
                            // A destruction that came from the resume data is registered again
                            // through SetDestroyTaru.
                            ResumeExtensionData.SetDestroyTaru(admin_id);
                        }
                        // Matching stops at the first treasure with the same ID that counts as
                        // destroyed.
                        break;
                    }
                }
            }
		}
		
		CMapParts chestParts = null;
		CMapPiece chestPiece = null;
		
		// The parts buffer is reused for chests; starting from index 0 overwrites the barrel
		// entries gathered above.
		parts_num = 0;
		parts_num += main_cmap.GetPlaceParts( "p_ibox", parts, parts.Length, 0 );
		parts_num += main_cmap.GetPlaceParts( "p_ibox2", parts, parts.Length, parts_num );
        for (int i = 0; i < parts_num; ++i)
		{
			if( parts[i] == null ) { continue; }
			
			admin_id = parts[i].GetPartsID();
			if( admin_id == null ) { continue; }

            for (int j = 0; j < num; j++)
            {
                if (admin_id.Equals(treasures[j].admin_id))
                {
                    // When the chest's save flag is set, the lid piece of whichever chest model is
                    // present is rotated. The record is marked STATUS_OPENBOX.
                    if (dq_main.SaveData.Scenario.GetTreasureFlag(treasures[j].save_flag)) // j番目の宝箱のフラグ
                    {
                        chestParts = parts[i];
                        chestPiece = chestParts.SearchPiece("ibox_f-m");   //通常の開いた宝箱
                        if (chestPiece != null) chestPiece.SetRotation(-2, 0f, 0f);
                        chestPiece = chestParts.SearchPiece("ibox2_f-m");   //夢見の宝箱の開いた状態
                        if (chestPiece != null) chestPiece.SetRotation(-2, 0f, 0f);

                        treasures[j].status = CTreasure.STATUS.STATUS_OPENBOX;
                    }

                    // This check runs for every matched chest, opened or not, after its flag has
                    // been read. A save_flag of 2048 or more throws.
                    if (treasures[j].save_flag >= 2048)
                    {
                        throw new ScriptAssertException("TREASURE_NUM over[" + treasures[j].save_flag + "]");
                    }
                    break;
                }
            }
		}
    }
    
    /// <summary>
    /// Reads the whole file into memory. Any I/O exception from File.ReadAllBytes reaches the
    /// caller.
    /// </summary>
    protected byte[] LoadScriptFile( string path )
    {
        return File.ReadAllBytes(path);
    }
    
    //------------------------------------------------------------------------
    //  初期化処理：シーンを登録する
    //------------------------------------------------------------------------
    public void InitEvent(CScene scene)
    {
		// The scene is stored twice. mEventScene is used by EventLoop and StartEvent, and
		// mScriptData.mEventScene (set through SetScene) is used by script functions and
		// EdEventStep.
		mEventScene = scene;
        SetScene( scene );
    }

    //------------------------------------------------------------------------
    //  初期化処理：スクリプトを設定する
    //------------------------------------------------------------------------
    public void SetEventScript( byte[] script )
    {
        // A null script unloads the current program instead of loading one.
        if(script == null)
        {
            mRunScript.DeleteProgram();
            return;
        }

        mRunScript.Load(script, STACKNUM, CALLSTACKNUM);
    }
    
    //------------------------------------------------------------------------
    //  イベント制御：プログラムの番号が登録されているかチェックする
    //------------------------------------------------------------------------
    public bool CheckEventProgram( int prog_no )
    {
        if( mRunScript.IsExistFunc(prog_no) ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// イベント制御：プログラムを指定して動作する.
    /// </summary>
    /// <returns>The event.</returns>
    /// <param name="prog_no">番号指定.</param>
    /// <param name="scene">シーン.</param>
    public int RunEvent( int prog_no, CScene scene )
    {
		// Both scene references are rebound before running, so the program runs against the given
		// scene. Run's return value is passed through unchanged.
		mEventScene = scene;
        SetScene( scene );
        return mRunScript.Run( prog_no, null, true );
    }

    //------------------------------------------------------------------------
    //  イベント制御：開始イベントの指定がなければスクリプトを実行し、
    //  指定があればブートタスクに登録する
    //------------------------------------------------------------------------    
	public int StartEvent()
    {
		int ret = -1;
		// A value of -1 or below means no start event, so the program's default entry (-1) is run
		// and -1 is returned.
		if (mEvInfo.in_start_event <= -1)
		{
			mRunScript.Run(-1, null, true);
		}
		else if(mEventScene != null)
		{
		    // The start event number is returned, queued on boot task 1 and then reset to -1 so it
		    // is used only once. Without a scene nothing happens, and the number is kept for a
		    // later call.
		    ret = mEvInfo.in_start_event;
		    dq_main.EvBoot.SetBootTask(1, mEvInfo.in_start_event);
		    mEvInfo.in_start_event = -1;
		}
		
		return ret;
		
    }
    
    //------------------------------------------------------------------------
    //  イベント制御：中断
    //------------------------------------------------------------------------    
    public void SkipEvent()
    {
        //サウンドがスキップされないので、イベントサウンドは、止めておく
        snd_mngr.sndSeAllStop( SND_PORT.EVENT );
        
        //強制終了
        mRunScript.Skip();
    }
    
	/// <summary>
	/// イベント制御：ループ部分
	/// </summary>
	/// <returns>The loop.</returns>
	/// 
	/// 0は、継続動作
    /// 1は、終了
    /// 2は、メニューイベント終了
    /// 
    /// 遷移要求
    /// 20,21,22,23
    /// 3:ED_RET_BATTLE_1,
    /// 15:リロードして開始
    /// 24:バッファから再設定して開始（15を返す）
    /// 8:FLD_W30_SPONE:フィールドワールド再設定
    /// 4:FLD_SVDATASET:セーブデータセットアップ
    /// 7:FLD_JUMP:フィールドジャンプ
    /// 17:タイトルへ
    /// 18:最初から
    /// 19:やり直し
    /// 
	public int EventLoop()
    {
		string path,dir;
		string fileName;
		int sepPos;
        byte[] script;

        // The camera is converted with SetCamWorldCoordGyaku before the script step and with
        // SetCamWorldCoord after it. This brackets every frame, including the early MENU_EVENT
        // return.
        CCameraControl aCamera = mEventScene.GetActiveCamera();
        SetCamWorldCoordGyaku( aCamera );
		
        switch( mEvInfo.event_mode )
        {
        // The door-function and menu modes fall back to NORMAL_EVENT and clear ret. TALK_EVENT and
        // DOOR_EVENT_OLD do not resume the interpreter.
        case EVENTMODE.DOOR_EVENT_FUNCTION:
            mEvInfo.event_mode = EVENTMODE.NORMAL_EVENT;
            mEvInfo.ret = 0;
            break;
            
        case EVENTMODE.MENU_EVENT:
            mEvInfo.event_mode = EVENTMODE.NORMAL_EVENT;
            mEvInfo.ret = 0;

            aCamera = mEventScene.GetActiveCamera();
            SetCamWorldCoord( aCamera );
            // A menu event returns 2 at once, without stepping or finishing the script.
            return 2;
        
        case EVENTMODE.TALK_EVENT:
        case EVENTMODE.DOOR_EVENT_OLD:
			//continue処理はなし
			break;
            
        default:
            // Only this path resumes the interpreter, and it also clears
            // CCharaSnd.IsReserveLoadChrFile.
            mRunScript.Resume();
            CCharaSnd.IsReserveLoadChrFile = false;
            break;
        }
        
        // The step runs while the script is active; once it has ended, EdEventFinish runs instead.
        if(!mRunScript.IsEnd())
        {
            EdEventStep();
        }
        else
        {
            EdEventFinish();
        }

        aCamera = mEventScene.GetActiveCamera();
        SetCamWorldCoord( aCamera );
		
        // Transition requests are returned unchanged, and ret is cleared so the same request is
        // not returned again next frame. Code 3 also resets event_mode to NORMAL_EVENT.
        switch( mEvInfo.ret )
        {
		case 20:
			mEvInfo.ret = 0;
			return 20;
		case 21:
			mEvInfo.ret = 0;
			return 21;
		case 22:
			mEvInfo.ret = 0;
			return 22;
		case 23:
			mEvInfo.ret = 0;
			return 23;

		case 3:
            mEvInfo.event_mode = EVENTMODE.NORMAL_EVENT;
            mEvInfo.ret = 0;
            return 3;
		
        case 15:
            // redoad_script_fname must have the form "map/rest". For example, "m01/ev" resolves
            // map "m01" to its path, and "ev" is appended to that path's directory. A name with no
            // "/" throws.
            sepPos = mEvInfo.redoad_script_fname.IndexOf( "/" );
            if (sepPos == -1)
                throw new ScriptAssertException("Invalid File Path[" + mEvInfo.redoad_script_fname + "]");
            string dataMap = mEvInfo.redoad_script_fname.Substring( 0, sepPos );
			dq_mapinfo.GetMapPath( out path, dataMap );
			
			@file.DivPathName( path, out dir, out fileName );
            dir += mEvInfo.redoad_script_fname.Substring(sepPos + 1);
			
            FileBytePtr buf = (FileBytePtr)default(BytePtr);
			
			// If loading fails, the current script stays loaded, but 15 is still returned and ret
			// is still cleared.
			if( @file.LoadFile2( dir, ref buf ) )
            {
                SetEventScript( buf.bytes );
                StartEvent();
            }
            
            mEvInfo.ret = 0;
            return 15;
		
        case 24:
            if( mEvInfo.redoad_script_buff == null ) {
                throw new ScriptAssertException( "redoad_script_buff is NULL !!" ); }
            
            // The interpreter receives a clone, so redoad_script_buff itself is left as it was.
            // Like a file reload, this returns 15.
            script = (byte[])mEvInfo.redoad_script_buff.Clone();
            
            SetEventScript( script );
            StartEvent();

            mEvInfo.ret = 0;
            return 15;
		
        case 8:
            mEvInfo.ret = 0;
            return 8;
		
        case 4:
            mEvInfo.ret = 0;
            return 4;
		
        case 7:
            mEvInfo.ret = 0;
            return 7;
        
        case 17:
            mEvInfo.ret = 0;
            return 17;
			
		case 18:
            mEvInfo.ret = 0;
            return 18;
			
		case 19:
            mEvInfo.ret = 0;
            return 19;
        
        default:
            // Any other ret value is not cleared here. The method returns 1 after EdEventEnd once
            // the script has ended, otherwise 0 to keep the event running.
            if( mRunScript.IsEnd() )
            {
                EdEventEnd();
                return 1;
            }
            return 0;
        }
    }
	
    //------------------------------------------------------------------------
    //  イベント制御用：イベント実行クラスにシーンを登録する
    //------------------------------------------------------------------------
    public void SetScene( CScene scene )
    {
        mScriptData.mEventScene = scene;
    }
    
    /// <summary>
    /// Draws every event sprite and the spot. It then steps the bone animation with the voice level
    /// divided by 2^15; for example, a level of 16384 gives 0.5.
    /// </summary>
    public void EdEventDraw()
    {
        for (int i = 0; i < mScriptData.mEventSprite2.Length; ++i)
        {
            mScriptData.mEventSprite2[i].NormalDraw();
        }

        mScriptData.mSpot.Draw();
        mScriptData.mBoneAnime.Step(mScriptData.mEventStreamMan.GetNowVoiceLevel() / Mathf.Pow(2f, 15f));
    }

    public void EdEventEnd()
    {
        // cancel_evend_resetda is consumed here, so it affects only one event end.
        if( mEvInfo.cancel_evend_resetda == true )
        {
            mEvInfo.cancel_evend_resetda = false;
        }
        else
		{
        }
    }

	/// <summary>
	/// イベントステップ処理.
	/// </summary>
	/// <returns>The step.</returns>
	public int EdEventStep()
	{
		// loopNum is the number of elapsed game frames. Object sequences, and camera sequences in
		// the AUTO and CAMERA_SEQ_EVENT modes, are played that many times. For example, 2 elapsed
		// frames play each one twice.
		int loopNum = GameDeltaFrame.GetDeltaFrame();

        scsExit = 0;	// システム/シーケンス用終了フラグ

        for ( int i=0 ; i < loopNum ; i++ )
        {
			for( int j=0 ; j < mScriptData.mObjectSeq.Length ; j++ )
			{
				mScriptData.mObjectSeq[j].Play();
			}
        }

        //メッセージモード以外では、終了フラグをクリアする
        if (mEvInfo.cmr_ctrl_mode != (int)dqDefine.CMR_CTRL.MESWINDOW ) { mesExit = 0; }

        if (mEvInfo.cmr_ctrl_mode != (int)dqDefine.CMR_CTRL.CAMERA_SEQ_EVENT )
        {
            actExit = 0;
        }

        switch( mEvInfo.cmr_ctrl_mode )
        {
        // AUTO and any unlisted mode play the camera sequence once per elapsed frame.
        case ( int )dqDefine.CMR_CTRL.AUTO:
        default:

            for ( int i=0 ; i < loopNum ; i++ )
            {
                mScriptData.mCameraSeq.Play();
            }

            break;

        case ( int )dqDefine.CMR_CTRL.AIM:

            {
            CCameraControl camera = ((dqCScene)mScriptData.mEventScene).GetActiveCamera();
            // Unlike the sequence modes, the camera is stepped only once here, whatever loopNum
            // is.
            camera.Step(1f);
            camera.SetStepCancel(true);
            CPadControl pad = mloop.GetMainPadCtrl();
            dq_ctrl.MoveCameraAssist(((dqCScene)mScriptData.mEventScene), pad);
            }

            break;

        case ( int )dqDefine.CMR_CTRL.FREE_OVER:

            {
            CCameraControl camera = ((dqCScene)mScriptData.mEventScene).GetActiveCamera();
            camera.Step(1f);
            camera.SetStepCancel(true);
            }

            break;

        case ( int )dqDefine.CMR_CTRL.MAIN:

            {
            CPadControl pad = mloop.GetMainPadCtrl();
            // dqMainCtrl is run to completion within this frame by draining the enumerator.
            for (IEnumerator e = dq_ctrl.dqMainCtrl(((dqCScene)mScriptData.mEventScene), pad); e.MoveNext(); ) { }
            }

            break;
            
        //右スティック入力でAIMモードへ移行する
        case ( int )dqDefine.CMR_CTRL.MAIN_OVER:

            // A right-stick deflection beyond 0.1 on either axis switches to AIM. The camera
            // offset becomes the camera reference minus the player position, lowered by 25 on y.
            if( mg_calc.mgAngleCmp( input.GamePad.GetRXf(), 0.0f, 0.1f ) != 0 ||
				mg_calc.mgAngleCmp( input.GamePad.GetRYf(), 0.0f, 0.1f ) != 0 )
            {
                mEvInfo.cmr_ctrl_mode = ( int )dqDefine.CMR_CTRL.AIM;

                CCharacter2 player = ((dqCScene)mScriptData.mEventScene).GetCharacter( 0 );
                CCameraControl camera = ((dqCScene)mScriptData.mEventScene).GetActiveCamera();
                Vector3 cam_ref;
                cam_ref = camera.GetRef() - player.GetPosition();
                
                cam_ref.y -= 25.0f;
                camera.SetOffsetOfs( cam_ref );
                // A one-slot stack carries the single argument for each extension call. Clear
                // rewinds it so the second push fits, and tmpNo is reset because it is passed by
                // ref.
                ScriptStack renzoku = new ScriptStack(1);
                renzoku.PushInt( 0 );
                int tmpNo = 0;
                mRunScript.mExtFunc.Function( 37, renzoku, 1, ref tmpNo, null );
                renzoku.Clear();
                renzoku.PushBool( true );
                tmpNo = 0;
                mRunScript.mExtFunc.Function( 563, renzoku, 1, ref tmpNo, null );
            }

            break;

        case ( int )dqDefine.CMR_CTRL.OVER:

            {
            CCameraControl camera = ((dqCScene)mScriptData.mEventScene).GetActiveCamera();
            camera.Step(1f);
            camera.SetStepCancel(true);
            CPadControl pad = mloop.GetMainPadCtrl();
            dq_ctrl.MoveCameraAssist(((dqCScene)mScriptData.mEventScene), pad);
            for (IEnumerator e = dq_ctrl.dqMainCtrl(((dqCScene)mScriptData.mEventScene), pad); e.MoveNext(); ) { }
            }

            break;

        // A押し終了待ち
        case (int)dqDefine.CMR_CTRL.MESWINDOW:

            {
                int f_a = dq_ctrl_ext.DbgGetScePad( 0.01f );

                //A押し終了
                if( f_a != 0 && this.GetInputVolumeRestriction() == true )
                {
                    if( mesExit != 1 )
                    {
                        SystemSeCall.Play( SystemSeCall.SystemSeId.SY_CANCEL );
                        MessageWindowControl.ForceExit();
                    }
             
                    mesExit=1;
                }
                //カメラ操作
                else
                {
                    CPadControl pad = mloop.GetMainPadCtrl();
                    dq_ctrl.MoveCameraAssist((dqCScene)mScriptData.mEventScene, pad);
                }
            }

            break;

		// システム/シーケンス
		case ( int )dqDefine.CMR_CTRL.CAMERA_SEQ_EVENT:
			
			// CameraSeq終了か?
			for ( int i=0 ; i < loopNum ; i++ )
			{
				// The sequence is played at most loopNum times and stops early once CheckEnd
				// reports true.
				if( mScriptData.mCameraSeq.CheckEnd() == true ) {
					break;}
					
				mScriptData.mCameraSeq.Play();
			}


            VirtualPadDir8 pad_ = FieldGUIManager.GUIPad;
            if (pad_ != null)
            {
                if (pad_.isAnyMove || pad_.isPressCenter)
                {
                    actExit = 1;
                }
            }
			
			break;
        }

        mScriptData.mEventStreamMan.Step();

        CMap map = ((dqCScene)mScriptData.mEventScene).GetMainMap();
        // Footstep sounds are refreshed only when a main map exists and cancel_foot_se_update is
        // false. Character slots 0–127 are scanned, skipping slots 4–95.
        if ( map != null && !mEvInfo.cancel_foot_se_update )
        {
            for (int index = 0; index < 128; ++index )
            {
                if( !((dqCScene)mScriptData.mEventScene).IsActive( SCNID.CHARA, index ) ) { continue; }
                if( 4 <= index && index < 96 ) { continue; }    //モンスターアクター除外
                
                //キャラ取得
                CCharacter2 aChara = ((dqCScene)mScriptData.mEventScene).GetCharacter( index );
                if( aChara == null ) { continue; }
                
                //足位置取得
                Vector3 aPos;
                aChara.GetEntryObjectPos( 1, out aPos );
                
                //レイ用の用意（直下を見る）
                Vector3 ray = new Vector3( 0.0f, 0.0f, 0.0f );
                MoveCheckInfo info = new MoveCheckInfo();
                Vector3 polyPos;
                info.width = 10.0f;
                
                move.UnityMoveCheck(   COL_SELECT.CHARA,
                                        UNITY_COL_FLAG.Map,
                                        aPos,
                                        ref ray,
                                        out polyPos,
                                        ref info,
                                        COLATR_CHARA_PASS.NONE,
                                        false, false );

                int se_id = (int)info.fpoly.attr.foot;
                if( se_id == (int)COLATR_CHARA_FOOT.Default )
                {
                    se_id = (int)map.GetDefFootID();
                }
                
                aChara.SetFootSeNo( se_id );
            }
        }

        @file.ReadBG();

        // The wait-frame flag is cleared at the end of every step. Every completed step returns 1.
        mEvInfo.mg_wait_frame_flag = false;
        return 1;
    }

    private bool GetInputVolumeRestriction()
    {
        float x = 0;
        float y = 0;
        dq_ctrl_ext.GetCtrlInputVolume(out x, out y, false);
        x = Mathf.Abs(x);
        y = Mathf.Abs(y);
        // This is the Euclidean length of the stick input. It returns true only when that length
        // is strictly greater than WALK_MIN_VOLUME; exactly 0.6 returns false.
        float length = Mathf.Sqrt(x * x + y * y);
        if (length > WALK_MIN_VOLUME)
        {
            return true;
        }
        return false;
    }	
   
    /// <summary>
    /// Resets per-map event state: local flags and counters, system message windows 0–2, broken
    /// objects and treasures, stack IDs, camera mode, boot control, head-turn slots and managers.
    /// The broken-object pass runs before the treasure refresh.
    /// </summary>
    public void EdEventMapInit()
    {
        mScriptData.InitLocalFlag();

        mScriptData.InitLocalCnt();

        for( int i=0 ; i < 3 ; i++ )
        {
            CMessage msg = sysmes.GetSystemMessage(i);
            if (msg != null)
            {
                msg.CloseMesWin();
            }
        }
        
        this.EdSetBrokenObject();
        this.EdSetMapBrokenObj();
        
		for( int i=0 ; i < mEvInfo.stack_id.Length ; i++ ) {
			// Every stack_id entry is set to -1.
			mEvInfo.stack_id[i] = -1; }
        
        // The field is written directly, bypassing the asserting cmr_ctrl_mode setter.
        mEvInfo.cmr_ctrl_mode = ( int )dqDefine.CMR_CTRL.AUTO;
        mScriptData.mEventBootCtrl.Initialize();
        
        CCameraControl camera = mScriptData.mEventScene.GetActiveCamera();
        if( camera != null )
        {
            camera.ResetOffsetOfs();
        }
        mEvInfo.last_chrsts_hand_obj_name = string.Empty;

        // CEvChrSTurnHead配列のクリア
        for( int i=0 ; i < mScriptData.mEvCharaTurnHead.Length ; i++ ) {
            mScriptData.mEvCharaTurnHead[i] = null; }

        if( GetPartyTalkMesMan() != null )              { GetPartyTalkMesMan().MapInit(); }
        
        if( GetMapObjAnimeManager() != null )           { GetMapObjAnimeManager().Initialize(); }

        mEvInfo.main_chara_fade_diet_flag = true;
        mEvInfo.cancel_evend_resetda = false;
    }

    public void InitEventStrmStackID()
    {
        mScriptData.mEventStreamStackID = -1;
    }
    
    public bool IsUsedEventStream()
    {
        return false;
    }
    
    public void SetCamWorldCoord( CCameraControl camera )
    {
        mScriptData.SetCamWorldCoord( camera );
    }
    
    public void SetCamWorldCoordGyaku( CCameraControl camera )
    {
        mScriptData.SetCamWorldCoordGyaku( camera );
    }

    public void EdEventInit()
    {
        mScriptData.EdEventInit();
    }
    
    public int EdEventFinish()
    {
        return mScriptData.EdEventFinish();
    }

    public void ReleaseEventStream()
    {
        mScriptData.ReleaseEventStream();
    }
    
    public CPartyTalkMesManager GetPartyTalkMesMan()
    {
        return mScriptData.GetPartyTalkMesMan();
    }
    
    public CMapObjAnimeManager GetMapObjAnimeManager()
    {
        return mScriptData.GetMapObjAnimeManager();
    }
    
    /// <summary>
    /// The stack enters pointing just before the mode argument. Each stack++ replaces it with an
    /// advanced clone, and because stack is ref, the caller's reference moves too. Optional target
    /// and flag arguments are read only when n is 3 or more. Mode 4 always reads x, y and z, and
    /// unknown modes change nothing.
    /// </summary>
    public void SetNoticeMode(ref ScriptStack stack,
        int n,
        CTurnHead head)
    {
        int nMode, nTarget;
        Vector3 hPoint;

        stack++;
        nMode = ScriptFunc.GetStackInt(stack);
        switch (nMode)
        {
        //注目停止
        case 0:
        {
            head.SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
            
            if(n >= 3)
            {
                int isDiff;
                
                stack++;
                isDiff = ScriptFunc.GetStackInt( stack );
                
                // Only a positive value also sets look_state to OFF; zero or below leaves it
                // unchanged.
                if( isDiff > 0 )
                {
                    head.look_state = CTurnHead.CTURN.OFF;
                }
            }
            
            break;
        }
        //注目
        case 1:
        {
            nTarget = -1;
            head.SetAutoMode(CTurnHead.CTURN_TYPE.APP);
            if (n >= 3)
            {
                stack++;
                nTarget = ScriptFunc.GetStackInt( stack );
                head.SetSubTarget(nTarget);
            }
            head.SetHokanRot(CTurnHead.CTURN_ROTID.ROT_X, CTurnHead.CTURN_POINT_DEFAULT_HOKAN_ROT_X);
            head.SetHokanRot(CTurnHead.CTURN_ROTID.ROT_Z, CTurnHead.CTURN_POINT_DEFAULT_HOKAN_ROT_Z);
            break;
        }
        //注目（自動）
        case 2:
        {
            nTarget = -1;
            head.SetAutoMode(CTurnHead.CTURN_TYPE.AUTO);
            if (n >= 3)
            {
                stack++;
                nTarget = ScriptFunc.GetStackInt( stack );
                head.SetSubTarget(nTarget);
            }
            head.ResetHokanRot();
            break;
        }
        case 3:
        {
            head.SetAutoMode(CTurnHead.CTURN_TYPE.VILLAGE);
            break;
        }
        //特定方向を向かせる
        case 4:
        {
            stack++;
            hPoint.x = ScriptFunc.GetStackFloat(stack);
            stack++;
            hPoint.y = ScriptFunc.GetStackFloat(stack);
            stack++;
            hPoint.z = ScriptFunc.GetStackFloat(stack);
            head.SetAutoMode(CTurnHead.CTURN_TYPE.POINT);
            head.SetTargetPos(hPoint);
            break;
        }
        }
    }

    public bool IsEventScriptStay()
    {
        return mRunScript.IsStay();
    }
}

/// <summary>
/// Holds the shared event state read and written by EventScript and by the script functions through
/// mScriptData.mEvInfo.
/// </summary>
public class ED_EVENT_INFO
{
    public const int EV_STACK_LICENSE_NUM = 8;

    /// <summary>
    /// Holds 8 entries, all reset to -1 by EdEventMapInit.
    /// </summary>
    public int[] stack_id = new int[EV_STACK_LICENSE_NUM];

    /// <summary>
    /// SE指定（ID指定）.
    /// </summary>
    public SND_ID[] snd_id = new SND_ID[13];

    /// <summary>
    /// 次シーン開始イベント番号.
    /// </summary>
    public int in_start_event;

    /// <summary>
    /// カメラコントロールモード.
    /// </summary>
    public int cmr_ctrl_mode;

    /// <summary>
    /// 音声切り替え用.
    /// </summary>
    public SND_ID snd_id_last;

    /// <summary>
    /// 最後に音声を出したキャラ名.
    /// </summary>
    public string last_chrsts_hand_obj_name;

    /// <summary>
    /// WorldCoordのpos.
    /// </summary>
    public Vector3 world_pos;

    /// <summary>
    /// WorldCoordのrot.
    /// </summary>
    public Vector3 world_rot;

	/// <summary>
	/// 次シーン name.
	/// </summary>
    public string in_name;

    public bool main_chara_fade_diet_flag;

    public bool cancel_evend_resetda;

    public bool clear_evsnd_cancel;

    public bool cancel_foot_se_update;

    /// <summary>
    /// This is the request code that EventLoop decodes. It is cleared after a recognised transition
    /// request, but it is left as it is for other values.
    /// </summary>
    public int ret;

    /// <summary>
    /// Selects how EventLoop treats the frame. Only unlisted modes resume the interpreter.
    /// </summary>
    public EVENTMODE event_mode;

    public bool voice;
    public SCRIPTVOICEFILE voice_file_mode;

    public int start_button;

	/// <summary>
	/// 再実行時スクリプトファイル名.
	/// </summary>
	public string redoad_script_fname;

	/// <summary>
	/// 再実行時変更スクリプトデータ.
	/// </summary>
	public byte[]	redoad_script_buff;
	
    /// <summary>
    /// SWAIT発動中.
    /// </summary>
    public bool mg_wait_frame_flag;
}
