/*
 * Holds per-field map loading state and drives the on-map ship through three steps.
 * IsCheckShipLoad picks an attachment point and stores it in ship_relate_func. LoadFieldShip reads
 * the ship model and moves the step to Loading, and BuildFieldShip builds the model into stack
 * slot 5, attaches it to that point and moves to Valid. ClearFieldShipModel and InitFieldShip
 * return the step to Invalid. DeleteBuildingMap tears down a map under construction, and the two
 * light init methods reset light interpolation state.
 */
using System;
using System.Collections;
using UnityEngine;

public class FLD_MAP_INFO : CppClass
{
  public string loadmap_name;
  public string loadfile_name;
  public FLDMAP_LOADTYPE loadtype;
  public int now_loadflag;
  public bool pause_flag;
  public short load_count;
  public bool autooff_off_flag;
  public string rula_Pack;
  public mgCStack[] pStkTable;
  public AREA_DATA_INFO AreaInfo;
  public SCN_LOADMAP_INFO2 loadmap_info;
  public CMapLightingInfo m_HokanLight;
  public CMap p_old_light_map;
  public float LightHokanStep;
  public sbyte m_Atari_Old;
  public short total_texb;
  public short total_texnum;
  public short wldbase_texbk;
  public short wldbase_texbknum;
  public short sky_texb;
  public short fld_chara_bk;
  public short fld_treasure_bk;
  public short[] npc_unique_id;
  public bool npc_load;
  public sbyte npc_unique_num;
  public CMap buildingMap;
  public IEnumerator build_iterator;
  public bool field_distfade;
  public string ship_map_func_name;
  /// <summary>
  /// IsCheckShipLoad refuses a new search while this is Loading or Valid, and BuildFieldShip acts
  /// only from Loading.
  /// </summary>
  private FLD_MAP_INFO.BuildShipStep buildShipStep;
  public CFuncPoint ship_relate_func;
  public FileBytePtr ship_loadadr;

  public FLD_MAP_INFO()
  {
    this.npc_unique_id = new short[4];
    this.loadmap_info = new SCN_LOADMAP_INFO2();
    this.AreaInfo = new AREA_DATA_INFO();
  }

  public void DeleteBuildingMap()
  {
    // The Unity-side map is released even when no CMap is being built; block info and the CMap are
    // reset only when buildingMap is set.
    if ((UnityEngine.Object) this.loadmap_info.unityMap != (UnityEngine.Object) null)
    {
      UnityMain.instance.mapManager.Delete(this.loadmap_info.unityMap);
      this.loadmap_info.unityMap = null;
    }
    if (this.buildingMap == null)
      return;
    FLD_BLOCK_DATA fldBlockData = field_sub.SearchFieldBlockInfoID(this.loadmap_info.map_id);
    if (fldBlockData != null)
      fldBlockData.ClearBlockInfo();
    this.buildingMap.Initialize();
    this.InitBuildingMap();
  }

  public void InitBuildingMap()
  {
    this.buildingMap = null;
    this.build_iterator = (IEnumerator) null;
    this.loadmap_info.unityMap = null;
  }

  public void InitFieldShip()
  {
    this.buildShipStep = FLD_MAP_INFO.BuildShipStep.Invalid;
    this.ship_loadadr = (FileBytePtr) BytePtr.Null;
    this.ship_relate_func = null;
    field_sub.InitMapPlaceShip();
  }

  public bool IsCheckShipLoad()
  {
    if (dq_fieldmap.IsMapBGMode() != MAPBG.MAPBG_NONE)
      return false;
    if (this.buildShipStep == FLD_MAP_INFO.BuildShipStep.Loading || this.buildShipStep == FLD_MAP_INFO.BuildShipStep.Valid)
      return false;
    if (field_sub.CheckFieldFlag(0))
    {
      CUserData userData = dq_main.SaveData.UserData;
      string shipBlock = userData.ShipBlock;
      Vector3 retPos;
      // A pending block name is resolved to a position once and then cleared, so later calls use
      // the stored ShipPosition.
      if (shipBlock != null && dq_fieldmap.GetFieldMapBlockPosition(shipBlock, out retPos, MAPBG.MAPBG_FIELD))
      {
        userData.ShipPosition = retPos;
        userData.ShipBlock = null;
      }
      this.ship_map_func_name = string.Empty;
      Vector3 shipPosition = userData.ShipPosition;
      CMap map = field_sub.FldLightMap[0].pMap;
      int placePartsCount;
      CMapParts[] placePartsTable = map.GetPlacePartsTable(out placePartsCount);
      CFuncPoint nearestPoint = null;
      float landRange = 2400f;
      // Squared XZ distances avoid square roots. The limit is 2400² = 5,760,000, so a point 2000
      // away (4,000,000) qualifies and one 2500 away (6,250,000) does not. The nearest qualifying
      // point wins.
      float nearestDistSq = landRange * landRange;
      for (int index = 0; index < placePartsCount; ++index)
      {
        CFuncPointMngr funcPointMngr = placePartsTable[index].FuncPointMngr;
        funcPointMngr.GetStart(FP_TYPE.POS);
        CFuncPoint funcPoint;
        while ((funcPoint = funcPointMngr.Get()) != null)
        {
          if (Conversion.strstr_b(funcPoint.name, "ship_land") || Conversion.strstr_b(funcPoint.name, "ship_map"))
          {
            // Reading the point's world position needs the map reference, which is removed right
            // after the read.
            funcPoint.SetReference(map);
            Vector3 worldPosition0 = funcPoint.GetWorldPosition0();
            funcPoint.DeleteReference();
            float distSq = mg_calc.mgDistVectorXZ2(worldPosition0, shipPosition);
            if ((double) distSq < (double) nearestDistSq)
            {
              nearestDistSq = distSq;
              nearestPoint = funcPoint;
            }
          }
        }
        // Closes the iteration opened by GetStart on this parts table.
        funcPointMngr.GetEnd();
      }
      if (nearestPoint != null)
      {
        this.ship_map_func_name = nearestPoint.name;
        // The chosen name is also handed to the map jump code, and the point is kept for
        // BuildFieldShip.
        dq_main_mapjump.ship_func_name = nearestPoint.name;
        this.ship_relate_func = nearestPoint;
      }
      if (!string.IsNullOrEmpty(this.ship_map_func_name))
        return true;
    }
    return false;
  }

  public bool IsLoadingShip()
  {
    return this.buildShipStep == FLD_MAP_INFO.BuildShipStep.Loading;
  }

  public IEnumerator LoadFieldShip(bool loadbg, BytePtr load_adr)
  {
    this.ship_loadadr = (FileBytePtr) load_adr;
    bool load_ok;
    if (loadbg)
    {
      // A background read already in progress is broken off before the ship read starts.
      if (file.ReadBGSync())
        file.BreakReadBG();
      file.StartReadBG();
      load_ok = file.LoadFileBG("chara/sh002b.chr", ref this.ship_loadadr);
    }
    else
    {
      load_ok = file.LoadFile2("chara/sh002b.chr", ref this.ship_loadadr);
      // On the synchronous path the coroutine still waits for any outstanding background read to
      // finish.
      while (file.ReadBGSync())
        yield return null;
    }
    // The step follows only the load call's result. On failure it stays unchanged, and
    // BuildFieldShip then does nothing.
    if (load_ok)
      this.buildShipStep = FLD_MAP_INFO.BuildShipStep.Loading;
  }

  public void BuildFieldShip()
  {
    if (this.buildShipStep != FLD_MAP_INFO.BuildShipStep.Loading)
      return;
    // Requires a slot 5 in pStkTable and a ship_relate_func set by IsCheckShipLoad. The slot is
    // cleared before the model is built into it.
    this.pStkTable[5].Clear();
    field_sub.BuildMapPlaceShip(this.ship_loadadr, this.pStkTable[5], this.fld_chara_bk);
    CCharacter mapPlaceShip = field_sub.GetMapPlaceShip();
    this.ship_relate_func.SetReference(field_sub.FldLightMap[0].pMap);
    field_sub.attach_function_with_ship(mapPlaceShip, this.ship_relate_func);
    this.ship_relate_func.DeleteReference();
    this.buildShipStep = FLD_MAP_INFO.BuildShipStep.Valid;
  }

  public void ClearFieldShipModel()
  {
    field_sub.ClearMapPlaceShip();
    this.buildShipStep = FLD_MAP_INFO.BuildShipStep.Invalid;
    this.ship_relate_func = null;
  }

  public bool IsLoadingNPC()
  {
    return this.npc_load;
  }

  public void InitFieldLightSub()
  {
    // Unlike InitFieldLight, this keeps m_HokanLight and LightHokanStep.
    this.p_old_light_map = null;
    this.m_Atari_Old = 0;
  }

  public void InitFieldLight()
  {
    this.m_HokanLight = null;
    this.p_old_light_map = null;
    this.LightHokanStep = 1f;
    this.m_Atari_Old = 0;
  }

  private enum BuildShipStep
  {
    Invalid,
    Loading,
    Valid,
  }
}
