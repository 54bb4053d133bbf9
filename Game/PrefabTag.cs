/*
 * Tag component holding inspector-assigned arrays of labels, tweens, positions, button invokes,
 * objects, child tags, list items, radio panels, circular lists and special tweens. It can also
 * keep a parent window, set through SetCallParent. When the component is destroyed and that window
 * is a GUIDelayWindow, the window is unloaded and disposed.
 */
using UnityEngine;

public class PrefabTag : TagBase
{
	private GUIWindow parentGuiWindow;
	public UILabel[] textList = new UILabel[0];
	public UITweener[] tweenList = new UITweener[0];
	public Transform[] positionList = new Transform[0];
	public UIButtonInvoke[] setInvokeList = new UIButtonInvoke[0];
	public GameObject[] otherGameObjectList = new GameObject[0];
	public PrefabChildTag[] prefabChildList = new PrefabChildTag[0];
	public ListItemTag[] listItemTagList = new ListItemTag[0];
	public UIAreaItemPanelRadioButton[] areaItemPanelList = new UIAreaItemPanelRadioButton[0];
	public NGUICircularListManager[] circularList = new NGUICircularListManager[0];
	public TweenPlayBase[] tweenSpecialPlayList = new TweenPlayBase[0];
	
	public void SetCallParent(GUIWindow t)
	{
		parentGuiWindow = t;
	}
	
	/// <summary>
	/// Runs when Unity destroys the object; Unload is called before Dispose, and a parent that is
	/// not a GUIDelayWindow is left untouched.
	/// </summary>
	private void OnDestroy()
	{
		if( null != parentGuiWindow )
		{
			GUIDelayWindow win = parentGuiWindow as GUIDelayWindow;
			if( null != win )
			{
				UIDebug.Log("OnDestroy windowInstace and Unload:"+gameObject.name);
				win.Unload();
				win.Dispose();
			}
		}
	}
}
