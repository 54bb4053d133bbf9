/*
 * Top window of the team organize screen with two buttons and two labels. Callers register the top
 * and bottom delegates and the team information, then BeginSetting binds each button by method
 * name to PressTopButton or PressBottomButton, which forward to those delegates.
 * SetTeamSelectLabel shows the names of teams 0 and 1, and SetTopLabel shows close and open texts
 * instead.
 */
using UnityEngine;


public class TeamOrganize_TopWindow : GUIDelayWindow
{
    /// <summary>
    /// Label and Button entries share the values 0 and 1, so Label01 and Label02 also index the
    /// button invoke list.
    /// </summary>
    private enum ListIndex
    {
        Label01 = 0,
        Label02,
        Button01 = 0,
        Button02,
    }

    private TopButtonDelegate _topButtonMethod = null;
    private BottomButtonDelegate _bottomButtonMethod = null;
    private TeamInfomation _teamInfo = null;

    public TeamOrganize_TopWindow()
    {
    }

    public override void Dispose()
    {
        // Base cleanup runs first, then this window drops its delegate and team references.
        base.Dispose();
        _topButtonMethod = null;
        _bottomButtonMethod = null;
        _teamInfo = null;

        return;
    }
    

    //ウインドウ移動中の制御
    public bool IsMove { get; private set; }
    public override void MoveWindow(bool sw)
    {
        // IsMove stays true until MoveFinishCallback runs, and that method is referenced only by
        // the string below.
        IsMove = true;

        MoveWindowAndFinished(sw, gameObject, "MoveFinishCallback");

        return;
    }

    private void MoveFinishCallback()
    {
        IsMove = false;
    }


    //ボタンが押された時のdelegateを受け取る
    public delegate void TopButtonDelegate();
    public delegate void BottomButtonDelegate();

    public void SetTopButtonDelegate( TopButtonDelegate method )
    {
        _topButtonMethod = method;
    }

    public void SetBottomButtonDelegate( BottomButtonDelegate method )
    {
        _bottomButtonMethod = method;
    }


    public void SetTeamInfomation( TeamInfomation teamInfo )
    {
        _teamInfo = teamInfo;
    }


    //ボタンの初期化
    public void BeginSetting()
    {
        //ボタン
        UIButtonInvoke.SetInvokeParameter(
            GetButton(ListIndex.Label01),
            this,
            "PressTopButton",
            0);

        // Callbacks are bound by name, so renaming PressTopButton or PressBottomButton breaks
        // these bindings.
        UIButtonInvoke.SetInvokeParameter(
            GetButton(ListIndex.Label02),
            this,
            "PressBottomButton",
            0);
    }

    //ボタンのコールバック
    private void PressTopButton()
    {
        // Expects SetTopButtonDelegate to have been called before this button is pressed.
        _topButtonMethod();
        return;
    }

    private void PressBottomButton()
    {
        _bottomButtonMethod();
        return;
    }


    private UIButtonInvoke GetButton(ListIndex index)
    {
        // A null slot only logs a warning and is still returned to the caller.
        UIButtonInvoke button = windowPrefabTag.setInvokeList[(int)index];

        if (null == button) {
            UIDebug.LogWarning("TeamOrganize_TopWindow : ButtonInvoke is null");
        }

        return button;
    }


    public void SetTeamSelectLabel()
    {
        // Needs SetTeamInfomation first; tag slots 0 and 1 receive the names of team profiles 0
        // and 1.
        SetTagString( GetLabel(ListIndex.Label01), 0, _teamInfo.GetMonsterTeamProfile(0).teamName, true );
        SetTagString( GetLabel(ListIndex.Label02), 1, _teamInfo.GetMonsterTeamProfile(1).teamName, true );

        SetLabelText( GetLabel(ListIndex.Label01), GUITextStatus.TextType.CROSS_FIELD_TEAM_EDIT_SELECT );
        SetLabelText( GetLabel(ListIndex.Label02), GUITextStatus.TextType.CROSS_FIELD_TEAM_EDIT_SELECT_2 );

        return;
    }

    public void SetTopLabel()
    {
        SetLabelText( GetLabel(ListIndex.Label01), GUITextStatus.TextType.CROSS_FIELD_TEAM_EDIT_CLOSE );
        SetLabelText( GetLabel(ListIndex.Label02), GUITextStatus.TextType.CROSS_FIELD_TEAM_EDIT_OPEN );

        return;
    }

    private UILabel GetLabel(ListIndex index)
    {
        UILabel label = windowPrefabTag.textList[(int)index];

        if (null == label) {
            UIDebug.LogWarning("TeamOrganize_TopWindow : Label is null");
        }

        return label;
    }
}
