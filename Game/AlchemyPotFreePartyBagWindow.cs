/*
 * Bag list window for the free alchemy pot that passes most of its interface calls to a
 * PartyBagAlchemyPotFreeInner. CreateInner builds that inner from the current circularManager and
 * itemListItem, so it has to run after the item list is set up. Until then, the methods that
 * forward to inner have no target. Init points windowUtility back at this window.
 */
using UnityEngine;

public class AlchemyPotFreePartyBagWindow : CommonItemWindow, IUIPartyBagAlchemyPotFree, IUIPartyBag
{

	protected PartyBagAlchemyPotFreeInner inner;

	private AlchemyPotWindowUtility windowUtility = new AlchemyPotWindowUtility();

	public AlchemyPotWindowUtility WindowUtility
	{
		get
		{
			return this.windowUtility;
		}
	}

	public override void Init()
	{
		base.Init();
		this.windowUtility.Window = this;
	}

	protected override void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		base.InitItemList(targetListManager, targetAreaItemPanel);
		this.utility = new ListUtility();
		this.circularManager = targetListManager;
		this.InitItemListItem(targetAreaItemPanel);
	}

	/// <summary>
	/// Registers the active and twice-tap handlers by method name on every panel, then selects
	/// panel 0 again as the current one.
	/// </summary>
	protected void InitListItem(UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		this.itemListItem = new UIAreaItemPanelUtility();
		for (int i = 0; i < targetAreaItemPanel.Length; i++)
		{
			this.itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[i], 0);
			this.itemListItem.SetActiveInvoke(this, "ActiveItemItem");
			this.itemListItem.SetTwiceTapInvoke(this, "TwiceTapItem");
			this.itemListItem.SetFirstActiveItem();
		}
		if (targetAreaItemPanel.Length >= 1)
		{
			this.itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[0], 0);
		}
	}

	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
	}

	/// <summary>
	/// Double taps do nothing in this window.
	/// </summary>
	protected override void TwiceTapItem()
	{
	}

	public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		this.inner.SetEnableListLine(area, line, enb_col, enb_inv);
	}

	public bool RestartCursorBlinkAll()
	{
		return this.inner.RestartCursorBlinkAll();
	}

	public void EnableObject(GameObject go, bool enb)
	{
		this.inner.EnableObject(go, enb);
	}

	public void SetEnable(bool enb)
	{
		this.inner.SetEnable(enb);
	}

	public void SetListFlickAreaEnable(bool enb)
	{
		this.inner.SetListFlickAreaEnable(enb);
	}

	public void CreateInner()
	{
		this.inner = new PartyBagAlchemyPotFreeInner(this, this.windowUtility, this.circularManager, this.itemListItem);
	}

	/// <summary>
	/// References are released and base.Dispose is called only when UIDebug.IsMeasuresMemoryLeak is
	/// set.
	/// </summary>
	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.inner = null;
			this.windowUtility = null;
			base.Dispose();
		}
	}
}
