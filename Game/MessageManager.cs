/*
 * Parses packed message data into CMsgString entries and keeps the common table in a static field
 * that is set once. LabelMsgDictionary gives that table to each label's message, and
 * GetCommonMsgBody searches it by number. Action description messages are held separately and must
 * be loaded before they are read.
 */
using UnityEngine;

public static class MessageManager {

	/// <summary>
	/// Common message numbers named by sheet and line: sheet 32 is the field-menu-2 block
	/// (MessageOffset.MENU_FIELD_MENU2), so eMSG_COMMON_32_070 is 64070. Constants, as they are
	/// passed to SetLabelText's message number.
	/// </summary>
	public static class eCOMMON_IDX {
		public const int eMSG_COMMON_32_070 = MessageOffset.MENU_FIELD_MENU2 + 70;
		public const int eMSG_COMMON_32_081 = MessageOffset.MENU_FIELD_MENU2 + 81;
		public const int eMSG_COMMON_32_094 = MessageOffset.MENU_FIELD_MENU2 + 94;
	}

	private static CMsgString[] commonMsgTable = null;
	private static ActionDescMsg actionDescMsg = null;

	/// <summary>
	/// Layout is a ushort entry count and a ushort offset of the string area, then for each entry a
	/// ushort number and a ushort byte length. The strings sit back to back from that offset, and
	/// null data yields null.
	/// </summary>
	public static CMsgString[] SetBuff(byte[] data) {
	    CMsgString[] msg = null;

		if (data != null) {
		    ByteScriptStream stream_ = new ByteScriptStream(data);
	        int table_num = stream_.ReadUShort();
			int table_string_top_pos = stream_.ReadUShort();
	        msg = new CMsgString[table_num];
	
	        int table_pos;
	        for (int i=0; i<table_num; ++i) {
	            msg[i] = new CMsgString();
	
	            msg[i].num  = stream_.ReadUShort();
	            int length = stream_.ReadUShort();
	
				// Saves the table cursor, jumps to the current string, then returns so the next
				// entry header is read in order. With the string area at 100 and lengths 5 and 8,
				// the strings are read at 100 and 105.
				table_pos = stream_.GetPos();
	            stream_.SetPos(table_string_top_pos) ;
	            msg[i].str  = message.TagUnification(stream_.ReadStringUTF8());
				msg[i].str  = message.ReplaceSimpleTag(msg[i].str);
	            table_string_top_pos += length;
	            stream_.SetPos(table_pos);
	        }
		}
		return msg;
	}


	public static void SetCommonMsgBuff(byte[] data) {
		//一回だけ設定する_
		if (commonMsgTable != null) {
			return;
		}
		commonMsgTable = SetBuff(data);
	}

	public static CMsgString[] GetCommonMsg() {
		return commonMsgTable;
	}

	/// <summary>
	/// Linear search that returns the first matching entry or null, and it needs the common table
	/// to be set already. "Yes\n" comes back as "Yes" unless cutLastCrLf is false.
	/// </summary>
	public static string GetCommonMsgBody(int msgNo, bool cutLastCrLf = true) {
		var table = GetCommonMsg ();
		foreach(var val in table) {
			if (val.num == msgNo) {
				if (cutLastCrLf) {
					if ((val.str.Length >= 1) &&
					    (val.str[val.str.Length-1] == '\n')) {
						return val.str.Substring(0, val.str.Length-1);
					}
				}
				return val.str;
			}
		}
		return null;
	}
	#region 行動説明用メッセージ管理クラス
	public static void LoadActionDescMsg() {
		// GetActionDescMsg needs this to have run first, and each call replaces the previous
		// instance.
		actionDescMsg = new ActionDescMsg();
		actionDescMsg.Load();
	}
	public static string GetActionDescMsg(ACTION_LIST_E actionId) {
		return actionDescMsg.GetString(actionId);
	}
	#endregion
}
