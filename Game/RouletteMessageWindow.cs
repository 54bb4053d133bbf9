/*
 * Shows the roulette prompts in one shared message window. Each Set method writes a text into the
 * label and plays the window tween; Close plays it with false and undoes the darkening.
 * PrefabChildTag is cached in Start, so callers check IsAlready before using the Set methods.
 */
using UnityEngine;

public class RouletteMessageWindow : MonoBehaviour
{
	//PrefabChildTagのtextList, tweenList, invokeList, otherGameObjectListのindex
	private enum ListIndex
	{
		Text_Label			= 0,
		Text_BtnL			= 1,
		Text_BtnR			= 2,
		
		Tween_MessageWindow = 0,
		Tween_Frame			= 1,
		Tween_Label			= 2,
		Tween_SelectButton	= 3,
		
		Invoke_MessageWindow = 0,
		Invoke_BtnL			 = 1,
		Invoke_BtnR			 = 2,
		
		OtherGameObj_MessageWindow = 0,
		OtherGameObj_Frame		   = 1,
	};
	
    public GameObject _messageWindow = null;

	private PrefabChildTag _prefabChildTag	= null;

	private bool		_isStartEnd = false;
	private ColorChanger _colorChanger = new ColorChanger();
   
	void Start()
	{
		// Found among _messageWindow's children; every Set method indexes its lists.
		_prefabChildTag		= _messageWindow      .GetComponentInChildren<PrefabChildTag>();
		Debug.Assert( _prefabChildTag != null );

		_isStartEnd = true;
	}

	public bool IsAlready()
	{
		return _isStartEnd;
	}

	public void SetPleaseBetMessage()
	{
		_prefabChildTag.textList[(int)ListIndex.Text_Label].text = CasinoCommon.GetText( 63800 );
		_prefabChildTag.tweenList[(int)ListIndex.Tween_MessageWindow].Play(true);
        // Only this prompt also dims the widgets behind the window.
        SetBehindDarkness(true);
	}

	public void SetNotHaveEnoughCoinMessage()
	{
		_prefabChildTag.textList[(int)ListIndex.Text_Label].text = CasinoCommon.GetNotHaveEnoughCoinText();
		_prefabChildTag.tweenList[(int)ListIndex.Tween_MessageWindow].Play(true);
	}

	public void SetCongratulationsMessage( int prize )
	{
        TempMessageControl control = new TempMessageControl();
		CMessage casinoMessage = new CMessage(control);
		
		casinoMessage.SetBuff(MessageManager.GetCommonMsg());
		// The prize goes into value slot 0 of the message, and the built text is read back from
		// the control's first line.
		casinoMessage.SetValue(0, prize, 0);
		casinoMessage.MakeMesWin(63816);

		_prefabChildTag.textList[(int)ListIndex.Text_Label].text = control.Text[0];
		_prefabChildTag.tweenList[(int)ListIndex.Tween_MessageWindow].Play(true);
	}

	public void SetLostMessage()
	{
		_prefabChildTag.textList[(int)ListIndex.Text_Label].text = CasinoCommon.GetText( 63817 );
		_prefabChildTag.tweenList[(int)ListIndex.Tween_MessageWindow].Play(true);
	}

	public void Close()
	{
        SetBehindDarkness(false);
		_prefabChildTag.tweenList[(int)ListIndex.Tween_MessageWindow].Play(false);
	}

    public void SetBehindDarkness(bool dark)
    {
        if (dark)
        {
            UIWidget[] widgets = _messageWindow.GetComponentsInChildren<UIWidget>();
            // Every UIWidget under the window is passed to the color changer at the default
            // darkness rate. The false branch calls Revert on the same changer instance.
            _colorChanger.ChangeBrightnessAutoSearchExclude(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
        }
        else
        {
            _colorChanger.Revert();
        }
    }
}
