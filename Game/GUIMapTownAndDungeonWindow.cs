/*
 * Shows the map title for towns and dungeons. Each setter plays that mode's title tween at once,
 * sets the name label to message 61104, then fills tag 0 of that label with the given name.
 */
using UnityEngine;

public class GUIMapTownAndDungeonWindow : GUIDelayWindow
{
    //------------------------------------------
    //	enum
    //------------------------------------------

    enum TAndD_MapIndex
    {
        Tween = 0,
        Child_map = 0,
    }
    /// <summary>
    /// Indexes into the first child's tween and text lists; Tween and LabelName are both 0 but
    /// index different lists.
    /// </summary>
    enum map_Index
    {
        Tween = 0,
        LabelName = 0,
        TweenTownTitle = 31,
        TweenDungeonTitle = 32,
    }

	//------------------------------------------
	//	Function
	//------------------------------------------

    #region // accessor
    
    private PrefabChildTag child_map
    {
        // Always the first prefab child, since Child_map is 0.
        get
        {
            return windowPrefabTag.prefabChildList[(int)TAndD_MapIndex.Child_map];
        }
    }
    #endregion

    public void SetDungeonMapTitle(string title)
    {
        // label : スイッチ用
        child_map.tweenList[(int)map_Index.TweenDungeonTitle].PlayImmediate(true);

        SetLabelText(child_map.textList[(int)map_Index.LabelName], 61104);

        SetTagString(child_map.textList[(int)map_Index.LabelName], 0, title, true);
    }

    public void SetTownMapTitle(string title)
    {
        // label : スイッチ用
        child_map.tweenList[(int)map_Index.TweenTownTitle].PlayImmediate(true);

        SetLabelText(child_map.textList[(int)map_Index.LabelName], 61104);

        SetTagString(child_map.textList[(int)map_Index.LabelName], 0, title, true);
    }
}
