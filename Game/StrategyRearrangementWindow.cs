/*
 * Lets the player pick party members one at a time to set a new order, and shows each pick as a
 * face button. Member panels sit at slots from positionList; a picked panel is moved off screen to
 * outsidePosition, and the remaining panels close up in their starting order. Four lists hold
 * order indexes: originalOrderList is the starting order, currentOrderList holds the unpicked
 * members, decideOrderList holds the picks in order and recordOrderList holds the pick history
 * used by undo. Every change is followed by SetCurrentNumber, SetCurrentOrderList and
 * SetMinPanelOrder, which redraw the radio buttons, the panel slots and the face buttons from
 * these lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StrategyRearrangementWindow : GUIDelayWindow
{
    private enum ChildIndex
    {
        MPMAX = 0,

        HPVALUE = 1,

        HPMAX = 2,

        MPVALUE = 3,

        NAME = 4,

        ATTACK = 5,

        DEFENCE = 6,

        LV = 7,

        Face = 0
    }

    private enum ListIndex
    {
        NoLivesLabel = 0,

        MoveTween = 0,
        Title01Tween = 1,

        Pos1 = 0,                                   //!< 一人目の選択座標
        Pos2 = 1,                                   //!< 二人目の選択座標
        Pos3 = 2,                                   //!< 三人目の選択座標
        Pos4 = 3,                                   //!< 四人目の選択座標

        MiniPanel01Pos = 4,                         //!< 一人目のミニパネル座標。
        MiniPanel02Pos = 5,                         //!< 二人目のミニパネル座標
        MiniPanel03Pos = 6,                         //!< 三人目のミニパネル座標
        MiniPanel04Pos = 7,                         //!< 四人目のミニパネル座標。

        MiniPanel1 = 0,                             //!< 一人目のパネルタグ
        MiniPanel2 = 1,                             //!< 二人目のパネルタグ
        MiniPanel3 = 2,                             //!< 三人目のパネルタグ
        MiniPanel4 = 3,                             //!< 四人目のパネルタグ

        btnEight = 4,                               //!< ８人目ボタン。 
        btnJessica = 5,                             //!< ジェシカボタン。
        btnKukulu = 6,                              //!< ククルボタン。
        btnYangus = 7,                              //!< ヤンガスボタン。

        MiniPanel01PosObj = 0,                      //!< 一人目のミニパネル座標ＧＡＭＥＯＢＪＥＣＴ。
        MiniPanel02PosObj = 1,                      //!< 二人目のミニパネル座標ＧＡＭＥＯＢＪＥＣＴ。
        MiniPanel03PosObj = 2,                      //!< 三人目のミニパネル座標ＧＡＭＥＯＢＪＥＣＴ。
        MiniPanel04PosObj = 3,                      //!< 四人目のミニパネル座標ＧＡＭＥＯＢＪＥＣＴ。

        btnEightObj = 4,                            //!< ８人目ボタンＧＡＭＥＯＢＪＥＣＴ。     
        btnJessicaObj = 5,                          //!< ジェシカボタンＧＡＭＥＯＢＪＥＣＴ。         
        btnKukuluObj = 6,                           //!< ククルボタンＧＡＭＥＯＢＪＥＣＴ。          
        btnYangusObj = 7,                           //!< ヤンガスボタンＧＡＭＥＯＢＪＥＣＴ。    

        Child1 = 0,
        Child2 = 1,
        Child3 = 2,
        Child4 = 3,

        AfterSelectionAreaItem = 0
    }

    /// <summary>
    /// Party size set by the caller before Init, which reads it to fill the panels and the order
    /// lists.
    /// </summary>
    public int rearrangementNum;

    /// <summary>
    /// Number of picks needed to finish, copied from rearrangementNum in Init; below 2, Init leaves
    /// every radio button cleared.
    /// </summary>
    private int radioButtonValidNum;

    private CUserData pUserMan;

    /// <summary>
    /// Face buttons indexed by unit ID, filled by SetFaceButtonObj.
    /// </summary>
    private GameObject[] restoreBtnObj = new GameObject[4];

    private UIButtonInvoke[] faceBtnInvoke = new UIButtonInvoke[4];

    /// <summary>
    /// Slot positions for picked faces, taken from positionList entries 4 to 7.
    /// </summary>
    private Transform[] btnPos = new Transform[4];

    /// <summary>
    /// Face sprite names indexed by unit ID, so unit IDs must be 0 to 3.
    /// </summary>
    private readonly string[] faceTBL = new string[]
    {
        "_tabEightFace",
        "_tabYangusFace",
        "_tabJssicaFace",
        "_tabKukuluFace"
    };

    private List<int> originalOrderList = new List<int>();

    private List<int> decideOrderList = new List<int>();

    private List<int> currentOrderList = new List<int>();

    private List<int> recordOrderList = new List<int>();

    /// <summary>
    /// Off-screen position where hidden panels and faces are placed.
    /// </summary>
    private readonly Vector3 outsidePosition = new Vector3(0f, -1000f, 0f);

    public override void Init()
    {
        // Maps each unit ID to its face button in otherGameObjectList; entries 4 to 7 are faces,
        // while entries 0 to 3 are the radio buttons used by SetCurrentNumber.
        this.SetFaceButtonObj(0, 4);
        this.SetFaceButtonObj(1, 7);
        this.SetFaceButtonObj(2, 5);
        this.SetFaceButtonObj(3, 6);
        for (int i = 0; i < this.btnPos.Length; i++)
        {
            this.btnPos[i] = this.windowPrefabTag.positionList[4 + i];
        }
        // Panel contents and order lists are set up before the faces are reset and a radio button
        // is chosen.
        this.SetRearrangementPartyStatus();
        this.InitFaceAfterSelection();
        this.radioButtonValidNum = this.rearrangementNum;
        if (this.IsEnableRearrangementWindow())
        {
            this.SetCurrentNumber(0);
        }
    }

    private void SetFaceButtonObj(int unitId, int indexInSetInvokeList)
    {
        this.restoreBtnObj[unitId] = this.windowPrefabTag.otherGameObjectList[indexInSetInvokeList];
        this.faceBtnInvoke[unitId] = this.restoreBtnObj[unitId].GetComponent<UIButtonInvoke>();
    }

    private bool IsEnableRearrangementWindow()
    {
        bool result = false;
        if (this.radioButtonValidNum >= 2)
        {
            result = true;
        }
        return result;
    }

    private void SetRearrangementPartyStatus()
    {
        this.pUserMan = dq_main.SaveData.UserData;
        for (int i = 0; i < this.rearrangementNum; i++)
        {
            this.SetPartyPlayerStatus(i);
        }
        this.InitListItemOrder();
    }

    private void SetPartyPlayerStatus(int index)
    {
        PrefabChildTag prefabChildTag = this.windowPrefabTag.prefabChildList[0 + index];
        // A missing child leaves that panel unfilled.
        if (prefabChildTag != null)
        {
            int unitId = GUIUtility.GetUnitIDByOrder(index);
            prefabChildTag.spriteList[0].spriteName = this.SetUnitIDToFaceSpriteName(unitId);
            base.SetTagString(prefabChildTag.textList[4], 0, this.pUserMan.GetName(unitId), true);
            base.SetTagValue(prefabChildTag.textList[7], 0, this.pUserMan.GetLevel(unitId, 1), true);
            base.SetTagValue(prefabChildTag.textList[1], 1, this.pUserMan.GetHp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW), true);
            base.SetTagValue(prefabChildTag.textList[2], 2, this.pUserMan.GetHpMax(unitId), true);
            base.SetTagValue(prefabChildTag.textList[3], 3, this.pUserMan.GetMp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW), true);
            base.SetTagValue(prefabChildTag.textList[0], 4, this.pUserMan.GetMpMax(unitId), true);
            base.SetTagValue(prefabChildTag.textList[5], 5, this.pUserMan.GetCharaParamOne(unitId, 0, 1, -1), true);
            base.SetTagValue(prefabChildTag.textList[6], 6, this.pUserMan.GetCharaParamOne(unitId, 2, 1, -1), true);
            // All of the panel's labels take the colour GUIUtility gives for this unit's HP.
            GUIUtility.SetUIWidgetColor(prefabChildTag.textList, GUIUtility.GetHPColor(unitId));
        }
    }

    private string SetUnitIDToFaceSpriteName(int unitId)
    {
        return this.faceTBL[unitId];
    }

    private void InitFaceAfterSelection()
    {
        for (int i = 0; i < this.restoreBtnObj.Length; i++)
        {
            this.ResetFaceAfterSelection(i);
        }
        // -1 is out of range, so SetCurrentNumber clears every radio button.
        this.SetCurrentNumber(-1);
    }

    private void ResetFaceAfterSelection(int index)
    {
        this.restoreBtnObj[index].transform.localPosition = this.outsidePosition;
    }

    private void SetFaceAfterSelection(int index, int unitId, int idx)
    {
        // index picks the face slot, unitId picks which face button moves there, and idx (the
        // order index) goes into the button's invoke name; order index 2 gives PressRestoreIdx2.
        this.restoreBtnObj[unitId].transform.localPosition = this.btnPos[index].localPosition;
        this.faceBtnInvoke[unitId].methodToInvoke = string.Format("PressRestoreIdx{0}", idx);
    }

    private void SetCurrentNumber(int index)
    {
        UIRadioButton uIRadioButton = null;
        // An out-of-range index clears all four radio buttons, and an in-range one sets that
        // button's Value. After the last of 3 picks the index is 3, so all are cleared.
        if (index < 0 || index >= this.radioButtonValidNum)
        {
            for (int i = 0; i < 4; i++)
            {
                uIRadioButton = this.windowPrefabTag.otherGameObjectList[i].GetComponent<UIRadioButton>();
                uIRadioButton.Value = false;
            }
        }
        else
        {
            uIRadioButton = this.windowPrefabTag.otherGameObjectList[0 + index].GetComponent<UIRadioButton>();
            if (uIRadioButton != null)
            {
                uIRadioButton.Value = true;
            }
        }
    }

    private void InitListItemOrder()
    {
        this.decideOrderList.Clear();
        this.originalOrderList.Clear();
        this.currentOrderList.Clear();
        this.recordOrderList.Clear();
        this.decideOrderList.TrimExcess();
        this.originalOrderList.TrimExcess();
        this.currentOrderList.TrimExcess();
        this.recordOrderList.TrimExcess();
        for (int i = 0; i < this.rearrangementNum; i++)
        {
            int item = i;
            this.originalOrderList.Add(item);
            this.currentOrderList.Add(item);
        }
        // Every child panel is hidden first, so panels past the party size stay off screen.
        for (int j = 0; j < this.windowPrefabTag.prefabChildList.Length; j++)
        {
            this.SetListItemPositionOutside(j);
        }
        int count = this.originalOrderList.Count;
        // With fewer than 2 members, no panel is placed and the label shows a message instead.
        if (count >= 2)
        {
            for (int k = 0; k < count; k++)
            {
                this.SetListItemPositionByOrder(k, this.originalOrderList[k]);
            }
            this.windowPrefabTag.textList[0].text = string.Empty;
        }
        else
        {
            this.windowPrefabTag.textList[0].messageId = 61678;
            this.ReCreateText(this.windowPrefabTag.textList[0]);
        }
    }

    public int GetDecideOrder(int index)
    {
        // Returns -1 for any index past the picks made so far.
        if (0 <= index && index < this.decideOrderList.Count)
        {
            return this.decideOrderList[index];
        }
        return -1;
    }

    public bool DeleteListItem(int delIndexValue)
    {
        bool result = true;
        int orderIndex = delIndexValue;
        // For a party of 3, picking 2 and then 0 gives decideOrderList [2, 0] and leaves
        // currentOrderList [1].
        this.decideOrderList.Add(orderIndex);
        this.currentOrderList.Remove(orderIndex);
        this.recordOrderList.Add(orderIndex);
        this.SetListItemPositionOutside(orderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(orderIndex);
        // The face goes to the slot matching its pick number; SetMinPanelOrder below redraws every
        // face again.
        this.SetFaceAfterSelection(this.decideOrderList.Count - 1, unitId, orderIndex);
        // The next pick number selects its radio button; once it reaches radioButtonValidNum, all
        // are cleared.
        this.SetCurrentNumber(this.decideOrderList.Count);
        this.SetCurrentOrderList();
        this.SetMinPanelOrder();
        return result;
    }

    public bool IsEndRearrangement()
    {
        bool result = false;
        if (this.decideOrderList.Count >= this.radioButtonValidNum)
        {
            result = true;
        }
        return result;
    }

    public bool UndoListItem()
    {
        bool result = false;
        if (this.recordOrderList.Count > 0)
        {
            // Takes the most recent pick from the history and returns it to the unpicked list. The
            // method returns false when nothing is left to undo, and the caller then leaves the
            // screen.
            int item = this.recordOrderList[this.recordOrderList.Count - 1];
            this.decideOrderList.Remove(item);
            this.currentOrderList.Add(item);
            this.recordOrderList.Remove(item);
            this.SetCurrentNumber(this.decideOrderList.Count);
            this.SetCurrentOrderList();
            this.SetMinPanelOrder();
            result = true;
        }
        return result;
    }

    public bool RestoreListItem(int delIndexValue)
    {
        bool result = false;
        if (this.decideOrderList.Count > 0)
        {
            int item = delIndexValue;
            // The member is appended to currentOrderList, but SetCurrentOrderList places panels by
            // originalOrderList, so the on-screen order stays the starting order.
            this.decideOrderList.Remove(item);
            this.currentOrderList.Add(item);
            this.recordOrderList.Remove(item);
            this.SetCurrentNumber(this.decideOrderList.Count);
            this.SetCurrentOrderList();
            this.SetMinPanelOrder();
            result = true;
        }
        return result;
    }

    private void SetCurrentOrderList()
    {
        // Walks originalOrderList and puts each unpicked member in the next free slot. With
        // original [0,1,2] and current [2,0], panel 0 goes to slot 0 and panel 2 to slot 1.
        int posIndex = 0;
        for (int i = 0; i < this.originalOrderList.Count; i++)
        {
            int orderIndex = this.originalOrderList[i];
            for (int j = 0; j < this.currentOrderList.Count; j++)
            {
                int currentOrder = this.currentOrderList[j];
                if (orderIndex == currentOrder)
                {
                    this.SetListItemPositionByOrder(posIndex, orderIndex);
                    posIndex++;
                }
            }
        }
    }

    private void SetMinPanelOrder()
    {
        // Every face is parked off screen first and then one face per pick is placed, so a removed
        // pick leaves no face behind.
        for (int i = 0; i < this.restoreBtnObj.Length; i++)
        {
            this.ResetFaceAfterSelection(i);
        }
        for (int j = 0; j < this.decideOrderList.Count; j++)
        {
            int orderIndex = this.decideOrderList[j];
            int unitId = GUIUtility.GetUnitIDByOrder(orderIndex);
            this.SetFaceAfterSelection(j, unitId, orderIndex);
        }
    }

    private void SetListItemPositionByOrder(int posIndex, int orderIndex)
    {
        // The panel index is the order index; slot positions come from positionList entries 0 to
        // 3.
        PrefabChildTag prefabChildTag = this.windowPrefabTag.prefabChildList[0 + orderIndex];
        prefabChildTag.transform.localPosition = this.windowPrefabTag.positionList[0 + posIndex].localPosition;
    }

    private void SetListItemPositionOutside(int orderIndex)
    {
        PrefabChildTag prefabChildTag = this.windowPrefabTag.prefabChildList[0 + orderIndex];
        prefabChildTag.transform.localPosition = this.outsidePosition;
    }
}
