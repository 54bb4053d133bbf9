/*
 * Fills the shop's party item panel for one item: one row per party slot plus a bag row. Init
 * names the first four party slots and hides the empty ones. SetPartyItemInfo loads the item into
 * the shared nameShop.sItemInfo and routes each slot by item type to the item, equipment or
 * empty-slot setter. It then refreshes the bag count. Each setter picks one tween through
 * EnablePartyItemInfoTween and writes that row's labels, while SetEnableParty shows or hides all
 * five children from a bit mask.
 */
using UnityEngine;

//パーティ装備・持ち物ステータスウィンドウ.
public class iPartyItemStatusWindow : ShopDelayWindow
{
	//リスト表示のトゥイーンタイプ
	private enum eListInfoTween
	{
		/// <summary>
		/// Values index each child's tweenList. Default is -1 and matches no index, so choosing it
		/// plays every tween of the row in reverse and none forward.
		/// </summary>
		Default		= -1,	//ceh_shop_win_itm08
		Win08_1		= 0,	//ceh_shop_win_itm08_1
		Equip		= 1,	//ceh_shop_win_puri_08_2
		Nothing		= 2,	//ceh_shop_win_puri_08_3
		Number		= 3,	//ceh_shop_win_puri_08_4
		None		= 4,	//ceh_shop_win_puri_08_5
		EquipNow	= 5,	//ceh_shop_win_puri_08_6
		/// <summary>
		/// NUM (6) bounds the loop in EnablePartyItemInfoTween, so every character child's
		/// tweenList needs at least six entries; null entries are allowed.
		/// </summary>
		NUM,
	};
	//リストの表示対象
	private enum eListText
	{
		/// <summary>
		/// Indexes into a character child's textList; Name through Nothing count 0 to 7.
		/// </summary>
		Name,			//名前
		AfterPoint,		//装備後ポイント
		Attack,			//攻撃力装備後
		BeforePoint,	//装備前ポイント
		Point,			//ポイント
		AfterPointNow,	//装備後ポイント(装備中)
		AttackNow,		//攻撃力装備後(装備中)
		Nothing,		//無し
		/// <summary>
		/// BagName and BagNum restart at 0 and 1 because they index the InfoBag child's own
		/// textList, not a character row's.
		/// </summary>
		BagName	= 0,	//もちもの名前
		BagNum	= 1		//もちもの数
	};
	//PrefabChild
	private enum ePrefabChild
	{
		/// <summary>
		/// Children 0 to 3 are character rows, matched to party slots by index. InfoBag (4) is the
		/// bag row, and its value is also the row count used by the loops in Init and
		/// SetPartyItemInfo.
		/// </summary>
		Win08_1,
		Win08_2,
		Win08_3,
		Win08_4,
		InfoBag
	};
	/// <summary>
	/// Cached by Init and read by SetPartyItemInfo and SetPartyItemInfoEquip, so Init must run
	/// before either.
	/// </summary>
	private CUserData pUserMan;

	//コンストラクタ
	public iPartyItemStatusWindow()
	{
	}
	//初期化
	public override void Init()
	{
		pUserMan = dq_main.SaveData.UserData;
		int		i, no;
		PrefabChildTag[] list = windowPrefabTag.prefabChildList;
		for (i = 0; i < (int)ePrefabChild.InfoBag; i++) {
			no	= pUserMan.GetPartyOrder(i);
			// A negative party order marks an empty slot, whose row is hidden instead of named.
			if (no >= 0) {
				list[i].textList[(int)eListText.Name].text	= pUserMan.GetName(no);
			}
			else {
				list[i].gameObject.SetActive(false);
			}
		}
	}
	//パーティ装備・持ち物情報をセットする
	public void SetPartyItemInfo(int item_no)
	{
		// Loads the item's data once so itemType can be read; the item and equipment setters load
		// it again themselves.
		nameShop.sItemInfo.GetInfo(item_no, false);
		for (int i = 0; i < (int)ePrefabChild.InfoBag; i++) {
			if (pUserMan.GetPartyOrder(i) >= 0) {
				//キャラがいる
				switch (nameShop.sItemInfo.itemType) {
				// NONE has no body and shares the IMPORTANT case, so both pick Default and no
				// tween of that row plays forward.
				case ITEMTYPE.ITEMTYPE_NONE:
					//ない場合
				case ITEMTYPE.ITEMTYPE_IMPORTANT:
					//大事なものはちいさなメダルと同じ扱い
					EnablePartyItemInfoTween(i, eListInfoTween.Default);
					break;
				case ITEMTYPE.ITEMTYPE_ITEM:
					//アイテム
					SetPartyItemInfoItem(i, item_no);
					break;
				case ITEMTYPE.ITEMTYPE_WEP:
				case ITEMTYPE.ITEMTYPE_DRESS:
				case ITEMTYPE.ITEMTYPE_SHIELD:
				case ITEMTYPE.ITEMTYPE_HEAD:
				case ITEMTYPE.ITEMTYPE_ACCES:
					//装備
					SetPartyItemInfoEquip(i, item_no);
					break;
				// Item types not listed leave the row as it was.
				default:
					break;
				}
			}
			else {
				//キャラがいない
				SetPartyItemInfoNone(i);
			}
		}
		// Runs after all four rows, whatever the item type, so the bag count is refreshed even
		// when every slot is empty.
		SetBagItemInfo(item_no);
	}
	//パーティ装備・持ち物アイテム情報セットする
	public void SetPartyItemInfoItem(int pno, int item_no)
	{
		nameShop.sItemInfo.GetInfo(item_no, false);
		int i, no;
		UILabel[] list = windowPrefabTag.prefabChildList[pno].textList;
		//============データ決定(本来はCategory関数が吐き出した値をそのまま代入するのが正しい)====================
		no	= dq_main.SaveData.UserData.GetPartyOrder(pno);
		//==================================================================================================
		i	= nameShop.sItemInfo.GetPartyItemNum(no, 0);
		// i is how many of the item the character in row pno holds; the row is first mapped to a
		// character number through GetPartyOrder. A count of 3 shows the Number tween with 3 in
		// the Point label, and zero shows Nothing with common message 63046.
		if (i > 0) {
			//持ってる数が> 0の場合
			EnablePartyItemInfoTween(pno, eListInfoTween.Number);
			SetTagValue(list[(int)eListText.Point], 0, i, true);
		}
		else {
			//持ってる数が無し
			EnablePartyItemInfoTween(pno, eListInfoTween.Nothing);
			list[(int)eListText.Nothing].text	= MessageManager.GetCommonMsgBody(63046, true);
		}
	}
	//パーティ装備・持ち物情報(装備)をセットする
	public void SetPartyItemInfoEquip(int pno, int item_id)
	{
		// Four outcomes: held and equipped shows EquipNow with bonus text and current value; held
		// but not equipped, or held and not equippable, shows Nothing with message 63045; not held
		// but equippable shows Equip with before and after values; not held and not equippable
		// shows Nothing with message 63044.
		int		cBeforeNum, cAfterNum,
				mevalue_type, i;
		string		sBonus = string.Empty;
		UILabel[]	list;
		//====================
		nameShop.sItemInfo.GetInfo(item_id, false);
		list	= windowPrefabTag.prefabChildList[pno].textList;

		//===データ決定(このへんは本来Category関数で算出すべき部分。)================================================
		i		= pUserMan.GetPartyOrder(pno);									//キャラNO
		// sBonus is filled by reference and becomes the bonus label in both branches that show
		// values.
		itemdata.GetItemSubCommentString2(item_id, ref sBonus);				//装備品ボーナステキスト
		//==============================================================================================
		
		//装備品を持っている or 持っていない
		if (nameShop.sItemInfo.GetPartyItemNum(i, 0) > 0) {
			//持っている
			//装備出来るかチェック
			if (nameShop.sItemInfo.CanPartyEquip(i, 0)) {
				//装備してるかチェック
				if (nameShop.sItemInfo.IsPartyEquip(i, 0)) {
					EnablePartyItemInfoTween(pno, eListInfoTween.EquipNow);
					// The item's effect type is converted, and the result selects which parameter
					// GetCharaParamOne reads for this character.
					mevalue_type	= user_param.convert_userparam_voltype(nameShop.sItemInfo.effectValue.type);
					//===データ決定(本来はCategory関数で返した値を代入するだけ)，装備中の攻撃力・を補正値のタイプ配列位置を返して判断する。============================
					//算出結果mevalue_type
					cBeforeNum	= pUserMan.GetCharaParamOne(i, mevalue_type, 1, -1);		//現在数値
					//=========================================================================================
					SetTagString(list[(int)eListText.AttackNow], 1, sBonus, true);
					// When the item is already equipped, only the value read with -1 is shown; no
					// after value is computed.
					SetTagString(list[(int)eListText.AfterPointNow], 2, cBeforeNum.ToString(), true);
				}
				else {
					//装備中でない
					EnablePartyItemInfoTween(pno, eListInfoTween.Nothing);
					list[(int)eListText.Nothing].text	= MessageManager.GetCommonMsgBody(63045, true);
				}
			}
			else {
				//装備できるマークが付いていない
				EnablePartyItemInfoTween(pno, eListInfoTween.Nothing);
				list[(int)eListText.Nothing].text	= MessageManager.GetCommonMsgBody(63045, true);
			}
		}
		else {
			// 装備品を持っていない
			if (nameShop.sItemInfo.CanPartyEquip(i, 0)) {
				//装備できるかチェック
				EnablePartyItemInfoTween(pno, eListInfoTween.Equip);
				//===データ決定(本来はCategory関数で返した値を代入するだけ)======================================================================================================
				mevalue_type	= user_param.convert_userparam_voltype(nameShop.sItemInfo.effectValue.type);
				//算出結果mevalue_type
				cBeforeNum	= pUserMan.GetCharaParamOne(i, mevalue_type, 1, -1);		//現在数値
				// Same query as the line above, with item_id in place of -1. The two results are
				// displayed as the before and after values.
				cAfterNum	= pUserMan.GetCharaParamOne(i, mevalue_type, 1, item_id);	//装備時数値
				//================================================================================================================================================
				list[(int)eListText.Attack].text		= sBonus;
				list[(int)eListText.BeforePoint].text	= cBeforeNum.ToString();
				// The after label's colour follows the comparison below: 12 before and 15 after
				// turns it green, 15 and 12 turns it red, and equal values stay white.
				list[(int)eListText.AfterPoint].text	= cAfterNum.ToString();
				//色情報のセット
				if (cBeforeNum < cAfterNum) {
					//上がる.
					list[(int)eListText.AfterPoint].color = Color.green;
				}
				else if (cBeforeNum > cAfterNum) {
					//下がる.
					list[(int)eListText.AfterPoint].color = NGUIGlobalSetting.TOUCH_COLOR_RED;
				}
				else {
					//変わらない.
					list[(int)eListText.AfterPoint].color = Color.white;
				}
			
			}
			else {
				//装備できない状態
				EnablePartyItemInfoTween(pno, eListInfoTween.Nothing);
				list[(int)eListText.Nothing].text	= MessageManager.GetCommonMsgBody(63044, true);
			}
		}
	}
	//パーティ装備・持ち物情報(無し)をセットする
	public void SetPartyItemInfoNone(int pno)
	{
		//none.
		EnablePartyItemInfoTween(pno, eListInfoTween.Nothing);
		// A row without a character gets the Nothing tween and a blank text, so no message from an
		// earlier item stays visible.
		UILabel	label	= GetPrefabChild(pno).textList[(int)eListText.Nothing];
		label.text = string.Empty;
	}
	//てもちに所持しているアイテム数を表示する
	public void SetBagItemInfo(int item_id)
	{
		int					num;
		PrefabChildTag		child = windowPrefabTag.prefabChildList[(int)ePrefabChild.InfoBag];
		CPartyItemData 		pPartyItemMan = dq_main.SaveData.UserData.PartyItemData;
		//============
		if (item_id != 0) {
			//===データ決定(100057が未実装のため、ここに追記しておく)============
			num	= pPartyItemMan.CountNumItemNo(4, item_id);
			//=============================================================
			SetTagValue(child.textList[(int)eListText.BagNum], 0, num, true);
		}
		else {
			// An item id of 0 clears the bag count label instead of counting.
			child.textList[(int)eListText.BagNum].text = string.Empty;
		}
	}
	//========================================================
	//private.

	//特定のトゥイーンを有効にします
	private void EnablePartyItemInfoTween(int pno, eListInfoTween tno)
	{
		int			i;
		UITweener[]	list	= windowPrefabTag.prefabChildList[pno].tweenList;
		// Walks indices 0 to 5: the tween at tno plays forward, and every other non-null one plays
		// in reverse, so a row shows one state at a time.
		for (i = 0; i < (int)eListInfoTween.NUM; i++) {
			if (list[i] != null) {
				list[i].Play(i == (int)tno);
			}
		}
	}

	//ウィンドウを有効化する.
	public int SetEnableParty(byte char_bit)
	{
		// Bit i of char_bit controls child i for i from 0 to 4, bag row included, and the return
		// value counts enabled children. For example, 0x13 (binary 10011) enables rows 0 and 1 and
		// the bag row, and returns 3.
		int i;
		int max = 0;
		for(i = 0; i <= (int)ePrefabChild.InfoBag;i++)
		{
			var prefab = GetPrefabChild(i);
			// >> binds tighter than &, so this reads as (char_bit >> i) & 1.
			if( (char_bit >> i & 1) == 1)
			{
				EnableObject(prefab.gameObject,true);
				++max;
			}
			else
			{
				EnableObject(prefab.gameObject,false);
			}
		}
		return max;
	}
}
