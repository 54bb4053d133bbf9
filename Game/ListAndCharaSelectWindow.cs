/*
 * Battle window that shows one of four lists (tools, spells, skills, tactics) on a shared prefab,
 * together with a party target selector and monster-team buttons. Each Init method goes through
 * InitList, which makes that list current and initialises both the list and the party selector
 * with the same BattleListResult and selection cursor. Whichever list and target are picked
 * therefore land in one result, which the GetUse getters read. The face panel set up in PostCreate
 * writes taps into that shared cursor. The label helpers forward to the GUIWindow text methods.
 */
using UnityEngine;

/// <summary>
/// 戦闘の「どうぐ・じゅもん・とくぎ・さくせん」のリストと、使う相手（味方・モンスターの組）を選ぶ窓。
/// 4つのリストは同じプレハブを共有し、選んだ結果は1つの BattleListResult に集まる。
/// </summary>
public class ListAndCharaSelectWindow : GUIDelayWindow
{
	public BattleToolList _toolList;
	public BattleMagicList _magicList;
	public BattleSkillList _skillList;
	public BattleStrategyList _strategyList;
	public BattlePartySelect _partySelect;
	public BattleListButtons _buttons;
	public PageCountManager _pageCountManager;
	// モンスターの組を選ぶボタン（組の並び順）
	public UIAreaItemPanelRadioButton _monsterTeamSelect;

	/// <summary>
	/// Shared with the current list and the party selector through InitList. ResetResult clears
	/// only its decision flag.
	/// </summary>
	private BattleListResult result = new BattleListResult();
	// 味方選択のカーソル（顔をタップした仲間）
	private PartySelect.PartySelectIndexData partyIndex = new PartySelect.PartySelectIndexData();
	// 今出しているリスト
	private BattleListBase currentList;

	/// <summary>
	/// 効果の範囲が1体だけの行動か
	/// </summary>
	public static bool IsTargetRangeOne(ACTION_LIST_E actionId)
	{
		ACTION_DATA data = btl_act.bactGetActionData(actionId);
		// An action with no action data counts as not single-target.
		return data != null && data.range == TARGET_RANGE.ONE;
	}

	// 仲間の顔（リストのページの後のエリアパネル）：タップした仲間に決める
	protected override void PostCreate()
	{
		base.PostCreate();
		// Index 2 is fixed, so the prefab needs at least three area item panels.
		UIAreaItemPanelRadioButton faces = windowPrefabTag.areaItemPanelList[2];
		// A single tap only moves the cursor; a double tap asks the party selector to decide.
		faces.SetOnceTapDelegate(index => partyIndex.selectIndex = index);
		faces.SetTwiceTapDelegate(index => _partySelect.TwiceTapCharcter());
	}

	#region リストの初期化
	// 並び順 order の仲間のリストとして list を出す準備
	private void InitList(BattleListBase list, int order)
	{
		// Recorded so later show, collider and reset calls act on the list initialised most
		// recently.
		currentList = list;
		list.LabelWindow = this;
		list.Init(order, windowPrefabTag, windowPrefabTag.prefabChildList, result, _pageCountManager);
		_partySelect.listAndChara = this;
		// The party selector is re-initialised each time a list is set up, against the same result
		// and cursor.
		_partySelect.Init(windowPrefabTag, windowPrefabTag.prefabChildList, result, partyIndex);
		// The button row is optional; without it, only the list and party selector are set up.
		if (_buttons != null)
		{
			_buttons.Init(windowPrefabTag, windowPrefabTag.prefabChildList);
		}
	}

	public void InitCharacterToolSelect(int order)
	{
		InitList(_toolList, order);
		_toolList.InitListItemArea(_partySelect);
		_toolList.InitDescriptionArea();
		_toolList.InitButtons(_buttons);
	}

	public void InitCharacterMagicSelect(int order)
	{
		InitList(_magicList, order);
		_magicList.InitListItemArea(_partySelect);
		_magicList.InitDescriptionArea();
		_magicList.InitButtons(_buttons);
	}

	public void InitCharacterSkillSelect(int order)
	{
		InitList(_skillList, order);
		_skillList.InitListItemArea(_partySelect);
		_skillList.InitDescriptionArea();
		_skillList.InitButtons(_buttons);
	}

	public void InitStrategySelect(int order, BattleTactics nowTactics)
	{
		InitList(_strategyList, order);
		// Tactics take the current tactics instead of the party selector, since they pick no party
		// target.
		_strategyList.InitListItemArea(nowTactics);
		_strategyList.InitDescriptionArea();
		_strategyList.InitButtons(_buttons);
	}
	#endregion

	#region 表示
	public void MovePartySelecterWindow(bool on)
	{
		// 出し入れのたびに顔のタップをやり直す（前に決めた顔も、もう一度のタップで決まる）
		windowPrefabTag.areaItemPanelList[2].ClearTouchInfo();
		// 戻るときはリストの二度タップの決定も取り消す（同じ行をもう一度選べる。作戦のリストに相手選択はない）
		if (!on && currentList != _strategyList)
		{
			currentList.ResetListDecision();
		}
		_partySelect.MoveWindow(on);
	}

	public void MoveMonsterTeamSelecterWindow(bool on)
	{
		if (_monsterTeamSelect != null)
		{
			_monsterTeamSelect.gameObject.SetActive(on);
		}
	}

	public void ShowDescriptionWindow(bool on)
	{
		if (currentList != null)
		{
			currentList.ShowDescriptionWindow(on);
		}
	}

	// 使う相手に選べる仲間のアイコンだけを有効にする（パーティにいる仲間）
	public void SetCharSelWindowIconEnabled(ACTION_LIST_E use)
	{
		// Checks orders 0 to 3, enabling each icon according to GUIUtility.IsPlayerIndex.
		for (int order = 0; order < 4; order++)
		{
			_partySelect.SetCharSelWindowIconEnabled(order, GUIUtility.IsPlayerIndex(order));
		}
	}

	public void SetItemListCollider(bool enable)
	{
		if (currentList != null)
		{
			GUIUtility.SetEnableCollider(currentList.gameObject, enable);
		}
	}

	public void SetUseButtonCollider(bool enable)
	{
		if (_buttons != null)
		{
			GUIUtility.SetEnableCollider(_buttons.gameObject, enable);
		}
	}
	#endregion

	#region 選択結果
	public void SetDecidePartyMemberMethod(DecideTargetPartyCharacter d)
	{
		_partySelect.SetDecidePartyMemberMethod(d);
	}

	// 前に選んだ決定を取り消す（もう一度選べるように）
	public void ResetResult()
	{
		// The chosen ids stay in the result until a new selection overwrites them.
		result.IsDecide = false;
	}

	public void ResetMonsterTeamSelect()
	{
		if (_monsterTeamSelect != null)
		{
			_monsterTeamSelect.Reset();
		}
	}

	public int GetMonsterTeamButtonIndex()
	{
		// Returns -1 when there are no monster-team buttons.
		return (_monsterTeamSelect != null) ? _monsterTeamSelect.selectBtnIndex : -1;
	}

	public void GetUseTargetPlayer(out GROUP_ID groupId, out short groupListId)
	{
		// Both values are read from the shared result.
		groupId = result.TargetGroupId;
		groupListId = result.TargetGroupListId;
	}

	public short GetUseTool()
	{
		return result.UseItemId;
	}

	public ACTION_LIST_E GetUseMagic()
	{
		return result.UseMagicId;
	}

	public ACTION_LIST_E GetUseSkill()
	{
		return result.UseSkillId;
	}

	public BattleTactics GetUseTactics()
	{
		return result.UseStrategyId;
	}

	public int GetUseItemListIndex(int order)
	{
		return result.GetUseItemListIndex(order);
	}
	#endregion

	#region リストと味方選択の文字
	public void SetLabelTextListAndChara(UILabel label, int msgNo)
	{
		SetLabelText(label, msgNo);
	}

	public void SetTagStringListAndChara(UILabel label, int no, string str, bool reCreate)
	{
		SetTagString(label, no, str, reCreate);
	}

	public void SetTagValueListAndChara(UILabel label, int no, int val, bool reCreate)
	{
		SetTagValue(label, no, val, reCreate);
	}

	// 名前（システム番号）を埋め込む
	public void SetTagItemListAndChara(UILabel label, int no, int nameNo, bool reCreate)
	{
		SetTagItem(label, no, nameNo, reCreate);
	}
	#endregion
}
