/*
 * Guide window that loads its prefab, waits a frame at a time until loading is done, then builds
 * itself. Its getters return the panel instance, the text label and the close and OK buttons by
 * fixed positions in the prefab tag's lists.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ガイドウィンドウ
/// </summary>
public class NavigationWindow : GUIDelayWindow
{
    private enum ListIndex
    {
        TextField    = 0,
		/// <summary>
		/// Several entries share a value because each one indexes a different list of the prefab
		/// tag.
		/// </summary>
		MoveTween    = 0,

        //ボタンオブジェクト
        ButtonCloseObject		= 0,
        ButtonOKObject			= 1,
    };

    // 初期化終了時
    protected override IEnumerator Start()
    {
		Load();

		while (!IsLoaded) {
			yield return 0;
		}
		
		CreateStart();
	}

    public GameObject GetPanelBase()
    {
        return windowInstance;
    }

    public UILabel GetTextField()
    {
        return windowPrefabTag.textList[(int)ListIndex.TextField];
    }
    
    public GameObject GetButtonClose()
    {
        return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonCloseObject];
    }
    
    public GameObject GetButtonButtonOK()
    {
        return windowPrefabTag.otherGameObjectList[(int)ListIndex.ButtonOKObject];
    }

};
