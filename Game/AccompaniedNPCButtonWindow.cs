using UnityEngine;

/// <summary>
/// ウインドウ遅延クラス継承クラス同行NPCのPanelに張り付くボタンの状態管理
/// </summary>
public class AccompaniedNPCButtonWindow : GUIDelayWindow 
{
	/// <summary>
	/// ボタン管理のリストインデックス.
	/// </summary>
	private enum ListIndex
	{
		/// <summary>
		/// Each member indexes a different prefab list, so all three being 0 is intended.
		/// </summary>
		MoveTween = 0,
		BtnInvoke = 0,
		FaceSprite = 0,
	}

	/// <summary>
	/// ToggleButton用
	/// </summary>
	private UIRadioButton radioBtn;

	/// <summary>
	/// ボタン表示状態
	/// </summary>
	private bool visibleBtn = true;
	
	/// <summary>
	/// 村人NPCのアイコンを表示
	/// </summary>
    private static readonly string[] villager_npc_faceSpriteNameTBL = new string[] {
		"_SFacePorc",		// npcload.kVillager1st_ResSUF  // 襲来前村人か襲来後村人１＝ポロスキー、npcresident_script_tbl.csVidxに対応
		"_SFacePorc",		// npcload.kVillager2nd_ResSUF  // 襲来後村人２＝Dr－カビルンバ、	// npcresident_script_tbl.csVidx[1]に対応
		"_SFaceIshmul",		// npcload.kVillager3rd_ResSUF  // 襲来後村人３＝イシュムラ、		// npcresident_script_tbl.csVidx[2]に対応
		"_SFaceTorode",		// npcload.kVillager4th_ResSUF  // 襲来後村人４＝トロード、		// npcresident_script_tbl.csVidx[3]に対応
		"_SFaceForg",		// npcload.kVillager5th_ResSUF  // 襲来後村人５＝フォーグ、		// npcresident_script_tbl.csVidx[4]に対応
		"_SFaceYukke",		// npcload.kVillager6th_ResSUF  // 襲来後村人６＝ユッケ、			// npcresident_script_tbl.csVidx[5]に対応
		"_SFaceCyagos",		// npcload.kVillager7th_ResSUF  // 襲来後村人７＝チャゴス教祖、	// npcresident_script_tbl.csVidx[6]に対応
		"_SFaceGlad",		// npcload.kVillager8th_ResSUF  // 襲来後村人８＝グラッド、		// npcresident_script_tbl.csVidx[7]に対応
		"_SFaceGrouno",		// npcload.kVillager9th_ResSUF  // 襲来後村人９＝グラーノ、		// npcresident_script_tbl.csVidx[8]に対応
    };
	
	protected override void PostCreate()
	{
		radioBtn = windowInstance.GetComponent<UIRadioButton>();
		
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.BtnInvoke], this, "PressTalk");
		radioBtn.SetOnPressTrueDelegate(OnPressTrueANPC);
	}



    private void OnPressTrueANPC(UIRadioButton obj)
    {
        // DontRequireReceiver keeps a missing UpdateHoldParam handler from raising an error.
        radioBtn.SendMessage("UpdateHoldParam", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// ボタンが押された時の処理
    /// </summary>
    private void PressTalk() 
	{
		// A press while no AccompaniedNPC flow exists is ignored.
		if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus >.Get () != null)
		{
			UIDebug.Log("Talk to NPC");
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus >.Get ().SetRequest ();
		}
	}
	
	/// <summary>
	/// NPC表情の表示
	/// </summary>
	/// <param name="npcId">NPCマスタのID</param>
	public void SetButtonFace(int npcId)
	{
		int villagerNPCIndex = npcload.GetPartyNPCVillagerInfoTBLIndex(npcId);
		// Non-villager ids (negative index) leave the current face sprite unchanged.
		if (villagerNPCIndex >= 0)
		{
			UISprite button_sprite = windowPrefabTag.otherGameObjectList[(int)ListIndex.FaceSprite].GetComponent<UISprite>();
			if (button_sprite != null)
			{
				button_sprite.spriteName = villager_npc_faceSpriteNameTBL[villagerNPCIndex];
			}
		}
    }

	/// <summary>
	/// ウインドウの当たり判定設定.
	/// </summary>
	/// <param name="sw">true/false = ON/OFF</param>
	public void EnableCollider( bool sw )
	{
		windowInstance.collider.enabled = sw;
	}

	/// <summary>
	/// 移動可能かを問い合わせ
	/// </summary>
	public bool IsEnableMove()
	{
		// Moves are allowed only while the button is visible, so a hidden button holds pending
		// talk requests.
		return visibleBtn;
	}

	/// <summary>
	/// ボタン表示状態を問い合わせ
	/// </summary>
	public bool IsVisible()
	{
		return visibleBtn;
	}

	/// <summary>
	/// ボタン表示状態を設定
	/// </summary>
	public void SetVisible(bool sw)
	{
		if (visibleBtn != sw)
		{
			visibleBtn = sw;
			EnableCollider(sw);
			windowInstance.gameObject.SetActive(sw);
		}
	}
	
	/// <summary>
	/// ボタン表示状態をクリア
	/// </summary>
	private void ClearVisible()
	{
		visibleBtn = true;
	}
	
	/// <summary>
	/// ボタンの押下状態をクリア
	/// </summary>
	public void ClearToggleStatus()
	{
		if (radioBtn != null)
		{
			radioBtn.Value = false;
		}
	}
	
	/// <summary>
	/// ボタンの向きを対象方向へ強制.
	/// </summary>
	public void Mirror()
	{
		// windowInstance is unset before creation, so Mirror would otherwise fail.
		if( IsCreateWindow == false ) {
			UIDebug.LogWarning( this.gameObject.name + " is not Create." );
			return;
		}
		
		// ギミック設定
		Transform self = windowInstance.transform;
		
		TouchGUICommon.TransformMirror( self );
		
		// Tweenの値設定
		{	// PositionTween
			// Position tween endpoints are mirrored too, so later open and close moves match the
			// flipped layout.
			foreach( UITweener i in windowPrefabTag.tweenList ) {
				TweenPosition twn = i as TweenPosition;
				if( twn != null ) {
					TouchGUICommon.TweenPositionMirror( twn );
				}
			}
		}
	}
}
