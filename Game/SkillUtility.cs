/*
 * Manages each character's skill allocation by turning party order positions into unit IDs, then
 * reading and writing skill category values and remaining skill points. Used points are not
 * stored: they are the sum of the first five category values in save data, while remaining points
 * are stored on their own. Whenever remaining points are written through SetRemainSkillPoint, they
 * are capped at 500 minus used points. DivideSkillPoint ties these together: it first raises a
 * category value, then subtracts from remaining points through AddRemainSkillPoint, which reads,
 * adds and writes back through that capping setter. The other methods look up skill IDs, category
 * slots, levels, icon names and skills usable in battle through player_grow and user_param.
 */
using System;
using UnityEngine;

public static class SkillUtility
{
    public const int SkillGetLevel = 10;
    public const int PlayerHasSkillKindNum = 5; // 主人公が持っているスキル種数

    //＠＠＠＠ スキル操作 ＠＠＠＠
    // スキル比較
    public static int CompareSkillPoint(int partyOrder, SKILL_INDEX_ID skillId, int skillLv, int cmpValue)
    {
        // The party order is turned into a unit ID first because the player_grow lookups take unit
        // IDs.
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        int skillLvPoint = player_grow.get_need_skill_point(unitId, skillId, skillLv);
        // The result is positive when the level needs more points than cmpValue, zero when equal,
        // and negative otherwise.
        return skillLvPoint - cmpValue;
    }

    /// <summary>
    /// Runs the same lookup as CompareSkillPoint without the subtraction, so CompareSkillPoint(o,
    /// s, l, c) equals GetNeedSkillPoint(o, s, l) minus c.
    /// </summary>
    public static int GetNeedSkillPoint(int partyOrder, SKILL_INDEX_ID skillId, int skillLv)
    {
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        return player_grow.get_need_skill_point(unitId, skillId, skillLv);
    }

    // 残りスキルポイントを消化して、スキルパラメータを増加
    public static void DivideSkillPoint(int partyOrder, int skillSystemIndex, short param)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrder);

        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);

        // 残りポイントを減らした分だけ、スキルパラメータを増加
        Debug.Assert(param <= GetRemainSkillPoint(unitId)); // 残りポイントが足りている前提
        DQ_PERSON_STATUS_PARAM param_status = GUIUtility.GetPersonStatusParam(partyOrder);
        // A negative param moves points back: with used 120, remaining 130 and param -20, used
        // drops to 100, remaining becomes 150, and the cap of 400 leaves it unchanged.
        param_status.AddSkillParam(skillSystemIndex, param);

        // The skill parameter is raised before the deduction. Used points grow first, which lowers
        // the cap in SetRemainSkillPoint. For example, with used 100, remaining 150 and param 20:
        // used becomes 120, the cap 380, and remaining 130.
        AddRemainSkillPoint(unitId, -param);
    }

    /// <summary>
    /// Maps a category slot to its skill ID, while GetSkillSystemIndex below maps a skill ID to the
    /// slot that player_grow reports for it.
    /// </summary>
    public static SKILL_INDEX_ID GetSkillIndexID(int partyOrderIndex, int skillSystemIndex)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrderIndex);
        return player_grow.get_personal_skill_id(unitId, skillSystemIndex);
    }

    public static int GetSkillSystemIndex(int partyOrder, SKILL_INDEX_ID skillId)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrder);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        return player_grow.get_personal_same_skill(unitId, skillId); // スキルの系統
    }

    // スキル種別の現在ポイントを返す。
    public static int GetSkillKindCurrentPoint(int partyOrderIndex, int skillSystemIndex)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        // Reads the value through the party-order status param, while GetGetSkillLevel and
        // GetUsedSkillPoint read save data by unit ID.
        return GUIUtility.GetPersonStatusParam(partyOrderIndex).GetSkillParam(skillSystemIndex);
    }

    public static void SetSkillKindCurrentPoint(int partyOrderIndex, int skillSystemIndex, int value)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        // The value is cast to short, so anything outside the short range wraps.
        GUIUtility.GetPersonStatusParam(partyOrderIndex).SetSkillParam(skillSystemIndex, (short)value);
    }

    public static int GetSkillKindIndex(int partyOrderIndex, ACTION_LIST_E action_id)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrderIndex);

        // The action's learning info is found first; its type field is cast to a skill ID, and
        // that ID is then mapped to the character's category slot.
        LEARN_SKILL_INFO info = player_grow.search_skillid(unitId, (int)action_id, default(BytePtr));
        int id = player_grow.get_personal_same_skill(unitId, (SKILL_INDEX_ID)info.type);
        return id;
    }

    // 特技のスキル種別を取得
    public static SKILL_INDEX_ID GetSkillIndexForUseAbility(int partyOrderIndex, ACTION_LIST_E action_id)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrderIndex);

        // Runs the same search as GetSkillKindIndex but stops at the skill ID instead of mapping
        // it to a slot.
        LEARN_SKILL_INFO info = player_grow.search_skillid(unitId, (int)action_id, BytePtr.Null);
        return (SKILL_INDEX_ID)info.type;
    }

    public static bool IsSkillKindMax(int partyOrderIndex, int skillSystemIndex)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        // The fixed threshold ignores the level-based limit, so a level 10 character with a limit
        // of 45 is not maxed at 45 points.
        int currentPoint = GetSkillKindCurrentPoint(partyOrderIndex, skillSystemIndex);
        // 100 is also the highest value GetLimitSkillPoint can return.
        return 100 <= currentPoint;
    }

    // 現在のスキルレベル取得関数 [in] partyOrderIndex プレイヤー位置   [in] skillSystemINdex スキル種別上限位置 0～4
    public static int GetGetSkillLevel(int partyOrderIndex, int skillSystemIndex)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrderIndex);

        SKILL_INDEX_ID id = player_grow.get_personal_skill_id(unitId, skillSystemIndex);
        // This reads the saved value by unit ID, not through GetPersonStatusParam.
        int val = dq_main.SaveData.UserData.GetSkillParam(unitId, skillSystemIndex);

        // skillPoint is only a slot for the ref argument; whatever GetNowSkillLevel writes into it
        // is discarded and only the level is returned.
        int skillPoint = 0;
        int skillLevel = player_grow.GetNowSkillLevel(unitId, (int)id, val, ref skillPoint);
        return skillLevel;
    }

    // Party番号によって、最初のスキル種別を取得する
    public static SkillKind GetFirstSkillKind(int partyOrderIndex)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrderIndex);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrderIndex);
        // Unit IDs 0 to 3 each map to one starting category, and any other unit ID gives None.
        switch (unitId)
        {
            case 0:
                return SkillKind.Sword;
            case 1:
                return SkillKind.Ax;
            case 3:
                return SkillKind.Sword2;
            case 2:
                return SkillKind.Dirk;
            default:
                return SkillKind.None;
        }
    }

    // 戦闘中に使えるスキルを取得
    public static ACTION_LIST_E[] GetUsableSkillList(int charIndex, ACTION_RADIUS radius)
    {
        // At most 128 entries are collected, and num must not exceed list.Length or Array.Copy
        // throws.
        int[] list = new int[128];

        // Only ACTION_TYPE.SKILL entries are gathered, written from index 0 with a capacity of
        // list.Length, and the returned count tells how many were filled.
        int num = user_param.GetUseableActMagicList(charIndex, radius,
                                                    list, 0, list.Length, ACTION_TYPE.SKILL, 0);

        // The result is sized to the filled count, so unused slots of the buffer are dropped.
        ACTION_LIST_E[] res = new ACTION_LIST_E[num];
        Array.Copy(list, res, num);

        return res;
    }

    // アイコン取得
    public static string GetIconName(SKILL_INDEX_ID skillId)
    {
        // Four trait skills share the special icon, and every other ID falls back to the attack
        // icon.
        switch (skillId)
        {
            case SKILL_INDEX_ID.SKILL_ID_SEXUAL:            //色気
            case SKILL_INDEX_ID.SKILL_ID_CHARISMA:          //カリスマ
            case SKILL_INDEX_ID.SKILL_ID_BRAVE:             //勇気
            case SKILL_INDEX_ID.SKILL_ID_KIDNESS:           //優しさ
                return "_iconSkill_spcial";
            default:
                return "_iconSkill_attack";
        }
    }

    // スキル振り分け上限取得
    // 現在は、レベル*2+25ポイントで１００ポイントに丸める
    public static int GetLimitSkillPoint(int partyOrder)
    {
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        int pcLv = dq_main.SaveData.UserData.GetLevel(unitId, 1);
        // For example, level 10 gives 45. From level 38 on (101 before clamping) the limit is
        // always 100.
        int limit = pcLv * 2 + 25;

        if (100 < limit)
        {
            limit = 100;
        }

        return limit;
    }

    //＠＠＠＠ スキルポイント操作 ＠＠＠＠
    // （例）200、50、150
    public static int GetAllSkillPoint(int unitId)
    {
        // The total is derived on each call rather than stored, so it changes as soon as a
        // category value or the remaining points change.
        return GetUsedSkillPoint(unitId) + GetRemainSkillPoint(unitId);
    }

    // （例）50、50、50
    public static int GetUsedSkillPoint(int unitId)
    {
        int sum = 0;
        // Only the first five skill categories count toward used points.
        for (int idx = 0; idx < SkillUtility.PlayerHasSkillKindNum; ++idx)
        {
            // Reads save data directly by unit ID, so any category index at or above five is left
            // out of the sum.
            sum += dq_main.SaveData.UserData.GetSkillParam(unitId, idx);
        }
        return sum;
    }

    // （例）150
    public static int GetRemainSkillPoint(int unitId)
    {
        return dq_main.SaveData.UserData.GetRemainSkillPoint(unitId);
    }

    public static int GetRemainSkillPointByOrder(int partyOrder)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrder);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        return GetRemainSkillPoint(unitId);
    }

    // (例)150
    public static void SetRemainSkillPoint(int unitId, int point)
    {
        // 絶対、余剰分があると発生するバグだったので、ここで抑制処理入れます
        if (GetRemainSkillPointLimit(unitId) < point)
        {
            // The limit is computed again here, and a value at or below the cap is stored
            // unchanged.
            point = GetRemainSkillPointLimit(unitId);
        }
        dq_main.SaveData.UserData.SetRemainSkillPoint(unitId, point);
    }

    public static void SetRemainSkillPointByOrder(int partyOrder, int point)
    {
        GUIUtility.AssertPartyOrderIndex(partyOrder);
        int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
        SetRemainSkillPoint(unitId, point);
    }

    public static void AddRemainSkillPoint(int unitId, int addPoint)
    {
        // Because the sum goes through the capping setter, an add can be cut short: with used 100
        // and remaining 150, adding 300 gives 450, which is stored as 400.
        int after = GetRemainSkillPoint(unitId) + addPoint;
        SetRemainSkillPoint(unitId, after);
    }

    // 残りスキルポイントの上限（総数500から使用済み分を引いた値）
    public static int GetRemainSkillPointLimit(int unitId)
    {
        // For example, 120 used points leave a cap of 380 remaining.
        return 500 - GetUsedSkillPoint(unitId);
    }
}
