/*
 * A single page panel that moves on and off screen by playing one of four position tweens, chosen
 * by using the PAGE_MOVE_MODE value as the array index. StartTransition records the mode,
 * reactivates the panel before a bring-in when deactivateAllOnDismiss is set, and plays the tween.
 * TransitionCompleted later hides the panel if the last mode was a dismiss. The index field orders
 * panels for the list manager.
 */
using UnityEngine;

public class NGUICircularPage : MonoBehaviour
{
	/// <summary>
	/// パネルが保有する演出の数
	/// </summary>
	private const int PAGE_MOVE_MODE_NUM = 4;
	
	/// <summary>
	/// このパネルの順序.
	/// </summary>
	public int index;

	/// <summary>
	/// 画面外に移動したら非表示にするか
	/// </summary>
	public bool deactivateAllOnDismiss;
	
	/// <summary>
	/// 表示の変更を行う際にアニメーションキャンセル
	/// </summary>
	public bool tweenImmediate;
	
	/// <summary>
	/// タブ演出時にたてたフラグを記録
	/// </summary>
	private PAGE_MOVE_MODE lastMoveMode;

	// ページ内容物
	public GameObject[] pageContext = new GameObject[0];

	/// <summary>
	/// このパネルのモーションのリスト。
	/// </summary>
	public TweenPosition[] tweenPageMove = new TweenPosition[PAGE_MOVE_MODE_NUM];
	
	private static NGUICircularPage Create (string name, Vector3 pos)
	{
		NGUICircularPage instance = new NGUICircularPage();
		return instance;
	}
	
	void Start()
	{
		UIDebug.Log("I Get ChildCount=" + transform.childCount);
		
		// 子供の数にあわせて配列を生成
		pageContext = new GameObject[transform.childCount];
		int i = 0;
		// 子供を格納
		foreach (Transform child in transform)
		{
			pageContext[i] = child.gameObject;
			i++;
		}
	}
	
	// タブ演出開始
	public bool StartTransition(PAGE_MOVE_MODE moveMode)
	{
		bool is_success = false;
		
		// Stored for TransitionCompleted, which uses it to decide whether to hide the panel.
		lastMoveMode = moveMode;
		switch (moveMode)
		{
		// 前方からのイン
		case PAGE_MOVE_MODE.BringInForward:
			if (deactivateAllOnDismiss)
			{
				this.gameObject.SetActive(true);
			}
			is_success = true;
			PlayTween(moveMode);
			break;
		// 後方からのイン
		case PAGE_MOVE_MODE.BringInBack:
			if (deactivateAllOnDismiss)
			{
				this.gameObject.SetActive(true);
			}
			is_success = true;
			PlayTween(moveMode);
			break;
		// 前方へアウト
		case PAGE_MOVE_MODE.DismissForward:
			is_success = true;
			PlayTween(moveMode);
			break;
		// 後方へアウト
		case PAGE_MOVE_MODE.DismissBack:
			is_success = true;
			PlayTween(moveMode);
			break;
		}
		// Returns true for the four known modes; any other value plays nothing and returns false.
		return is_success;
	}
	
	// 移動演出開始
	private void PlayTween(PAGE_MOVE_MODE moveMode)
	{
		// tweenPageMove needs one entry per mode. All four tweens are disabled before the chosen
		// one is played, so only that one is started.
		tweenPageMove[(int)moveMode].Reset();
		for (int i = 0; i < tweenPageMove.Length; i++) {
			tweenPageMove[i].SetEnable(false);
		}
		
		if (tweenImmediate) {
			// The finish callback is invoked directly so that completion handling runs at once.
			tweenPageMove[(int)moveMode].PlayImmediate(true);
			tweenPageMove[(int)moveMode].CallTweenWhenFinished();
		} else {
			tweenPageMove[(int)moveMode].Play(true);
		}
	}
	
	// タブ演出終了
	void FinishBringInForward()
	{
		// Each finish handler leads to the same completion step regardless of direction.
		TransitionCompleted();
	}

	void FinishBringInBack()
	{
		TransitionCompleted();
	}

	void FinishDismissForward()
	{
		TransitionCompleted();
	}

	void FinishDismissBack()
	{
		TransitionCompleted();
	}

	/// <summary>
	/// 画面演出完了処理
	/// </summary>
	public void TransitionCompleted()
	{
		// Bring-ins leave the panel active; only a finished dismiss hides it.
		if (deactivateAllOnDismiss) {
			if (lastMoveMode == PAGE_MOVE_MODE.DismissForward || lastMoveMode == PAGE_MOVE_MODE.DismissBack) {
				this.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// パネルの順序を比較するメソッド
	/// </summary>
	/// <param name="a">
	/// A <see cref="NGUICircularPage"/>
	/// </param>
	/// <param name="b">
	/// A <see cref="NGUICircularPage"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int CompareIndices(NGUICircularPage a, NGUICircularPage b)
	{
		// Sorts ascending by index, e.g. 3 vs 5 gives -2, so 3 comes first.
		return a.index - b.index;
	}
}
