/*
 * Holds a world map panel and a town-and-dungeon map panel, and OnInit points mapDetail at one of
 * them by mode. After that, OnInit, OnUpdate, Quit and IsThereCloseButton all forward to the
 * chosen panel. OnUpdate and Quit call through mapDetail without a null check, so OnInit must run
 * first. IsThereCloseButton answers false while no panel is chosen.
 */
using UnityEngine;


public class GUIMapCommon : StateFlowBaseTemplate<GUIMapCommon, GUIMapCommonStatus>
{
    //------------------------------------------
	//	Variable
	//------------------------------------------

    public GUIMapDetailBase mapDetail;
    public GUIMapWorld mapWorld;
    public GUIMapTownAndDungeon mapTownAndDungeon;
    
	//------------------------------------------
	//	Function
	//------------------------------------------

    #region MonoBehaviour Function

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    protected override void OnDestroyInner()
    {
        // References are cleared only while the memory-leak measuring flag is set; otherwise they
        // are left as they are, and the base cleanup runs either way.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            mapDetail = null;
            mapWorld = null;
            mapTownAndDungeon = null;
        }

        base.OnDestroyInner();
    }

    #endregion	// MonoBehaviour Function

    #region StateFlowBase Function

    protected override void UpdateStatus()
    {
    }

    protected override void Quit()
    {
        mapDetail.OnClose();
    }

    public override void CloseButton()
    {
        base.CloseButton();
    }

    #endregion	// StateFlowBase Function

    public void OnInit(GUIMapMode mode, GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
    {
        switch (mode)
        {
            case GUIMapMode.World: mapDetail = mapWorld; break;
            case GUIMapMode.TownAndDungeon: mapDetail = mapTownAndDungeon; break;
        }

        mapDetail.OnInit(mapTopWindow,closeBtn);
    }

    public GUIMapUpdateRetCmd OnUpdate()
    {
        return mapDetail.OnUpdate();
    }

    public virtual bool IsThereCloseButton()
    {
        bool ret = false;

        if(mapDetail != null)
        {
            ret = mapDetail.IsThereCloseButton();
        }

        return ret;

    }
}
