/*
 * Stores each party member's battle command in three stages (not set, being entered, decided) and
 * resets or copies them between stages. BattlePlayerCommandManager.Init must run first: it builds
 * a 4 by 3 grid indexed by party order and InputMoves, each slot seeded with that member's field
 * tactics. Clear resets a slot's command and target but keeps its tactics, Copy overwrites one
 * stage with another for the same member, and IsDecide reports whether the decided stage is set.
 */
using UnityEngine;

public class BattlePlayerCommand {
	public BattleTactics operation;
	public bool isSetted;
	public BattleCommand command;
	public int subject;
	public GROUP_ID targetGroupId;			
	public short targetGroupListId;
	public int targetIndexInAll;
	public int targetIndexOfGroup;
	public BattleTactics last_op;

	//-------------------

	public BattlePlayerCommand(int order) {
		Init(order, true);
	}

	public void Init(int order, bool setFieldTactics) {
		if(setFieldTactics) {
			PLAYER_AI_TYPE type = GUIUtility.GetTacticsByOrder(order);
			operation = BattleUtility.ConvertTacticsType(type);
		}
		this.isSetted = false;
		this.command = BattleCommand.None;
		this.subject = 0;
		this.targetGroupId = GROUP_ID.NONE;
		// -1 marks no target group list; the other target indices reset to 0.
		this.targetGroupListId = -1;
		this.targetIndexInAll = 0;
		this.targetIndexOfGroup = 0;
		// With setFieldTactics false, operation is left unchanged, so last_op takes the tactic
		// already held.
		this.last_op = operation;
	}

	public void Copy(BattlePlayerCommand dest) {
		dest.operation = operation;
		dest.isSetted = isSetted;
		dest.command = command;
		dest.subject = subject;
		dest.targetGroupId = targetGroupId;			
		dest.targetGroupListId = targetGroupListId;
		dest.targetIndexInAll = targetIndexInAll;
		dest.targetIndexOfGroup = targetIndexOfGroup;
		dest.last_op = last_op;
	}
}

public class BattlePlayerCommandManager {
	public enum InputMoves {
		NotSet = 0,
		Inputing = 1,
		Decide = 2,
		/// <summary>
		/// Num equals 3, the size of the grid's second dimension.
		/// </summary>
		Num
	}

	BattlePlayerCommand[ , ] playerMovesExt;

	//-------------------
	
	public BattlePlayerCommandManager() {
	}

	public void Init() {
		this.playerMovesExt = new BattlePlayerCommand[4, 3];
		for(int i = 0; i < this.playerMovesExt.GetLength(0); ++i) {
			for(int j = 0; j < this.playerMovesExt.GetLength(1); ++j) {
				this.playerMovesExt[i, j] = new BattlePlayerCommand(i);
			}
		}
	}

	public void Clear(InputMoves moves) {
		for (int partyOrder = 0; partyOrder < playerMovesExt.GetLength(0); ++partyOrder) {
			Clear(partyOrder, moves);
		}
	}

	public void Clear(int partyOrder, InputMoves moves) {
		//operation(Tactics)のセットはスルー
		this.playerMovesExt[partyOrder, (int)moves].Init(partyOrder, false);
	}

	public void Copy(int partyOrder, InputMoves src, InputMoves dest) {
		var _src = GetCommand(partyOrder, src);
		var _dest = GetCommand(partyOrder, dest);
		// Fields are written into the existing destination object, so each slot keeps its own
		// instance.
		_src.Copy(_dest);
	}
	
	public BattlePlayerCommand GetCommand(int partyOrder, InputMoves moves) {
		return this.playerMovesExt[partyOrder, (int)moves];
	}


	public bool IsDecide( int partyOrder ) {
		return playerMovesExt[partyOrder, (int)InputMoves.Decide].isSetted;
	}
}
