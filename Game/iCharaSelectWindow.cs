/*
 * Lets the player pick who receives a bought or casino-won item: four party slots (indexes 0 to 3)
 * plus a bag slot at index 4. Open stores the item, count and total price, then InitWindow places
 * the face icons, hides the description panel, builds the hand-over text and creates the party
 * selector. The selector calls ActiveItemTargetChar when a slot is chosen. That call updates
 * curCharIndex and curUnitId, lists that member's or the bag's items, moves the arrow, sends a
 * one-bit mask to the party status window and rewrites the text. A double tap only raises
 * pressHandBtn, which the caller polls through IsPressHandBtn.
 */
using UnityEngine;

// キャラ選択ウインドウ
public class iCharaSelectWindow : ShopDelayWindow, IPartyPlayerWithBagTargetSelector
{
    const bool DEBUG_INVOKE_RADIO = false;
    
    // Child:ListIndex
    enum eListIndex
    {
        AreaItemChar,
    }
    // Child:ListIndex:TextListIndex
    enum eListText
    {
        /// <summary>
        /// Item00 to Item11 are the twelve item rows of the panel's text list. Name sits right
        /// after them at index 12, so SetBagList also uses its value as the row count.
        /// </summary>
        Item00=0,
        Item01,
        Item02,
        Item03,
        Item04,
        Item05,
        Item06,
        Item07,
        Item08,
        Item09,
        Item10,
        Item11,
        Name,
    };
    // Child
    enum ePrefabChild
    {
        Who=0,
        FaceIcon,
        Arrow,
        Ex,
        WindowPanel,
    };
    // OtherTween
    enum eTweenList
    {
        DescBtn=0,
        Btn01,
        Btn02,
    };

    /// <summary>
    /// One displayed row of a member's items. equip holds 255 for an item that is not equipped;
    /// otherwise it holds the converted equip type, which is used for sorting.
    /// </summary>
    struct SDispItem
    {
        public short	item_no;
        public byte		equip;
    };

    int         curCharIndex;
    /// <summary>
    /// Unit ID of the selected member, or -1 while the bag slot or any other non-player index is
    /// selected.
    /// </summary>
    int         curUnitId;
    int         selectItemId;
    int         selectNum;
    int         buyMoneyTotal;
    /// <summary>
    /// Set by a double tap or by PressHandBtn, and cleared only when Open runs.
    /// </summary>
    bool        pressHandBtn;
    bool        descWinFlg;
    iPartyItemStatusWindow	pPartyItemWindow;
    CUserData   pUserMan;
    CPartyItemData	pPartyItemData;
    /// <summary>
    /// Message opened by DispSelectItemEx. It is kept so CloseDescriptionMessage can close it
    /// before a new one is built or when the window closes.
    /// </summary>
    CMessage    descriptionMsg;

    public iCharaSelectWindow()
    {
    }

    /// <summary>
    /// Must run before Open, because SetItemList reads pUserMan and pPartyItemData, and
    /// ActiveItemTargetChar calls pPartyItemWindow.
    /// </summary>
    public void Init( iPartyItemStatusWindow partyItemWindow )
    {
        pPartyItemWindow = partyItemWindow;
        pUserMan = dq_main.SaveData.UserData;
        pPartyItemData = pUserMan.PartyItemData;
    }

    void InitWindow()
    {
        int             i, unit_id;
        PrefabChildTag   child_tag;
        GameObject[]    chara_list;
        Transform[]     pos_list;

        child_tag = GetPrefabChild((int)ePrefabChild.FaceIcon);

        chara_list =  child_tag .otherGameObjectList;
        pos_list = child_tag.positionList;

        // A slot whose party order returns a negative unit ID is left where it is, so only
        // occupied party positions get their icon moved onto the matching anchor.
        for ( i = 0; i < 4; i++ )
        {
            unit_id = pUserMan .GetPartyOrder( i );
            if ( unit_id >= 0 )
            {
                chara_list[ i ].transform.position = pos_list[ i ].position;
            }
        }

        // 説明ウィンドウ初期状態
        var descwin = GetDescriptionTag(0);
        UITweener[]  tween_list = descwin .tweenList;
        // Playing DescBtn backwards hides the description panel. Clearing descWinFlg lets the next
        // OpenDescriptWindow play it forward again.
        tween_list[(int)eTweenList.DescBtn] .Play( false );
        descWinFlg = false;

        // 「○○を持たせる」文言
        DispSelectItemEx();

        // The selector is created only if it is absent, so reopening the window reuses the
        // existing one.
        InitPartySelector();
    }

    /// <summary>
    /// 「○○を持たせる」文言.
    /// </summary>
    public void DispSelectItemEx()
    {
        // GetInfo loads the item into the shared sItemInfo, which the equip checks below then
        // read.
        nameShop.sItemInfo.GetInfo( selectItemId, false );
        PrefabChildTag exc_tag = GetPrefabChild( (int)ePrefabChild.Ex );
        // The previous message is closed first, so repeated calls do not stack labels on the same
        // text field.
        CloseDescriptionMessage();
        var msg1 = DescriptionMsg.AddLabel( exc_tag.textList[ 0 ] );
        descriptionMsg = msg1;

        // Stays 0 for the bag slot, and the bag branch below never uses it.
        int unit_id = 0;
        if ( GUIUtility.IsPlayerIndex( CurCharIndex ) == true )
        {
            unit_id = GUIUtility.GetUnitIDByOrder( CurCharIndex );
        }
        
        // An equippable item takes one of four texts, tested in this order: bag slot, member
        // already equips the item, member can equip it, member cannot. The last test is the
        // negation of the third, so one of them always matches. Each text has a shop form and a
        // casino form, picked by IsShopMode.
        if ( itemdata .IsEnableEquipItem( selectItemId ) == 1 )
        {
            if ( CurCharIndex == 4 )
            {	// 袋へ(カジノ景品以外は ここに入る)
                if ( ShopUtility.IsShopMode() == true )
                {
                    DescriptionMsg .ItemBuyPass(
                        msg1, (short)selectItemId, buyMoneyTotal );
                }
                else
                {
                    DescriptionMsg .ItemCasinoShopPass(
                        msg1, (short)selectItemId, buyMoneyTotal );
                }
            }
            else if ( nameShop .sItemInfo.IsPartyEquip( unit_id, selectItemId ) == true )
            {	// 装備しているキャラへ
                if ( ShopUtility.IsShopMode() == true )
                {
                    DescriptionMsg .ItemBuyPassEquip(
                        msg1, (short)selectItemId, buyMoneyTotal, unit_id );
                }
                else
                {
                    DescriptionMsg .ItemCasinoShopPassEquip(
                        msg1, (short)selectItemId, buyMoneyTotal, unit_id );
                }
            }
            else if ( nameShop .sItemInfo.CanPartyEquip( unit_id, selectItemId ) == true )
            {	// 装備できるキャラへ
                if ( ShopUtility.IsShopMode() == true )
                {
                    DescriptionMsg .ItemBuyPassCanEquip(
                        msg1, (short)selectItemId, buyMoneyTotal, unit_id );
                }
                else
                {
                    DescriptionMsg .ItemCasinoShopPassCanEquip(
                        msg1, (short)selectItemId, buyMoneyTotal, unit_id );
                }
            }
            else if ( nameShop .sItemInfo.CanPartyEquip( unit_id, selectItemId ) == false )
            {	// 装備できないキャラへ
                if ( ShopUtility.IsShopMode() == true )
                {
                    DescriptionMsg .ItemBuyPassCanNotEquip(
                        msg1, (short)selectItemId, buyMoneyTotal );
                }
                else
                {
                    DescriptionMsg .ItemCasinoShopPassCanNotEquip(
                        msg1, (short)selectItemId, buyMoneyTotal );
                }
            }
        }
        else
        {
            // Items that cannot be equipped use the precious-item texts, which are the only ones
            // that include selectNum.
            if ( ShopUtility.IsShopMode() == true )
            {
                DescriptionMsg .ItemPreciousBuy(
                    msg1, (short)selectItemId, selectNum, buyMoneyTotal );
            }
            else
            {
                DescriptionMsg .ItemPreciousCasinoShop(
                    msg1, (short)selectItemId, selectNum, buyMoneyTotal );
            }
        }
    }

    // 持っているアイテムを表示
    public void SetItemList( int char_index )
    {
        // Index 4 shows the bag instead of a party member.
        if ( char_index == 4 )
        {
            SetBagList();
        }
        else
        {
            int                 unit_id = GUIUtility.GetUnitIDByOrder( char_index );
            int                 i, item_no;
            USER_PERSON_ITEM_DATA[]     person_tbl;
            SDispItem[]         disp_list;
            UILabel[]           label_list;
            UISprite[]          sprite_list;

            // disp_list is as long as the member's item table and is written row by row into
            // label_list and sprite_list, so the panel needs at least that many rows.
            person_tbl = pPartyItemData .GetItemAdr( unit_id );
            disp_list = new SDispItem[ person_tbl.Length ];
            CopyDispItemList( disp_list, person_tbl );

            label_list = windowPrefabTag .prefabChildList[ (int)ePrefabChild.WindowPanel ] .textList;
            sprite_list = windowPrefabTag .prefabChildList[ (int)ePrefabChild.WindowPanel ] .spriteList;
            // The name label is formatted from message 63066, with the member's name as argument
            // 0.
            label_list[ (int)eListText.Name ].messageId = 63066;
            SetTagString( label_list[ (int)eListText.Name ],
                0, pUserMan .GetName( unit_id ), true );	// 名前
            for ( i = 0; i < disp_list.Length; i++ )
            {
                item_no = disp_list[ i ].item_no;
                nameShop.sItemInfo.GetInfo( item_no, false );
                label_list[ i ].text = nameShop.sItemInfo.itemName;
                // Unequipped rows (255) show the item's own icon, and equipped rows show the
                // common equip icon. Rows with item number 0 keep their sprite hidden.
                sprite_list[ i ].spriteName = ( disp_list[ i ].equip == 255 )
                    ? nameShop.sItemInfo.iconName : ItemUtility .GetEquipIconName();
                sprite_list[ i ].enabled = ( item_no != 0 );
            }
            // Every label and sprite, the name label included, is tinted with the member's HP
            // color.
            var color = GUIUtility.GetHPColor( unit_id );
            foreach ( var label in label_list )
            {
                label.color = color;
            }
            foreach ( var sprite in sprite_list )
            {
                sprite.color = color;
            }
        }

        // Runs for both the bag and a member, so the arrow always follows the listed slot.
        SetArrowPos(char_index);
    }

    /// <summary>
    /// Returns how many nonzero items were packed to the front of disp_list. The remaining rows
    /// stay item 0 with equip 255.
    /// </summary>
    int CopyDispItemList( SDispItem[] disp_list, USER_PERSON_ITEM_DATA[] person_list )
    {   // 所持の装備可能のアイテムが数を返す
        int     i, j, item_no, num;

        for ( i = 0; i < disp_list.Length; i++ )
        {
            disp_list[ i ].item_no = 0;
            disp_list[ i ].equip = 255;
        }
        
        for( i = 0, num = 0; i < person_list.Length; i++ )
        {
            item_no = person_list[i].item_no;
            if ( item_no > 0 )
            {
                disp_list[ num ] .item_no = (short)item_no;
                // Equip state is looked up by slot i for curUnitId and converted to an equip type.
                // Items that fail the check keep 255.
                if ( pPartyItemData .CheckEquipListNo( curUnitId, i ) != 0 )
                {
                    disp_list[ num ] .equip = (byte)user_param .equip_type_convert2( item_no );
                }
                num += 1;
            }
        }

        // 装備可能を先頭に
        for ( i = 0; i < num; i++ )
        {
            for ( j = i + 1; j < num; j++ )
            {
                // Exchange sort in ascending equip order, which moves equipped items ahead of
                // unequipped ones. For example, equip values 255, 2, 0 end as 0, 2, 255. Only the
                // first num rows take part.
                if ( disp_list[ i ] .equip > disp_list[ j ] .equip )
                {
                    SDispItem   tmp = disp_list[ i ];
                    disp_list[ i ] = disp_list[ j ];
                    disp_list[ j ] = tmp;
                }
            }
        }
        
        return num;
    }

    /// <summary>
    /// Shows the bag in the same twelve rows. The first 396 bag entries are scanned, entries with
    /// item 0 or a count of 0 or less are skipped, and leftover rows are blanked and hidden.
    /// Returns the number of rows filled: with three usable entries, rows 0 to 2 are filled, rows 3
    /// to 11 are cleared and 3 is returned.
    /// </summary>
    int SetBagList()
    {
        int         i, j, item_no, num;
        USER_ITEM_DATA[]   bag_tbl = nameShop.sItemInfo.bagTbl;
        UILabel[]   label_list;
        UISprite[]  sprite_list;

        label_list = windowPrefabTag.prefabChildList[(int)ePrefabChild.WindowPanel].textList;
        sprite_list= windowPrefabTag.prefabChildList[(int)ePrefabChild.WindowPanel].spriteList;

        // The bag title comes straight from message 63030 rather than being formatted with a name.
        label_list[ (int)eListText.Name ].text =
            MessageManager.GetCommonMsgBody( 63030, true );

        // 未装備
        for ( j = 0, i = 0; i < 396; i++ )
        {
            item_no = bag_tbl[ i ].item_no;
            if ( item_no == 0 ) continue;
            num = bag_tbl[ i ].num;
            if ( num <= 0 ) continue;
            
            nameShop.sItemInfo.GetInfo( item_no, false );
            label_list[ j ].text = nameShop.sItemInfo.itemName;
            sprite_list[ j ].spriteName = nameShop.sItemInfo.iconName;
            sprite_list[ j ].enabled = true;
            // j is incremented and compared with the row count in one step, so the loop breaks
            // right after the twelfth row is filled.
            if ( ( j = j + 1 ) >= (int)eListText.Name ) break;
        }
        for ( i = j; i < (int)eListText.Name; i++ )
        {
            label_list[ i ].text = string.Empty;
            sprite_list[ i ].spriteName = string.Empty;
            sprite_list[ i ].enabled = false;
        }

        return j;
    }

    /// <summary>
    /// A negative char_index means the current selection. positionList is indexed by char index, so
    /// it needs an entry for index 4 as well as for 0 to 3.
    /// </summary>
    void SetArrowPos( int char_index = -1 )
    {
        if ( char_index < 0 )
        {
            char_index = curCharIndex;
        }

        var child_tag = GetPrefabChild( (int)ePrefabChild.Arrow );
        Transform[] pos_list = child_tag .positionList;
        child_tag .otherGameObjectList[ 0 ].transform.position = pos_list[ char_index ].position;
    }

    public bool Open( int item_id, int item_num, int buy_money_total )
    {
        bool            sts = false;

        // The fields below are set before InitWindow because DispSelectItemEx, which InitWindow
        // calls, reads selectItemId, selectNum and buyMoneyTotal.
        sts = base.Open(0);
        if ( sts == true )
        {
            curCharIndex = 0;
            selectItemId = item_id;
            selectNum = item_num;
            buyMoneyTotal = buy_money_total;
            InitWindow();
            windowPrefabTag .tweenSpecialPlayList[0] .PlayForward();

            InitSettingPassList();
        }

        ResetPartySelectArea( sts );
        SetPartySelectAreaIndex( curCharIndex );
        // Fills the list, arrow, description panel and text for the first slot through the same
        // path a tap would take.
        ActiveItemTargetChar( curCharIndex );

        pressHandBtn = false;
        
        return sts;
    }

    public bool Close()
    {
        bool        sts = false;

        // The description message is closed after the base close, whatever that close returned.
        sts = base.Close(0);

        CloseDescriptionMessage();

        return sts;
    }

    void CloseDescriptionMessage()
    {
        // Does nothing when no message is open. The field is cleared, so a second call also does
        // nothing.
        if ( descriptionMsg != null )
        {
            descriptionMsg.CloseMesWin();
            descriptionMsg = null;
        }
    }

    public void PressHandBtn()
    {
        pressHandBtn = true;
    }

    public bool IsPressHandBtn
    {
        get{ return pressHandBtn; }
    }

    /// <summary>
    /// 選択されたインデックスです。
    /// 0～3までがパーティ全員(キャラ01～キャラ04)。
    /// 4はカジノ景品等を持たせることのできる装備無しの特別枠を意味しています。
    /// </summary>
    public int CurCharIndex
    {
        get{ return curCharIndex; }
    }

    /// <summary>
    /// 選択されたキャラのユニットID。
    /// CurCharIndexの値が0～3以外の場合は-1が入ります。
    /// </summary>
    public int CurUnitId
    {
        get{ return curUnitId; }
    }

    /// <summary>
    /// Changes the selection and the text without touching the item list, the arrow or the
    /// selector, unlike ActiveItemTargetChar.
    /// </summary>
    public void ResetCurCharIndex( int char_index = 0 )
    {
        curCharIndex = char_index;
        curUnitId = ( GUIUtility.IsPlayerIndex(curCharIndex) == true )
            ? GUIUtility.GetUnitIDByOrder(curCharIndex) : -1;
        DispSelectItemEx();
    }

    /// <summary>
    /// Returns true only when this call made the panel appear. Both parameters default to the
    /// current item and slot. All three branches set bool_buf to true, so Btn01 is always played
    /// forward and Btn02 backward.
    /// </summary>
    public bool OpenDescriptWindow( int item_id = -1, int cindex = -1 )
    {
        bool            bool_buf, sts_buf;
        var descwin = GetDescriptionTag(0);
        UITweener[]  tween_list = descwin .tweenList;
        bool            sts = false;
        
        if ( descWinFlg == false )
        {
            tween_list[ (int)eTweenList.DescBtn ] .Play( true );
            descWinFlg = true;
            sts = true;
        }

        if ( descWinFlg == true )
        {
            if ( item_id < 0 )
            {
                item_id = selectItemId;
            }

            if ( cindex < 0 )
            {
                cindex = curCharIndex;
            }

            nameShop.sItemInfo.GetInfo( item_id, false );
            if ( cindex == 4 )
            {	// 袋選択
                bool_buf = true;
            }
            else if ( nameShop.sItemInfo.itemType == ITEMTYPE.ITEMTYPE_ITEM )
            {
                bool_buf = true;
            }
            else
            {
                bool_buf = true;
            }
            sts_buf = ( bool_buf == true ) ? true : false;
            tween_list[ (int)eTweenList.Btn01 ] .Play( sts_buf );
            sts_buf = ( bool_buf == false ) ? true : false;
            tween_list[ (int)eTweenList.Btn02 ] .Play( sts_buf );
        }

        return sts;
    }

    /// <summary>
    /// Returns true only when the panel was showing and this call hid it.
    /// </summary>
    public bool CloseDescriptWindow()
    {
        bool            sts;

        if ( descWinFlg == true )
        {
            var descwin = GetDescriptionTag(0);
            UITweener[]   tween_list = descwin .tweenList;
            tween_list[ (int)eTweenList.DescBtn ] .Play( false );
            descWinFlg = false;
            sts = true;
        }
        else
        {
            sts = false;
        }

        return sts;
    }

    void InitPartySelector()
    {
        CreatePartyPlayerWithBagTargetSelector();

        // ActiveItemTargetChar is the select callback and TwiceTapTargetChar the decide callback.
        // No hold callback or cursor record is passed.
        InitPartySelectAreaItem(
            windowPrefabTag .areaItemPanelList[0],
            this,
            this.ActiveItemTargetChar, this.TwiceTapTargetChar, null, null);
    }

    void ActiveItemTargetChar( int charIndex )
    {
        curCharIndex = charIndex;
        UIDebug.Log( "ActiveItemTargetChar():charIndex=" + charIndex );
        curUnitId = ( GUIUtility.IsPlayerIndex(curCharIndex) == true )
            ? GUIUtility .GetUnitIDByOrder(curCharIndex) : -1;

        SetItemList( charIndex );
        OpenDescriptWindow();
        // The party status window gets a one-bit mask of the slot: index 2 gives 4, and the bag
        // index 4 gives 16.
        pPartyItemWindow .SetEnableParty( (byte)( 1 << curCharIndex ) );

        // Runs after curUnitId is updated, because the text depends on the selected member.
        DispSelectItemEx();
    }

    void TwiceTapTargetChar( int charIndex )
    {
        PressHandBtn();
    }

    public PartyPlayerWithBagTargetSelector	partyPlayerWithBagTargetSelector { get; set; }
    /// <summary>
    /// The selector is built once from windowPrefabTag. Every delegating method below needs it to
    /// exist first, or the call throws a NullReferenceException.
    /// </summary>
    public void			CreatePartyPlayerWithBagTargetSelector()	{ 
        if ( partyPlayerWithBagTargetSelector == null ) { partyPlayerWithBagTargetSelector = new PartyPlayerWithBagTargetSelector( this.windowPrefabTag ); } 
    }
    public void			DestroyPartyPlayerWithBagTargetSelector()	{ 
        if ( partyPlayerWithBagTargetSelector != null ) { partyPlayerWithBagTargetSelector = null; } 
    }
    public void			InitPartySelectAreaItem( UIAreaItemPanelRadioButton areaitempanel, MonoBehaviour callTarget, SelectCharacterSelector selectDlg, DecideCharacterSelector decideDlg, OnHoldDelegate holdDlg, CursorRecordData crdat )	{ 
        // crdat is passed on separately through SetCursorRecordData.
        partyPlayerWithBagTargetSelector.InitPartySelectAreaItem( areaitempanel, callTarget, selectDlg, decideDlg, holdDlg ); 
        partyPlayerWithBagTargetSelector.SetCursorRecordData( crdat );
    }
    public void			ActiveItemChar() { 
        partyPlayerWithBagTargetSelector.ActiveItemChar(); 
    }
    public void			TwiceTapChar() { 
        partyPlayerWithBagTargetSelector.TwiceTapChar(); 
    }
    public void			InitSettingPassList()	{}
    public int			GetToCharIndex() { return partyPlayerWithBagTargetSelector.GetToCharIndex(); }
    public void			ResetPartySelectArea( bool nowTouchButtonInfoClearFlag = true ) {
        partyPlayerWithBagTargetSelector.ResetPartySelectArea( nowTouchButtonInfoClearFlag ); 
    }
    public void			SetPartySelectAreaIndex( int index ) { 
        // Sets both the selected index and the now-touched button to the same slot.
        partyPlayerWithBagTargetSelector.SetPartySelectAreaIndex( index );
        partyPlayerWithBagTargetSelector.SetPartySelectAreaNowTouchButton( index );
    }
    public void			EnablePartySelectHoldDelegate( bool sw ) { partyPlayerWithBagTargetSelector.EnableHoldDelegate( sw ); }
}
