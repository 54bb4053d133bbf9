/*
 * Offers recipe or free alchemy: the two buttons wired in PostCreate record Recipe or Free in
 * pressBtn, which the owner polls, and Open and Close reset it to None.
 */
using nsAlchemyPot;

/// <summary>
/// The alchemy pot's first menu: recipe alchemy or free alchemy. The owner polls PressBtn.
/// </summary>
public class AlchemyPotTopWindow : AlchemyWindowBase
{
	private enum eInvoke
	{
		RecipeBtn = 0,
		FreeBtn,
	}

	private TopMenuPressBtnc pressBtn = TopMenuPressBtnc.None;

	public TopMenuPressBtnc PressBtn
	{
		get { return pressBtn; }
	}

	protected override void PostCreate()
	{
		// The eInvoke values index the prefab's invoke list: slot 0 is recipe alchemy and slot 1
		// is free alchemy.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.RecipeBtn], this, "PressRecipeBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.FreeBtn], this, "PressFreeBtn", 0f);
	}

	// 前の選択は開くたびに消す
	public bool Open()
	{
		pressBtn = TopMenuPressBtnc.None;
		return base.Open(0);
	}

	public bool Close()
	{
		pressBtn = TopMenuPressBtnc.None;
		return base.Close(0);
	}

	public void PressRecipeBtn()
	{
		pressBtn = TopMenuPressBtnc.Recipe;
	}

	public void PressFreeBtn()
	{
		pressBtn = TopMenuPressBtnc.Free;
	}
}
