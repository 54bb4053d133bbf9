/*
 * Fills a two-page circular list of play records and routes the top window's button presses for a
 * record screen. Init resolves the label anchors and buttons by path, sets up the circular list,
 * renders page 0, then shows or hides the page-change and recipe-note buttons from save state.
 * Each refresh runs SetRecordDispInfo, whose setters take one value from dq_main save data for
 * page 0 or from btl_savedata flags for any other page, clamp most of them, and write them into
 * the matching label of that page's PrefabChildTag. Turning the list calls OnChangePage, which
 * re-renders the physical page being shown. Presses go through the PressBtn property, which also
 * toggles colliders and clears the shared FieldRecordOfBattleStatus state on None.
 */
using UnityEngine;

public class RecordOfBattleTopWindow : RecordOfBattleListWindowBase
{
    // 時間・距離などを表示する際のケタ数を指定するための定数
    const int TIME_RADIX = 60;
    /// <summary>
    /// HOUR_MAX and MIN_MAX are applied together only when the hour count overflows, so the display
    /// saturates at 999:59 instead of wrapping.
    /// </summary>
    const int HOUR_MAX = 999;		// 最大999時間59分
    const int MIN_MAX = 59;			// 最大999時間59分
    /// <summary>
    /// Splits the stored distance into a quotient and a one-digit remainder, one for each of the
    /// two label tags.
    /// </summary>
    const int DISTANCE_RADIX = 10;
    const int RUN_DISTANCE_MAX = 99999;	// 最大99999m
    const int BATTLE_DETAIL_MAX = 999999;	// 最大999999

    /// <summary>
    /// One anchor per LabelSetPointPage, filled in InitGameObjectReference; every setter indexes it
    /// by page, so it must be populated before any refresh runs.
    /// </summary>
    private GameObject[] LabelSetPoint = null;
    private GameObject recipeNoteBtn = null; //!< @brief レシピノートボタン 
    private GameObject changePageBtn = null; //!< @brief ページ変更ボタン 
    private int pageNum = 0;

    // レシピノートボタンパス
    private const string recipeNoteBtnPath = "Clip/CircularListPageManager/CircularListPage01/btn_02_3"; //!< @brief レシピノートボタンパス 
    // ページ変更ボタン用オブジェクトパス
    private const string changePageBtnPath = "Clip/ButtonsChange";                   //!< @brief ページ変更ボタン用オブジェクトパス 

    ///@brief サークルリストのインデックス
    const int CIRCULAR_MANAGER_INDEX = 0; //!< @brief サークルリストのインデックス 
    /// <summary>
    /// Ordered to match LabelSetPointPage: entry 0 is NOW, entry 1 is END.
    /// </summary>
    private readonly string[] LabelSetPointPath = { "Clip/CircularListPageManager/CircularListPage01/Label_Set_Point01",
                                                    "Clip/CircularListPageManager/CircularListPage02/Label_Set_Point02" };

    //=====================================================================
    /**
    * @brief  ラベルの貼り付け先
    */
    //=====================================================================
    public enum LabelSetPointPage
    {
        /// <summary>
        /// NUM is the count of pages and sizes LabelSetPoint, so any page index outside 0..1 throws
        /// in the setters.
        /// </summary>
        NOW,
        END,
        NUM
    }

    /// <summary>
    /// Values index PrefabChildTag.textList on each page anchor, so this order has to match the
    /// order of the labels in the prefab.
    /// </summary>
    public enum LabelSetPointText
    {
        PLAY_TIME,           // プレイ時間
        RUN_DISTANCE,        // 走行距離
        GET_GOLD_ALL,        // ゴールド累計
        ENCOUNT_NUM,         // エンカウント数
        KILL_NUM,            // 倒した数
        DRIVE_OFF_NUM,       // 追い払った数
        PREEMPTIVE_NUM,      // 先制攻撃数
        SATISFACTION_NUM,    // 会心の一撃数
        DAMAGE_PERFORMANCE,  // ダメージボスの称号
        NUM
    }

    //=====================================================================
    /**
    * @brief  初期化関数
    */
    //=====================================================================
    public override void Init()
    {
        // The base Init has to run first, because InitGameObjectReference and InitCircularManager
        // use windowPrefabTag.
        base.Init();

        // Resolves the anchors and buttons before the refresh calls below, since those calls
        // dereference LabelSetPoint, changePageBtn and recipeNoteBtn.
        InitGameObjectReference();
        InitCircularManager( windowPrefabTag.circularList[ CIRCULAR_MANAGER_INDEX ] );
        circularManager.InitPageNum(null,PageCounter.PageNumberDisp.Auto,null,null);                       // ページ総数を初期化

        // Both directions use the same handler, because OnChangePage only re-renders the physical
        // page that was passed in.
        circularManager.SetDelegateWhenMoveBack( OnChangePage );
        circularManager.SetDelegateWhenMoveForward( OnChangePage );
        SetRecordDispInfo( (int)LabelSetPointPage.NOW );
        SetEndingPageEnable();
        SetRecipeNoteEnable();
    }

    //=====================================================================
    /**
    * @brief  ゲームオブジェクトの参照を取得
    */
    //=====================================================================
    public void InitGameObjectReference()
    {
        int index = 0;
        string path = string.Empty;
        Transform baseTransform = windowPrefabTag.gameObject.transform;
        // Allocated fresh on each call, so calling this again drops the previous references.
        LabelSetPoint = new GameObject[ (int)LabelSetPointPage.NUM ];

        index = (int)LabelSetPointPage.NOW;
        path = LabelSetPointPath[ index ];
        // FindObject takes the array slot by ref so it can fill it in place.
        RecordOfBattleUI.FindObject( ref LabelSetPoint[ index ], baseTransform, path );

        index = (int)LabelSetPointPage.END;
        path = LabelSetPointPath[ index ];
        RecordOfBattleUI.FindObject( ref LabelSetPoint[ index ], baseTransform, path );

        RecordOfBattleUI.FindObject( ref recipeNoteBtn, baseTransform, recipeNoteBtnPath );
        RecordOfBattleUI.FindObject( ref changePageBtn, baseTransform, changePageBtnPath );
    }


    // ------------------------------------------------------------
    // @brief 中央の旅の記録情報をセットする
    // ------------------------------------------------------------
    public void SetRecordDispInfo( int page )
    {
        SetRecordPlayTime(      page );
        SetRecordRunDistance(   page );
        SetRecordGetGoldAll(    page );
        SetRecordEncountNum(    page );
        SetRecordKillNum(       page );
        SetDriveOffNum(         page );
        SetRecordSatisfactionNum( page );
        SetRecordDmgPerformance(  page );
    }

    // ------------------------------------------------------------
    // @brief プレイ時間をセットする
    // ------------------------------------------------------------
    public void SetRecordPlayTime( int page )
    {
        // Page 0 adds the saved total to mloop's current count, which keeps time not yet saved in
        // the figure.
        ulong playTimeSec = dq_main.SaveData.PlayTimeSec + mloop.GetPlayTimeSec();
        ulong playTimeSecField = (ulong)btl_savedata.GetBtlFlag( 0, (int)btl_savedata.BtlFlag.PLAY_TIME );
 
        ulong time = page == 0 ? playTimeSec : playTimeSecField;	// 総プレイ時間が表示される
        // Seconds remaining after whole minutes are dropped. Example: 3725 s gives min 62, hour 1,
        // then min 2, so the label shows 1 and 2.
        ulong min = time / TIME_RADIX;
        ulong hour = min / TIME_RADIX;
        min %= TIME_RADIX;

        // The minute is also forced to 59 here. Example: 3,600,000 s gives hour 1000, which
        // becomes 999 and 59.
        if ( HOUR_MAX < hour ) {
            hour = HOUR_MAX;
            min = MIN_MAX;
        }

        UILabel label = LabelSetPoint[ page ].GetComponent< PrefabChildTag >().textList[ (int)LabelSetPointText.PLAY_TIME ];
        // The ulong values are narrowed to int; after the cap, hour is at most 999 and min at most
        // 59.
        SetTagValue( label, 0, (int)hour				);	// %0d時間
        SetTagValue( label, 1, (int)min					);	// %1d分
        SetLabelText( label, 61703 );
    }
    
    // ------------------------------------------------------------
    // @brief 走行距離をセットする
    // ------------------------------------------------------------
    public void SetRecordRunDistance( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        int walkDistance	= (int)batdt.GetFieldWalkDistance( CSaveBattleData.eFieldTypeID.FIELD );
        int runDistance		= btl_savedata.GetBtlFlag( 0, (int)btl_savedata.BtlFlag.WALK_DISTANCE );

        int distance = ( page == 0 ) ? walkDistance : runDistance;	// 総走行距離が表示される
        
        // There is only an upper bound. Example: 12345 is capped to 99999? No, it is under the
        // cap, so it gives tags 1234 and 5, while 150000 becomes 99999 and gives 9999 and 9.
        if ( distance > RUN_DISTANCE_MAX ) distance = RUN_DISTANCE_MAX;

        UILabel label = LabelSetPoint[ page ].GetComponent< PrefabChildTag >().textList[ (int)LabelSetPointText.RUN_DISTANCE ];
        SetTagValue( label, 0, distance / DISTANCE_RADIX );		// %0dキロ
        SetTagValue( label, 1, distance % DISTANCE_RADIX );		// %1dメートル
        SetLabelText( label, 61706 );
    }
    
    // ------------------------------------------------------------
    // @brief ゴールドをセットする
    // ------------------------------------------------------------
    public void SetRecordGetGoldAll( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        uint money		= batdt.GetBattleMoney();
        // The same GetDummyBtlFlag call is used with other argument pairs for the drive-off count
        // and the damage record. The pair selects the stored value.
        uint moneyAll	= (uint)btl_savedata.GetDummyBtlFlag( 4, 4 );

        // Unlike the counters below, gold is not passed through CheckLimit, so its digits are not
        // capped here.
        uint gold = ( page == 0 ) ? money : moneyAll;

        UILabel label = LabelSetPoint[ page ].GetComponent<PrefabChildTag>().textList[ (int)LabelSetPointText.GET_GOLD_ALL ];
        SetTagValue( label, 0, (int)gold );
        SetLabelText( label, 61708 );
    }
    
    // ------------------------------------------------------------
    // @brief 遭遇回数をセットする
    // ------------------------------------------------------------
    public void SetRecordEncountNum( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        int euncount1 = batdt.GetEncountNum();
        int euncount2 = btl_savedata.GetBtlFlag( 0, (int)btl_savedata.BtlFlag.ENCOUNT_COUNTER );
        int euncount = ( page == 0 ) ? euncount1 : euncount2;

        // CheckLimit only lowers values above BATTLE_DETAIL_MAX. Example: 1,234,567 becomes
        // 999999, while negative values pass through unchanged.
        euncount = CheckLimit( euncount, BATTLE_DETAIL_MAX );

        UILabel label = LabelSetPoint[ page ].GetComponent< PrefabChildTag >().textList[ (int)LabelSetPointText.ENCOUNT_NUM ];
        SetTagValue( label, 0, euncount, true );
        SetLabelText( label, 61712 );
    }
    
    // ------------------------------------------------------------
    // @brief 討伐回数をセットする
    // ------------------------------------------------------------
    public void SetRecordKillNum( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        int kill1 = batdt.GetKillNum();
        int kill2 = btl_savedata.GetBtlFlag( 0, (int)btl_savedata.BtlFlag.KILL_COUNTER );
        int kill = ( page == 0 ) ? kill1 : kill2;

        kill = CheckLimit( kill, BATTLE_DETAIL_MAX );

        UILabel label = LabelSetPoint[ page ].GetComponent<PrefabChildTag>().textList[ (int)LabelSetPointText.KILL_NUM ];
        // This uses tag slot 1, where the encounter count uses 0; the drive-off and critical
        // counts use 2 and 3.
        SetTagValue( label, 1, kill, true );
        SetLabelText( label, 61714 );
    }
    
    // ------------------------------------------------------------
    // @brief おどかした回数をセットする
    // ------------------------------------------------------------
    public void SetDriveOffNum( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        int odokasuNge1 = batdt.odokasu_nige_num;
        int odokasuNge2 = btl_savedata.GetDummyBtlFlag( 4, 2 );
        int odokasuNge = ( page == 0 ) ? odokasuNge1 : odokasuNge2;

        odokasuNge = CheckLimit( odokasuNge, BATTLE_DETAIL_MAX );

        UILabel label = LabelSetPoint[ page ].GetComponent< PrefabChildTag >().textList[ (int)LabelSetPointText.DRIVE_OFF_NUM ];
        SetTagValue( label, 2, odokasuNge, true );
        SetLabelText( label, 61716 );
    }

    // ------------------------------------------------------------
    // @brief 会心の一撃をセットする
    // ------------------------------------------------------------
    public void SetRecordSatisfactionNum( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        int kaishin1 = batdt.GetKaishinNum();
        // Unlike the other setters, the second-page value for this counter comes from
        // GetTouchBtlFlag.
        int kaishin2 = btl_savedata.GetTouchBtlFlag( 1 );
        int kaishinNum = ( page == 0 ) ? kaishin1 : kaishin2;

        kaishinNum = CheckLimit( kaishinNum, BATTLE_DETAIL_MAX );

        UILabel label = LabelSetPoint[ page ].GetComponent< PrefabChildTag >().textList[ (int)LabelSetPointText.SATISFACTION_NUM ];
        SetTagValue( label, 3, kaishinNum, true );
        SetLabelText( label, 61718 );
    }

    // ------------------------------------------------------------
    // @brief ダメージ最高記録をセットする
    // ------------------------------------------------------------
    public void SetRecordDmgPerformance( int page )
    {
        CSaveBattleData batdt = dq_main.SaveData.BattleData;
        var dmg_performance = batdt.GetDmgPerformance();
        int dmg_id	= dmg_performance.id;
        int dmg_max	= dmg_performance.max;
        int dmg_id2 = btl_savedata.GetDummyBtlFlag( 4, 8 );
        int dmg_max2 = btl_savedata.GetDummyBtlFlag( 4, 7 );

        int id	= 0;
        int num	= 0;
        // Page 0 takes the id and max from the saved damage record, and every other page takes the
        // two flag values.
        if ( page == 0 )
        {
            id	= dmg_id;	
            num = dmg_max;	
        }
        else
        {
            id	= dmg_id2;
            num = dmg_max2;
        }

        UILabel label = LabelSetPoint[ page ].GetComponent<PrefabChildTag>().textList[ (int)LabelSetPointText.DAMAGE_PERFORMANCE ];
        // A zero maximum selects a separate text with no name or number. Otherwise the monster
        // name goes into string tag 0 and the damage into value tag 0.
        if ( num == 0 )
        {
            SetLabelText( label, 61722 );
        }
        else
        {
            string defeatMonsterName = string.Empty;
            // If the name lookup finds nothing, defeatMonsterName stays string.Empty and that
            // empty string is what gets set in the tag.
            GetDefeatMonsterName( id, ref defeatMonsterName );
            SetTagString( label, 0, defeatMonsterName, true );	
            SetTagValue( label, 0, num, true );
            SetLabelText( label, 61721 );
        }
    }

    // ------------------------------------------------------------
    // @brief 討伐したモンスターの訳名を取得
    // ------------------------------------------------------------
    public void GetDefeatMonsterName( int mos_id, ref string in_ )
    {
        int id = mos_id;
		string monsterName = string.Empty;
		// Resolves the display name of the given id in the monster group; the result is checked
		// against string.Empty before it is used.
		btl_mess.GetBtlCharaName( id, out monsterName, GROUP_ABSID.MONSTER );

        // On an empty name, in_ is left as the caller passed it.
        if ( monsterName != string.Empty )
        {
            // Names that have an entry in the hash word table are run through GetSystemWord with
            // the WIK_SYUKAKU form. Any other name is copied as is.
            if( lang_func.SearchHashWordInfo( monsterName ) != null )
            {
                lang_func.GetSystemWord( out in_, monsterName, 0, 1, eWORD_INFO_KAKU_GER.WIK_SYUKAKU );
            }
            else 
            {
                in_ = monsterName;
            }
        }
    }

    // ------------------------------------------------------------
    // @brief エンディング後解禁ボタンの表示切替
    // ------------------------------------------------------------
    public void SetEndingPageEnable()
    {
        // A single flag drives both the page-change button and the flick area, so when the flag is
        // off the second page can be reached neither by button nor by swiping.
        bool isClear = ( 1 == IsDQ8ClearSenreki() );
        // TweenPosition.Play(true) plays the tween forward and Play(false) plays it in reverse, so
        // the button slides to one of its two positions.
        changePageBtn.GetComponent< TweenPosition >().Play( isClear );
        SetListFlickAreaEnable( isClear );
    }
    
    // ------------------------------------------------------------
    // @brief DQ８の体験版セーブロードのクリアを確認する関数
    // 
    // @memo SCENE_FLAG_ID_T フラグ(601)	1 ビット	
    //           DQ8体験版セーブロードクリア（封印を解いた状態で体験版の初クリア）
    // ------------------------------------------------------------
    public int IsDQ8ClearSenreki()
    {
        // Reads bit flag ID_6_0_1 of the scenario data. The caller only checks whether the result
        // equals 1.
        bool isClear = dq_main.SaveData.Scenario.GetBitFlag( (int)SCENE_FLAG_ID_T.ID_6_0_1_TAIKENBAN_SENNREKI_CLEAR );
        return isClear ? 1 : 0;
    }

    // ------------------------------------------------------------
    // @brief レシピノート有効・無効ボタン
    // ------------------------------------------------------------
    public void SetRecipeNoteEnable()
    {
        int level = savedata.CheckRenkinLevel();
        // Either condition is enough: an alchemy level above 0, or monster team progress exactly
        // at TEAM1.
        bool flg1 = ( 0 < level );
        bool flg2 = ( user_monsteam.MONS_STORY_PROG.TEAM1 == user_monsteam.CheckMonsterTeamProgress() );
        recipeNoteBtn.GetComponent< TweenPosition >().Play( flg1 || flg2 );
    }
    
    // ------------------------------------------------------------
    // @brief 記録メニュー用サークルリストのページを捲ったときに呼ばれる
    // ------------------------------------------------------------
    public void OnChangePage( int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex )
    {
        // Uses the physical page index, which is a valid LabelSetPoint index (0 or 1), rather than
        // the logical index, which can exceed the array bounds.
        SetRecordDispInfo( setPhysicalPageIndex );
    }
    
    // ------------------------------------------------------------
    // @brief RecordOfBattleListWindowBaseの仮想Open
    // ------------------------------------------------------------
    public override bool Open()
    {
        // Setting None through the property also clears the shared status button and reverts
        // colliders, so each open starts with no press pending.
        PressBtn = nsRecordOfBattle.TopMenuPressBtnc.None;
        return base.Open();
    }
    
    // ------------------------------------------------------------
    // @brief RecordOfBattleListWindowBaseの仮想Close
    // ------------------------------------------------------------
    public override bool Close()
    {
        // Resets for the same reason as Open, so a press recorded while the window was shown does
        // not remain after it closes.
        PressBtn = nsRecordOfBattle.TopMenuPressBtnc.None;
        return base.Close();
    }

    // ------------------------------------------------------------
    // アイテム仲間リストボタンを押した場合に発行する
    // ------------------------------------------------------------
    public void PressItemListBtn()
    {
        Debug.Log( "press itemlist" );
        // The setter also disables colliders under this window's object, so further taps are
        // ignored until PressBtn returns to None.
        PressBtn = nsRecordOfBattle.TopMenuPressBtnc.ItemList;
    }
    
    // ------------------------------------------------------------
    // モンスター仲間リストボタンを押した場合に発行する
    // ------------------------------------------------------------
    public void PressMonsterListBtn()
    {
        Debug.Log( "press monsterlist" );
        PressBtn = nsRecordOfBattle.TopMenuPressBtnc.MonsterList;
    }
    
    // ------------------------------------------------------------
    // レシピノートボタンを押した場合に発行する
    // ------------------------------------------------------------
    public void PressRecipeNoteBtn()
    {
        Debug.Log( "press recipenote" );
        PressBtn = nsRecordOfBattle.TopMenuPressBtnc.RecipeNote;
    }
    
    // ------------------------------------------------------------
    // 押したボタンをFieldRecordOfBattleStatusと指す同じオブジェクトに登録する
    // ------------------------------------------------------------
    nsRecordOfBattle.TopMenuPressBtnc pressBtn;
    /// <summary>
    /// Other code can read the recorded press, but only this class can set it, so every change goes
    /// through the collider handling below.
    /// </summary>
    public nsRecordOfBattle.TopMenuPressBtnc PressBtn
    {
        get
        {
            return this.pressBtn;
        }
        private set
        {
            // None clears PressBtn on the shared FieldRecordOfBattleStatus obtained through
            // StateFlowBaseTemplate and restores colliders. Any other value disables the colliders
            // of this gameObject.
            if ( nsRecordOfBattle.TopMenuPressBtnc.None == value )
            {
                StateFlowBaseTemplate< FieldRecordOfBattle, FieldRecordOfBattleStatus >.Get().PressBtn = PressCommonButton.None;
                WindowUtility.RevertObjectCollider();
            } 
            else
            {
                WindowUtility.EnableObjectCollider( this.gameObject, false );
            }
            
            // The field is written only after the side effects run, so the getter returns the new
            // value only once the colliders have been changed.
            this.pressBtn = value;
        }
    }
    
    private int CheckLimit( int num, int max )
    {
        // Clamps from above only. Example: CheckLimit(1000000, 999999) returns 999999, and
        // CheckLimit(-5, 999999) returns -5.
        return ( max < num ) ? max : num;
    }
    
    //======================================================
    /// 破棄
    //======================================================	
    override public void Dispose()
    {
        // The references are cleared and base.Dispose is called only when
        // UIDebug.IsMeasuresMemoryLeak is true. Otherwise this method does nothing.
        if ( UIDebug.IsMeasuresMemoryLeak )
        {
            changePageBtn	= null;
            recipeNoteBtn	= null;
            LabelSetPoint	= null;
            base.Dispose();
        }
    }
}
