/*
 * Controls a fixed row of five item tabs, each tied to one or more item types. Pressing a tab runs
 * one of the named `PressDeActive0N` handlers, which set `SelectIndex`. `SetTabStatus` then shows
 * the selected overlay, disables that tab's collider and plays its tween. `UpdateTabInf` sums item
 * counts per tab from an eight-slot table indexed by item type. `GetValidTab` searches those
 * entries cyclically for the neighbouring tab.
 */
using UnityEngine;

public class FieldToolCommonItemWindowsTabCtrl : TabControl
{
	/// <summary>
	/// Per-tab summary: `num` is the summed item count and `valid` marks the tab as selectable for
	/// `GetValidTab`.
	/// </summary>
	private class TabInf
	{
		public int num;

		public bool valid;

		public TabInf()
		{
			return;
		}

		public void Clear()
		{
			this.num = 0;
			this.valid = false;
			return;
		}
	}

	private enum TagIndex
	{
		TweenTab01 = 0,
		TweenTab02 = 1,
		TweenTab03 = 2,
		TweenTab04 = 3,
		TweenTab05 = 4,
		Position_Tab01 = 0,
		Position_Tab02 = 1,
		Position_Tab03 = 2,
		Position_Tab04 = 3,
		Position_Tab05 = 4,
		Invoke_DeActive01 = 0,
		Invoke_DeActive02 = 1,
		Invoke_DeActive03 = 2,
		Invoke_DeActive04 = 3,
		Invoke_DeActive05 = 4,
		OtherGameObject_Tab = 0
	}

	private const int TAB_NUM = 5;

	private GameObject[] tabSelectedObj;

	private UITweener[] tabTween;

	private FieldToolCommonItemWindowsTabCtrl.TabInf[] tabInfList;

	private ITEMTYPE[][] tabITEMTYPETbl;

	public FieldToolCommonItemWindowsTabCtrl()
	{
		// Tab 2 groups three item types; the other tabs each map to a single type.
		this.tabITEMTYPETbl = new ITEMTYPE[5][];
		this.tabITEMTYPETbl[0] = new ITEMTYPE[] {
			ITEMTYPE.ITEMTYPE_ITEM
		};
		this.tabITEMTYPETbl[1] = new ITEMTYPE[] {
			ITEMTYPE.ITEMTYPE_WEP
		};
		this.tabITEMTYPETbl[2] = new ITEMTYPE[] {
			ITEMTYPE.ITEMTYPE_DRESS,
			ITEMTYPE.ITEMTYPE_SHIELD,
			ITEMTYPE.ITEMTYPE_HEAD
		};
		this.tabITEMTYPETbl[3] = new ITEMTYPE[] {
			ITEMTYPE.ITEMTYPE_ACCES
		};
		this.tabITEMTYPETbl[4] = new ITEMTYPE[] {
			ITEMTYPE.ITEMTYPE_IMPORTANT
		};
		return;
	}

	public override void Init()
	{
		base.Init();
		this.TabNum = 5;
		return;
	}

	public override void SetPrefabChildTag(PrefabChildTag tag)
	{
		// Only the first tag is accepted; later calls return at once.
		if (null != this.Tag)
		{
			return;
		}
		base.SetPrefabChildTag(tag);
		if (null == this.Tag)
		{
			return;
		}
		string[] method;
		method = new string[] {
			"PressDeActive01",
			"PressDeActive02",
			"PressDeActive03",
			"PressDeActive04",
			"PressDeActive05"
		};
		// Binds the five handler names, in tab order, to the tab buttons.
		this.SetTabInvoke(0, 4, this, method, 0f);
		int i;
		// Sized from `TabNum`, so `Init` must run first. Tab `i` uses position entry `i` as its
		// selected overlay and tween `i` as its animation.
		this.tabSelectedObj = new GameObject[this.TabNum];
		for (i = 0; i < this.tabSelectedObj.Length; i++)
		{
			this.tabSelectedObj[i] = this.Tag.positionList[0 + i].gameObject;
		}
		this.tabTween = new UITweener[this.TabNum];
		for (i = 0; i < this.tabTween.Length; i++)
		{
			this.tabTween[i] = this.Tag.tweenList[0 + i];
		}
		return;
	}

	protected override void SetTabStatus(int tabIndex, int tabStatus)
	{
		if (tabIndex != -1)
		{
			// Status 1 shows the tab as selected and 0 as unselected; any other status, or tab -1,
			// changes nothing.
			if (tabStatus == 1)
			{
				this.SetTabDisplay(tabIndex, true);
			}
			else
			{
				if (tabStatus == 0)
				{
					this.SetTabDisplay(tabIndex, false);
				}
			}
		}
		return;
	}

	private void PressDeActiveCommon(int tabIndex)
	{
		this.SelectIndex = tabIndex;
		return;
	}

	private void PressDeActive01()
	{
		this.PressDeActiveCommon(0);
		return;
	}

	private void PressDeActive02()
	{
		this.PressDeActiveCommon(1);
		return;
	}

	private void PressDeActive03()
	{
		this.PressDeActiveCommon(2);
		return;
	}

	private void PressDeActive04()
	{
		this.PressDeActiveCommon(3);
		return;
	}

	private void PressDeActive05()
	{
		this.PressDeActiveCommon(4);
		return;
	}

	private void SetTabDisplay(int tabIndex, bool sw)
	{
		this.tabSelectedObj[tabIndex].SetActive(sw);
		GameObject uiBtnObj;
		uiBtnObj = this.Tag.setInvokeList[tabIndex].gameObject;
		// The selected tab's collider is disabled so it cannot be pressed again, and its tween
		// plays in reverse; an unselected tab plays forward.
		GUIUtility.SetEnableCollider(uiBtnObj, !sw);
		this.tabTween[tabIndex].Play(!sw);
		return;
	}

	public ITEMTYPE[] GetTabITEMTYPEInfo(int tabIndex)
	{
		ITEMTYPE[] returnvalue_00;
		returnvalue_00 = null;
		returnvalue_00 = this.tabITEMTYPETbl[tabIndex];
		return returnvalue_00;
	}

	public void InitTabInf()
	{
		this.tabInfList = new TabInf[TAB_NUM];

		int index;
		for (index = 0; index < this.tabInfList.Length; index++)
		{
			tabInfList[index] = new TabInf();;
		}
		this.UpdateTabInf();
		return;
	}

	public void TermTabInf()
	{
		return;
	}

	public void UpdateTabInf()
	{
		int[] itemNumList;
		// Eight slots indexed by the integer value of `ITEMTYPE`, so every type listed in
		// `tabITEMTYPETbl` must be below 8.
		itemNumList = new int[8];
		ItemUtility.HUKURO_SHIBORIKOMI_GET_NUM_EXE(ref itemNumList);
		int index;
		ITEMTYPE[] iTemTypeList;
		for (index = 0; index < this.tabInfList.Length; index++)
		{
			iTemTypeList = this.GetTabITEMTYPEInfo(index);
			this.tabInfList[index].num = 0;
			int typeIndex;
			for (typeIndex = 0; typeIndex < iTemTypeList.Length; typeIndex++)
			{
				// For tab 2 this adds the dress, shield and head counts, for example 3 + 1 + 2 =
				// 6.
				this.tabInfList[index].num = (this.tabInfList[index].num + itemNumList[(int)iTemTypeList[typeIndex]]);
			}
			// Every tab is marked valid whatever its count, so the search in `GetValidTab` stops
			// at the adjacent tab.
			this.tabInfList[index].valid = true;
		}
		return;
	}

	/// <summary>
	/// Never returns `startIndex` itself; returns -1 only when no other tab is valid. With five
	/// valid tabs, next from 4 wraps to 0 and back from 0 wraps to 4.
	/// </summary>
	public int GetValidTab(bool next, int startIndex)
	{
		int returnvalue;
		returnvalue = -1;
		if (next != false)
		{
			int index;
			index = (startIndex + 1);
			while (index < this.tabInfList.Length)
			{
				if (this.tabInfList[index].valid != false)
				{
					returnvalue = index;
					break;
				}
				else
				{
					index += 1;
				}
			}
			if (returnvalue == -1)
			{
				index = 0;
				while (index <= (startIndex - 1))
				{
					if (this.tabInfList[index].valid != false)
					{
						returnvalue = index;
						break;
					}
					else
					{
						index += 1;
					}
				}
			}
		}
		else
		{
			int index;
			index = (startIndex - 1);
			while (0 <= index)
			{
				if (this.tabInfList[index].valid != false)
				{
					returnvalue = index;
					break;
				}
				else
				{
					index += -1;
				}
			}
			if (returnvalue == -1)
			{
				index = (this.tabInfList.Length - 1);
				while ((startIndex + 1) <= index)
				{
					if (this.tabInfList[index].valid != false)
					{
						returnvalue = index;
					}
					else
					{
						index += -1;
						continue;
					}
					break;
				}
			}
		}
		return returnvalue;
	}
}
