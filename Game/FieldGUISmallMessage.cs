/*
 * Shows a small message panel that grows out of a balloon position to the world origin when
 * opened, and shrinks back when closed. Start waits until the navigation window exists, takes its
 * child objects, hides the panel and disables the component. Open and Close set isOpened and call
 * TransitionStart, which records the start and target scale and position and re-enables the
 * component. Update then interpolates over duration seconds, and TransitionEnd snaps to the
 * target, disables the component and, after a close, deactivates the panel. The touch handlers run
 * the stored OK delegate, then close, which clears it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フィールドGUI小メッセージパネルを表示するクラス
/// </summary>
public class FieldGUISmallMessage : MonoBehaviour {
	private const float MinScale = 0.2f;

	public NavigationWindow windowControl;
	public GameObject panelBase;
	public UILabel spriteText;
	public GameObject buttonClose;
	public GameObject buttonOK;

	public float duration = 0.2f;

	public Vector3 okColliderOffset;
	public Vector2 okColliderSize;

	public bool IsStartEnd { get; private set; }
	public bool isOpened { get; private set; }

	private SmallMessagePressOKDelegate pressOKDelegate;
	private bool closeEnable;

	private bool transitionExec;
	private float ratio ;
	private float startScale;
	private float targetScale;
	private Vector3 startPos;
	private Vector3 targetPos;

	//-------------------------------------------------------

	private void Awake() {
    }

	/// <summary>
	/// Yields once per frame until the window and its instance exist; IsStartEnd stays false until
	/// then, so Update does nothing.
	/// </summary>
	private IEnumerator Start() {
		while (windowControl == null || windowControl.windowInstance == null) {
			yield return null;
		}

		transitionExec = false;
		IsStartEnd = true;

		//子要素のセット
		panelBase = windowControl.GetPanelBase();
		spriteText = windowControl.GetTextField();
		buttonClose = windowControl.GetButtonClose();
		buttonOK = windowControl.GetButtonButtonOK();
		var box = buttonOK.GetComponent<BoxCollider>();
		if (box != null)
		{
			box.center = new Vector3(0, 16, 0);
			box.size = new Vector3(250, 70, 1);
		}

		panelBase.gameObject.SetActive(false);
		// Disabling the component stops Update until TransitionStart enables it again.
		this.enabled = false;
	}


	//-------------------------------------------------------
	/// <summary>
	/// 小メッセージ表示
	/// </summary>
	/// <param name="msg">メッセージ.</param>
	/// <param name="closeEnable">true=×ボタン表示/false=非表示.</param>
	public void Open(string msg, bool closeEnable) {
		// Reopening with the same text while open does nothing; new text while open restarts the
		// grow transition from the balloon.
		if (isOpened == false || spriteText.text != msg) {
			isOpened = true;
			spriteText.text = msg;
			this.closeEnable = closeEnable;
			TransitionStart();
			//表示不可なら強制非表示
			if(FieldGUIManager.Get().IsShowEnabled(FieldGUIManager.EnableShowFlag.SmallMessage) == false)
				Visible(false);
		}
    }

	/// <summary>
	/// 小メッセージを閉じる
	/// </summary>
	public void Close() {
		if (isOpened) {
			isOpened = false;
			TransitionStart();
			pressOKDelegate = null;
		}
    }

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="visible">true=表示/false=非表示.</param>
	public void Visible(bool visible) {
		//非表示は必ず実施
		if (!visible) {
			// Hiding first forces any running transition to its end; if the panel is closing, this
			// also deactivates it.
			TransitionEnd();
		}

        // Showing only activates the panel while a message is open.
        if (isOpened) {
			SetActive(visible);
		}
	}

	/// <summary>
	/// X要素を反転する.
	/// </summary>
	public void Mirror(){
		foreach (Transform child in panelBase.transform) {
			TouchGUICommon.TransformMirror(child);
        }

		//当たり判定のみ変更
		if (isOpened) {
			// Only the OK collider's center x is negated, so calling Mirror twice restores it.
			BoxCollider box = (BoxCollider)buttonOK.collider;
			var center = box.center;
			center.x = -center.x;
			box.center = center;
        }
	}

	//-------------------------------------------------------
	private void Update () {
		if (!IsStartEnd) {
			return;
        }

		//トランジション中
		if (transitionExec) {
			// With duration 0.2 and deltaTime 0.05, ratio rises by 0.25 per frame, so the
			// transition ends on the fourth frame; Clamp01 turns any overshoot into exactly 1, so
			// the equality check below can succeed.
			ratio += Time.deltaTime / duration;
			ratio = Mathf.Clamp01(ratio);

			float scale = Mathf.Lerp(startScale, targetScale, ratio);
			Vector3 pos = Vector3.Lerp(startPos, targetPos, ratio);
			SetPosAndScale(pos, scale);

			if(ratio == 1.0f) {
				TransitionEnd();
			}
		}
	}

	/// <summary>
	/// パネルを設定
	/// </summary>
	/// <param name="pos">位置.</param>
	/// <param name="scale">スケール.</param>
	private void SetPosAndScale(Vector3 pos, float scale ) {
		// Keeps this object's z, so only x and y follow the interpolation.
		pos.z = transform.position.z;
		panelBase.transform.position = pos;
		panelBase.transform.localScale = new Vector3( scale, scale, scale );
    }

	/// <summary>
	/// トランジションを開始する.
	/// </summary>
	private void TransitionStart () {
		if (isOpened) {
			ratio = 0.0f;
			startScale = MinScale;
			targetScale = 1.0f;
			startPos = FieldGUIManager.GUIBalloon.GetPosition();
			targetPos = Vector3.zero;
			SetPosAndScale(startPos, startScale);
			SetActive(true);
		} else {
			ratio = 0.0f;
			startScale = 1.0f;
			targetScale = MinScale;
			// Closing starts from the panel's current position, so a close during an opening
			// shrinks from wherever the panel is.
			startPos = panelBase.transform.position;
			targetPos = FieldGUIManager.GUIBalloon.GetPosition();
			SetPosAndScale(startPos, startScale);
        }
		transitionExec = true;
		this.enabled = true;
    }

	/// <summary>
	/// トランジションを終了する.
	/// </summary>
	private void TransitionEnd() {
		if (transitionExec) {
			// If the transition was cut short, jump straight to the target values.
			if (ratio < 1.0f) {
				ratio = 1.0f;
				SetPosAndScale(targetPos, targetScale);
            }

			transitionExec = false;
			this.enabled = false;

			//終了
			if(isOpened == false) {
				// The panel deactivates only at the end of a closing transition.
				SetActive(false);
            }
		}
    }

	/// <summary>
	/// アクティブを設定する.
	/// </summary>
	private void SetActive(bool active) {
		panelBase.gameObject.SetActive(active);
		//閉じるボタン
		if (active) {
			// The close button is turned off or on here to match closeEnable.
			buttonClose.gameObject.SetActive(closeEnable);
		}
	}


	/// <summary>
	/// Close clears this delegate, so it applies only until the message next closes.
	/// </summary>
	public void SetPressOKDelegate(SmallMessagePressOKDelegate d) {
		pressOKDelegate = d;
    }

	//-------------------------------------------------------

	//閉じるボタン押下
	private void PressClose() {
		Debug.Log("Press Close");
		Close();
	}

	//OKボタン押下
	private void PressOK() {
		Debug.Log("Press OK");
		if (pressOKDelegate != null) {
			pressOKDelegate();
        }
		Close();
	}


	//ウインドウ全体押下
	private void PressFromAnyTouch() {
		UIDebug.Log("Navi:PressFromAnyTouch()");

		//初期化済み && トランジション中でない時
		if (IsStartEnd && !transitionExec) {
			GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_PS2_OK);
			PressOK(); //ボタン＆メッセージ押下
		}
	}

}
