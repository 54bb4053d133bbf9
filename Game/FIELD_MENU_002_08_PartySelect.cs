/*
 * Drives the field menu's party-member picker: a window that owns a FieldPartySelect and forwards
 * its lifecycle, taps and setup calls to it, plus a helper that chooses what each member's labels
 * show for a chosen action. The window builds the selector and result in Awake. In Init it hands
 * itself back as IPartySelect, so the selector can reach the window's protected label helpers. It
 * calls the selector's Update each frame once the window exists. Closing ends either through the
 * closing tween's TweenFinished or through an immediate destroy, and both paths call xTerm.
 * PartySelectDisplayPattern keeps a display pattern and cure flags set by SetDisplayPattern, which
 * SetLabel and SetAbnormalStatusWindowInfo then read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フィールド　戦闘　パーティー選択ウィンドウ
/// </summary>
public class FieldMenuPartySelectWindow : GUIDelayWindow, IPartySelect
{
	//*********************************************************************/
	//public var
	//*********************************************************************/
	public PartySelect.DescriptionDelegate DescriptionSetMethod
	{ set { partySelecter.xDescriptionSetMethod = value; } }

	//*********************************************************************/
	//private var
	//*********************************************************************/
	private PartySelect partySelecter;

	/// <summary>
	/// Shared result object: created once in Awake, passed by reference to the selector in Init,
	/// and returned as is by GetResult, so callers see whatever the selector writes into it.
	/// </summary>
	private BattleListResult result;

	#region Window Life-Queue

	//-----------------------------------------------------
	/// <summary> Awake </summary>
	//-----------------------------------------------------
	protected override void Awake()
	{
		// Both objects are created before base.Awake runs; DescriptionSetMethod and every
		// forwarding method below dereference partySelecter, so they rely on Awake having run
		// first.
		partySelecter = new FieldPartySelect(this);
		result = new BattleListResult();

		base.Awake();
	}

	//-----------------------------------------------------
	/// <summary> init  </summary>
	//-----------------------------------------------------
	public override void Init()
	{
		// Assigned here so the selector's label calls, made through IPartySelect, land on this
		// window's SetLabelText, SetTagString and SetTagValue helpers.
		partySelecter.iPartySelect = this;
		// The cursor is the face tapped: a second tap on it decides that member.
		PartySelect.PartySelectIndexData cursor = new PartySelect.PartySelectIndexData();
		// Calls the overload below with this window's prefab tag and the shared result; the same
		// cursor instance is captured by the tap lambda next, so the selector and the tap handler
		// work on one object.
		Init(windowPrefabTag, windowPrefabTag.prefabChildList, result, cursor);
		// Only the first area panel gets tap handlers; a single tap just records the index, while
		// the double tap ignores its index and lets the selector act on the stored cursor.
		windowPrefabTag.areaItemPanelList[0].SetOnceTapDelegate(index => cursor.selectIndex = index);
		windowPrefabTag.areaItemPanelList[0].SetTwiceTapDelegate(index => TwiceTapCharcter());
	}

	//-----------------------------------------------------
	/// <summary> OnDestroyInner </summary>
	//-----------------------------------------------------
	protected override void OnDestroyInner()
	{
		// References are dropped before the base teardown runs.
		Term();
		base.OnDestroyInner();
	}

	//-----------------------------------------------------
	/// <summary> term </summary>
	//-----------------------------------------------------
	private void Term()
	{
		partySelecter = null;
		result = null;
	}

	//-----------------------------------------------------
	/// <summary> MoveWindow アニメーションを含むウィンドウ移動（貯め口）。</summary>
	//-----------------------------------------------------
	public override void MoveWindowAndDestroy()
	{
		// With the parent panel active the window closes by animation: the tween's finish callback
		// is pointed at TweenFinished and the tween plays in reverse, so xTerm runs later.
		// Otherwise no callback would fire, so the selector is ended and the window removed at
		// once.
		if (IsActiveParentUIPanel())
		{
			SetPrefabTagTweenWhinished(0, gameObject, "TweenFinished");
			windowPrefabTag.tweenList[0].Play(false);
		}
		else
		{
			UIDebug.Log("FieldMenuPartySelectWindow DestroyImmediate.");
			// DestroyImmediateのため、TweenFinishedは実行されない&ここでTermを呼び出しておく必要がある。
			partySelecter.xTerm();
			// ウインドウ削除.
			DestroyImmediateWindow();
		}
	}
	//-----------------------------------------------------
	/// <summary> ウインドウ消滅アニメ終了 </summary>
	//-----------------------------------------------------
	public override void TweenFinished()
	{
		UIDebug.Log("FieldMenuPartySelectWindow TweenFinished.");
		// The selector is ended before the base handling of the finished tween.
		partySelecter.xTerm();
		base.TweenFinished();
	}
	//-----------------------------------------------------
	/// <summary>   Update  </summary>
	//-----------------------------------------------------
	void Update()
	{
		// Until the window has been created the selector gets no updates, so no input or display
		// work runs on an unbuilt window.
		if (!IsCreateWindow)
		{
			return;
		}

		partySelecter.Update();
	}

	#endregion

	//-----------------------------------------------------
	/// <summary>   Result取得  </summary>
	//-----------------------------------------------------
	public BattleListResult GetResult()
	{
		return result;
	}

	//-----------------------------------------------------
	/// <summary>   説明ウィンドウ取得  </summary>
	//-----------------------------------------------------
	public UILabel GetDescriptionLabel()
	{
		return partySelecter.GetDescriptionLabel();
	}

	//*********************************************************************/
	//prtected function
	//*********************************************************************/
	/// <summary>   init init  </summary>
	//-----------------------------------------------------
	/// <param name="prefabTag">ウィンドウのPrefab情報</param>
	/// <param name="prefabChildTag">prefabTagの子供の情報リストのリファレンス</param>
	/// <param name="result">選択結果情報ハンドリング継続に使われる情報リストリファレンス</param>
	/// <param name="indexData">カーソル等状態保持用クラス</param>
	//-----------------------------------------------------
	public void Init(PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PartySelect.PartySelectIndexData indexData = null)
	{
		// Arguments pass straight through; the parameterless Init above is the caller that
		// supplies the window's own tag, the shared result and a fresh cursor.
		partySelecter.xInit(prefabTag, prefabChildTag, result, indexData);
	}

	//-----------------------------------------------------
	/// <summary> Confirm Window 決定ハンドラの登録 </summary>
	//-----------------------------------------------------
	/// <param name="d"> </param>
	public void SetDecidePartyMemberMethod(DecideTargetPartyCharacter d)
	{
		partySelecter.xSetDecidePartyMemberMethod(d);
	}
	//-----------------------------------------------------
	/// <summary> MoveWindow </summary>
	//-----------------------------------------------------
	public override void MoveWindow(bool forward)
	{
		// Each move starts the member choice anew: no face chosen or decided from the last opening.
		windowPrefabTag.areaItemPanelList[0].ClearTouchInfo();
		// The field subclass below also resets or clears the display and plays the position tween
		// according to direction.
		partySelecter.xMoveWindow(forward);
	}

	//-----------------------------------------------------
	/// <summary> 表情指定 </summary>
	//-----------------------------------------------------
	/// <param name="order"> キャラ番号 </param>
	/// <param name="enable"> </param>
	public void SetCharSelWindowIconEnabled(int order, bool enable)
	{
		partySelecter.xSetCharSelWindowIconEnabled(order, enable);
	}

	//---------------------------------------------------------------
	/// <summary> actionListからActionIdを指定し選択肢を変更する </summary>
	//---------------------------------------------------------------
	/// <param name="cmd"> actionListを入れている戦闘キャラクターの行動情報 </param>
	/// <param name="actionId"> 指定するActionのID </param>
	public void SetAction(BattleCommand cmd, ACTION_LIST_E actionId, int optIndex = 0)
	{
		partySelecter.xSetAction(cmd, actionId, optIndex);
	}
	//-----------------------------------------------------
	/// <summary>   アイテム対象キャラクター有効化  </summary>
	//-----------------------------------------------------
	public void ActiveItemCharcter()
	{
		partySelecter.ActiveItemCharcter();
	}
	//-----------------------------------------------------
	/// <summary>   キャラクター二度タップ処理  </summary>
	//-----------------------------------------------------
	public void TwiceTapCharcter()
	{
		partySelecter.TwiceTapCharcter();
	}

	/// <summary>
	/// These three wrappers expose the window's protected label helpers through IPartySelect;
	/// PartySelectDisplayPattern.SetLabel writes member labels through them.
	/// </summary>
	public void SetLabelTextPartySelect(UILabel label, int msgNo)
	{
		SetLabelText(label, msgNo);
	}
	public void SetTagStringPartySelect(UILabel label, int no, string str, bool reCreate = false)
	{
		SetTagString(label, no, str, reCreate);
	}
	public void SetTagValuePartySelect(UILabel label, int no, int val, bool reCreate = false)
	{
		SetTagValue(label, no, val, reCreate);
	}
}
/// <summary>
/// フィールド専用のパーティセレクター
/// </summary>
public class FieldPartySelect : PartySelect
{
	//*********************************************************************/
	//prtected function
	//*********************************************************************/
	/// <summary> コンストラクター　</summary>
	//-----------------------------------------------------
	/// <param name="mono"> ウィンドウ初期化用シーンのアドレス </param>
	public FieldPartySelect(MonoBehaviour mono) : base(mono)
	{
	}

	//-----------------------------------------------------
	/// <summary> MoveWindow </summary>
	//-----------------------------------------------------
	public override void xMoveWindow(bool forward)
	{
		// Base movement runs first; then moving forward redraws the member display and moving back
		// clears the action text.
		base.xMoveWindow(forward);
		if (forward)
		{
			ResetDisplay();
		}
		else
		{
			ClearActionDisp();
		}

		// GUITween、親に任せられずここで処理．
		UITweener tween = PrefabTag.tweenList[PartySelectTweenPosIndex];
		if (forward)
		{
			tween.Play(true);// 指定値へ動く．
		}
		else
		{
			tween.Play(false);// 元の値へ戻る．
		}
	}
}


/// <summary>
/// パーティ選択画面の表示パターンクラス
/// </summary>
public class PartySelectDisplayPattern
{
	/// <summary>
	/// Added to a DisplayPattern value to form the type-name message id, e.g. Hp 0x81 (129) gives
	/// 62129 and Skill 0x8a (138) gives 62138.
	/// </summary>
	private const int Msg_idOffset = 62000;

	// パーティ選択画面表示パターン
	private enum DisplayPattern
	{
		Error			= 0,
		Hp				= 0x81,
		Mp				= 0x82,
		Sukara			= 0x83,
		Seed			= 0x84,
		Baikiruto		= 0x88,
		Skill			= 0x8a,
	}

	/// <summary>
	/// Each member is one bit so several cures combine; SetAbnormalStatusWindowInfo tests them with
	/// &amp;.
	/// </summary>
	[Flags]
	private enum CureAbnormalStatus
	{
		NoCure			= 0x00,
		Dead			= 0x01,
		Poison			= 0x02,
		DeadryPoison	= 0x04,
		Paralysis		= 0x08,
		Sleep			= 0x10,
		Confusion		= 0x20,
	}

	private DisplayPattern	m_displayPattern;
	private CureAbnormalStatus m_cureStatus;

	private int m_msgTypeNameId;// 表示文字メッセージterm_id
	private int m_msgValueId;	// 数値付き文字メッセージterm_id
	private int m_msgValueNow;	//パラメータ文字列付文字メッセージ現値
	private int m_msgValueMax;	//パラメータ文字列付文字メッセージ最大値
	public	int	charValueNow{ get { return m_msgValueNow; } private set { } }
	public	int	charValueMax{ get { return m_msgValueMax; } private set { } }
	//-----------------------------------------------------
	///<summary> 選択肢から表示パターンを切り替える </summary>
	//-----------------------------------------------------
	public void SetDisplayPattern(ACTION_EFFECT_E effect, ACTION_LIST_E action)
	{
		// Cure flags reset on every call, so an earlier item's cures never carry over; if neither
		// effect nor action matches a branch, m_displayPattern keeps its value from the previous
		// call.
		m_cureStatus = CureAbnormalStatus.NoCure;
		// Effect is checked before action, so an action whose effect matches here never reaches
		// the action-only branches below.
		if (effect == ACTION_EFFECT_E.BAIKIRUTO)
		{
			m_displayPattern = DisplayPattern.Baikiruto;
		}
		else if (effect == ACTION_EFFECT_E.DEFENCE_UP)
		{
			m_displayPattern = DisplayPattern.Sukara;
		}
		else if (effect == ACTION_EFFECT_E.MP_ADD || effect == ACTION_EFFECT_E.MAHOAGERU)
		{
			m_displayPattern = DisplayPattern.Mp;
		}
		else if (effect == ACTION_EFFECT_E.KAIFUKU || effect == ACTION_EFFECT_E.ZENKAIFUKU
			|| effect == ACTION_EFFECT_E.DOKU_KAIJYO || effect == ACTION_EFFECT_E.FUKKATSU)
		{
			// Only these HP-type effects consult IsCureAbnormalStatus, which stores the cure flags
			// as a side effect; for every other pattern the flags stay NoCure and
			// CanDisplayAbnormalStatusWindow returns false.
			m_displayPattern = DisplayPattern.Hp;

			// HPMAX回復、状態異常回復以外
			if (!IsCureAbnormalStatus(effect, action))
			{
				m_cureStatus = CureAbnormalStatus.NoCure;
			}
		}
		else if (action == ACTION_LIST_E.SKILL_TANE || action == ACTION_LIST_E.SEED_SKILL_SUPER)
		{
			m_displayPattern = DisplayPattern.Skill;
		}
		else if (action == ACTION_LIST_E.SEED_MP)
		{
			m_displayPattern = DisplayPattern.Mp;
		}
		else if(action == ACTION_LIST_E.SEED_HP)
		{
			m_displayPattern = DisplayPattern.Hp;
		}
		else if (action == ACTION_LIST_E.SEED_IQ
			|| action == ACTION_LIST_E.SEED_POWER
			|| action == ACTION_LIST_E.SEED_SPEED
			|| action == ACTION_LIST_E.SEED_SUTAMINA)
		{
			m_displayPattern = DisplayPattern.Seed;
		}
	}

	//---------------------------------------------------------------
	/// <summary> 治療系かを判断する </summary>
	//---------------------------------------------------------------
	public bool CanDisplayAbnormalStatusWindow()
	{
		bool isCure = false;

		// True whenever the last SetDisplayPattern left at least one cure bit set.
		if (m_cureStatus != (int)CureAbnormalStatus.NoCure)
		{
			isCure = true;
		}

		return isCure;
	}

	//---------------------------------------------------------------
	/// <summary> 治療系かを判断する </summary>
	//---------------------------------------------------------------
	private bool IsCureAbnormalStatus(ACTION_EFFECT_E effect, ACTION_LIST_E action)
	{
		// Effect is tested before action; the first match writes m_cureStatus and returns true.
		// E.g. CHO_BANNO_MEDICINE sets Poison, DeadryPoison, Paralysis, Sleep and Confusion:
		// 0x02|0x04|0x08|0x10|0x20 = 0x3e.
		if (effect == ACTION_EFFECT_E.FUKKATSU)
		{
			// 死
			m_cureStatus = CureAbnormalStatus.Dead;
		}
		else if (effect == ACTION_EFFECT_E.DOKU_KAIJYO)
		{
			// 毒
			m_cureStatus = CureAbnormalStatus.Poison | CureAbnormalStatus.DeadryPoison;
		}
		else if (action == ACTION_LIST_E.KITSUKESOU || action == ACTION_LIST_E.TSUKI_MEGUMI)
		{
			// 麻痺
			m_cureStatus = CureAbnormalStatus.Paralysis;
		}
		else if (action == ACTION_LIST_E.JOU_DOKUKESHISOU || action == ACTION_LIST_E.TOKU_DOKUKESHISOU)
		{
			// 毒
			m_cureStatus = CureAbnormalStatus.Poison | CureAbnormalStatus.DeadryPoison;
		}
		else if (action == ACTION_LIST_E.BANNO_MEDICINE)
		{
			// 重毒、毒、麻痺

			m_cureStatus = CureAbnormalStatus.Poison | CureAbnormalStatus.DeadryPoison;
			m_cureStatus |= CureAbnormalStatus.Paralysis;
		}
		else if (action == ACTION_LIST_E.CHO_BANNO_MEDICINE)
		{
			// 重毒、毒、混乱、睡眠、麻痺
			
			m_cureStatus = CureAbnormalStatus.Poison | CureAbnormalStatus.DeadryPoison;
			m_cureStatus |= CureAbnormalStatus.Paralysis | CureAbnormalStatus.Sleep;
			m_cureStatus |= CureAbnormalStatus.Confusion;
		}
		else
		{
			// No match leaves m_cureStatus as the caller reset it.
			return false;
		}

		return true;
	}
	
	//-----------------------------------------------------
	///<summary> パーティ選択画面の文字を切り替える </summary>
	//-----------------------------------------------------
	/// <param name="hpLabel"> キャラ名 </param>
	/// <param name="pointLabel"> 今何をする </param>
	/// <param name="unitId"> 0.1.2.3....</param>
	public void SetLabel(
		ACTION_LIST_E action,
		int partyIndex,
		int unitId,
		UILabel hpLabel,
		UILabel pointLabel,
		IPartySelect iPartySelect
	){
		// A negative unit id leaves both labels untouched, including any previous text.
		if (unitId < 0) {
			return;
		}

		hpLabel.text		= string.Empty;
		pointLabel.text		= string.Empty;

		// Must run before the label writes: it fills the message ids and the now/max values used
		// below.
		SwitchMsgID(partyIndex, unitId, action);

		// 自由欄文字作成
		int charNameId = 62125 + unitId;
		iPartySelect.SetLabelTextPartySelect(hpLabel, charNameId);
		string msgType = MessageManager.GetCommonMsgBody(this.m_msgTypeNameId, true);
		iPartySelect.SetTagStringPartySelect(hpLabel, unitId, msgType, true);

		// バイキルトならリターン
		if (m_displayPattern == DisplayPattern.Baikiruto) { return; }

		// HP,MP,特技などの文字
		iPartySelect.SetLabelTextPartySelect(pointLabel, m_msgValueId);
		// Tag 0 receives the current value and tag 1 the maximum; for Baikiruto the early return
		// above leaves pointLabel as the empty string set at the start.
		iPartySelect.SetTagValuePartySelect(pointLabel, 0, m_msgValueNow, true);
		iPartySelect.SetTagValuePartySelect(pointLabel, 1, m_msgValueMax, true);
	}

	//---------------------------------------------------------------
	/// <summary> 表示メッセージを作成する </summary>
	//---------------------------------------------------------------
	private void SwitchMsgID(
		int partyIndex,
		int unitId,
		ACTION_LIST_E action)
	{
		if (unitId < 0) {
			return;
		}

		CUserData userData	= dq_main.SaveData.UserData;
		// Type-name id is the pattern value plus 62000, and some cases below shift it further; an
		// Error pattern yields 62000 and hits default, which leaves the value fields from the
		// previous call.
		m_msgTypeNameId		= (int) m_displayPattern + Msg_idOffset;

		switch (m_displayPattern)
		{
		case DisplayPattern.Hp:
			// Hp and Mp share one value message and read current and max through ref parameters.
			m_msgValueId	= 62143;
			GUIUtility.GetHpInfo(unitId, ref m_msgValueNow, ref m_msgValueMax);
			break;

		case DisplayPattern.Mp:
			m_msgValueId	= 62143;
			GUIUtility.GetMpInfo(unitId, ref m_msgValueNow, ref m_msgValueMax);
			break;

		// Seed picks the parameter and the type-name id by action: SEED_POWER keeps 62132 (0x84 +
		// 62000), SEED_SUTAMINA gives 62133, SEED_SPEED 62134 and SEED_IQ 62135.
		case DisplayPattern.Seed:
			m_msgValueId	= 62144;
			if (action == ACTION_LIST_E.SEED_POWER)
			{
				m_msgValueNow = userData.GetCharaParamOne(unitId, 0, 0, -1);
			}
			else if  (action == ACTION_LIST_E.SEED_SUTAMINA)
			{
				m_msgValueNow = userData.GetCharaParamOne(unitId, 2, 0, -1);
				m_msgTypeNameId++;
			}
			else if (action == ACTION_LIST_E.SEED_SPEED)
			{
				m_msgValueNow = userData.GetCharaParamOne(unitId, 1, 1, -1);
				m_msgTypeNameId += 2;
			}
			else if (action == ACTION_LIST_E.SEED_IQ)
			{
				m_msgValueNow = userData.GetCharaParamOne(unitId, 3, 1, -1);
				m_msgTypeNameId += 3;
			}
			break;

		case DisplayPattern.Skill:
			// Skill sums the current points of kinds 0 through 4 for the party slot, using
			// partyIndex rather than unitId, and takes the remaining points as the maximum.
			m_msgValueId			= 62145;
			m_msgValueNow			= 0;
			for (int i = 0; i < 5; i++)
			{
				m_msgValueNow		+=  SkillUtility.GetSkillKindCurrentPoint(partyIndex, i);
			}
			m_msgValueMax			= SkillUtility.GetRemainSkillPointByOrder(partyIndex);
			break;

		case DisplayPattern.Baikiruto:
            // When the status check returns 0 the type-name id moves from 62136 to 62137.
            if (userData.CheckStatusInfo(unitId, 512L) == 0) {
                m_msgTypeNameId++;
            }
			break;

		case DisplayPattern.Sukara:
			m_msgValueId			= 62144;
			// Sukara reads its value from the battle character info rather than from save data.
			BTL_CHARA_INFO charBtlInfo	= dq_battle.btlChrMan.GetCharaInfoPtrScene(unitId);
			m_msgValueNow			= charBtlInfo.sts_param.defence[1];
			break;
		
		default:
			break;
		}
	}

	//-----------------------------------------------------
	///<summary> 状態異常ウィンドウの状態表示を切り替える </summary>
	//-----------------------------------------------------
	/// <param name="unitId"> 0,1,2,3.... </param>
	/// <param name="label"> 文字ラベルの </param>
	/// <param name="tween"> tweenを動かす</param>
	/// <param name="sprite"> スプライト</param>
	public void SetAbnormalStatusWindowInfo(int unitId, UILabel label, UITweener tween, UISprite sprite)
	{
		// A negative id returns without touching the tween.
		if (unitId < 0) {
			return;
		}

		string statusName		= string.Empty;
		string statusIconKey	= string.Empty;
		bool isCure				= false;

		bool isGetInfo			= AbnormalStatusUtility.GetDisplayBattleInfo(
									unitId,
									ref statusName,
									ref statusIconKey);

		// With no status to show, the tween plays forward and the label and sprite are left as
		// they were.
		if (!isGetInfo)
		{
			tween.Play(true);
			return;
		}

		// 文字を入れ替える
		if (statusName == MsgUtility.GetDeadString()
			&& (m_cureStatus & CureAbnormalStatus.Dead) != 0)
		{
			// 死亡
			isCure = true;
		}
		// Each check pairs a displayed status name with its cure bit; the checks are independent,
		// so any single match sets isCure.
		if (statusName == MsgUtility.GetPoisonString()
			&& (m_cureStatus & CureAbnormalStatus.Poison) != 0)
		{
			// 毒
			isCure = true;
		}
		if (statusName == MsgUtility.GetParalysisString()
			&& (m_cureStatus & CureAbnormalStatus.Paralysis) != 0)
		{
			// 麻痺
			isCure = true;
		}
		if (statusName == MsgUtility.GetSleepString()
			&& (m_cureStatus & CureAbnormalStatus.Sleep) != 0)
		{
			// 睡眠
			isCure = true;
		}
		if (statusName == MsgUtility.GetConfuseString()
			&& (m_cureStatus & CureAbnormalStatus.Confusion) != 0)
		{
			// 混乱
			isCure = true;
		}
		if (statusName == MsgUtility.GetPoisonHighString()
			&& (m_cureStatus & CureAbnormalStatus.DeadryPoison) != 0)
		{
			// 猛毒
			isCure = true;
		}

		// TweenGUI中に治療系と判断した場合、文字情報を上書きする
		if (isCure)
		{
			// Only a curable status rewrites the label and icon, and the tween then plays in
			// reverse; any other status plays it forward with the old text.
			label.text = statusName;
			sprite.spriteName = statusIconKey;
			tween.Play (false);
		}
		else
		{
			tween.Play (true);
		}
	}
}
