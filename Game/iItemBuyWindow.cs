/*
 * Lists shop or casino prize items in pages of radio buttons and reports when the player chooses
 * to buy. Init keeps the item table, fills the pages and wires each page's select and double-tap
 * callbacks by method name. abSetItemPage draws names, prices and icons. abSetEnableItemPage
 * compares each price with gold in the shop or coins in the casino and writes an enable flag back
 * into the entry. ActivateRadioButton and SetEnableBuyButton read that flag to switch the buy
 * button. The caller polls IsPressBuyBtn, which Open and Close reset.
 */
using UnityEngine;
using System;

// アイテム購入ウィンドウ
public class iItemBuyWindow : ShopListDelayWindow
{
    /// <summary>
    /// Items per page. At this count or fewer, the page buttons are hidden.
    /// </summary>
    public const int ITEM_NUM_PAR_PAGE = 6;

    const int buyBtnLable = 2;

	enum eInvoke
	{
		BuyBtn = 0,
		BackPage,
		ForwardPage,
    };
    // Child02 Item
    enum Child02ItemListIndex
    {
        OtherGameObj_btnNextBack = 0,
    }
    // Child01～04,07～09 TextList
    enum eListText
    {
        Name=0,
        Gold,
    }
	// Child01～09
	enum ePrefabChild
	{
        ItemList=0,
        None,
        UseButton,
	};
	// Child02,分解要素02 TextList
	enum eTextUseButton
	{
		ButtonName=0,
	};

    bool				pressBuyBtn;
    bool                descWinFlg;
    nameShop.sItemSet[]	pItemTbl;
    iPartyItemStatusWindow	pPartyItemWindow;

    public iItemBuyWindow()
    {
    }

    public void Init( nameShop.sItemSet[] set_tbl, iPartyItemStatusWindow partyItemWindow, int select_index )
    {
        int     i;
        int     item_num;
        UIAreaItemPanelRadioButton  areaItem;
        GameObject  btnObj;
        bool    btnOff;

        pItemTbl = set_tbl;
        bsInitList();
        item_num = SetItemList( pItemTbl );
        SetSelectedIndex( select_index );

        btnOff = false;
        // For example, 6 items hide the next and back buttons, while 7 show them.
        if ( item_num <= ITEM_NUM_PAR_PAGE )
        {
            btnOff = true;
        }
        btnObj = windowPrefabTag .prefabChildList[ (int)ePrefabChild.ItemList ] .otherGameObjectList[
            (int)Child02ItemListIndex.OtherGameObj_btnNextBack ];
        GUIUtility.SetActiveRecursively( btnObj, !btnOff );

		for ( i = 0; i < pageNum; i++ )
        {
            areaItem = windowPrefabTag .areaItemPanelList[ i ];
            areaItem .activeScriptWithMethodToInvoke = this;
            // The methods are found by these name strings, so renaming ActivateRadioButton or
            // TwiceTapRadioButton breaks selection.
            areaItem .activeMethodToInvoke = "ActivateRadioButton";
            areaItem .twiceTapScriptWithMethodToInvoke = this;
            areaItem .twiceTapMethodToInvoke = "TwiceTapRadioButton";
        }
		pPartyItemWindow = partyItemWindow;
		pressBuyBtn	= false;

        // The buy button caption is message 60311 in shop mode and 60306 otherwise.
        string b = MessageManager.GetCommonMsgBody(60000 + (ShopUtility.IsShopMode() ? 311 : 306), true);
        GetPrefabChild( (int)ePrefabChild.UseButton ) .textList[ (int)eTextUseButton.ButtonName ] .text = b;
    }

    /// <summary>
    /// 選択しているページのボタンを初期化し表示します(確保数定義無し).
    /// </summary>
    /// <param name="set_tbl">リストデータ.</param>
    /// <param name="page">表示するページ.</param>
    protected override int abSetItemPage( nameShop.sItemSet[] set_tbl, int page )
    {
        int     i, btn_num, drawTblIdx, addr, disp_flg;
        int     item_num = 0;
        UIAreaItemPanelRadioButton  areaItem;
        ListItemTag     itemTag;

        areaItem = GetUIAreaItemPanelRadioButton( page );
        if ( areaItem != null )
        {
            btn_num = areaItem.listItems.Length;

            for (i = 0; i < btn_num; i++ )
            {
                // Table index for this button: on page 1 with six buttons, button 2 reads entry 8.
                // The table must cover every button on the page.
                drawTblIdx = ( page * btn_num ) + i;
                
                itemTag  = areaItem.listItems[ i ] .GetComponent< ListItemTag >();
                nameShop.sItemInfo.GetInfo( set_tbl[ drawTblIdx ].id, false );
                // The shown price is the item's buy price in the shop and the entry's num in
                // casino mode.
                if( ShopUtility.IsShopMode() )
                {
                    addr = nameShop.sItemInfo.buyMoney;
                }
                else
                {
                    addr = set_tbl[ drawTblIdx ].num;
                }
                disp_flg = addr;

                // Entries with id 0 become blank rows, with text cleared and icon hidden.
                if ( set_tbl[ drawTblIdx ].id != 0 )
                {
                    itemTag.textList[ (int)eListText.Name ].text
                        = nameShop.sItemInfo.itemName;  // アイテム名
                    // The price label uses message 60138 in shop mode and 60150 in casino mode.
                    itemTag .textList[ (int)eListText.Gold ].messageId =
                        60000 + ( ( ShopUtility.IsShopMode() ) ? 138 : 150 );
                    SetTagValue( itemTag .textList[ (int)eListText.Gold ], 0, disp_flg, true );           // ゴールド・コイン
                    itemTag.spriteList[ 0 ].spriteName
                        = nameShop.sItemInfo.iconName;  // アイコン
                    itemTag.spriteList[ 0 ].enabled = true;
                    item_num += 1;
                }
                else
                {
                    itemTag.textList[ (int)eListText.Name ].text = String.Empty;
                    itemTag.textList[ (int)eListText.Gold ].text = String.Empty;
                    itemTag.spriteList[ 0 ].spriteName = nameShop.sItemInfo.iconName;
                    itemTag.spriteList[ 0 ].enabled = false;  // アイコン
                }
            }
        }

        return item_num;
    }

    public void PressBuyBtn()
    {	// 買う
        pressBuyBtn = true;
    }

    public bool IsPressBuyBtn
    {
        get{ return pressBuyBtn; }
    }

    public override bool Open()
    {
        bool            sts = false;

        sts = base.Open();
        SetEnable( true );
        GetUIAreaItemPanelRadioButton( 0 ) .ResetNowTouchButtonFromOutside(false);
		pressBuyBtn	= false;

        return sts;
    }

    public override bool Close()
    {
		pressBuyBtn	= false;
        return base.Close();
    }

    #region ShopCmn

    // 戻るページボタン押した
    private void PressBackPageBtn()
    {
        // After the page moves, selection returns to the first row and the comment shows that
        // page's first item, at curPage * lineNum.
        cclrList.MoveBack( false );
        SetSelectedIndex( 0 );
        CloseDescriptWindow(false);
        DispItemComment( pItemTbl[curPage * lineNum].id );
    }

    // 進むページボタン押した
    private void PressForwardPageBtn()
    {
        cclrList.MoveForward( false );
        SetSelectedIndex( 0 );
        CloseDescriptWindow(false);
        DispItemComment( pItemTbl[curPage * lineNum].id );
    }

    // ラジオボタンを選択
    protected override void ActivateRadioButton()
    {
        int     item_id, index;

        // The base method runs first, so GetSelectedIndex already returns the new row.
        base.ActivateRadioButton();
        index = GetSelectedIndex();
        item_id = pItemTbl[index].id;
        DispItemComment( item_id );
        pPartyItemWindow.SetPartyItemInfo( item_id );
        OpenDescriptWindow();
        // The enable state comes from the flag cached by abSetEnableItemPage, not from a fresh
        // price check.
        GUIUtility.EnableObject( GetInvoke((int)eInvoke.BuyBtn) .gameObject, pItemTbl[index].enable );
    }

    void TwiceTapRadioButton()
    {
        int index;
        int item_id;
        bool    active_btn;
        int     partyMoney, selectItemValue;
        
        index = GetSelectedIndex();
        item_id = pItemTbl[index].id;
        nameShop.sItemInfo.GetInfo( item_id, false );

        // A double tap buys only when the money or coins are at least the price; an equal amount
        // is enough. On success, the buy button is disabled so it cannot be pressed again.
        if( ShopUtility.IsShopMode() )
        {
            partyMoney = user_param .GetPartyMoney();
            selectItemValue = nameShop.sItemInfo.buyMoney;
        }
        else
        {
            partyMoney = dq_main.SaveData.CasinoData.Coin;
            selectItemValue = pItemTbl[ index ].num;
        }

        if(partyMoney >= selectItemValue)
        {
            active_btn = true;
        }
        else
        {
            active_btn = false;
        }

        if ( active_btn == true )
        {
            PressBuyBtn();
            GUIUtility.EnableObject( GetInvoke((int)eInvoke.BuyBtn) .gameObject, false );
        }
    }

    // アイテム説明を表示する
    protected void DispItemComment( int item_no )
    {
        var    desctext = GetDescriptionTag(0).textList[ 0 ];
        CMessage    msg1 = DescriptionMsg.AddLabel( desctext );
        // Equippable items get the ItemBuy text, and all others get the precious-item text.
        if ( itemdata .IsEnableEquipItem( item_no ) == 1 )
        {	// 装備ができるアイテム
            DescriptionMsg .ItemBuy( msg1, (short)item_no );
        }
        else
        {	// 装備ができないアイテム
            DescriptionMsg .ItemPreciousBuy( msg1, (short)item_no );
        }
    }
    
    public void ClearItemComment()
    {
        var    desctext = GetDescriptionTag(0).textList[ 0 ];
        desctext.text = String.Empty;
        // Also blanks the buy button caption.
        desctext = GetPrefabChild( (int)(ePrefabChild.UseButton) ) .textList[ 0 ];
        desctext.text = String.Empty;
    }

    /// <summary>
    /// 選択しているページのユーザー購入可能ならばボタンを有効化します.
    /// </summary>
    /// <param name="page">対象のページ</param>
    protected override int abSetEnableItemPage( int page )
    {
        int             i, btn_num, item_no, addr, price, cnt;
        int             money;
        bool            enable, disp_flag;
        UIAreaItemPanelRadioButton  areaItem;

        cnt = 0;
        areaItem = GetUIAreaItemPanelRadioButton( page );
        if ( areaItem != null )
        {
            if( ShopUtility.IsShopMode() )
            {
            	money = user_param .GetPartyMoney();
            }
            else
            {
                money = dq_main.SaveData.CasinoData.Coin;
            }
            btn_num = areaItem.listItems.Length;
            
            for (i = 0; i < btn_num; i++ )
            {
                addr = ( page * btn_num ) + i;
                item_no = pItemTbl[ addr ].id;
                nameShop.sItemInfo.GetInfo( item_no, false );
                if( ShopUtility.IsShopMode() )
                {
                    price = nameShop.sItemInfo.buyMoney;
                }
                else
                {
                    price = pItemTbl[addr].num;
                }

                // The price check comes first. An unaffordable row therefore stays visible but
                // disabled and is counted. Only id 0 rows that pass the price check are hidden and
                // left uncounted. For example, with 100 coins a price of 150 gives a disabled row,
                // and a price of 100 gives an enabled one.
                if ( price > money )
                {
                    enable = false;
                    disp_flag = true;
                    cnt += 1;
                }
                else if ( item_no == 0 )
                {
                    enable = false;
                    disp_flag = false;
                }
                else
                {
                    enable = true;
                    disp_flag = true;
                    cnt += 1;
                }
                SetEnableListLine( areaItem, i, enable, disp_flag );

                // Cached for ActivateRadioButton and SetEnableBuyButton.
                pItemTbl[ addr ].enable = enable;
            }
        }

        // The count includes every visible row, affordable or not.
        return( cnt );
    }

    public bool OpenDescriptWindow( int item_id = -1, int cid = -1 )
    {
        bool            sts = false;
        var descwin = GetDescriptionTag(0);
        UITweener[]      tween = descwin.tweenList;

        // The show tween plays only when the panel is hidden. In casino shop mode, the message
        // window is also closed.
        if ( descWinFlg == false )
        {
            tween[ 0 ].Play( true );
            if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP) {
                MessageWindowUtility.Close(true);
            }

            descWinFlg = true;
            sts = true;
        }

        return sts;
    }

    public bool CloseDescriptWindow( bool cmp = false )
    {
        bool            sts;
        var descwin = GetDescriptionTag(0);
        UITweener[]      tween = descwin.tweenList;

        // A true cmp forces the hide tween even when the flag says the panel is already hidden.
        if ( cmp == true || descWinFlg == true )
        {
            tween[ 0 ].Play( false );
            descWinFlg = false;
            sts = true;
        }
        else
        {
            sts = false;
        }

        return sts;
    }

    public void SetEnableBuyButton()
    {
        int     index;
        bool	enable = false;

        index = GetSelectedIndex();
        // An out-of-range selection leaves the button disabled.
        if ( 0 <= index && index < pItemTbl.Length )
        {
            enable = pItemTbl[ index ].enable;
        }
        GUIUtility.EnableObject( GetInvoke((int)eInvoke.BuyBtn) .gameObject, enable );
    }
    #endregion
}
