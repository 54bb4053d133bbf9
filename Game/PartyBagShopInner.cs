/*
 * Works on a prefab tag, circular list manager and item list utility passed to the four-argument
 * constructor. It exposes the tag's lists by index, and it enables or disables objects by dimming
 * their UIWidgets and switching their BoxColliders. SetEnable applies this to the owning
 * component's GameObject; when enabling, it also restarts the blink on every item of the item
 * panel. The parameterless constructor leaves the component, tag, manager and utility null, so on
 * such an instance only the helpers that take a GameObject work.
 */
using UnityEngine;

public class PartyBagShopInner
{
	private MonoBehaviour thisComponent;
	private PrefabTag windowPrefabTag;
	private NGUICircularListManager circularManager;
	private UIAreaItemPanelUtility itemListItem;
	protected ShopListUtility mSLUtility;
	private bool openFlg;
	private bool moveFlg;
	protected ColorChanger colorChanger;

    public PartyBagShopInner( MonoBehaviour mono, PrefabTag tag, NGUICircularListManager cirMan, UIAreaItemPanelUtility areUtil)
    {
        ConstructInner();

        thisComponent = mono;
        windowPrefabTag = tag;
        circularManager = cirMan;

        itemListItem = areUtil;
    }

    public PartyBagShopInner()
    {
        ConstructInner();
    }

    /// <summary>
    /// Both constructors call this, so the flags start false and a ColorChanger exists before any
    /// color helper runs.
    /// </summary>
    private void ConstructInner()
    {
        openFlg = false;
        moveFlg = false;
        colorChanger = new ColorChanger();
    }

    public bool Open(int move_no = 0)
	{
		return false;
	}

	public bool Close(int move_no = 0)
	{
        return false;
    }

    private void MoveFinishCallback()
	{
		moveFlg = false;
	}

	public void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod, int twn_list_id)
	{
	}

	public bool GetMove()
	{
		return	moveFlg;
	}
	public bool IsMove
	{
		get	{ return	GetMove();	}
	}

	public bool GetOpen()
	{
		return	openFlg;
	}
	public bool IsOpen
	{
		get	{ return	GetOpen();	}
	}

	public void Destroy()
	{
	}

	/// <summary>
	/// Each indexed getter reads straight from the prefab tag's list, so an index outside the list
	/// throws IndexOutOfRangeException.
	/// </summary>
	public PrefabChildTag	GetPrefabChild(int lno)
	{
		return	windowPrefabTag.prefabChildList[lno];
	}
	public PrefabChildTag[] GetPrefabChildList()
	{
		return	windowPrefabTag.prefabChildList;
	}
	public UITweener GetTween(int lno)
	{
		return	windowPrefabTag.tweenList[lno];
	}
	public UITweener[] GetTweenList()
	{
		return	windowPrefabTag.tweenList;
	}
	public UIAreaItemPanelRadioButton GetAreaPanel(int lno)
	{
		return	windowPrefabTag.areaItemPanelList[lno];
	}
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return	windowPrefabTag.areaItemPanelList;
	}
	public DescriptionTag GetDescriptionTag(int lno = 0)
	{
		return	windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}

	public GameObject	GetOtherGameObject(int lno)
	{
		return	windowPrefabTag.otherGameObjectList[lno];
	}
	public GameObject[] GetOtherGameObjectList()
	{
		return	windowPrefabTag.otherGameObjectList;
	}

	public UIButtonInvoke GetInvoke(int lno)
	{
		return	windowPrefabTag.setInvokeList[lno];
	}
	public UIButtonInvoke[] GetInvokeList()
	{
		return	windowPrefabTag.setInvokeList;
	}

	public UILabel GetText(int lno)
	{
		return	windowPrefabTag.textList[lno];
	}
	public UILabel[] GetTextList()
	{
		return	windowPrefabTag.textList;
	}

	/// <summary>
	/// Enabling sets brightness back to 1, and disabling darkens by DEFAULT_DARKNESS_RATE. This
	/// applies to every active UIWidget on go and below it, go included.
	/// </summary>
	public void EnableObjectColor(GameObject go, bool enb)
	{
		UIWidget[]	list	= go.GetComponentsInChildren<UIWidget>();
		if (enb)
		{
            colorChanger.ChangeBrightness(list, 1f, false);
		}
		else
		{
            colorChanger.ChangeBrightness(list, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
		}
	}

	public void	EnableObjectCollider(GameObject go, bool enb)
	{
		BoxCollider[]	list	= go.GetComponentsInChildren<BoxCollider>();
		for (int ii = 0; ii < list.Length; ii ++)
		{
			list[ii].enabled	= enb;
		}
	}

	/// <summary>
	/// When disabling, each TweenColor is stopped with its color fixed at the tween's to value, so
	/// widgets don't freeze partway through the tween.
	/// </summary>
	public void	EnableObjectTweenColor(GameObject go, bool enb)
	{
		TweenColor[]	list1	= go.GetComponentsInChildren<TweenColor>();
		if (list1 != null)
		{
			for (int ii = 0; ii < list1.Length; ii ++)
			{
				list1[ii].enabled	= enb;
				if (!enb)
				{
					list1[ii].color	= list1[ii].to;
				}
			}
		}
	}

	public void	EnableObject(GameObject go, bool enb)
	{
		EnableObjectColor(go, enb);
		EnableObjectCollider(go, enb);
	}

	protected	int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
	{
		return	0;
	}

	protected	void	abEnableObjectOther(bool enb)
	{
	}

	/// <summary>
	/// Enabling and disabling both run EnableObject and abEnableObjectOther. Only enabling also
	/// touches the current page and restarts the cursor blink.
	/// </summary>
	public void SetEnable(bool enb)
	{
        EnableObject(thisComponent.gameObject, enb);
		if (enb)
		{
			abSetEnableItemPage(circularManager.currentPanelIndex, itemListItem.areaItemPanel);
            UIDebug.Log("RestartAnimation");
			RestartCursorBlinkAll();
		}
		else
		{
            UIDebug.Log("StopAnimation");
		}
		abEnableObjectOther(enb);
	}

	/// <summary>
	/// Color and colliders are set separately, so a line can look enabled with its colliders off.
	/// enb_col also goes to SetSeTwiceTap with the OK and NG sound ids, so the twice-tap setting
	/// follows the color flag.
	/// </summary>
	public void	SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		GameObject	go	= area.listItems[line].gameObject;
		EnableObjectColor(go, enb_col);
		EnableObjectCollider(go, enb_inv);
		area.listItems[line].SetSeTwiceTap(enb_col, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
	}

	/// <summary>
	/// Resets the color tween and white color on every non-null item, not only the selected one.
	/// Returns true if at least one item was found and false for a null panel.
	/// </summary>
	public bool RestartCursorBlinkAll()
	{
		bool ret = false;
		UIAreaItemPanelRadioButton area = itemListItem.areaItemPanel;
		if (null != area)
		{
			for (int ii = 0; ii < area.listItems.Length; ii++)
			{	UIRadioButton radio = area.listItems[ii];
				if (null != radio)
				{
					radio.targetTweenColor.enabled	= true;
					radio.SetColor(Color.white);
					ret	= true;
				}
			}
		}
		return	ret;
	}
}
