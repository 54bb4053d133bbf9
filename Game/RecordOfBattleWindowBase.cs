/*
 * Base class for battle record windows that sends open, close, movement state, the finish callback
 * and destroy to a RecordOfBattleWindowUtility it owns. Init must run before use, since it points
 * the utility back at this window.
 */
using UnityEngine;
using nsRecordOfBattle;

/// <summary>
/// 戦闘記録：ウインドウ制御の基底クラス
/// </summary>
public class RecordOfBattleWindowBase : GUIDelayWindow
{//戦闘記録：ウインドウ制御基盤
	//オブジェクトのデータ制御
	private RecordOfBattleWindowUtility windowUtility = new RecordOfBattleWindowUtility();

	public RecordOfBattleWindowUtility WindowUtility
	{
		get
		{
			return this.windowUtility;
		}
	}
	//-------------------
	//Base
	//-------------------
	//初期化
	public override void Init()
	{
		base.Init();
		this.WindowUtility.Window = this;
	}

	public bool IsMove
	{
		get
		{
			return this.WindowUtility.IsMove;
		}
	}

	public bool IsOpen
	{
		get
		{
			return this.WindowUtility.IsOpen;
		}
	}


	//開く
	public virtual bool Open()
	{
		// Open and Close both pass 0 to the utility, and subclasses may override either one.
		return this.WindowUtility.Open(0);
	}

	//閉じる
	public virtual bool Close()
	{
		return this.WindowUtility.Close(0);
	}

	//開閉処理完了毎に呼ばれるコールバック
	public virtual void MoveFinishCallback()
	{
		this.WindowUtility.MoveFinishCallback();
	}

	//破棄
	public virtual void Destroy()
	{
		this.WindowUtility.Destroy();
	}

	// UIをリロードした際のメモリリークを計測する
	public override void Dispose()
	{
		// Outside leak measurement, Dispose does nothing and the base Dispose is not called.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.windowUtility = null;
			base.Dispose();
		}
	}
}
