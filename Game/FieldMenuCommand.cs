using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Commands the field menu screens send to the menu driver: each Send records the command (what,
/// by whom, on whom) in order with its button. The oldest is its button's press (CPadControl.Btn)
/// for one frame; the driver's key handlers read it with GetCurrentCommand and drop it with
/// SendRemoveCommand, or it goes once its frame is over.
/// </summary>
public class FieldMenuCommand : MonoBehaviour
{
	// メインコマンド (normal_cmd.field_main_jump_table の位置)
	public enum Main
	{
		None = 0,
		Tool,
		Magic,
		Strength,
		Strategy,
		HpFull,
		TalkParty,
	}

	// サブコマンド (装備選択の位置の値にもなる)
	public enum Sub
	{
		Use = 0,
		Transfer,
		Equip,
		Remove,
		Sort,
		Through,
	}

	public enum MCType
	{
		Command = 0,
		Action,
		TalkAction,
	}

	// コマンドを選んだ (キャラ切り替え)
	public struct CommandParam
	{
		public Main mainCmd;
		public int fromOrderIndex;
	}

	// 行動を決めた
	public struct ActionParam
	{
		public Main mainCmd;
		public Sub subCmd;
		public int objectIndex;
		public int fromOrderIndex;
		public int toOrderIndex;
	}

	// 仲間と話す
	public struct TalkActionParam
	{
		public Main mainCmd;
		public int toTalkOrderIndex;
	}

	public struct MCParam
	{
		public MCType type;
		public CommandParam command;
		public ActionParam actionCmd;
		public TalkActionParam talkActionCmd;
	}

	public class RecordMenuCommand
	{
		public int uniqueId;
		public int button;
		public MCParam param;
	}

	private static FieldMenuCommand instance;

	private List<RecordMenuCommand> commands = new List<RecordMenuCommand>();
	private int nextUniqueId = 1;
	private int pressedId;
	private int pressedFrame = -1;

	public static FieldMenuCommand Get()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Record(int button, MCParam param)
	{
		RecordMenuCommand record = new RecordMenuCommand();
		record.uniqueId = nextUniqueId++;
		record.button = button;
		record.param = param;
		commands.Add(record);
	}

	public void SendBtnCmdOK2()
	{
		Record(pad_def.BTN_CMD_OK_2, new MCParam());
	}

	public void SendBtnCmdOK2(ref MCParam param)
	{
		Record(pad_def.BTN_CMD_OK_2, param);
	}

	public void SendBtnCmdCancel2()
	{
		Record(pad_def.BTN_CMD_CANCEL_2, new MCParam());
	}

	public void SendChangeCharacter(ref MCParam param)
	{
		Record(pad_def.BTN_CMD_OK_2, param);
	}

	public void SendBtnCmdPTALKDECIDE(ref MCParam param)
	{
		Record(pad_def.BTN_PTALK_DECIDE, param);
	}

	public void SetBtnCmd(int button)
	{
		Record(button, new MCParam());
	}

	/// <summary>True on the frame the oldest command, with this button, is pressed.</summary>
	public bool IsPressed(int button)
	{
		DropPressed();
		if (commands.Count == 0 || commands[0].button != button)
		{
			return false;
		}
		if (pressedId != commands[0].uniqueId)
		{
			pressedId = commands[0].uniqueId;
			pressedFrame = Time.frameCount;
		}
		return true;
	}

	private void DropPressed()
	{
		if (commands.Count > 0 && commands[0].uniqueId == pressedId && pressedFrame != Time.frameCount)
		{
			commands.RemoveAt(0);
		}
	}

	// 一番古いコマンド (無ければ null)
	public void GetCurrentCommand(ref RecordMenuCommand command)
	{
		DropPressed();
		command = (commands.Count > 0) ? commands[0] : null;
	}

	public void SendRemoveCommand(int index)
	{
		if (0 <= index && index < commands.Count)
		{
			commands.RemoveAt(index);
		}
	}

	// 最後に送ったコマンドのメインコマンド
	public Main GetLastMainCommand()
	{
		if (commands.Count == 0)
		{
			return Main.None;
		}
		MCParam param = commands[commands.Count - 1].param;
		switch (param.type)
		{
		case MCType.Action:
			return param.actionCmd.mainCmd;
		case MCType.TalkAction:
			return param.talkActionCmd.mainCmd;
		}
		return param.command.mainCmd;
	}
}
