/*
 * Keeps a static registry with one SeHolder per HolderId (SYSTEM, FIELD, BATTLE), which holders
 * add and remove themselves from. Play and Get search the registered holders in index order and
 * use the first AudioSource any of them supplies for an SeId. The instance method PlaySe forwards
 * to Play so it can be called on a component.
 */
using UnityEngine;

public class SePlayer : MonoBehaviour
{
    public enum SeId
    {
        SY_000_000,
        SY_000_003,
        SY_000_006,
        SY_000_005,
        SY_000_007,
        BS_999_014,
        BS_999_015,
        BS_999_002,
        BS_999_003,
        BS_999_006,
        BS_999_007,
        BS_999_004,
        BS_999_005,
        BS_999_028,
        BS_999_029,
        BS_999_036,
        BS_999_037,
        BS_999_060,
        BS_999_061,
        BS_999_062,
        KAWA_S2,
        EN_950_003,
        SR_000_000_LP,
        SY_000_013,
        SY_000_009,
        SY_000_017,
        SY_000_033,
        SP_016_000,
        SP_016_001,
        FG_000_006,
        FG_000_072,
        FG_000_035,
        FG_000_036,
        FG_000_015,
        FG_000_003,
        FG_000_004,
        FG_000_056,
        FG_000_044,
        FG_000_019,
        FG_000_018,
        FG_000_007,
        SP_001_000,
        SP_017_000,
        SP_003_000,
        SP_018_002,
        SY_000_002,
        FG_000_024,
        SYS_J_004,
        SYS_J_001,
        SYS_J_002,
        SYS_J_003,
        BG_053,
        FG_000_008,
        SY_000_031,
        SP_041_000,
        SY_000_032,


        /// <summary>
        /// NONE is -1, outside the range of the listed ids, which count up from 0 in declaration
        /// order.
        /// </summary>
        NONE = -1,
    }

    public enum HolderId
    {
        SYSTEM,
        FIELD,
        BATTLE,

        /// <summary>
        /// PLAYER_ID_NUM is the count of holder ids and sizes the holders array.
        /// </summary>
        PLAYER_ID_NUM,
    }

    // static change member
    static SeHolder[] holders = new SeHolder[(int)HolderId.PLAYER_ID_NUM];

    // static function
    public static bool SetSeHolder(HolderId id, SeHolder holder)
    {
        int index = (int)id;

        // The first holder registered for an id wins; another one is refused until the first is
        // removed, and null is never stored.
        if (holder != null && holders[index] == null)
        {
            holders[index] = holder;
            return true;
        }

        return false;
    }

    public static bool RemoveSeHolder(HolderId id, SeHolder holder)
    {
        int index = (int)id;

        // Removal succeeds only for the instance currently registered, so a stale holder cannot
        // clear a newer one.
        if (holder != null && holders[index] == holder)
        {
            holders[index] = null;
            return true;
        }

        return false;
    }

    public static AudioSource Play(SeId id)
    {
        AudioSource source = Get(id);
        // Returns null without playing when no registered holder has a source for the id.
        if (source != null)
        {
            source.Play();

        }

        return source;
    }

    public static AudioSource Get(SeId id)
    {
        // Order is SYSTEM, FIELD, BATTLE, so an id supplied by several holders resolves to the
        // earliest one.
        foreach (SeHolder holder in holders)
        {
            if (holder != null)
            {
                AudioSource source = holder.GetSe(id);
                if (source != null)
                {
                    return source;
                }
            }
        }

        return null;
    }

    // カメラから指定してください
    public void PlaySe(SeId id)
    {
        Play(id);
    }
}
