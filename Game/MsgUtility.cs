/*
 * Turns game identifiers such as item numbers, unit and skill indices, action IDs, tactics values
 * and play time into display strings. Most methods build a message ID by adding computed offsets
 * to a fixed base and pass it to MessageManager.GetCommonMsgBody. Item text comes from itemdata,
 * action names from action_name, and skill descriptions from TalkMsgManager. Besides its read-only
 * lookup tables the class keeps no state, so its methods can be called in any order.
 */
using System;
using UnityEngine;

public static class MsgUtility
{
    //====================================================================
    // 定数
    //====================================================================
    // 右矢印
    public static readonly string MarkRArrow = System.Text.Encoding.Unicode.GetString(new byte[] { 0xB6, 0x25 });
    public static readonly string MarkNone = "-";

    /// <summary>
    /// GetMsgIDPartyBagIsEmpty reads this table at the tab index plus one, so valid tab indices run
    /// from -1 to 4. Each entry has 61000 added to it.
    /// </summary>
    static readonly int[] noHaveMsgIDTBL = { 216, 218, 219, 220, 221, 222 };
    /// <summary>
    /// GetEasySkillKindName picks the row by unit ID 0 to 3 and the column by skill system index 0
    /// to 4. Each entry is an offset added to 62000.
    /// </summary>
    static readonly int[,] easySkillKindNameTable = { { 900, 901, 902, 903, 904 }, { 905, 906, 907, 903, 908 }, { 909, 910, 911, 903, 912 }, { 900, 913, 911, 903, 914 } };

    // 並び替えボタンのメッセージID
    public static readonly int[] PartyBagSortButtonMsgIDTBL = { 60404, 60403, 60402 };

    //====================================================================
    // メソッド
    //====================================================================
    public static string GetNameStringForItem(int item_no)
    {
        // The item name is written into this variable through the ref parameter of
        // GetItemNameString.
        string msg_string = string.Empty;
        // アイテム名は、メッセージじゃない
        itemdata.GetItemNameString(item_no, ref msg_string, 0);
        return msg_string;
    }

    public static string GetItemDescriptionLine(short itemNo)
    {
        string str = string.Empty;
        itemdata.GetItemCommentString(itemNo, ref str, 1);
        // The comment text can carry NUL padding, which is stripped before the line is returned.
        RemoveTerminateCode(ref str);
        return str;
    }

    private static void RemoveTerminateCode(ref string str)
    {
        if (str == null) return;
        string res = string.Empty;
        // Trimming with a NUL-only array removes NUL characters from both ends only. Whitespace
        // and any interior NULs are kept.
        res = str.Trim(new char[] { (char)0 });
        str = res;
    }

    // アイテム所有数が０のときのメッセージID
    public static int GetMsgIDPartyBagIsEmpty(int tabIndex)
    {
        // The index is shifted by one. For example, tab 0 reads index 1, which holds 218, giving
        // 61218. A tab outside -1 to 4 throws IndexOutOfRangeException.
        int noHaveMsgTBLIndex = tabIndex + 1;
        int msgId = noHaveMsgIDTBL[noHaveMsgTBLIndex] + 61000;
        return msgId;
    }

    //＠＠＠＠ スペシャルスキル ＠＠＠＠
    public static string GetSkillTypeMessage(int unitId, int skillSystemIndex, int skillLv, int page)
    {
        int idOffsetUnitId = unitId * 500;
        int idOffsetSkillIndex = skillSystemIndex * 100;
        int idOffsetSkillLv = ((skillLv - 1) * 10);

        // メッセージIDの開始番号
        const int baseMessageId = 58000;
        // For example, unit 1, skill index 2, level 3 and page 0 give 58000+500+200+20+0 = 58720.
        // The fields stay distinct only while page is below 10, level is 1 to 10 and skill index
        // is below 5.
        int msgId = baseMessageId + idOffsetUnitId + idOffsetSkillIndex + idOffsetSkillLv + page;

        return TalkMsgManager.GetMsg(msgId);
    }

    //＠＠＠＠ スキルの種類毎振り分けは、個別の名称 ＠＠＠＠
    public static string GetSkillTypeNameForDivideUpList(int unitId, int skillSystemIndex, int skillLv, bool gigaSlashLearned)
    {
        int baseMessageId = 62420;
        int idOffsetUnitId = unitId * 50;
        int idOffsetSkillIndex = skillSystemIndex * 10;
        int idOffsetSkillLv = skillLv - 1;

        int messageId;
        // Only unit 0 with skill index 4 and the learned flag set takes this path. It renders
        // message 62920 through a CMessage into a temporary control, passing tag 0 and
        // SkillDivideUpCommon.invalidSkillColor to SetTagColor2.
        if (gigaSlashLearned && 0 == unitId && 4 == skillSystemIndex)
        {
            // ギガスラッシュ表示用
            TempMessageControl msgControl = new TempMessageControl();
            CMessage msg = new CMessage(msgControl);
            msg.SetBuff(MessageManager.GetCommonMsg());
            messageId = 62920;   //「ギガスラッシュ」
            msg.SetTagColor2(0, SkillDivideUpCommon.invalidSkillColor);
            msg.MakeMesWin(messageId);
            // MakeMesWin fills the control's Text, and only its first entry is returned.
            return msgControl.Text[0];
        }

        // For example, unit 2, skill index 1 and level 3 give 62420+100+10+2 = 62532.
        messageId = baseMessageId + idOffsetUnitId + idOffsetSkillIndex + idOffsetSkillLv;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 先頭行のスキル種別名
    public static string GetSkillKindName(int partyOrder, int skillSystemIndex)
    {
        // スキル種別毎の名称番号
        const int skillKindNameBase = 400;
        const int baseMessageId = 62000;
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);

        int nameBase = 0;
        // Unit IDs 0, 2, 3 and 1 map to name rows 0 to 3 in that order. Any other unit ID falls
        // back to row 0.
        switch (unitId)
        {
            case 0:
                nameBase = 0;
                break;
            case 2:
                nameBase = 1;
                break;
            case 3:
                nameBase = 2;
                break;
            case 1:
                nameBase = 3;
                break;
        }

        // Each row holds five consecutive names. For example, unit 2 (row 1) with skill index 3
        // gives 1*5+3+400 = 408, so the message read is 62408.
        int msgId = (nameBase * 5 + skillSystemIndex) + skillKindNameBase;
        return MessageManager.GetCommonMsgBody(baseMessageId + msgId, true);
    }

    // とにかくスキルを振りまくれ　仕様の場合のスキル名
    public static string GetEasySkillKindName(int partyOrder, int skillSystemIndex)
    {
        int nameBase = 0;
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        // Here the unit ID maps straight to the table row, and unknown IDs use row 0. A skill
        // index outside 0 to 4 throws.
        switch (unitId)
        {
            case 0:
                nameBase = 0;
                break;
            case 1:
                nameBase = 1;
                break;
            case 2:
                nameBase = 2;
                break;
            case 3:
                nameBase = 3;
                break;
        }

        const int baseMessageId = 62000;
        // For example, unit 1 with skill index 2 reads 907 from the table, giving message 62907.
        int messageId = baseMessageId + easySkillKindNameTable[nameBase, skillSystemIndex];

        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 魔法全般
    public static string GetSpellDescpriton(ACTION_LIST_E id)
    {
        return GetActionDescString(id);
    }

    // 魔法名取得
    public static string GetMagicName(ACTION_LIST_E actionId)
    {
        return GetActionName(actionId);
    }

    // 特技全般
    public static string GetAbilityName(ACTION_LIST_E actionId)
    {
        return GetActionName(actionId);
    }

    public static string GetAbilityDescpritonString(ACTION_LIST_E actionId)
    {
        return GetActionDescString(actionId);
    }

    public static string GetCantUseAbilityReasonString(int partyOrder, ACTION_LIST_E actionId)
    {
        SKILL_INDEX_ID skillId = SkillUtility.GetSkillIndexForUseAbility(partyOrder, actionId);

        int baseMessageId = 60250; // 使用できない特技の理由メッセージの先頭
        // The value -1 means no reason message. SKILL_ID_NONE and any unlisted skill keep it, so
        // the method returns an empty string.
        int messageIdOffset = -1;
        // The offsets do not follow the order of the cases. Axe is 7, sickle 8 and knock 9, while
        // bow is 10.
        switch (skillId)
        {
            case SKILL_INDEX_ID.SKILL_ID_NONE:
                break;
            case SKILL_INDEX_ID.SKILL_ID_SWORD:
                messageIdOffset = 0;
                break;
            case SKILL_INDEX_ID.SKILL_ID_SPEAR:
                messageIdOffset = 1;
                break;
            case SKILL_INDEX_ID.SKILL_ID_THROW:
                messageIdOffset = 2;
                break;
            case SKILL_INDEX_ID.SKILL_ID_FIGHT:
                messageIdOffset = 3;
                break;

            case SKILL_INDEX_ID.SKILL_ID_AXE:
                messageIdOffset = 7;
                break;

            case SKILL_INDEX_ID.SKILL_ID_KNOCK:
                messageIdOffset = 9;
                break;

            case SKILL_INDEX_ID.SKILL_ID_SICKLE:
                messageIdOffset = 8;
                break;

            case SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD:
                messageIdOffset = 4;
                break;

            case SKILL_INDEX_ID.SKILL_ID_WHIP:
                messageIdOffset = 5;
                break;

            case SKILL_INDEX_ID.SKILL_ID_STICK:
                messageIdOffset = 6;
                break;

            case SKILL_INDEX_ID.SKILL_ID_BOW:
                messageIdOffset = 10;
                break;

            default:
                break;
        }

        if (messageIdOffset == -1)
        {
            return string.Empty;
        }
        return MessageManager.GetCommonMsgBody(baseMessageId + messageIdOffset, true);
    }

    // 特技名
    public static string GetActionName(ACTION_LIST_E actionId)
    {
        return action_name.GetActionNameEx(actionId);
    }

    // 魔法・特技解説
    public static string GetActionDescString(ACTION_LIST_E actionId)
    {
        return MessageManager.GetActionDescMsg(actionId);
    }

    // ＡＩ毎の解説
    public static string GetBattleTacticsDescpriton(BattleTactics id)
    {
        const int baseMessageId = 61606;
        // BattleTactics values are treated as 1-based, so value 1 maps to 61606 and value 3 maps
        // to 61608.
        return MessageManager.GetCommonMsgBody(baseMessageId + ((int)id - 1), true);
    }

    public static string GetBattleTacticsDescpriton(PLAYER_AI_TYPE aiType)
    {
        // The PLAYER_AI_TYPE is first converted through BattleUtility.ConvertTacticsType, then
        // resolved by the BattleTactics overload.
        return GetBattleTacticsDescpriton(BattleUtility.ConvertTacticsType(aiType));
    }

    // ＡＩの名称
    public static string GetBattleTacticsString(BattleTactics id)
    {
        // Logs every lookup through UIDebug before the message is fetched.
        UIDebug.Log("GetBattleTacticsString( " + id + " )");

        const int baseMessageId = 61601;
        // The name block starts five IDs below the description block. Value 1 maps to 61601.
        return MessageManager.GetCommonMsgBody(baseMessageId + ((int)id - 1), true);
    }

    public static string GetBattleTacticsString(PLAYER_AI_TYPE aiType)
    {
        return GetBattleTacticsString(BattleUtility.ConvertTacticsType(aiType));
    }

    // 死亡
    public static string GetDeadString()
    {
        // The status-ailment texts sit in one block from 60030 to 60038, with each getter
        // returning a fixed ID.
        const int messageId = 60030;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 麻痺
    public static string GetParalysisString()
    {
        const int messageId = 60035;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 睡眠
    public static string GetSleepString()
    {
        const int messageId = 60036;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 混乱
    public static string GetConfuseString()
    {
        const int messageId = 60034;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 毒
    public static string GetPoisonString()
    {
        const int messageId = 60032;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 猛毒
    public static string GetPoisonHighString()
    {
        const int messageId = 60033;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // マヌーサ
    public static string GetManusaString()
    {
        const int messageId = 60037;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // マホトーン
    public static string GetMahotonString()
    {
        const int messageId = 60038;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 呪い装備
    public static string GetCurseEquipString()
    {
        const int messageId = 60031;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // 不要な装備
    public static string GetInvalidListItemString()
    {
        const int messageId = 60160;
        return MessageManager.GetCommonMsgBody(messageId, true);
    }

    // ------------------------------
    // 指定された時間を時：分　に変換するよ
    // ------------------------------
    public static string GetHourMinString(ulong sec)
    {
        string res = string.Empty;

        ulong hour = 0, min = 0;

        // The seconds value is split into whole hours and minutes by mloop_sub.convtime_hourmin.
        mloop_sub.convtime_hourmin(sec, out hour, out min);

        // Minutes are zero-padded to two digits but hours are not. For example, 5 hours and 7
        // minutes give "5:07".
        res = string.Format("{0}:{1:D2}", hour, min);

        return res;
    }
}
