/*
 * Window base, extended by ShopCmnBtnWindow and ShopListDelayWindow, that opens and closes by
 * playing one prefab-tag tween forward or backward. Open and Close refuse to repeat the current
 * state. Each marks the window as moving and registers MoveFinishCallback by name on its
 * GameObject, so the moving flag clears when the tween ends. The rest exposes the prefab tag's
 * lists by index and enables or disables child widgets and colliders, optionally leaving listed
 * widgets' color untouched.
 */
using System;
using UnityEngine;

//	遅延表示
public class ShopDelayWindow : GUIDelayWindow
{
	// Open/Close に渡すトゥイーン番号：閉じるときは開くトゥイーンを逆に再生する
	public enum eShopTween
	{
		In = 0,
		Out = In,
	}

	private bool openFlg;
	private bool moveFlg;
	protected ColorChanger colorChanger;

	public ShopDelayWindow()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
	}

	public bool Load(bool syn)
	{
		Load();
		if (syn)
		{
			while (!IsLoaded)
			{
			}
		}
		return IsLoaded;
	}

	/// <summary>
	/// openFlg flips as soon as the tween starts, so IsOpen reports the target state while IsMove
	/// stays true until MoveFinishCallback runs. A second Open returns false and replays nothing.
	/// </summary>
	public virtual bool Open(int move_no = 0)
	{
		bool ret;
		if (!openFlg)
		{
			moveFlg = true;
			MoveWindowAndFinished(true, gameObject, "MoveFinishCallback", move_no);
			openFlg = true;
			ret = true;
		}
		else
		{
			ret = false;
		}
		return ret;
	}

	public virtual bool Close(int move_no = 0)
	{
		bool ret;
		if (openFlg)
		{
			moveFlg = true;
			MoveWindowAndFinished(false, gameObject, "MoveFinishCallback", move_no);
			openFlg = false;
			ret = true;
		}
		else
		{
			ret = false;
		}
		return ret;
	}

	private void MoveFinishCallback()
	{
		moveFlg = false;
	}

	/// <summary>
	/// The finish callback is registered before Play so it is in place when the tween ends. Both
	/// eShopTween values are 0, so opening plays tween 0 forward and closing plays the same tween
	/// back.
	/// </summary>
	public virtual void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod, int twn_list_id)
	{
		SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
		windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}

	public bool GetMove()
	{
		return moveFlg;
	}

	public bool IsMove
	{
		get
		{
			return GetMove();
		}
	}

	public bool GetOpen()
	{
		return openFlg;
	}

	public bool IsOpen
	{
		get
		{
			return GetOpen();
		}
	}

	public void Destroy()
	{
		TweenFinished();
	}

	public PrefabChildTag GetPrefabChild(int lno)
	{
		return windowPrefabTag.prefabChildList[lno];
	}

	public PrefabChildTag[] GetPrefabChildList()
	{
		return windowPrefabTag.prefabChildList;
	}

	public UITweener GetTween(int lno)
	{
		return windowPrefabTag.tweenList[lno];
	}

	public UITweener[] GetTweenList()
	{
		return windowPrefabTag.tweenList;
	}

	public UIAreaItemPanelRadioButton GetAreaPanel(int lno)
	{
		return windowPrefabTag.areaItemPanelList[lno];
	}

	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return windowPrefabTag.areaItemPanelList;
	}

	public DescriptionTag GetDescriptionTag(int lno = 0)
	{
		return windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}

	public GameObject GetOtherGameObject(int lno)
	{
		return windowPrefabTag.otherGameObjectList[lno];
	}

	public GameObject[] GetOtherGameObjectList()
	{
		return windowPrefabTag.otherGameObjectList;
	}

	public UIButtonInvoke GetInvoke(int lno)
	{
		return windowPrefabTag.setInvokeList[lno];
	}

	public UIButtonInvoke[] GetInvokeList()
	{
		return windowPrefabTag.setInvokeList;
	}

	public UILabel GetText(int lno)
	{
		return windowPrefabTag.textList[lno];
	}

	public UILabel[] GetTextList()
	{
		return windowPrefabTag.textList;
	}

	/// <summary>
	/// A null out_list means no filtering. Otherwise, widgets in out_list are skipped.
	/// </summary>
	public void EnableObjectColor(GameObject go, bool enb, UIWidget[] out_list = null)
	{
		UIWidget[] componentsInChildren = go.GetComponentsInChildren<UIWidget>();
		UIWidget[] array = componentsInChildren;
		foreach (UIWidget widget in array)
		{
			if (out_list != null && Array.Exists(out_list, (UIWidget item) => item == widget))
			{
				continue;
			}
			if (enb)
			{
				colorChanger.Revert(new UIWidget[] { widget });
			}
			else
			{
				colorChanger.ChangeBrightness(new UIWidget[] { widget }, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
			}
		}
	}

	public void EnableObjectCollider(GameObject go, bool enb)
	{
		BoxCollider[] componentsInChildren = go.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = enb;
		}
	}

	/// <summary>
	/// out_list affects only color; every BoxCollider under go is still switched.
	/// </summary>
	public void EnableObject(GameObject go, bool enb, UIWidget[] out_list = null)
	{
		EnableObjectColor(go, enb, out_list);
		EnableObjectCollider(go, enb);
	}

	/// <summary>
	/// Uses GUIUtility.EnableObject, not this class's EnableObject; SetEnableExclude is the path
	/// that keeps listed widgets' color.
	/// </summary>
	public virtual void SetEnable(bool enb)
	{
		GUIUtility.EnableObject(base.gameObject, enb);
	}

	public void SetEnableExclude(bool enb, UIWidget[] out_list)
	{
		EnableObject(base.gameObject, enb, out_list);
	}
}
