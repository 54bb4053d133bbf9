/*
 * Connects inspector-assigned page-indicator widgets to an internal PageCounter and exposes them
 * through the IUICommonSpecification09 interface methods. On Start it registers itself with the
 * circular list, if one is assigned. InitPageCounter (through Init) must run before anything else:
 * it builds the PageCounter, hands it the left/right changer objects, label, style, dot sprites
 * and frame, and then calls PageCounter.Init. Every other call does nothing while pageCounter is
 * still null. Page-changer actions pass this GameObject and a method name from
 * finishFuncStringTBL, which names the private StopActionPageChanger0/1 methods below.
 */
using UnityEngine;

public class PageCountManager : MonoBehaviour, IUICommonSpecification09
{
	public enum PageChanger
	{
		Left,
		Right,
		/// <summary>
		/// Num is the changer count and sizes dispPageChanger. Left and Right are copied into
		/// PageCounter's slots 0 and 1 in that order.
		/// </summary>
		Num,
	}

	public enum Action
	{
		Press,
	}

	//	バルーンの操作
	public NGUICircularListManager								circularList;	

	//	ページカウンターのコントロール
	public GameObject[]											dispPageChanger = new GameObject[(int)PageChanger.Num];		//	ページをめくるかどうかを表示するオブジェクト
	public UILabel												dispPageNumLabel;	// ??/??を動的に更新するラベル
	public PageCounter.PageStyle								style;
	public UISprite[]											dispPagePoint = new UISprite[0];
	public GameObject											dispPagePointParent;
	public Transform											dispPagePointCenterPos;
	public UISprite												dispPageFrame;

	/// <summary>
	/// Indexed by the changer index given to StartActionPageChanger, so the entries must keep
	/// matching the stop-method names below. An index outside 0–1 throws.
	/// </summary>
	private readonly string[]									finishFuncStringTBL = { "StopActionPageChanger0", "StopActionPageChanger1" };

	//	内部のページカウンターデータ
	PageCounter													pageCounter;

	void Start()
	{
		if( circularList != null )
		{
			circularList.SetUICommonSpecification09( this );
		}
	}

	public void Init(int total, PageCounter.ControlOtherDelegate dfunc, PageCounter.PageNumberDisp dispType, PageCounter.IsEnableDispDelegate iedFunc, PageCounter.PageCounterActiveObjectDelegate pcaodFunc)
	{
		// Each call replaces any earlier PageCounter, so calling Init again drops the previous
		// counter's state.
		pageCounter = new PageCounter();
		pageCounter.dispPageChanger[0] = dispPageChanger[(int)PageChanger.Left];
		pageCounter.dispPageChanger[1] = dispPageChanger[(int)PageChanger.Right];
		pageCounter.dispPageNumLabel = dispPageNumLabel;
		pageCounter.dispPageStyle = dispType;
		pageCounter.style = style;
		pageCounter.dispPagePointParent = dispPagePointParent;
		pageCounter.pointOriginPos = dispPagePointCenterPos;

		//	点の数
		pageCounter.dispPagePoint = new UISprite[dispPagePoint.Length];
		// The counter gets its own array holding the same sprite references, so later changes to
		// the inspector array's slots do not reach it.
		for( int i = 0; i < dispPagePoint.Length; i++ )
		{
			pageCounter.dispPagePoint[i] = dispPagePoint[i];
		}
		pageCounter.dispPageFrame = dispPageFrame;

		// The dot count is capped by the number of sprites available. With 3 sprites, a total of
		// 10 gives 3 dots and a total of 2 gives 2.
		int dispPointNum = (total <= dispPagePoint.Length) ? total : dispPagePoint.Length;
		
		pageCounter.Init(total, dispPointNum, dfunc, iedFunc, pcaodFunc);
	}

	void SetCurrentPageIndex(int currentIndex)
	{
		if( pageCounter != null )
		{
			pageCounter.SetCurrentPageIndex(currentIndex);
		}
	}

	void SetPageChanger(bool sw)
	{
		if( pageCounter != null )
		{
			pageCounter.SetPageChanger(sw);
		}
	}

	void StartActionPageChanger(int index)
	{
		if( pageCounter != null )
		{
			// The start action uses mode 0 and the stop methods use mode 1. The index picks both
			// the changer and the method name passed along with this GameObject.
			pageCounter.ActPageChanger(index, 0, gameObject, finishFuncStringTBL[index]);
		}
	}

	void StopActionPageChanger0()
	{
		if( pageCounter != null )
		{
			pageCounter.ActPageChanger(0, 1, null, string.Empty);
		}
	}
	void StopActionPageChanger1()
	{
		if( pageCounter != null )
		{
			pageCounter.ActPageChanger(1, 1, null, string.Empty);
		}
	}

#region  IUICommonSpecification09

	public void InitPageCounter(int total, PageCounter.ControlOtherDelegate dfunc, PageCounter.PageNumberDisp dispType, 
		PageCounter.IsEnableDispDelegate iedfunc = null, PageCounter.PageCounterActiveObjectDelegate pcaodFunc = null)
	{
		Init(total, dfunc, dispType, iedfunc, pcaodFunc);
	}
	public void SetPageCurrentIndex(int current)
	{
		SetCurrentPageIndex(current);
	}
	public void EnablePageChanger(bool sw)
	{
		SetPageChanger(sw);
	}
	public void ActPageChanger(int index, int actmode)
	{
		StartActionPageChanger(index);
	}
	/// <summary>
	/// Unlike the other interface methods, this one calls the counter directly instead of going
	/// through a private wrapper.
	/// </summary>
	public void EnablePausePageChanger(bool sw)
	{
		if( pageCounter != null )
		{
			pageCounter.EnablePause(sw);
		}
	}

#endregion
}
