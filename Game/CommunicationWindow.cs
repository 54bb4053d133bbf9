using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通信(キャンペーンコード・クラウド)ウインドウ制御クラス.
/// The common window (message with OK / Yes-No / loading / top menu buttons), the window that
/// shows the distributed campaign codes, and the window that picks the save slot the granted
/// items go to. CtrlCommunication drives it and reads PressBtn.
/// </summary>
public class CommunicationWindow : GUIWindow
{
	/// <summary>
	/// 共通ウインドウ内パーツ位置. Each group indexes its own list of the common window's tag.
	/// </summary>
	private enum eCommonListIndex
	{
		Text_Message = 0,			// 共通ウインドウ表示文字列格納位置

		Invoke_BtnOK = 0,			// BtnOKが押下された時に呼ばれるInvoke
		Invoke_BtnYes,
		Invoke_BtnNo,
		Invoke_BtnTopInput,			// コード入力
		Invoke_BtnTopGet,			// コード取得
		Invoke_BtnTopCloud,			// クラウド
		Invoke_BtnTopGameInfo,		// ゲーム情報
		Invoke_BtnCloudSave,
		Invoke_BtnCloudLoad,

		GameObject_BtnTopGet = 0,	// サーバーに繋がる時だけ使えるボタン
		GameObject_BtnTopCloud,
		GameObject_TopMenu,			// 通常のトップメニュー
		GameObject_CloudMenu,		// クラウドメニュー
	}

	/// <summary>
	/// ウインドウのリストインデックス.
	/// </summary>
	private enum eListIndex
	{
		Child_CommonWindow = 0,
		Child_CodeDisplayWindow,
		Child_SelectDataWindow,

		Tween_In_CommonWindow = 0,
		Tween_In_CodeDisplayWindow,
		Tween_In_SelectDataWindow,
	}

	/// <summary> コード表示ウインドウ・セーブデータ選択ウインドウ内パーツ位置 </summary>
	private enum eChildListIndex
	{
		Text_CodeList = 0,			// コード表示: タイトル・説明・コード

		Text_SelectData = 0,		// セーブデータ選択: スロット番号
		Text_ItemList,				// 受け取るアイテム
		GameObject_ArrowLeft = 0,
		GameObject_ArrowRight,
		GameObject_BtnDecide,
		GameObject_SubMessage,		// このスロットは受け取り済み
		Invoke_ArrowLeft = 0,
		Invoke_ArrowRight,
		Invoke_BtnDecide,
	}

	/// <summary>
	/// ユーザによる操作ボタンのEnum.
	/// </summary>
	public enum ePressBtn
	{
		None = 0,
		CommonOK,
		CommonYes,
		CommonNo,
		CommonTopInput,
		CommonTopGet,
		CommonTopCloud,
		CommonTopGameInfo,
		CommonCloudSave,
		CommonCloudLoad,
		SelectDecide,
	}

	/// <summary>
	/// The order must match the common window's tweenList: SetTypeCommonWindow plays the tween
	/// whose index equals the cast value.
	/// </summary>
	public enum eCommonWindowType
	{
		None = -1,
		OK = 0,
		YesNo,
		Load,
		Top,
	}

	/// <summary> 配布コード1件 </summary>
	public struct DispCodeInfo
	{
		public string campaignTitle;
		public string campaignInfo;
		public string campaignCode;
	}

	/// <summary> 受け取るアイテム1件 </summary>
	public struct ItemInfo
	{
		public int id;
		public int num;
	}

	/// <summary> The common window is drawn at this scale when the top menu shows only the input button. </summary>
	private const float SMALL_SCALE = 0.75f;

	private ePressBtn m_pressBtn = ePressBtn.None;
	private List<DispCodeInfo> m_dispCodeList = new List<DispCodeInfo>();
	private List<ItemInfo> m_getItemList = new List<ItemInfo>();
	private List<int> m_enableSaveSlot = new List<int>();	// データのあるスロット
	private int m_selectSaveDataIndex;

	public ePressBtn PressBtn
	{
		get { return m_pressBtn; }
		set { m_pressBtn = value; }
	}

	public override void Init()
	{
		PrefabChildTag common = GetTagCommonWindow();
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnOK], this, "PressCommonOK");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnYes], this, "PressCommonYes");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnNo], this, "PressCommonNo");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnTopInput], this, "PressCommonTopInput");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGet], this, "PressCommonTopGet");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnTopCloud], this, "PressCommonTopCloud");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGameInfo], this, "PressCommonTopGameInfo");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnCloudSave], this, "PressCommonCloudSave");
		UIButtonInvoke.SetInvokeParameter(common.setInvokeList[(int)eCommonListIndex.Invoke_BtnCloudLoad], this, "PressCommonCloudLoad");

		PrefabChildTag select = GetTagSelectDataWindow();
		UIButtonInvoke.SetInvokeParameter(select.setInvokeList[(int)eChildListIndex.Invoke_ArrowLeft], this, "PressSelectLeft");
		UIButtonInvoke.SetInvokeParameter(select.setInvokeList[(int)eChildListIndex.Invoke_ArrowRight], this, "PressSelectRight");
		UIButtonInvoke.SetInvokeParameter(select.setInvokeList[(int)eChildListIndex.Invoke_BtnDecide], this, "PressSelectDecide");

		ClearPressBtn();
		ClearDispCode();
		ClearGetItem();
		SetCloudMenuCommonWindow(false, false);
	}

	#region press
	public void PressCommonOK()				{ PressBtn = ePressBtn.CommonOK; }
	public void PressCommonYes()			{ PressBtn = ePressBtn.CommonYes; }
	public void PressCommonNo()				{ PressBtn = ePressBtn.CommonNo; }
	public void PressCommonTopInput()		{ PressBtn = ePressBtn.CommonTopInput; }
	public void PressCommonTopGet()			{ PressBtn = ePressBtn.CommonTopGet; }
	public void PressCommonTopCloud()		{ PressBtn = ePressBtn.CommonTopCloud; }
	public void PressCommonTopGameInfo()	{ PressBtn = ePressBtn.CommonTopGameInfo; }
	public void PressCommonCloudSave()		{ PressBtn = ePressBtn.CommonCloudSave; }
	public void PressCommonCloudLoad()		{ PressBtn = ePressBtn.CommonCloudLoad; }
	public void PressSelectDecide()			{ PressBtn = ePressBtn.SelectDecide; }

	/// <summary> 前のスロット (wraps round) </summary>
	public void PressSelectLeft()
	{
		if (m_enableSaveSlot.Count == 0) return;
		m_selectSaveDataIndex = (m_selectSaveDataIndex + m_enableSaveSlot.Count - 1) % m_enableSaveSlot.Count;
		SetItemListSelectDataWindow();
	}

	/// <summary> 次のスロット (wraps round) </summary>
	public void PressSelectRight()
	{
		if (m_enableSaveSlot.Count == 0) return;
		m_selectSaveDataIndex = (m_selectSaveDataIndex + 1) % m_enableSaveSlot.Count;
		SetItemListSelectDataWindow();
	}

	public void ClearPressBtn()
	{
		PressBtn = ePressBtn.None;
	}
	#endregion

	#region windows
	public PrefabChildTag GetTagCommonWindow()		{ return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CommonWindow]; }
	private PrefabChildTag GetTagCodeDisplayWindow()	{ return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CodeDisplayWindow]; }
	private PrefabChildTag GetTagSelectDataWindow()	{ return windowPrefabTag.prefabChildList[(int)eListIndex.Child_SelectDataWindow]; }

	/// <summary> Clears the last press and plays the window's tween in (true) or out (false). </summary>
	private void MoveChildWindow(eListIndex tween, bool sw)
	{
		ClearPressBtn();
		windowPrefabTag.tweenList[(int)tween].Play(sw);
	}

	public void MoveCommonWindow(bool sw)		{ MoveChildWindow(eListIndex.Tween_In_CommonWindow, sw); }
	public void MoveCodeDisplayWindow(bool sw)	{ MoveChildWindow(eListIndex.Tween_In_CodeDisplayWindow, sw); }
	public void MoveSelectDataWindow(bool sw)	{ MoveChildWindow(eListIndex.Tween_In_SelectDataWindow, sw); }

	public void MoveOutWindowAll()
	{
		MoveCommonWindow(false);
		MoveCodeDisplayWindow(false);
		MoveSelectDataWindow(false);
	}

	public void SetTypeCommonWindow(eCommonWindowType type)
	{
		PrefabChildTag prefab = GetTagCommonWindow();
		for (int i = 0; i < prefab.tweenList.Length; ++i)
		{
			// Exactly one tween ends shown; the others snap to hidden.
			prefab.tweenList[i].PlayImmediate(i == (int)type);
		}
	}

	/// <summary> The code fetch and cloud buttons work only while the server can be reached. </summary>
	public void SetTopButtonCommonWindow(bool canConnectServer)
	{
		PrefabChildTag prefab = GetTagCommonWindow();
		prefab.otherGameObjectList[(int)eCommonListIndex.GameObject_BtnTopGet].SetActive(canConnectServer);
		prefab.otherGameObjectList[(int)eCommonListIndex.GameObject_BtnTopCloud].SetActive(canConnectServer);
	}

	/// <summary> true draws the common window small (only the input button is offered). </summary>
	public void SetScaleCommonWindow(bool small)
	{
		float scale = small ? SMALL_SCALE : 1.0f;
		GetTagCommonWindow().transform.localScale = new Vector3(scale, scale, 1.0f);
	}

	/// <summary> Shows the cloud save/load buttons instead of the top menu, or back. </summary>
	public void SetCloudMenuCommonWindow(bool cloudMenu, bool canConnectServer)
	{
		PrefabChildTag prefab = GetTagCommonWindow();
		prefab.otherGameObjectList[(int)eCommonListIndex.GameObject_TopMenu].SetActive(!cloudMenu);
		prefab.otherGameObjectList[(int)eCommonListIndex.GameObject_CloudMenu].SetActive(cloudMenu);
		SetTopButtonCommonWindow(canConnectServer);
	}
	#endregion

	#region code display
	public void ClearDispCode()					{ m_dispCodeList.Clear(); }
	public void AddDispCode(DispCodeInfo info)	{ m_dispCodeList.Add(info); }
	public int GetNumDispCode()					{ return m_dispCodeList.Count; }

	/// <summary> Lists every code with its campaign's title and description. </summary>
	public void SetContentsCodeDisplayWindow()
	{
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		foreach (DispCodeInfo info in m_dispCodeList)
		{
			if (text.Length > 0) text.Append("\n\n");
			text.Append(info.campaignTitle).Append('\n').Append(info.campaignInfo).Append('\n').Append(info.campaignCode);
		}
		GetTagCodeDisplayWindow().textList[(int)eChildListIndex.Text_CodeList].text = text.ToString();
	}
	#endregion

	#region select data
	public void ClearGetItem()					{ m_getItemList.Clear(); }
	public void AddGetItem(ItemInfo info)		{ m_getItemList.Add(info); }

	/// <summary> The save slots that hold data are the ones offered; the first is selected. </summary>
	public void ResetSelectSaveDataIndex()
	{
		m_enableSaveSlot.Clear();
		for (eSaveCommonProcess slot = eSaveCommonProcess.Slot01; slot <= eSaveCommonProcess.Slot03; slot++)
		{
			if (SaveDataAccessor.ForNormal.exist(slot))
			{
				m_enableSaveSlot.Add((int)slot);
			}
		}
		m_selectSaveDataIndex = 0;
	}

	public int GetNumEnableSabeSlot()
	{
		return m_enableSaveSlot.Count;
	}

	/// <summary> The selected slot (0 for the first slot when none holds data). </summary>
	public int GetCurrentSaveSlot()
	{
		if (m_enableSaveSlot.Count == 0) return 0;
		return m_enableSaveSlot[m_selectSaveDataIndex];
	}

	/// <summary> Shows the selected slot's number and the items that will be added to it. </summary>
	public void SetItemListSelectDataWindow()
	{
		PrefabChildTag prefab = GetTagSelectDataWindow();
		SetTagValue(prefab.textList[(int)eChildListIndex.Text_SelectData], 0, GetCurrentSaveSlot() + 1, true);
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		foreach (ItemInfo item in m_getItemList)
		{
			if (text.Length > 0) text.Append('\n');
			text.Append(MsgUtility.GetNameStringForItem(item.id)).Append(" x").Append(item.num);
		}
		prefab.textList[(int)eChildListIndex.Text_ItemList].text = text.ToString();
	}

	public void SetEnabledSelectArrowButton(bool sw)
	{
		PrefabChildTag prefab = GetTagSelectDataWindow();
		prefab.otherGameObjectList[(int)eChildListIndex.GameObject_ArrowLeft].SetActive(sw);
		prefab.otherGameObjectList[(int)eChildListIndex.GameObject_ArrowRight].SetActive(sw);
	}

	public void SetEnabledSelectDataDecideButton(bool sw)
	{
		GetTagSelectDataWindow().otherGameObjectList[(int)eChildListIndex.GameObject_BtnDecide].SetActive(sw);
	}

	public void SetEnabledSelectSubMessage(bool sw)
	{
		GetTagSelectDataWindow().otherGameObjectList[(int)eChildListIndex.GameObject_SubMessage].SetActive(sw);
	}
	#endregion
}
