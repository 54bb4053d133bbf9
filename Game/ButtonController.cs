/*
 * Flips an on/off state on each button release, writes press and release text to a linked label,
 * plays that label's tweens and shows ON or OFF on the first label found on this object or below
 * it.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
	// Label
	public UILabel m_label = null;

	// ボタンスイッチ
	private bool m_switch;

	void Start()
	{
		m_switch = false;
	}

	void Update()
	{
	}

	void OnPress(bool isDown)
	{
		if (isDown) {
			m_label.text = "ボタンが押されました";
		}
		else {
			m_label.text = "ボタンが離されました";

			m_switch = !m_switch;

			TweenPosition pos = m_label.GetComponent<TweenPosition>();
			if (pos != null) {
				// Plays forward when the state turned on, backward when it turned off.
				pos.Play(m_switch);
			}

			TweenColor col = m_label.GetComponent<TweenColor>();
			if (col != null) {
				col.Play(true);
			}

			UILabel label = this.gameObject.GetComponentInChildren<UILabel>();
			if (m_switch) {
				label.text = "ON";
			} else {
				label.text = "OFF";
			}
		}
	}

	void OnClick(){
	}

	// テクスチャの色アニメーションが終わったあと
	void WhenFinishedMoveLabel()
	{
		TweenColor col = m_label.GetComponent<TweenColor>();

		if (col != null)
		{
			col.Reset();
			col.SetEnable(false);
		}
	}
}
