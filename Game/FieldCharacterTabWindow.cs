/*
 * Character tab with one button per party slot. PostCreate binds each slot's click to WhenClick0
 * to WhenClick3 by method name, and WhenClickCommon passes the slot index on to the delegate given
 * to SetClickDelegate. Other methods read or set the slot radio buttons' press delegate and hold
 * sound.
 */
using UnityEngine;

public class FieldCharacterTabWindow : CharacterTabWindow
{
	public delegate void ClickDelegate(int index);

	private ClickDelegate _clickMethod = null;

	/// <summary>
	/// Child entries and invoke entries share the same 0-based order, one per slot, so a slot index
	/// reaches both lists.
	/// </summary>
	private enum ListIndex
	{
		ChildList_Chara01    = 0,
		ChildList_Chara02,
		ChildList_Chara03,
		ChildList_Chara04,

		Invoke_Click_Chara01 = 0,
		Invoke_Click_Chara02,
		Invoke_Click_Chara03,
		Invoke_Click_Chara04,
	};

	public FieldCharacterTabWindow()
	{
	}

	public override void Dispose()
	{
		base.Dispose();

		// With the delegate dropped, WhenClickCommon does nothing until SetClickDelegate is called
		// again.
		_clickMethod = null;
	}

	protected override void PostCreate()
	{
		base.PostCreate();

		for(var i = 0; i < (int)UserPartySlotIndex.PARTY_SLOT_MAXNUM; ++i)
		{
			var setInvoke = windowPrefabTag.setInvokeList[(int)ListIndex.Invoke_Click_Chara01 + i];
			// The built name must match one of the private WhenClick methods below, so renaming
			// them breaks the binding.
			UIButtonInvoke.SetInvokeParameter(setInvoke, this, "WhenClick" + i, 0.0f);
		}
	}

	public void SetPressTrueDelegateRadioButton(UIRadioButton.OnPressTrueDelegate del)
	{
		for (int i = 0; i < (int)UserPartySlotIndex.PARTY_SLOT_MAXNUM; i++)
		{
			PrefabChildTag child = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildList_Chara01 + i];
			var radioButton = child.GetComponent<UIRadioButton>();
			radioButton.SetOnPressTrueDelegate(del);
		}
	}

	public SystemSeCall.SystemSeId GetHoldSeRadioButton(int index = 0)
	{
		Debug.Assert(0 <= index && index < (int)UserPartySlotIndex.PARTY_SLOT_MAXNUM);

		PrefabChildTag child = windowPrefabTag.prefabChildList[(int)ListIndex.ChildList_Chara01 + index];
		var radioButton = child.GetComponent<UIRadioButton>();
		return radioButton.HoldSeTrueFromFalse;
	}

	public void SetHoldSeRadioButton(SystemSeCall.SystemSeId seID)
	{
		for (int i = 0; i < (int)UserPartySlotIndex.PARTY_SLOT_MAXNUM; i++)
		{
			PrefabChildTag child = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildList_Chara01 + i];
			var radioButton = child.GetComponent<UIRadioButton>();
			radioButton.HoldSeTrueFromFalse = seID;
		}
	}


	public void SetClickDelegate(ClickDelegate method)
	{
		_clickMethod = method;
	}

	private void WhenClick0()
	{
		WhenClickCommon(0);
	}

	private void WhenClick1()
	{
		WhenClickCommon(1);
	}

	private void WhenClick2()
	{
		WhenClickCommon(2);
	}

	private void WhenClick3()
	{
		WhenClickCommon(3);
	}

	private void WhenClickCommon(int index)
	{
		// Clicks made while no delegate is set are ignored.
		if(_clickMethod != null)
		{
			_clickMethod(index);
		}
	}
}
