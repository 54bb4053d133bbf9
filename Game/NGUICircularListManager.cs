/*
 * Pages through child NGUICircularPage panels on flick input using two ring counters. The logical
 * counter's index and total are reported as the page number, and the physical counter's index
 * selects the panel in the panels list. Each move steps the logical counter, then the physical
 * one, plays a dismiss tween on the previous panel and a bring-in tween on the next, and reports
 * the logical position to the page-number delegate and the indicator. Start collects the panels
 * and sizes either counter from the panel count only if that counter is still empty. Callers can
 * register delegates that receive the old logical page, logical total, physical index and logical
 * index.
 */
using UnityEngine;

public delegate void WhenChangePage(int oldPageNumber, int totalPage, int physicalPageNo, int logicalPageNo);

public class NGUICircularListManager : MonoBehaviour
{
	// タッチ操作管理用.
	FlickArea flickArea;
	// 物理ページ管理
	private CircularPhysicalPageManager physicalPageManager;
	// 論理ページ管理
	private CircularPageManager logicalPageManager;
	// ページ数インジケータ.
	IUICommonSpecification09 pageCountManager;
	// 論理制御ページ数通知用デリゲート
	DelegatePageNum delegatePageNum;
	// ページ送りした時に呼び出す
	WhenChangePage moveBack;
	WhenChangePage moveForward;
	// ページ送り出来なかったときに呼び出す
	WhenChangePage noMoveBack;
	WhenChangePage noMoveForward;
	
	/// <summary>
	/// 起動時に表示する初期パネルへの参照.
	/// </summary>
	public NGUICircularPage initialPanel;
	
	/// <summary>
	/// 起動時に初期(initialPanel)以外のパネルを非表示にするか否か.
	/// </summary>
	public bool deactivateAllButInitialAtStart;

	// 現在表示されているパネル.
	protected NGUICircularPage curPanel;

	// 移動中のパネル数のカウンタ.
	protected int transitioningPanelCount;
	protected bool m_started;
	
	/// <summary>
	/// 配下のパネル群
	/// </summary>
	protected System.Collections.Generic.List<NGUICircularPage> panels = new System.Collections.Generic.List<NGUICircularPage>();

	/// <summary>
	/// ループ可能かどうか
	/// </summary>
	private bool circular = true;
	
	/// <summary>
	/// Both counters start with zero pages. Page counts set through SetLogicalPageNum or
	/// SetPhysicalPageNum before Start are kept, while counters still empty at Start are filled
	/// from the panel count.
	/// </summary>
	public NGUICircularListManager()
	{
		physicalPageManager = new CircularPhysicalPageManager(0);
		logicalPageManager = new CircularPageManager(0);
	}

	// 論理ページ数再設定
	public void SetLogicalPageNum(int pageNum)
	{
		// Resizes by the difference so the current page survives growth, e.g. going from 3 to 8
		// adds 5. Shrinking below the current page clamps it to the new last page.
		int add_page = pageNum - logicalPageManager.totalPageNum;
		if (add_page > 0) {
			logicalPageManager.AddPage(add_page);
		} else if (add_page < 0) {
			logicalPageManager.RemovePage(-add_page);
		}
	}
	
	// 物理ページ数再設定
	public void SetPhysicalPageNum(int pageNum)
	{
		// Same resize by difference for the physical counter. The move methods use this counter to
		// index panels, so it must not exceed panels.Count.
		int add_page = pageNum - physicalPageManager.totalPageNum;
		if (add_page > 0) {
			physicalPageManager.AddPage(add_page);
		} else if (add_page < 0) {
			physicalPageManager.RemovePage(-add_page);
		}
	}
	
	// ページ管理を再設定
	public void ResetPageManager(bool logicalSw = true, bool physicalSw = true)
	{
		if (logicalSw) {
			logicalPageManager.ResetPageManager();
		}
		if (physicalSw) {
			physicalPageManager.ResetPageManager();
		}
	}
	
	// ページ制御側への参照セット
	public void SetUICommonSpecification09(IUICommonSpecification09 targetObject)
	{
		pageCountManager = targetObject;
	}
	
	// ページ数インディケートを初期設定
	public void InitPageNum(PageCounter.ControlOtherDelegate dfunc = null, PageCounter.PageNumberDisp dispType = PageCounter.PageNumberDisp.Text, PageCounter.IsEnableDispDelegate iedfunc = null, PageCounter.PageCounterActiveObjectDelegate pcaodFunc = null)
	{
		if (pageCountManager != null) {
			// The indicator is sized from the logical total, not from the panel count.
			pageCountManager.InitPageCounter(totalPanelCount, dfunc, dispType, iedfunc, pcaodFunc);
		}
	}
	
	// ページ数インディケートの制御
	public void PausePageCountManager(bool sw)
	{
		// ページ数インディケートの制御者
		if (pageCountManager != null) {
			pageCountManager.EnablePausePageChanger(sw);
		}
	}
	
	// ページ数インディケートの取得
	public IUICommonSpecification09 GetUICommonSpecification09()
	{
		return pageCountManager;
	}

	// 論理制御ページ数を通知するための初期化通知
	public void SetDelegatPageNum(DelegatePageNum method)
	{
		delegatePageNum = method;
	}
	
	// 論理制御ページ数を通知するメソッドの呼び出し
	public void SetPageNum()
	{
		// 論理制御ページ数の通知
		if (delegatePageNum != null) {
			// Passes the zero-based logical index; NGUICircularListPageNum adds one for display.
			delegatePageNum(currentPanelIndex, totalPanelCount);
		}
		// ページ数インディケートの表示制御
		if (pageCountManager != null) {
			pageCountManager.SetPageCurrentIndex(currentPanelIndex);
		}
	}
	
	// ページ送りした時に呼ばれるデリゲートを設定
	public void SetDelegateWhenMoveBack(WhenChangePage method)
	{
		moveBack = method;
	}
	
	public void SetDelegateWhenMoveForward(WhenChangePage method)
	{
		moveForward = method;
	}
	
	// ページ送りした時に呼び出す
	public void CallDelegateWhenMoveBack()
	{
		if (moveBack != null) {
			// Sends the logical counter's previous page, not the physical counter's.
			moveBack(logicalPageManager.oldPage, totalPanelCount, physicalPageManager.currentPage, currentPanelIndex);
		}
	}
	
	public void CallDelegateWhenMoveForward()
	{
		if (moveForward != null) {
			moveForward(logicalPageManager.oldPage, totalPanelCount, physicalPageManager.currentPage, currentPanelIndex);
		}
	}
	
	// ページ送り出来なかったときに呼ばれるデリゲートを設定
	public void SetDelegateWhenNoMoveBack(WhenChangePage method)
	{
		noMoveBack = method;
	}
	
	public void SetDelegateWhenNoMoveForward(WhenChangePage method)
	{
		noMoveForward = method;
	}
	
	// ページ送り出来なかったときに呼び出す
	public void CallDelegateWhenNoMoveBack()
	{
		if (noMoveBack != null) {
			noMoveBack(logicalPageManager.oldPage, totalPanelCount, physicalPageManager.currentPage, currentPanelIndex);
		}
	}
	
	public void CallDelegateWhenNoMoveForward()
	{
		if (noMoveForward != null) {
			noMoveForward(logicalPageManager.oldPage, totalPanelCount, physicalPageManager.currentPage, currentPanelIndex);
		}
	}

	// 論理制御パネル数
	public int totalPanelCount
	{
		get {
			return logicalPageManager.totalPageNum;
		}
	}
	
	// 現在の論理制御パネルのインデックス. A zero based index.
	public int currentPanelIndex
	{
		get {
			return logicalPageManager.currentPage;
		}
	}
	
	// 物理制御パネル数
	public int totalPysicalPanelCount
	{
		get {
			return physicalPageManager.totalPageNum;
		}
	}
	
	// 現在の物理制御パネルのインデックス. A zero based index.
	public int currentPhysicalPanelIndex
	{
		get {
			return physicalPageManager.currentPage;
		}
	}
	
	/// <summary>
	/// 特定ページのNGUICircularPageを取得する
	/// </summary>
	/// <returns>
	/// The circular page.
	/// </returns>
	/// <param name='page'>
	/// 参照したいページ
	/// </param>
	public NGUICircularPage GetCircularPage(int page)
	{
		// Indexes the list sorted by each panel's index field, not the hierarchy order.
		return panels[page];
	}
	
	// 再開.
	public void RestartInitialPanel()
	{
		BringInInitialPanel(initialPanel, 0);
	}
	
	public void RestartInitialPanel(NGUICircularPage bringPage, int newPageIndex)
	{
		BringInInitialPanel(bringPage, newPageIndex);
	}
	
	// 画面外から即座に表示.
	public void RestartInitialPanelImmediate()
	{
		foreach (NGUICircularPage panel in panels) {
			// tweenImmediate makes each PlayTween jump to its end. It is reset afterwards so later
			// moves animate again.
			panel.tweenImmediate = true;
		}
		
		BringInInitialPanel(initialPanel, 0);
		
		foreach (NGUICircularPage panel in panels) {
			panel.tweenImmediate = false;
		}
	}
	
	public void RestartInitialPanelImmediate(NGUICircularPage bringPage, int newPageIndex)
	{
		foreach (NGUICircularPage panel in panels) {
			panel.tweenImmediate = true;
		}
		
		BringInInitialPanel(bringPage, newPageIndex);
		
		foreach (NGUICircularPage panel in panels) {
			panel.tweenImmediate = false;
		}
	}
	
	// ページ表示キープ(画面外から入ってくるメソッドの置き換え)
	private void BringInInitialPanel(NGUICircularPage newPanel, int newLogicalIndex) {
		int newph = CircularPageManager.INVALID_PAGE;
		// The panel shown so far slides out forward. newPanel must not be null.
		if (curPanel != null) {
			StartAndTrack(curPanel, PAGE_MOVE_MODE.DismissForward);
		}
		curPanel = newPanel;
		if (deactivateAllButInitialAtStart && !curPanel.gameObject.activeInHierarchy) {
			curPanel.gameObject.SetActive(true);
		}
		StartAndTrack(curPanel, PAGE_MOVE_MODE.BringInForward);
		// The physical page is taken from the panel's own index field, so that index must match
		// the panel's position in panels for later moves to pick the right neighbours. Both
		// previous pages become INVALID_PAGE.
		newph = curPanel.index;
		physicalPageManager.InitCurrentPage(newph, CircularPageManager.INVALID_PAGE);
		logicalPageManager.InitCurrentPage(newLogicalIndex, CircularPageManager.INVALID_PAGE);
		SetPageNum();
	}

	/// <summary>
	/// カレントパネルを設定する
	/// </summary>
	/// <param name="index">
	/// カレントにするパネルの配列番号
	/// </param>
	public void SetCurPanel(int index)
	{
		// Only changes curPanel; the page counters are not updated.
		curPanel = panels[index];
	}

	/// <summary>
	/// 現在のパネルを取得する
	/// </summary>
	public NGUICircularPage CurrentPanel
	{
	    get
	    {
	        return curPanel;
	    }
	}

	/// <summary>
	/// パネル数に加算する
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void AddChild(GameObject go)
	{
		NGUICircularPage child = (NGUICircularPage)go.GetComponent(typeof(NGUICircularPage));
		if (child == null) {
			return;
		}
		
		// Objects without the component and panels already listed are ignored, and the list is
		// re-sorted by index after each add.
		if (panels.IndexOf(child) >= 0) {
			return;
		}
		
		panels.Add(child);
		panels.Sort(NGUICircularPage.CompareIndices);
	}
	
	/// <summary>
	/// パネル数を除去する
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void RemoveChild(GameObject go)
	{
		NGUICircularPage child = (NGUICircularPage)go.GetComponent(typeof(NGUICircularPage));
		if (child == null) {
			return;
		}

		// Only the list changes; the page counters keep their sizes.
		panels.Remove(child);
	}
	
	/// <summary>
	/// パネル数に加算し、親に設定する
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void MakeChild(GameObject go)
	{
		AddChild(go);
		go.transform.parent = transform;
	}

	void Start()
	{
		// Guards against a second run, such as an explicit call after Unity's own call.
		if (m_started) {
			return;
		}
		m_started = true;
		
		ScanChildren();

		// Counts are filled only while still zero, so earlier SetLogicalPageNum/SetPhysicalPageNum
		// calls take precedence. ResetPageManager is needed because AddPage leaves the current
		// page at -1.
		if (physicalPageManager.totalPageNum == 0)
		{
			physicalPageManager.AddPage(panels.Count);
			physicalPageManager.ResetPageManager();
		}
		
		if (logicalPageManager.totalPageNum == 0) {
			logicalPageManager.AddPage(panels.Count);
			logicalPageManager.ResetPageManager();
		}

		if (initialPanel != null) {
		    curPanel = initialPanel;
		}

		// Hides every panel except the initial and current ones; BringInInitialPanel reactivates
		// the incoming panel when needed.
		if (deactivateAllButInitialAtStart) {
		    for (int i = 0; i < panels.Count; ++i) {
		        if (panels[i] != initialPanel && panels[i] != curPanel) {
		            panels[i].gameObject.SetActive(false);
		        }
		    }
		}

		// タッチ操作
		SetupFlickArea();
		
		UIDebug.Log("panel count=" + totalPanelCount);
	}
	
	void Update()
	{
		// タッチ操作
		UIFlickDir dir;
		// A left flick moves forward and a right flick moves back. The indicator arrow is animated
		// whether or not the move succeeded, and the no-move delegates are not called from here.
		if (flickArea != null && flickArea.IsFlick(out dir))
		{
			if (UIFlickDir.Left == dir)
			{
				MoveForward(true);
				// ページ数インディケータ
				if (pageCountManager != null) {
					pageCountManager.ActPageChanger((int)PageCounter.PageArrow.A_RIGHT, 0);
				}
			}
			else
			if (UIFlickDir.Right == dir)
			{
				MoveBack(true);
				// ページ数インディケータ
				if (pageCountManager != null) {
					pageCountManager.ActPageChanger((int)PageCounter.PageArrow.A_LEFT, 0);
				}
			}
		}
	}

	// タッチ操作設定
	void SetupFlickArea()
	{
		flickArea = GetComponent<FlickArea>();
		if (flickArea == null)
		{
			return;
		}
		
		// Aligns the flick area with the resting position of the current panel's bring-in tween.
		// With a FlickArea attached, curPanel must already be set.
		Vector3 pos = curPanel.tweenPageMove[(int)PAGE_MOVE_MODE.BringInForward].to;
		flickArea.OffsetPosition(pos);
	}

	/// <summary>
	///	子要素を探し、ページ群に加算する
	/// </summary>
	public void ScanChildren()
	{
		// Rebuilds the list from scratch, including inactive children and a page on this object
		// itself, sorted by index.
		panels.Clear();
		panels.TrimExcess();

		// 見つかる全てを加算
		foreach (NGUICircularPage page in transform.GetComponentsInChildren(typeof(NGUICircularPage), true))
		{
			panels.Add(page);
		}
		panels.Sort(NGUICircularPage.CompareIndices);
	}

	/// <summary>
	/// Number of panels currently in a transition animation.
	/// </summary>
	/// <remarks>
	/// The number of panels currently being transitioned. Also serves as an indication of animation state.
	/// </remarks>
	public int TransitioningPanelCount
	{
	    get
	    {
	        return transitioningPanelCount;
	    }
	}

	/// <summary>
	/// 移動中のパネル数の管理
	/// </summary>
	/// <param name="p">
	/// 参照パネル
	/// </param>
	protected void DecrementTransitioningPanels(NGUICircularPage p)
	{
	    transitioningPanelCount--;
	}

	/// <summary>
	/// 対象のパネルで指定のアニメーションを開始させる。
	/// </summary>
	/// <param name="p">
	/// アニメーションさせるパネル
	/// </param>
	/// <param name="mode">
	/// アニメーションさせるアニメーションの指定.
	/// </param>
	protected void StartAndTrack(NGUICircularPage p, PAGE_MOVE_MODE mode)
	{
		p.StartTransition(mode);
	}

	// ページ送り.
	private bool MoveForward()
	{
		bool is_success = MoveForward(true);
		if (!is_success) {
			CallDelegateWhenNoMoveForward();
		}
		return is_success;
	}

	/// <summary>
	/// ページを次に進める.
	/// </summary>
	/// <param name='reverseMove'>
	/// 反対の動作(移動中の画面がタッチした方向に移動)にするか否か
	/// </param>
	public bool MoveForward(bool reverseMove)
	{
		bool is_success = false;
		// 論理タブ選択インデックス処理
		if (logicalPageManager.MoveForward(1)) {
			UIDebug.Log("MoveForward");
			// 物理タブ選択インデックス処理
			if (physicalPageManager.MoveForward(1)) {
				// ページ送り
				CallDelegateWhenMoveForward();
				// 以前利用していたタブ画面演出処理
				if (physicalPageManager.oldPage != CircularPageManager.INVALID_PAGE) {
					// For example, with 3 panels and 7 logical pages, logical 4 moves to 5 and
					// physical 1 moves to 2. panels[1] dismisses, panels[2] brings in, and 5 is
					// reported as the index.
					curPanel = panels[physicalPageManager.oldPage];
				} else {
					curPanel = null;
				}
				if (curPanel != null) {
					// reverseMove swaps the directions: the old panel leaves with DismissBack and
					// the new one arrives with BringInBack.
					if (reverseMove) {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.DismissBack);
					} else {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.DismissForward);
					}
				}
				// 利用するタブ画面演出処理
				if (physicalPageManager.currentPage != CircularPageManager.INVALID_PAGE) {
					curPanel = panels[physicalPageManager.currentPage];
				} else {
					curPanel = null;
				}
				if (curPanel != null) {
					if (reverseMove) {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.BringInBack);
					} else {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.BringInForward);
					}
				}
				// ページ数インディケータの処理
				SetPageNum();
				
				// ページ送りの制限を行う時の処理
				if (logicalPageManager.currentPage >= totalPanelCount && !circular) {
					is_success = false;
				} else {
					is_success = true;
				}
			}
		}
		return is_success;
	}

	// ページを前に戻す.
	private bool MoveBack()
	{
		bool is_success = MoveBack(true);
		if (!is_success) {
			CallDelegateWhenNoMoveBack();
		}
		return is_success;
	}

	/// <summary>
	/// ページを前に戻す.
	/// </summary>
	/// <param name='reverseMove'>
	/// 反対の動作(移動中の画面がタッチした方向に移動)にするか否か
	/// </param>
	public bool MoveBack(bool reverseMove)
	{
		bool is_success = false;
		// 論理タブ選択インデックス処理
		if (logicalPageManager.MoveBack(1)) {
			UIDebug.Log("MoveBack");
			// 物理タブ選択インデックス処理
			if (physicalPageManager.MoveBack(1)) {
				// ページ送り
				CallDelegateWhenMoveBack();
				// 以前利用していたタブ画面演出処理
				if (physicalPageManager.oldPage != CircularPageManager.INVALID_PAGE) {
					curPanel = panels[physicalPageManager.oldPage];
				} else {
					curPanel = null;
				}
				if (curPanel != null) {
					// Here reverseMove pairs DismissForward for the old panel with BringInForward
					// for the new one.
					if (reverseMove) {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.DismissForward);
					} else {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.DismissBack);
					}
				}
				// 利用するタブ画面演出処理
				if (physicalPageManager.currentPage != CircularPageManager.INVALID_PAGE) {
					curPanel = panels[physicalPageManager.currentPage];
				} else {
					curPanel = null;
				}
				if (curPanel != null) {
					if (reverseMove) {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.BringInForward);
					} else {
						StartAndTrack(curPanel, PAGE_MOVE_MODE.BringInBack);
					}
				}
				// ページ数インディケータの処理
				SetPageNum();
				
				// ページ送りの制限を行う時の処理
				if (logicalPageManager.currentPage < 0 && !circular) {
					is_success = false;
				} else {
					is_success = true;
				}
			}
		}
		return is_success;
	}
}
