/*
 * Holds up to five stationed SE packs, with bankNum counting the filled slots from index 0 upward.
 * Initialize resets all five slots and the count; ClearSeBank releases only the counted slots and
 * sets the count back to 0.
 */
using UnityEngine;

public class StationedSeBank : MonoBehaviour
{
    /// <summary>
    /// 常駐バンクの最大数
    /// </summary>
    public const int STATIONED_SE_BANK_MAX = 5;

    public int bankNum;     // 常駐SE群の総数
    public StationedSe[] bank = new StationedSe[STATIONED_SE_BANK_MAX];

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < STATIONED_SE_BANK_MAX; i++)
        {
            bank[i].Initialize();
        }

        bankNum = 0;
    }

    /// <summary>
    /// 常駐seをバンクから解放する
    /// </summary>
    public void ClearSeBank()
    {
        for (int i = 0; i < bankNum; i++)
        {
            bank[i].ClearSe();
        }

        bankNum = 0;
    }
}
