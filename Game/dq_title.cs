/*
 * Runs the title screen. DqTitleInit is a coroutine that prepares the shared scene: save data, UI,
 * an emptied texture manager, memory stacks carved from the main stack, sound, cameras, menu data,
 * streaming BGM, events and lighting. It ends by setting TitleMode to INIT. DqTitleLoop performs
 * one step per call and advances TitleMode through INIT, INIT_WAIT and MAIN to CREATE or LOAD,
 * where it fills an InitLoopArg and passes it to mloop.NextLoop. DqTitleExit tears down streaming,
 * sound, BGM and GUI. TitleScene and TitleMode are static and set only by init, so init must run
 * before the loop or exit.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 仮　タイトル用スクリプト
/// </summary>
public static class dq_title
{
    /// <summary>
    /// タイトルメインの画面ブロック,パレットのテクスチャＩＤペア
    /// </summary>
    private enum TITLE_TEXB
    {
        /// <summary>
        /// Texture block indices; NUM (297, one past TAIKEN) bounds the loop in DqTitleInit that
        /// deletes every block from 0 upward.
        /// </summary>
        MAPBG = 1,	//マップ背景
        MAPBG_END = 66,
        MAIN = 74,  //メイン
        MAIN2 = 80, //メイン追加
        MAIN_CHARA = 84, //メインキャラクター
        SUB_CHARA = 108, //サブキャラクタ
        EV_CHARA = 140,  //移動イベント用ブロック
        SP_CHARA = 172,		// スペシャルキャラまとめて１バンク
        EXT_CHARA = 180,		// SPキャラ分の予備
        STAY_CHARA = 196,	// 小屋用キャラ
        MOVIE = 208,    //ムービー
        GAIJI = 211,    //外字
        HDDIMG = 215, //メモリ追加型取得アイテムの画像(52+16)
        MENU = 225,     //メニュー用フォント
        WIN = 241,      //メッセージウインドウ
        EFFECT = 257,	// エフェクト
        WORK = 269,	 // フィールド生成用
        SHADOW = 270,   // 影画像
        FLARE = 271,   // フレアー画像
        GLARE = 272,   // グレアータイル
        CHRBLUR = 273, // キャラブラー用ワーク
        SKY1_0 = 274,	// 空(昼)
        SKY1_3 = 277,	// 空(夕)
        DMY = 280,	//↑含めて4つ
        TREE = 285,	// 木
        GRASS = 286,	// 草テクスチャ
        SPRITE_S = 287,	// スプライト（敵）先頭
        SPRITE_E = 293,	// スプライト（敵）末尾
        MOVIE_WORK = 294,	// ムービー用ワーク
        FADEWORK = 295,	//　フェードワーク
        TAIKEN = 296,	// 体験版専用ファイル
        NUM,
    };

    /// <summary>
    /// タイトルメインの進行モード
    /// </summary>
    private enum TITLE_MODE
    {
        None = -1,
        /// <summary>
        /// DqTitleInit sets INIT last; from then on only DqTitleLoop changes the mode.
        /// </summary>
        INIT = 0,
        INIT_WAIT,
        MAIN,
        CREATE,
        LOAD,        //ロード
        END,
        NUM
    };

    public const int TITLE_MENU_BGMNO = 1;
    /// <summary>
    /// Passed to OpenStreamBGM once the streaming setup in DqTitleInit is done.
    /// </summary>
    public const int TITLE_OPNENING_BGM = 2;		// オープニングに流れているBGMの番号

    /// <summary>
    /// Assigned from mloop.GetMainScene in DqTitleInit; the loop and exit use it without a null
    /// check.
    /// </summary>
    private static dqCScene TitleScene;   //タイトルメインで使う dqCSceneインスタンス
    private static TITLE_MODE TitleMode;

    // 現在時刻を見て乱数のシード値設定
    public static void title_init_rand()
    {
        // Ticks is a long; in C#'s default unchecked context the cast keeps only the low 32 bits,
        // so the seed changes with every tick.
        Utility.SetRandomSeed((int)System.DateTime.Now.Ticks);
    }
	// タイトルの初期化
    public static IEnumerator DqTitleInit(InitLoopArg arg)
    {
        // BGの平行移動＋回転処理での誤差があるようで、ずれが発生するので
        // カメラ情報をリセットする
        App.cameraManager.Init(true);

        // インスタンスの生成
        LoadingSlime.IsDisp = true;

        {
            SaveCommonProcess.Initialize();
            // The save files the title and the cloud backup expect (empty on a fresh install).
            if (!SaveDataAccessor.is_created())
            {
                SaveDataAccessor.create();
            }
            dq_main.SystemSaveData.Load();   // the device's system data (savedata.bin: the received codes, the sound option)
        }

        // シーンのリフレッシュ
        IEnumerator ref_it = mloop.SceneRefresh("DQTitle");
        // Each MoveNext runs one step of the refresh, and the yield spreads the work over frames;
        // the refresh finishes before the resident UI is loaded.
        while (ref_it.MoveNext()) { yield return null; }

        // 常駐UI読み込み
        {
            IEnumerator it;
            it = App.LoadResidentUI();
            // Same drain pattern: the resident UI finishes loading before the title GUI scene is
            // requested.
            while (it.MoveNext()) { yield return null; }
        }

        // タイトル用UI読み込み.
        {
            App.LoadGUIScene(App.GUIScene.Title);
            // Polls once per frame; init does not continue until the title GUI reports it is
            // loaded.
            while (!App.isLoadedGUI) { yield return null; }
        }

            // UI初期化
			App.unityMain.Init();

        // dqCSceneグローバル関数を取り出しておく
        TitleScene = mloop.GetMainScene();
        TitleScene.InitScene();
        @file.SetCurrentDir();
        mgCStack main_stack = mloop.GetMainStack();

        mgCDrawManager dman = mglib.mgGetDrawManager();
        dman.SetFrameRate60(App.FrameRate60);
        mglib.mgSetBackGround(new UnityEngine.Color(0, 0, 0, 128.0f));

        // テクスチャマネージャ初期化
        mgCTextureManager texman = mglib.mgGetTextureManager();
        dman.InitTextureManager();

        // Clears all block indices 0 through 296, including 0, which no enum member names, so the
        // title starts with an empty texture manager.
        for (int i = 0; i < (int)TITLE_TEXB.NUM; ++i)
        {
            texman.DeleteBlock(i);
        }

        // Registers the CHRBLUR block (273) for character blur only after the clear above, so the
        // clear cannot undo it.
        TitleScene.InitCharaBlurInit((int)TITLE_TEXB.CHRBLUR);


        // ファイルキャッシュ準備
        @file.InitFileCache(BytePtr.Null, 0, -1);

        // フィールドマップキャッシュファイル初期化
        dq_fieldmap.InitCacheFileFieldFile();

        // マップスクリプトファイルパス指定
        dq_mapjump.InitMapScriptPath();

        // 屋内データ読み込み
        dq_mapjump.InitInterior();

        // フィールド読み込みワーク確保
        dq_fieldmap.InitFieldLoad(true);

        // メッセージクリップ
        dq_mes.InitMessageClip();

        // サウンド用変換スレッド
        dq_sound.InitSoundTranslateThread();

		// フィールドのマップとで共有されているワーク領域
        mgCStack[] titleHeapMem = mg_memory.NEW_TABLE<mgCStack>(null, 2);

        // ほんとは workstackは SceneのHeapバッファとして割り当てるべきですが例外です
        // sizeは適当

        BytePtr buff = main_stack.Alloc64(20000);
        // Index 0 of the two-entry table becomes the 20000-byte work stack taken 64-aligned from
        // the main stack.
        titleHeapMem[0].SetName("workstack");
        titleHeapMem[0].SetHeapMem(buff, 20000);

        // 64アラインする

        main_stack.Align64();
        // 残りをシーンメインの作業バッファにして動的確保専用にする
        int size = main_stack.GetRemain(); buff = main_stack.Alloc(size);
        // The scene receives all the remaining main stack memory, so the main stack has nothing
        // left after this.
        TitleScene.SetMainStackBuff(buff, size);
        // LZ展開された生データファイルの読み込みはスタックの最後側で、生データファイルが終わってからその後に隙間をあけて、展開が始まるようにする
        BytePtr read_buf = buff + (size - 200000) * 16;
        // サイズを見て、必要なら展開先の方へ移動させる
        read_buf = mloop.AlignAddress(read_buf);
        // 199936 is 64 below the 200000 reserved near the end of the buffer, which leaves margin
        // after AlignAddress moves the start.
        TitleScene.SetReadStack(read_buf, 199936);
        // DqTitleLoop fetches this stack through GetWorkMemory and clears its heap on every step.
        TitleScene.SetWorkMemory(titleHeapMem[0]);

        // 基本幾何用描画ルーチンのファンクションポインタをMGLIB側へ登録する
        TitleScene.InitDrawSubFunc();

        // dqCScene固定アロケート用バッファ作成
        TitleScene.SetFixStack(1, 65536);
        // Fixed stack 1 (65536 bytes) is cleared once here. Sound memory, villager data, base
        // data, menu data, the sound thread stack, the stream buffer and a 23680-byte block are
        // then allocated from it in sequence.
        mgCStack fix_stack = TitleScene.GetStack(1);
        fix_stack.Clear();

        // ステップ用スタックの用意（今はメインだけ）
        TitleScene.MainScnStackID = TitleScene.GetChildStack("scn_main");

        // SNDサウンドワークバッファ獲得とサウンド初期化
        TitleScene.InitSndMemory(fix_stack);
        // Runs after InitSndMemory because the sound work memory comes from fix_stack.
        TitleScene.InitSnd(0);   // サウンドシステム初期化

        // サウンドファイル情報の読み込み
        FileBytePtr read_buff = (FileBytePtr)TitleScene.GetReadBufferEasy();
        // The scene's read buffer is reused by the base data load and, by reference, by the menu
        // pack load below.
        dq_sound.LoadSndFileInfo(read_buff, fix_stack);

        //	npc関係の定義
        npcload.AssignVillagerStack(TitleScene, fix_stack);
        npcload.InitVillagerSceneData(TitleScene);
        dq_main.LoadBaseDataFile2(TitleScene, (BytePtr)read_buff, fix_stack, BASEDATA.TITLE);

        // メニュー用フォントのファイル名が日本、英語、フランスで違うので
        BytePtr mesbuff = BytePtr.Null;
        {

            int pack_sz = 0;
            // When the language pack loads, allmenu9.mes is copied out of it into a new managed
            // array, so the message data no longer depends on the shared read buffer.
            if (lang_func.LoadFile2_Lang("menu/cmd4.pac", ref read_buff, out pack_sz))
            {
                int sz = 0;
                BytePtr mawari2 = (BytePtr)@file.GetPackFile(read_buff, "allmenu9.mes", out sz);
                mesbuff = new BytePtr(new byte[sz]);
                Conversion.memcpy(mesbuff, mawari2, sz);
            }
        }
        // This is UnityEngine.Debug.Assert, which logs instead of throwing; if the pack failed to
        // load, init continues with mesbuff still Null.
        Debug.Assert((bool)mesbuff);

        //2012/01/26 カメラで移動　character移動も直さなくてはいけなくなった
        CCameraControl TitleCamera = new CCameraControl();
        // The title camera is registered under MAIN and set as both the active camera and the
        // previous camera.
        TitleScene.AssignCamera(CameraID.MAIN, TitleCamera, null);
        TitleScene.SetActiveCamera(CameraID.MAIN);
        TitleScene.SetBeforeCamera(CameraID.MAIN);
        TitleCamera.ControlOn();

        // The event camera is registered and switched on but not made active.
        CCameraControl EventCamera = new CCameraControl();
        TitleScene.AssignCamera(CameraID.EVENT, EventCamera, null);
        EventCamera.ControlOn();

        // The party chat's camera (partytalk makes it the active one while the party stands around the hero).
        CCameraControl PartyCamera = new CCameraControl();
        TitleScene.AssignCamera(CameraID.PARTY, PartyCamera, null);
        PartyCamera.ControlOn();

        // アラインしておく
        fix_stack.Align64();

        // The menu command info is reset before DQCommandLoad allocates menu data from fix_stack.
        DQ_CMDARG dqMenuInfoPtr = dq_menu.GetCmdArgInfo();
        dqMenuInfoPtr.Initialize();
        dq_menu.DQCommandLoad(fix_stack, (int)DQ_TEXTURE2D.MENU, DQMES_BANK.CMD_MENU, DQ_PALETTE2D.MENU);

        // fix_stackを64アラインしておく
        fix_stack.Align64();

        // サウンドスレッド用にメモリー割り当て
        // 現在 fieldと titleで 600k使っているから残りの約224kは使われない
        dq_sound.AllocSoundThreadStack(fix_stack);

        CStrmManager pStrmMan = mloop.GetStrmManager();
        // The stream manager may be absent; in that case no stream BGM is set up, and both exit
        // and loop check for it again.
        if ((bool)pStrmMan)
        {
            pStrmMan.Initialize();

            // ストリームBGM用のデータバッファ
            BytePtr strm_adr = fix_stack.Alloc64(2);

            // シーンのストリームBGM初期化
            TitleScene.InitStreamBGM(strm_adr, 16);
            // ストリーム再生　ハンドル取得
            // シーンにあるストリーム情報を登録
            TitleScene.CreateStreamBGM();
            // Stream slot 0 of the scene is bound to handle 0, the same handle whose read timing
            // is set next.
            pStrmMan.AssignStrmDat(eSTRMHDL_ID.STRM_HDL_ID_0, TitleScene.GetSceneStreamInfo(0));

            // 0.8秒前でストリーム読み込み処理を開始する。
            // NPCが歩く音や、声を出す仕様にしたい場合はずらすこと！！かなり危険！
            pStrmMan.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_0, 0.8f);
        }

        // 確定移動ポインタの確保
        fix_stack.Alloc(23680);
        // The 23680-byte reservation above discards its result, so only the stack position moves;
        // 23680 is 370×64.
        fix_stack.Align64();

        // タイトルBGM再生
        TitleScene.OpenStreamBGM(TITLE_OPNENING_BGM);

        //イベントの読込とマップ設定
        ScriptFunc.InitEvent(TitleScene);
        // Event data is initialised only after the scene, sound and streams exist; then the
        // current directory set earlier is reset with null.
        ScriptFunc.EdEventInit();
        ScriptFunc.EdEventMapInit();
        @file.SetCurrentDir(null);

        // スクリーンのモードセット
        TitleMode = TITLE_MODE.INIT;

        if (mloop.GameBootInit == false)
        {
            // Set once; later visits to the title leave the flag as it is.
            mloop.GameBootInit = true;
        }

        // キャラクターのラインを合わせておく
        CUserData userData = dq_main.SaveData.UserData;

        // UserData can be null on the save object; the party line is reset only when it exists.
        if ((bool)userData)
        {
            userData.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);
        }

        UnityEngine.Color back_color = new UnityEngine.Color(0, 0, 0, 128.0f);

        // Four directional lights; only the first has a nonzero colour, and the fourth has a zero
        // direction.
        DirLight[] light_set = new DirLight[4]{
			new DirLight( new UnityEngine.Vector3(1,0,0),
			              new UnityEngine.Color(80.0f,80.0f,80.0f,128.0f) ),
            new DirLight( new UnityEngine.Vector3(1,0,0),
			              new UnityEngine.Color(0,0,0,0)),
            new DirLight( new UnityEngine.Vector3(1,0,0),
			              new UnityEngine.Color(0,0,0,0)),
            new DirLight( new UnityEngine.Vector3(0,0,0),
			              new UnityEngine.Color(0,0,0,0))
		};

        UnityEngine.Color ambient = new UnityEngine.Color(0, 0, 0, 128.0f);

        mglib.mgSetAmbient(ambient);

        mglib.mgSetLight(light_set);
        mglib.mgSetAmbient(ambient);
        mglib.mgSetBackGround(back_color);

        // The fade begins here; DqTitleLoop advances it every step with FadeDraw and FadeStep.
        TitleScene.FadeIn(10);

        // 音量設定
        dq_sound.SoundPortVolUpdate();

        {
            // 語録データのパス取得

            FileBytePtr read_buf2 = new FileBytePtr(new byte[131072]);

            // The word article pack is given its own new 131072-byte buffer instead of the scene
            // read buffer.
            mloop.LoadWordArticlePack(null, read_buf2);
        }
    }

    /// <summary>
    /// Teardown, in order: stop background reads, then streams, the sound thread, sound effects and
    /// BGM, then the title prefab and GUI. It waits frame by frame for unityMain.Exit before
    /// releasing image effects, and it uses TitleScene, so it must follow DqTitleInit.
    /// </summary>
    public static IEnumerator DqTitleExit()
    {
        // Any background read still running is broken off before the buffers it may use are
        // released.
        if (@file.ReadBGSync())
        {
            @file.BreakReadBG();
        }

        CStrmManager pStrmMan = mloop.GetStrmManager();
        if ((bool)pStrmMan)
        {
            snd_strm.VolFadeOut(TitleScene, 1.2f);
            pStrmMan.Finish();
        }
        // The sound loading thread is deleted after the stream manager has finished.
        dq_sound.DeleteLoadSoundThread();

        snd_mngr.sndSeAllStop(SND_PORT.ALL);


        TitleScene.StopBGM(0);	// BGMを停止する
        // InitBGM runs after StopBGM, so the BGM data is cleared only once playback has stopped.
        TitleScene.InitBGM();	// BGMに使われているデータを全てクリアする

        ////////////////////////////////////////タイトルアイコン、ロゴ、名前入力 削除
        TitleGUIManager.Instance.UnloadTitlePrefab();

        App.DestroyGUI();

        // UI解放
        {
            IEnumerator it;
            it = App.unityMain.Exit();
            while (it.MoveNext()) { yield return null; }
        }

        ImageEffectManager.GetInstance().Release();
    }

    //タイトル本体
    public static IEnumerator DqTitleLoop()
    {
        // Performs one title step per call and yields once: 0 while the title continues, 1 once
        // CREATE or LOAD has queued the next loop with NextLoop.
        CStrmManager pStrmMan = mloop.GetStrmManager();
        dqCScene scene = TitleScene;

        int end_code = 0;	// 終了コード

        mgCStack wstack = (mgCStack)scene.GetWorkMemory();
        if ((bool)wstack)
        {
            // The work stack heap is emptied at the start of every step, so anything allocated
            // from it lasts for one step only.
            wstack.ClearHeapMem();
        }

        // The message clip is stepped every frame, whatever the mode.
        dq_mes.StepMessageClip();

        switch (TitleMode)
        {
            //タイトル表示の開始
            case TITLE_MODE.INIT:
                {
                    // タイトルロゴUIの表示
                    TitleGUIManager gui_man = TitleGUIManager.Instance;
                    if (gui_man)
                    {
                        //  空と星とドラクエ８と車と騎兵の読込
                        gui_man.LoadTitlePrefab();
                        // LoadTitlePrefab is called on every INIT step until the prefab reports it
                        // has loaded; only then is the loading slime hidden and the title opened.
                        if (gui_man.IsTitlePrefabLoadEnd())
                        {
                            LoadingSlime.IsDisp = false;

                            mloop.InitPlayTime();
                            // Play time is reset and kept stopped while the title shows; counting
                            // starts only when a menu choice is made in MAIN.
                            mloop.PlayTimeCount(false);

                            gui_man.OpenTitle();
                            TitleMode = TITLE_MODE.INIT_WAIT;
                        }
                    }
                }
                break;
            case TITLE_MODE.INIT_WAIT:
                // INIT_WAIT waits for the title UI state flow to exist, and MAIN then waits for it
                // to become null again, meaning the player has finished with the title menu.
                if (StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get() != null)
                {
                    TitleMode = TITLE_MODE.MAIN;
                }
                break;
            case TITLE_MODE.MAIN:
                //メイン画面
                if (StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>.Get() == null)
                {
                    title_init_rand();
                    mloop.InitPlayTime();
                    mloop.PlayTimeCount(true);

                    TitleGUIManager gui_man = TitleGUIManager.Instance;
                    if (gui_man)
                    {
                        // A ReturnCord other than NEW or LOAD leaves the mode at MAIN, so the
                        // reseeding and play-time reset above repeat on the next step.
                        switch (gui_man.ReturnCord)
                        {
                            //はじめから
                            case eTitleUIReturnCord.NEW:
                                TitleMode = TITLE_MODE.CREATE;
                                break;
                            //ロード選択へ
                            case eTitleUIReturnCord.LOAD:
                                // A LOAD choice is treated as a new game when the save's map
                                // number equals 8 and there is no suspend data (null map name,
                                // flag false).
                                if (dq_main.SaveData.SaveMapNo == 8 &&
                                    dq_main.SaveData.SuspendData.MapName == null &&
                                    dq_main.SaveData.SuspendData.SuspendFlag == false)
                                {
                                    TitleMode = TITLE_MODE.CREATE;
                                }
                                else
                                {
                                    TitleMode = TITLE_MODE.LOAD;
                                }
                                break;
                        }

                    }

                }
                break;
            case TITLE_MODE.CREATE:
                //新規作成
                TitleScene.BgmLoadCancel();
                dq_main.SaveData.Initialize();	// a new game starts from a cleared save, its level-1 growth from the tables loaded above
                {
                    InitLoopArg nextloop = new InitLoopArg();
                    nextloop.MapNo = dq_mapinfo.SearchMapNo("e01");
                    nextloop.MapName = "e01";
                    nextloop.EventNo = 1000;
                    // ORing with 3 sets the low two bits and keeps any bits already set.
                    nextloop.FuncBit |= 3;			// モンスダ回しとPWは新規時だけ立てる
					nextloop.EnvTime = 12.0f;		//開始時刻お昼の12時ジャストにあるようにする
                    mloop.NextLoop(DQLOOP.MAIN, nextloop);
                }
                // Tells the caller the title has finished; TitleMode itself stays CREATE.
                end_code = 1;
                break;
            case TITLE_MODE.LOAD:
                //「つづきから」シフトで
                {
                    InitLoopArg nextloop = new InitLoopArg();
                    nextloop.EventNo = 101;
                    nextloop.EnvTime = dq_main.SaveData.EnvTime;
                    nextloop.McLoad = true;	// これはタイトルがすでに一回目無いのでロード完了待機ステップで切り替わっていき演出が固まる問題に対応
                    string map_n;

                    // 「 つづきから 」 は 忘れ去られた世界以外は、基本 【 再会石 (InitのCreateEntryx) 】移行に
					//	save時点のフィールド位置に再会座標を上書きしてこの番号使って、ロードして使う

                    if (dq_main.SaveData.SuspendData.SuspendFlag == false)
                    {
                        // Without a suspend, the map comes from the saved map number and EventNo
                        // stays 101.
                        map_n = dq_mapinfo.GetMapName(dq_main.SaveData.SaveMapNo);	// 中でb9を除外してF01にしていたが、それも中にも移動しておく
                        nextloop.MapNo = dq_main.SaveData.SaveMapNo;
                    }
                    else
                    {
                        map_n = dq_main.SaveData.SuspendData.MapName;
                        // 99 is the default for a suspended save; ResumeEventNo replaces it below
                        // when ResumeEventUse is set.
                        nextloop.EventNo = 99;	// セーブしていたらその再会石に飛びたいのでつづきからに変更
                        nextloop.MapNo = dq_mapinfo.SearchMapNo(map_n);
						nextloop.AreaType = dq_main.SaveData.SuspendData.AreaType;		// エリアタイプの扱いが変わったので追加
						nextloop.MapSnowLevel = dq_main.SaveData.SuspendData.MapSnowLevel;
						nextloop.KillerPanther = dq_main.SaveData.SuspendData.KillerPanther;
                        nextloop.Position = dq_main.SaveData.SuspendData.CharacterPosition;
                        nextloop.RotationY = dq_main.SaveData.SuspendData.CharacterRotationY;
                        nextloop.BgmNo = dq_main.SaveData.SuspendData.BgmNo;
                        nextloop.BgmPlay = dq_main.SaveData.SuspendData.BgmPlay;
                        nextloop.ResumeFlag = true;

                        if (dq_main.SaveData.SuspendData.ResumeEventUse)
                        {
                            nextloop.EventNo = dq_main.SaveData.SuspendData.ResumeEventNo;
                        }
                        if (dq_mapinfo.IsCheckFieldShip(nextloop.MapNo))
                        {
                            // The map number is checked for a field ship only in the suspend
                            // branch, after it has been looked up by name.
                            nextloop.FieldShip = true;
                        }

                        if (dq_main.SaveData.SuspendData.IsInteriorData())
                        {
                            // Interior position and camera are copied only when the suspend data
                            // holds interior data.
                            nextloop.InteriorFlag = true;
                            nextloop.InteriorNowMapName = dq_main.SaveData.SuspendData.InteriorNowMapName;
                            nextloop.InteriorPrevMapName = dq_main.SaveData.SuspendData.InteriorPrevMapName;
                            nextloop.InteriorPosition = dq_main.SaveData.SuspendData.InteriorCharacterPosition;
                            nextloop.InteriorRotationY = dq_main.SaveData.SuspendData.InteriorCharacterRotationY;
                            nextloop.InteriorCameraPos = dq_main.SaveData.SuspendData.InteriorCameraPos;
                            nextloop.InteriorCameraRef = dq_main.SaveData.SuspendData.InteriorCameraRef;
                        }
                    }

                    // If the map name is null, from either branch, map "m01" replaces both name
                    // and number. For example, a suspend with a null MapName ends up in m01.
                    if (map_n != null)
                    {
                        // ロード開始
                        nextloop.MapName = map_n;
                    }
                    else
                    {
                        nextloop.MapNo = dq_mapinfo.SearchMapNo("m01");
                        nextloop.MapName = "m01";
                    }
                    // Saved NPC info is put back into the scene before NextLoop so the next loop
                    // finds it there.
                    npcload.ConvertNPCInfoSaveDataToScene(dq_main.SaveData, TitleScene, 0);	// the log's party NPCs back into the scene (the title's init emptied them)
                    mloop.NextLoop(DQLOOP.MAIN, nextloop);
                }
                end_code = 1;
                break;
            case TITLE_MODE.END:
                // シフト中
                break;
        }

        // The fade, stream manager and scene stream BGM are stepped after the mode switch on every
        // step, including the step that hands off to the next loop.
        scene.FadeDraw();
        scene.FadeStep();

        if ((bool)pStrmMan)
        {
            pStrmMan.Step();
        }
        scene.StepStreamBGM();

        yield return end_code;
    }

}
