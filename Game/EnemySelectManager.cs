/*
 * Tracks, for each of four party slots, the target range and action id of the chosen battle
 * command. It uses them to drive the enemy-target list and the monster select window. Awake sizes
 * the per-slot arrays, and Start registers this manager with the battle input event.
 * StartEnemySelector or UpdatePlayerAttackAttribute must fill a slot before GetAttackAttr,
 * GetActionID or GetTargetRange return more than NONE or the default. SetInitialMonsterSelect then
 * reads the current player's range to pick, highlight and scroll to the first target button.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class EnemySelectManager : MonoBehaviour
{
	#region Member
	public UIAreaItemPanelRadioButton areaItemPanel;

	/// <summary>
	/// Target range per party slot, indexed 0 to 3 by player order. An order outside that range
	/// throws.
	/// </summary>
	private TARGET_RANGE[] playerWeaponAttackAttr;
	/// <summary>
	/// Filled only as a side effect of GetActionIDByBattleCommand.
	/// </summary>
	private ACTION_LIST_E[] playerActionId;
	
	private BattleInputEvent inputEvent;

	private bool enableMonsterSelect = false;

	#region GroupInfo
	/// <summary>
	/// 選択中のモンスターグループ情報
	/// </summary>
	private GROUP_ID _selectGroupId;
	private short _selectGroupListId;
	#endregion

	#endregion Member

	#region MonoBehaviour

	// Use this for initialization
	public void Awake()
	{
		//プレイヤーの武器のアトリビュートを調べて覚えておく
		playerWeaponAttackAttr = new TARGET_RANGE[4];
		// SetPlayerWeaponAttribute replaces the range array made just above with one set to NONE.
		playerActionId = new ACTION_LIST_E[4];
		
		SetPlayerWeaponAttribute();
	}
	
	public void Start()
	{
		// The explicit cast throws InvalidCastException if the current event is not a
		// BattleInputEvent.
		inputEvent = (BattleInputEvent)GameInputManager.GetEvent();
		inputEvent.enemySelectManager = this;
	}

	// Update is called once per frame
	public void Update()
	{
		// A selection index of -1 means no list button is selected, so the flag is cleared.
		if (enableMonsterSelect && areaItemPanel.selectBtnIndex == -1)
		{
			//ポインタ非表示
			enableMonsterSelect = false;
		}
		
	}
	#endregion



	#region public function

	/// <summary>
	/// モンスター選択画面開始
	/// </summary>
	/// <param name="order"></param>
	/// <param name="cmd"></param>
	/// <returns>攻撃対象として有効なものの数</returns>
	public int StartEnemySelector(int order, BattleCommand cmd)
	{
		// The out parameter always overwrites this -1. The validity flag is not passed back; a
		// NONE range just returns 0.
		int validEnemyCnt = -1;
		bool isValid = MakeTargetAttribute(order, cmd, out validEnemyCnt);

		//最後に、タップされているモンスターのActivateを強制的に行うため、
		//null を代入する
		ResetMonsterTapInfo();

		return validEnemyCnt;
	}

	/// <summary>
	/// 現在選択中のモンスターのボタンIndexを返す
	/// </summary>
	/// <returns></returns>
	public int GetCurrentMonsterIndex()
	{
		return areaItemPanel.selectBtnIndex;
	}

	/// <summary>
	/// 現在選択対象となっているモンスターの GroupID を返す
	/// </summary>
	/// <returns></returns>
	public GROUP_ID GetCurrentMonsterGroupID()
	{
		return _selectGroupId;
	}
	/// <summary>
	/// 現在選択対象となっているモンスターの GroupListId を返す
	/// </summary>
	/// <returns></returns>
	public short GetCurrentMonsterGroupListID()
	{
		return _selectGroupListId;
	}

	/// <summary>
	/// 現在選択対象となっているモンスターの GroupID, GroupListId を設定する
	/// </summary>
	public void SetSelectMonster( GROUP_ID groupId, short groupListId )
	{
		_selectGroupId = groupId;
		_selectGroupListId = groupListId;
	}
	
	/// <summary>
	/// 現在選択中のモンスターのUITwiceTapMonsterコンポーネントを返す
	/// </summary>
	private UITwiceTapMonster GetTwiceTapMonster()
	{
		// Indexes the list by the selected button, so it throws when selectBtnIndex is -1.
		UITwiceTapMonster twiceTap = areaItemPanel.listItems[areaItemPanel.selectBtnIndex].gameObject.GetComponent<UITwiceTapMonster>();
		Debug.Assert(twiceTap != null);
		return twiceTap;
	}

	/// <summary>
	/// スマホ対応のためにタッチ領域を拡げる
	/// </summary>
	/// <param name="rect"></param>
	private static void AdjustTouchRect( ref Rect rect )
	{
		// The incoming y and height are replaced whatever they were; only x and width survive.
		rect.y = 450.0f;	// リストの上まで可動範囲とする
		rect.height = 400.0f;	//行動決定ボタンと被らない範囲まで
	}

	/// <summary>
	/// プレイヤーそれぞれの攻撃対象となるモンスターを設定する
	/// </summary>
	private bool MakeTargetAttribute(int order, BattleCommand cmd, out int enemyCnt)
	{
		bool isValid = false;
		
		//指定プレイヤーの武器のアトリビュートを調べて覚えておく
		playerWeaponAttackAttr[order] = GetAttackAttrByBattleCommand(order, cmd);
		
		//アトリビュートから、対象が何体いるか判定
		int _enemyCnt = 0;
		switch (playerWeaponAttackAttr[order])
		{
		case TARGET_RANGE.NONE:
			break;
			//1体攻撃
		case TARGET_RANGE.ONE:
			{
				// Counts living characters in enemy groups ENEMY01 to ENEMY04. For example, 3
				// alive in ENEMY01 and 2 in ENEMY02 give 5.
				for (uint groupId = (uint)GROUP_ID.ENEMY01; groupId <= (uint)GROUP_ID.ENEMY04; ++groupId)
				{
					foreach (BTL_CHARA_INFO chara in dq_battle.btlChrMan.GetCharaInfoPtr() )
					{
						if (chara.group_id != (GROUP_ID)groupId)	continue;
						if( !chara.IsAlive() )	continue;
						_enemyCnt++;
					}
				}
				isValid = true;
				break;
			}
		case TARGET_RANGE.GROUP:
		case TARGET_RANGE.GROUP_OMIT_SELF:
			//グループ単位攻撃
			{
				for (uint groupId = (uint)GROUP_ID.ENEMY01; groupId <= (uint)GROUP_ID.ENEMY04; ++groupId)
				{
					// Counts groups with at least one survivor. The same example gives 2.
					if( dq_battle.btlChrMan.IsAllDeadInGroup((GROUP_ID)groupId ))	continue;
					_enemyCnt++;
				}
				isValid = true;
				break;
			}
		case TARGET_RANGE.ALL:
		case TARGET_RANGE.ALL_OMIT_SELF:
			{
				//対象がいなければ
				bool isEnemyAllEmpty = true;
				// Scans every character in the manager's list, not only enemy groups. The count is
				// 1 when anyone is alive and 0 otherwise, in which case the result stays invalid.
				foreach( BTL_CHARA_INFO chara in dq_battle.btlChrMan.GetCharaInfoPtr() )
				{
					if( chara.IsAlive() )
					{
						isEnemyAllEmpty = false;
						break;
					}
				}

				if (true == isEnemyAllEmpty)
				{
					//何もしない
				}
				else
				{
					_enemyCnt++;
					isValid = true;
					break;
				}
				break;
			}
		}//switch

		enemyCnt = _enemyCnt;
		return isValid;
	}


	/// <summary>
	/// すべてのプレイヤーの攻撃属性を更新する
	/// </summary>
	public void UpdatePlayerAttackAttribute()
	{
		// Uses the loop index both as unit id for GetPlayerMoves and as the array slot. Each
		// stored move's command also refreshes playerActionId.
		for (int unitId = 0; unitId < 4; unitId++)
		{
			BattlePlayerCommand cmd = GetProcess().GetPlayerMoves(unitId);
			playerWeaponAttackAttr[unitId] = GetAttackAttrByBattleCommand(unitId, cmd.command);
		}
	}

	/// <summary>
	/// プレイヤー指定でアクションIDを取得する
	/// </summary>
	/// <param name="order"></param>
	/// <param name="cmd"></param>
	/// <returns></returns>
	private ACTION_LIST_E GetActionIDByBattleCommand(int order, BattleCommand cmd)
	{
		ACTION_LIST_E action = ACTION_LIST_E.NULL;
		switch (cmd)
		{
		case BattleCommand.Attack:
			// A command outside these cases fails the assert and leaves NULL, which is still
			// stored.
			action = BattleUtility.GetAttackActionID( order );
			break;
		case BattleCommand.Tools:
			{
				short itemId = GetListWindow().GetUseTool();
				action = (ACTION_LIST_E)itemdata.GetActionBattleID( itemId );
				break;
			}
		case BattleCommand.Spell:
			action = GetListWindow().GetUseMagic();
			break;
		case BattleCommand.Ability:
			action = GetListWindow().GetUseSkill();
			break;
		case BattleCommand.Guard:
			action = ACTION_LIST_E.GUARD;
			break;
		case BattleCommand.Store:
			action = ACTION_LIST_E.ACCMULATE;
			break;
		case BattleCommand.Strategy:
			action = ACTION_LIST_E.NONE;
			break;
		default:
			Debug.AssertMsg(false, "invalid BattleCommand: {0}", cmd);
			break;
		}
		
		playerActionId[order] = action;
		return action;
	}
	/// <summary>
	/// プレイヤー指定でコマンドから TARGET_RANGEを取る
	/// </summary>
	/// <param name="order"></param>
	/// <param name="cmd"></param>
	/// <returns></returns>
	private TARGET_RANGE GetAttackAttrByBattleCommand(int order, BattleCommand cmd)
	{
		ACTION_LIST_E action = GetActionIDByBattleCommand(order, cmd);
		ACTION_DATA act = btl_act.bactGetActionData(action);
		// The range comes from the action's data, so spells, skills and items use their own range,
		// not the weapon's.
		return act.range;
	}

	/// <summary>
	/// プレイヤーの武器における攻撃アトリビュートを返します
	/// </summary>
	/// <param name="order"></param>
	/// <returns></returns>
	public TARGET_RANGE GetAttackAttr(int order)
	{
		return playerWeaponAttackAttr[order];
	}

	public ACTION_LIST_E GetActionID(int order)
	{
		return playerActionId[order];
	}


	public void SetMonsterFromOutside(GROUP_ID groupId, short groupListId )
	{
		BattleMenuProcess pro = BattleGUIMenu.Get().Process;
		
		UIDebug.Log( string.Format( "SetMonsterFromOutside: {0} {1}", groupId, groupListId ));
		
		// Rebuilds the selector for the current player and current menu command before reading the
		// range. GetTargetRange therefore reflects this command.
		int order = GetCommandMenu().targetPlayerOrder;
		StartEnemySelector(order, pro.CurrentCommandMenu);

		TARGET_RANGE range = GetTargetRange();
		GetCommandMenu().monsterSelectWindow.StartMonsterSelect
			( order, groupId, groupListId, range );
	}

	/// <summary>
	/// タッチフォーカスの合ったボタンを押したときのActivate
	/// </summary>
	private void TapItemActionSelect()
	{
	    // Uses the range already stored for the player at the cursor. It does not recompute it.
	    int corsolTargetOrder = GetCommandMenu().targetPlayerOrder;
        TARGET_RANGE attribute = playerWeaponAttackAttr[corsolTargetOrder];
	
	    //モンスターが選択されたので、BattleMonsterSelecterを開いて、
	    //モンスターを指定する
	    UITwiceTapMonster btn = GetTwiceTapMonster();
	    BattleGUIMain.Instance.EnemySetSelector( btn.MonsterGroupId, btn.MonsterGroupListId, attribute );
	}


	#endregion


	/// <summary>
	/// プレイヤーそれぞれの攻撃属情報
	/// </summary>
	private void SetPlayerWeaponAttribute()
	{
		playerWeaponAttackAttr = new TARGET_RANGE[4];

		for (int unit = 0; unit < playerWeaponAttackAttr.Length; unit++)
		{
			playerWeaponAttackAttr[unit] = TARGET_RANGE.NONE;
		}
	}

	/// <summary>
	/// 前のターンで 指定プレイヤーの行動が決まっていたか
	/// </summary>
	/// <returns></returns>
	private bool IsValidLastPlayerMoves( int indexOfPlayers, BattleCommand cmd )
	{
		return false;
	}



	public TARGET_RANGE GetTargetRange()
	{
		int indexOfPlayer = GetCommandMenu().targetPlayerOrder;
		return playerWeaponAttackAttr[indexOfPlayer];
	}

	/// <summary>
	/// 初期選択肢にするボタンをセットする
	/// </summary>
	/// <param name="cmd"></param>
	public void SetInitialMonsterSelect( BattleCommand cmd )
	{
		// These stay NONE and -1 when no target can be chosen, such as a NONE or ALL range or no
		// living monsters.
		GROUP_ID   groupId = GROUP_ID.NONE;
		short groupListId = -1;
        int orderOfPlayer = GetCommandMenu().targetPlayerOrder;
		TARGET_RANGE attribute = GetTargetRange();
		
		//前のターンでも同じであれば、その時の攻撃対象を、違っていれば攻撃アトリビュートに合わせて決定する
		if( IsValidLastPlayerMoves( orderOfPlayer, cmd ) )
		{
            BattlePlayerCommand playerCommand = GetProcess().GetPlayerMoves(orderOfPlayer);
            groupId = playerCommand.targetGroupId;
            groupListId = playerCommand.targetGroupListId;
		}
		else
		{
            GetInitialTargetMonsterIndex(orderOfPlayer, out groupId, out groupListId);
		}

    	MonsterSelectWindow monsterSelectWindow = GetCommandMenu().monsterSelectWindow;
		
		//指定されたIndexのボタンを選択中にする
		BattleGUIMain.Instance.EnemySetSelector( groupId, groupListId, attribute );
		
		//攻撃範囲をセット
		monsterSelectWindow.SetTargetRange( attribute );
		
		//モンスターグループのウィンドウにモンスターの名前と体数を表示
		SetNameToMonsterSelectWindow();
        
		//全体コマンド voiceInfoのセット
		monsterSelectWindow.SetSelectCommand( cmd, GetActionID( orderOfPlayer ) );


        // ターゲットを設定
        UITwiceTapMonster twiceTapMonster;
        UIRadioButton[] listItems = areaItemPanel.listItems;
		int selectGropIndex = -1;
		for( int i = 0; i < listItems.Length; ++i )
        {
            twiceTapMonster = listItems[i].gameObject.GetComponent <UITwiceTapMonster>();
            // The group and in-group index must both match. For a group range, groupListId is -1,
            // so only a button whose MonsterGroupListId is -1 matches.
            if( groupId == twiceTapMonster.MonsterGroupId && groupListId == twiceTapMonster.MonsterGroupListId )
			{
				selectGropIndex = i;
				break;
			}
        }
		// This also covers the NONE/-1 case used for ALL and NONE ranges. It requires at least one
		// list item.
		if( selectGropIndex < 0 )	selectGropIndex = 0;	// 見つからなかっら先頭へ

        float offsetX = listItems[selectGropIndex].gameObject.transform.localPosition.x;

        // Scrolls the panel to this button's local x position, plus the fixed 700 offset.
        areaItemPanel.MatchHormingObject(new Vector2(700.0f + offsetX, 0));

		areaItemPanel.SetTouchButtonOnEnable(listItems[selectGropIndex]);

		// Selects the button in twice-tap mode, so a second tap on it is what activates the
		// target.
		areaItemPanel.SetSelectButton(selectGropIndex, true, AreaItemTAPACTIVE.TWICE);
	}

	/// <summary>
	/// 指定プレイヤーから初期選択時に選ぶモンスターたちの 選択す
	/// </summary>
	/// <param name="indexInParty">プレイヤーの IndexInParty</param>
	/// <param name="groupId">メインの選択対象のグループ</param>
	/// <param name="groupListId">メインの選択対象のグループ内Index</param>
	public void GetInitialTargetMonsterIndex(int indexInParty, out GROUP_ID groupId, out short groupListId )
	{
		groupId = GROUP_ID.NONE;
		groupListId = -1;

		// Reads the stored range, so StartEnemySelector or UpdatePlayerAttackAttribute must have
		// run for this slot.
		TARGET_RANGE attribute = playerWeaponAttackAttr[indexInParty];
		switch (attribute)
		{
		case TARGET_RANGE.NONE:
			break;
		case TARGET_RANGE.ONE:		//1体攻撃
			// Takes only the first living monster that GetAliveMonsters yields. If none is alive,
			// the outputs stay NONE and -1.
			foreach( BTL_CHARA_INFO chara in dq_battle.btlChrMan.GetAliveMonsters() )
			{
				groupId   = chara.group_id;
				groupListId = chara.group_list_id;
				break;
			}
			break;

		case TARGET_RANGE.GROUP:				//グループ単位攻撃
		case TARGET_RANGE.GROUP_OMIT_SELF:	//自分を除いたグループ単位攻撃
			foreach( BTL_CHARA_INFO chara in dq_battle.btlChrMan.GetAliveMonsters() )
			{
				groupId = chara.group_id;
				// A group target uses -1 as its in-group index, matching the button search in
				// SetInitialMonsterSelect.
				groupListId = -1;
				break;
			}
			break;

		case TARGET_RANGE.ALL:
		case TARGET_RANGE.ALL_OMIT_SELF:
			groupId = GROUP_ID.NONE;
			groupListId = -1;
			break;
		}
	}


	private void ResetMonsterTapInfo()
	{
		int monsterIndex = 0;
		// Clears the touched button, then deactivates item 0 and makes it the touched one. This
		// lets the next tap on a monster run its Activate again. It needs a non-empty listItems.
		areaItemPanel.ResetNowTouchButtonFromOutside(true);
		areaItemPanel.ItemActivate(areaItemPanel.listItems[monsterIndex], false);
		areaItemPanel.SetNowTouchButtonFromOutside(monsterIndex);
	}


	/// <summary>
	/// 魔物精鋭のモンスター情報表示ウィンドウに情報を渡す
	/// </summary>
	private void SetNameToMonsterSelectWindow()
	{
		//モンスターの名前とそのモンスターの体数を表示する
		const int count = (int)GROUP_ID.ENEMY04 - (int)GROUP_ID.ENEMY01 + 1; // 敵グループ数
		MonsterSelectWindow monsterSelectWindow = GetCommandMenu().monsterSelectWindow;
        monsterSelectWindow.ClearTargetSelectWindow();
		// Assumes the enemy group ids are consecutive from ENEMY01. With ENEMY04 the last, four
		// slots are filled: slot i gets group ENEMY01 + i, its name and its living count.
		for (int monsterGoupIndex = 0; monsterGoupIndex < count; ++monsterGoupIndex)
		{
			GROUP_ID groupId = (GROUP_ID.ENEMY01 + monsterGoupIndex);
			string monsterName = BattleMenuProcess.GetMonsterGroupName( groupId, false );
			int aliveNum = dq_battle.btlChrMan.GetAliveNumInGroup( groupId );
			GetCommandMenu().monsterSelectWindow.SetTargetName(monsterGoupIndex, monsterName, aliveNum );
		}
		
		// Runs only after the window was cleared and every slot rewritten.
		GetCommandMenu().monsterSelectWindow.ResetTarget();
	}
	
	#region MemoryLeak Debug

	private void OnDestroy()
	{
		// References are released only when the leak-measuring debug flag is set.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			areaItemPanel		 = null;
			playerWeaponAttackAttr = null;
			playerActionId		 = null;
			inputEvent		= null;
		}
	}
	
	#endregion MemoryLeak Debug
	
	private BattleCommandMenu_V2 GetCommandMenu()
	{
		// Each call fetches the menu again, so no reference to it is kept between calls.
		return BattleCommandMenu_V2.Get();
	}
	private BattleMenuProcess GetProcess()
	{
		return BattleGUIMenu.Get().Process;
	}
	private ListAndCharaSelectWindow GetListWindow()
	{
		return GetCommandMenu().listAndCharWindow;
	}
}
