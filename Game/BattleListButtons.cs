/*
 * Manages the three decision buttons in child tag 2 of a battle list window. Init caches each
 * button's collider and colour tween and selects the second radio button.
 * SetDecideButtonArrangement plays layout tweens for one or two visible buttons and records the
 * style. DisableDisp greys and dims a button and stops it taking input, and ResetDisp undoes that
 * for all buttons. GetLeftButtonInvokeIndex turns the recorded style into the invoke index that
 * callers press.
 */
using Debug = cpp.Debug;
using UnityEngine;

using ButtonExArrangementPattern = BattleListButtons.Style;
using ButtonExNo = BattleListButtons.No;


/// <summary>
/// 戦闘ウィンドウ上の選択肢用ボタンを色々とるコンポーネント。
/// </summary>
public class BattleListButtons : MonoBehaviour
{
	#region enum
	/// <summary>
	/// ボタン配置様式。
	/// </summary>
	public enum Style
	{
		None = 0,
		Button1,
		Button2,
	}

	/// <summary>
	/// 指定する番号。
	/// </summary>
	public enum No
	{
		_1 = 0,
		_2,
		_3,
		/// <summary>
		/// Num is the button count, 3, and sizes the per-button arrays.
		/// </summary>
		Num,
	}

	/// <summary>
	/// 説明文を切り替えるメソッドで、どの文を出すか指定する。
	/// </summary>
	public enum DescStyle
	{
		None = 0,

		Use,
		Equip,
		Unequip,
		Change,
		Pray,

		Equip_Use,
		Unequip_Use,
	}
	#endregion

	#region field
	/// <summary>ボタンをグレーアウトする</summary>
	private GameObject _rootObj;

	/// <summary>コンポーネント一覧を格納する</summary>
	private BoxCollider[] _colliders = new BoxCollider[(int)ButtonExNo.Num];
	private TweenColor[] _tweenColors = new TweenColor[(int)ButtonExNo.Num];
	/// <summary>
	/// Holds dimming from DisableDisp until ResetDisp reverts it.
	/// </summary>
	private ColorChanger _darker;
	#endregion

	/// <summary>
	/// ボタン配置様式。
	/// </summary>
	private ButtonExArrangementPattern _style;


	#region public
	protected PrefabTag PrefabTag { get; private set; }
	protected PrefabChildTag[] PrefabChildTag { get; private set; }

	public void Init(PrefabTag prefabTag, PrefabChildTag[] prefabChildTag)
	{
		this.PrefabTag = prefabTag;
		this.PrefabChildTag = prefabChildTag;

		// Child tag 2 holds the button block; its first invoke's object serves as the root for
		// SetActive.
		_rootObj = this.PrefabChildTag[2].setInvokeList[0].gameObject;

		UIButtonInvoke btn = this.PrefabChildTag[2].setInvokeList[0];
		_colliders[0] = btn.gameObject.GetComponent<BoxCollider>();
		_tweenColors[0] = btn.gameObject.GetComponentInChildren<TweenColor>();
		btn = this.PrefabChildTag[2].setInvokeList[1];
		_colliders[1] = btn.gameObject.GetComponent<BoxCollider>();
		_tweenColors[1] = btn.gameObject.GetComponentInChildren<TweenColor>();

		// The second button starts with its radio button selected.
		btn.gameObject.GetComponent<UIRadioButton>().Value = true;

		btn = this.PrefabChildTag[2].setInvokeList[2];
		_colliders[2] = btn.gameObject.GetComponent<BoxCollider>();
		_tweenColors[2] = btn.gameObject.GetComponentInChildren<TweenColor>();

		_darker = new ColorChanger();
	}

	/// <summary>ボタンを選択出来ないにする。</summary>
	public void DisableDisp(ButtonExNo btnNo)
	{
		// The colour tween jumps straight to its end before being disabled, so the grey stays in
		// place without animating.
		_tweenColors[(int)btnNo].PlayImmediate(true);	// Grey;

		// 暗すぎるので、TweenColor 効果があまり暗く見えないので、
		// ColorFilterかTimeBeatTweenerを使って暗くすることにした。
		UIWidget[] widget = _colliders[(int)btnNo].GetComponentsInChildren<UIWidget>();
		// The dimming covers the disabled button's widgets; ResetDisp reverts it.
		_darker.ChangeBrightness(widget, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);

		// Disabling the collider stops touches from reaching the button.
		_tweenColors[(int)btnNo].enabled = false;
		_colliders[(int)btnNo].enabled = false;
	}

	#region Buttons arrangement.

	/// <summary>
	/// 2ボタンが表示している場合の配置の仕方を見せかける。
	/// </summary>
	public void SetDecideButtonArrangement(ButtonExArrangementPattern bstyle)
	{
		// Button1 plays tween 2 forward and tween 3 in reverse, Button2 does the opposite, and
		// None plays nothing. The style is stored even after the assert fires for an unknown
		// value.
		switch (bstyle)
		{
			case ButtonExArrangementPattern.Button1:
				this.PrefabChildTag[2].tweenList[2].Play(true);
				this.PrefabChildTag[2].tweenList[3].Play(false);
				break;

			case ButtonExArrangementPattern.Button2:
				this.PrefabChildTag[2].tweenList[2].Play(false);
				this.PrefabChildTag[2].tweenList[3].Play(true);
				break;

			case ButtonExArrangementPattern.None: break;
			default:
				Debug.AssertMsg(false, "invalid button style: {0}", bstyle);
				break;
		}

		_style = bstyle;
	}
	#endregion

	#region util

	public void SetActive(bool active)
	{
		GUIUtility.SetActiveRecursively(_rootObj, active);
	}

	public void ResetDisp()
	{
		// Colliders and tweens are re-enabled for every button, not only the disabled ones, and
		// then all dimming is reverted.
		foreach (BoxCollider col in _colliders)
		{
			col.enabled = true;
		}
		foreach (TweenColor col in _tweenColors)
		{
			if(col!=null)col.enabled=true;
		}
		_darker.Revert();
	}
	#endregion

	public int GetLeftButtonInvokeIndex()
	{
		// -1 means there is no left button: either the style is None, or it is an unknown style
		// after the assert.
		int ret = -1;
		switch (_style)
		{
			case ButtonExArrangementPattern.None:		break;
			case ButtonExArrangementPattern.Button1:	ret = 0; break;
			case ButtonExArrangementPattern.Button2:	ret = 1; break;
			default: Debug.AssertMsg(false, "invalid style: {0}", _style); break;
		}

		return ret;
	}
	#endregion

	void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			PrefabTag = null;
			PrefabChildTag = null;
			_rootObj = null;
			_darker = null;
			_colliders = null;
			_tweenColors = null;
		}
	}
}
