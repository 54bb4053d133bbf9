/// <summary>
/// Fills the later button slots of a menu window on request and leaves its first five slots as they
/// are. SetUpAddButton copies an entry of the inherited invokeInf table and a message id from
/// buttonNameMsgId into each extra slot, then snaps a move tween forward or back depending on the
/// total count. The two other setup methods bind the last and second-to-last entries of the invoke
/// list to a chosen invokeInf index. Button values serve as indices into both buttonNameMsgId and
/// invokeInf.
/// </summary>
public class StrategyTopMenuWindow : GUIDelayWindow
{
    public enum Button
    {
        Change,
        Rearrangement,
        Equip,
        HpFull,
        Record,
        Skill,
        AlchemyPot,
        TeamOrganization,

        Num,
        /// <summary>
        /// NumMin (5) is the first slot SetUpAddButton fills and the count at which no extra button
        /// is added; NumMax (8) is the highest count its switch handles; NumAdd is their
        /// difference, 3.
        /// </summary>
        NumMin = StrategyTopMenuWindow.Button.Skill,
        NumMax = StrategyTopMenuWindow.Button.Num,
        NumAdd = StrategyTopMenuWindow.Button.NumMax - StrategyTopMenuWindow.Button.NumMin
    }

    /// <summary>
    /// Indexed by Button value, so its order must match the first eight Button members.
    /// </summary>
    readonly int[] buttonNameMsgId =
    {
        61020,  //Edit
        61021,  //Rearrangement
        61022,  //Equip
        61006,  //Recovery
        61005,  //Record
        61023,  //Skill
        61007,  //AlchemyPot
        61024,   //TeamOrganization
    };

    /// <summary>
    /// Several members restart at zero, so each group names indices into a different prefab list;
    /// BtnInvoke2 equals 1.
    /// </summary>
    enum ListIndex
    {
        Label1,
        Label2,
        Label3,
        Label4,
        Label5,
        Label6,
        Label7,
        Label8,

        MoveTween = 0,

        Pos1 = 0,
        Pos2,
        Pos3,
        Pos4,
        Pos5,
        Pos6,
        Pos7,
        Pos8,

        BtnInvoke1 = 0,
        BtnInvoke2,
        BtnInvoke3,
        BtnInvoke4,
        BtnInvoke5,
        BtnInvoke6,
        BtnInvoke7,
        BtnInvoke8,

        DelayPlay = 0
    }

    public void SetUpAddButton(int buttonNum, StrategyTopMenuWindow.Button[] addBtn)
    {
        TweenDelayPlay moveTween =
            (TweenDelayPlay)(object)windowPrefabTag.tweenSpecialPlayList[(int)StrategyTopMenuWindow.ListIndex.MoveTween];
        UILabel[] label = windowPrefabTag.textList;
        UIButtonInvoke[] btnInvoke = windowPrefabTag.setInvokeList;

        // For buttonNum 7, addNum is 2, so slots 5 and 6 take addBtn[0] and addBtn[1]; a count at
        // or below NumMin runs no iterations, and addBtn needs at least addNum entries.
        int addNum = buttonNum - (int)StrategyTopMenuWindow.Button.NumMin;
        for(int i = 0; i < addNum; ++i)
        {
            UIButtonInvoke.SetInvokeParameter(btnInvoke[(int)StrategyTopMenuWindow.Button.NumMin + i],
                //ターゲット追加
                invokeInf[(int)addBtn[i]].target,
                invokeInf[(int)addBtn[i]].invoke,
                //ディレイ追加
                invokeInf[(int)addBtn[i]].delaySecond);
            //文言追加
            label[(int)StrategyTopMenuWindow.Button.NumMin + i].messageId = buttonNameMsgId[(int)addBtn[i]];
            ReCreateText(label[(int)StrategyTopMenuWindow.Button.NumMin + i]);
        }

        //ボタン数によって表示位置を変更
		switch(buttonNum) {
			// Counts 5 and 7 play the tween back instantly, while 6 and 8 play it forward; any
			// other count leaves the tween untouched.
			case (int)StrategyTopMenuWindow.Button.NumMin:
			case (int)StrategyTopMenuWindow.Button.NumMin + 2:
                moveTween.PlayReverseImmediate();
				break;
				
			case (int)StrategyTopMenuWindow.Button.NumMin + 1:
			case (int)StrategyTopMenuWindow.Button.NumMax:
                moveTween.PlayForwardImmediate();
				break;
				
			default:
				break;
		}
    }

    public void SetUpReturnToTitleButton(int invokeInfIndex)
    {
        UIButtonInvoke[] btnInvoke = windowPrefabTag.setInvokeList;
        // Length minus 1 minus 1 gives the second-to-last invoke entry; for a list of 10 this is
        // index 8.
        int num = btnInvoke.Length - (int)StrategyTopMenuWindow.ListIndex.BtnInvoke2 - 1;
        UIButtonInvoke.SetInvokeParameter(btnInvoke[num],
                //ターゲット追加
                invokeInf[invokeInfIndex].target,
                invokeInf[invokeInfIndex].invoke,
                //ディレイ追加
                invokeInf[invokeInfIndex].delaySecond);
    }

    public void SetUpSettingButton(int invokeInfIndex)
    {
        UIButtonInvoke[] btnInvoke = windowPrefabTag.setInvokeList;
        // Length minus 1 gives the last invoke entry, one after the slot used by
        // SetUpReturnToTitleButton.
        int num = btnInvoke.Length - (int)StrategyTopMenuWindow.ListIndex.BtnInvoke2;
        UIButtonInvoke.SetInvokeParameter(btnInvoke[num],
                //ターゲット追加
                invokeInf[invokeInfIndex].target,
                invokeInf[invokeInfIndex].invoke,
                //ディレイ追加
                invokeInf[invokeInfIndex].delaySecond);
    }
}
