/// <summary>
/// Fills in the memo window for one of three memos. Init picks a sprite name and a base message
/// number from memoNo, writes six labels from consecutive message numbers, swaps the monster
/// sprite, and points the window's screen button at MorryMemo.PressMorryMemoWindow.
/// </summary>
public class MorryMemoWindow : GUIDelayWindow
{
    private enum ListIndex : int
    {
        LabelNicname  =  0,
        LabelName,
        LabelMonsterName,
        LabelRace,
        LabelRaceName,
        LabelBattleType,
        LabelBattleTypeName,
        LabelInfo,
        LabelInfoName,
        LabelExplanation,
        LabelExplanationName,
        /// <summary>
        /// These three share the value 0 with LabelNicname because they index other lists
        /// (prefabChildList, setInvokeList), not textList.
        /// </summary>
        MoveTween     =  0,
        InvokeBtnScreen = 0,
        ChildMonster = 0,
    }

    private enum ChildMonsterIndex : int
    {
        SpriteMonster = 0,
    }

    private const int MsgOffsetBase = 64000;

    /// <summary>
    /// The bases are six apart, one number for each Idx offset from 0 to 5; memoNo 1 therefore
    /// reads 64206 through 64211.
    /// </summary>
    private const int Memo1Base     = 64200; //"ニックネーム"
    private const int Memo2Base     = 64206; //"ニックネーム"
    private const int Memo3Base     = 64212; //"ニックネーム"

    private const int IdxNickName   = 0;
    private const int IdxName       = 1;
    private const int IdxRace       = 2;
    private const int IdxBattleType = 3;
    private const int IdxInfo       = 4;
    private const int IdxExplanation= 5;

    public void Init(int memoNo)
    {
        //-----データ変更
        string spriteName = "_memo_slime";
        int memoBase = Memo1Base;
        // Any memoNo other than 1 or 2, including 0 and negative values, falls back to the first
        // memo's sprite and base.
        if (memoNo == 1)
        {
            spriteName = "_memo_samayouyoroi";
            memoBase = Memo2Base;
        }
        else if (memoNo == 2)
        {
            spriteName = "_memo_puchiarnon";
            memoBase = Memo3Base;
        }

        // Only the value labels are written; the heading labels keep their prefab text.
        UILabel[] labels = windowPrefabTag.textList;
        SetLabelText(labels[(int)ListIndex.LabelNicname], memoBase + IdxNickName);
        SetLabelText(labels[(int)ListIndex.LabelMonsterName], memoBase + IdxName);
        SetLabelText(labels[(int)ListIndex.LabelRaceName], memoBase + IdxRace);
        SetLabelText(labels[(int)ListIndex.LabelBattleTypeName], memoBase + IdxBattleType);
        SetLabelText(labels[(int)ListIndex.LabelInfoName], memoBase + IdxInfo);
        SetLabelText(labels[(int)ListIndex.LabelExplanationName], memoBase + IdxExplanation);

        //-----画像
        PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[(int)ListIndex.ChildMonster];
        UISprite spriteMonster = prefabChildTag.spriteList[(int)ChildMonsterIndex.SpriteMonster];
        spriteMonster.spriteName = spriteName;
        // Resizes the sprite to the native size of the new image.
        spriteMonster.MakePixelPerfect();

        //-----コールバック
        UIButtonInvoke uiButtonInvoke = windowPrefabTag.setInvokeList[(int)ListIndex.InvokeBtnScreen];
        UIButtonInvoke.SetInvokeParameter(uiButtonInvoke, StateFlowBaseTemplate<MorryMemo, MorryMemoStatus>.Get(), "PressMorryMemoWindow", 0f);
    }
}
