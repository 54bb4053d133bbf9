/*
 * Runs a money display window behind IMessageControl, answering most members with empty or fixed
 * values. Start loads the window asset and waits frame by frame before creating it, so IsUsable is
 * false until then. Each frame it refreshes the shown amount when not auto-counting, handles a
 * reserved close, and deactivates the window object once it is neither open nor moving.
 */
using System.Collections;
using UnityEngine;

public class MoneyMessageControl : MonoBehaviour, IMessageControl
{
	public iMoneyWindow		_targetWindow;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the most recently woken component holds it.
	/// </summary>
	private static MoneyMessageControl	_instance;

	private bool _reserveClose = false;
	private float	_autoCountFinishTime	= 0;
	private float	_reserveCloseDelay	= 0.5f;

	public static MoneyMessageControl	Instance
	{
		get{ return _instance; }
		private set{ _instance = value; }
	}
	
    private void Awake()
    {
		Instance	= this;
    }

    private IEnumerator Start()
    {
		_targetWindow.Load ();

		while (!_targetWindow.IsLoaded)
		{
			yield	return	0;
		}

		_targetWindow.CreateStart ();
	}

     private void Update()
    {
		UpdateDispNum ();

		UpdateRequestClose ();


		if(!_targetWindow.IsOpen && !_targetWindow.IsMove)
		{
			_targetWindow.windowInstance.SetActive (false);
		}
	}

	private void OnDestroy()
	{
		Instance	= null;
	}

	public bool	IsUsable()
	{
		return _targetWindow.IsCreateWindow;
	}

	public void	SetAutoAnimation( bool enable )
	{
		_targetWindow.SetAutoFlg (enable);
	}

	/// <summary>
	/// リソースからウインドウ作る必要があるので、IsUsableで存在確認してから使う
	/// </summary>
	public void Open()
	{
		_targetWindow.windowInstance.SetActive (true);
		_targetWindow.Open (0);
		if( !_targetWindow.IsAuto )
		{
			_targetWindow.SetDispMoney ();
		}
	}

	public void	ReserveClose()
	{
		_reserveClose	= true;
	}

	private void UpdateDispNum()
	{
		if( !IsOpened () )
		{
			return;
		}

		if( !_targetWindow.IsAuto )
		{
			_targetWindow.SetDispMoney ();
		}
	}

	/// <summary>
	/// A reserved close waits for the auto count to finish, stamps the real time, then closes once
	/// the 0.5 second delay has passed. If the count finishes at t=10.0, the close happens on the
	/// first frame at or after t=10.5, whatever the time scale.
	/// </summary>
	private void	UpdateRequestClose()
	{
		if( !_reserveClose )	return;

		if( _targetWindow.IsFinishedAutoCount() )
		{
			if (_autoCountFinishTime == 0)
			{
				_autoCountFinishTime	= Time.realtimeSinceStartup;
			}
			else if (_autoCountFinishTime + _reserveCloseDelay <= Time.realtimeSinceStartup)
			{
				Close();
				_reserveClose	= false;
				_autoCountFinishTime	= 0;
			}
		}
	}

	public int NowPage { get; set; }

	public int DrawCount { get; set; }

	public CMessage Owner { get; set; }

	public bool IsOpened() {
		return	_targetWindow.IsOpen;
	}

	public void Close()
	{
		if( _targetWindow != null)
		{
			_targetWindow.Close (0);
		}
	}

	public void Reset() { }

	public void SetDrawType(MessageControlDefs.DrawType type) { }

	public void SetPos(Vector3 pos) { }

	public void SetScale(Vector3 scale) { }

	public Vector3 GetSize() { return	Vector3.zero; }

	public void SetLabelPosOfs(Vector2 ofs) { }

	public void SetDispFrame(bool disp) { }

	public bool IsDispFrame() { return	true; }

	public float GetTextWidth(string text) { return 0f; }

	public bool AddPage(string msg) { return	false; }

	public void GoNextPage() { }

	public int GetPageNum() { return	1; }

	/// <summary>
	/// Reports finished exactly while the window is open.
	/// </summary>
	public bool IsDrawFinished() { return	IsOpened(); }

	public string GetText() { return	string.Empty; }

	public bool UseReplaceTag() { return	true; }

	public bool UseBranchTag() { return	false; }

	public bool HasNameTab() { return	false; }

	/// <summary>
	/// true で中央寄せ
	/// </summary>
	public void	SetCenteringLabel( bool sw2 )
	{ }

	public bool	IsCenteringLabel()	{	return	false;	}
}
