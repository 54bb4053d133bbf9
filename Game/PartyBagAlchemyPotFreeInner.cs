/*
 * Wraps the alchemy pot create window's helpers so outside modules can toggle parts of it. The
 * constructor stores a window utility, a circular list manager and an item panel utility. Each
 * method then forwards to one of them: coloring and colliders per list line, restoring the
 * blinking cursor on every list item, enabling objects or the whole window, and switching the
 * thumbnail list's flick collider.
 */
using UnityEngine;

public class PartyBagAlchemyPotFreeInner
{
	private AlchemyPotWindowUtility windowUtility;
	private NGUICircularListManager circularManager;
	private UIAreaItemPanelUtility itemListItem;

	public PartyBagAlchemyPotFreeInner(MonoBehaviour mono, AlchemyPotWindowUtility winUtil, NGUICircularListManager cirMan, UIAreaItemPanelUtility areUtil)
	{
		ConstructInner();
		windowUtility = winUtil;
		circularManager = cirMan;
		itemListItem = areUtil;
	}

	private void ConstructInner()
	{
	}

	///-----------------------------------------------------------------------------
	/// <summary>
	/// 調合アイテム選択エリアのリスト表示を有効/無効化する。[AlchemyPotCreateWindow]
	/// </summary>
	/// <param name="area">-.</param>
	/// <param name="line">-.</param>
	/// <param name="enb_col">-.</param>
	/// <param name="enb_inv">-.</param>
	public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		// line indexes area.listItems directly, so it must be in range. enb_col drives the color
		// and enb_inv drives the collider, independently of each other.
		GameObject aryGo = area.listItems[line].gameObject;

		windowUtility.EnableObjectColor(aryGo, enb_col);
		windowUtility.EnableObjectCollider(aryGo, enb_inv);
	}
	
	///-----------------------------------------------------------------------------
	/// <summary>
	/// 調合アイテム選択エリアのリストの点滅カーソル表示を復元する。[AlchemyPotCreateWindow]
	/// </summary>
	/// <returns>-.</returns>
	public bool RestartCursorBlinkAll()
	{
		// Becomes true if at least one non-null item is reset. It stays false when the area is
		// null, the list is empty or every entry is null.
		bool ret = false;
		UIAreaItemPanelRadioButton area = itemListItem.areaItemPanel;
		
		if(area != null)
		{
			foreach(UIRadioButton aryRadio in area.listItems)
			{
				if(aryRadio != null)
				{
					// The color tween is turned back on and the base color is reset to white, so
					// the blink resumes from plain white.
					aryRadio.targetTweenColor.enabled = true;
					aryRadio.SetColor(Color.white);
					ret = true;
				}
			}
		}
		
		return ret;
	}
	
	///-----------------------------------------------------------------------------
	/// <summary>
	/// サムネイルのオブジェ表示を有効/無効化を外部モジュールから呼び出しできるように公開する。[AlchemyPotCreateWindow]
	/// </summary>
	/// <param name="go">-.</param>
	/// <param name="enb">-.</param>
	public void EnableObject(GameObject go, bool enb)
	{
		windowUtility.EnableObject(go, enb);
	}
	
	///-----------------------------------------------------------------------------
	/// <summary>
	/// 調合ウィンドウの有効/無効化を外部モジュールから呼び出しできるように公開する。[AlchemyPotCreateWindow]
	/// </summary>
	/// <param name="enb">-.</param>
	public void SetEnable(bool enb)
	{
		windowUtility.SetEnable(enb);
	}
	
	///-----------------------------------------------------------------------------
	/// <summary>
	/// サムネイルリストのフリックを有効/無効化を外部モジュールから呼び出しできるように公開する。[AlchemyPotCreateWindow]
	/// </summary>
	/// <param name="enb">-.</param>
	public void SetListFlickAreaEnable(bool enb)
	{
		// FlickArea is looked up on the circular list manager's GameObject on every call rather
		// than cached.
		FlickArea flick = circularManager.GetComponent<FlickArea>();
		flick.SetFlickCollider(enb);
	}


}
