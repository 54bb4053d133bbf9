/*
 * DrawTriggerManager stores redraw callbacks in a three-level table indexed by DrawTrg Type,
 * sub-type and parameter. It also keeps a parallel table of BitArray flags. CallEvent only raises
 * a flag, and the next Update calls each flagged callback once, so repeated calls within one frame
 * collapse into a single call. CallEventImmediate skips the flags and calls the callback right
 * away. Both tables are built in Awake, so every method that indexes them relies on Awake having
 * run.
 */
using System.Collections;
using UnityEngine;

public class DrawTriggerManager : MonoBehaviour
{
	public DrawTriggerManager() { }
	/// <summary>
	/// This holds the first instance to wake. OnDestroy clears it only when that same instance is
	/// destroyed.
	/// </summary>
	public static DrawTriggerManager instance = null;

	public static DrawTriggerManager Get()
	{
		return instance;
	}

	/// <summary>
	/// The table is indexed as [Type][TypeCharStatus][StatusParam], which with the current enums is
	/// 1×1×1. Each cell holds a multicast delegate, or null when no callback is registered.
	/// </summary>
	private DrawCallback[][][] callMethod;
	private int optValue; // 引数は現在未使用だが今後のために用意してある

	/// <summary>
	/// This array has the same shape as callMethod, with one flag per callback cell.
	/// </summary>
	private BitArray[][] baDim;	// 最後のフレームに受けとったイベントの通知フラグ
	private bool UpdateEventCall;

	void OnDestroy()
	{
		if(instance == this) {
			instance = null;
		}
	}

	void Awake() {
		if(instance == null) {
			instance = this;
		} else {
			// A second instance still builds its own tables below, but it is not reachable through
			// Get.
			Debug.LogWarning("DrawTriggerManager:instance is exist.");
		}
		UpdateEventCall = false;
		optValue = 0; // 暫定処理
				
		MakeDelegateTable();
		MakeBitFlagTable();
	}

	void MakeDelegateTable()
	{
		callMethod = new DrawCallback[(int)DrawTrg.Type.Num][][];
		callMethod[(int)DrawTrg.Type.CharStatus] = new DrawCallback[(int)DrawTrg.TypeCharStatus.Num][];
		for (int i = 0; i < (int)DrawTrg.TypeCharStatus.Num; ++i) {
			callMethod[(int)DrawTrg.Type.CharStatus][i] = new DrawCallback[(int)DrawTrg.StatusParam.Num];
		}
	}

	// フラグ処理のテーブル作成
	void MakeBitFlagTable()
	{
		baDim = new BitArray[(int)DrawTrg.Type.Num][];
		baDim[(int)DrawTrg.Type.CharStatus] = new BitArray[(int)DrawTrg.TypeCharStatus.Num];
		for(int i = 0; i < (int)DrawTrg.TypeCharStatus.Num; ++i)
		{
			baDim[(int)DrawTrg.Type.CharStatus][i] = new BitArray((int)DrawTrg.StatusParam.Num);
		}
	}

	// Update is called once per frame
	void Update () {
		if(UpdateEventCall) {
			UpdateEventCaller();
			UpdateEventCall = false;
		}
	}

	public void AddDelegate(DrawCallback method, DrawTrg.Type type, int middleIndex, int smallIndex)
	{
		// += appends to the cell's multicast delegate, so adding the same method twice makes it
		// run twice per event.
		callMethod[(int)type][middleIndex][smallIndex] += method;
	}

	public void RemoveDelegate(DrawCallback method, DrawTrg.Type type, int middleIndex, int smallIndex) {
		callMethod[(int)type][middleIndex][smallIndex] -= method;
	}

	public void RemoveAllDelegate(DrawTrg.Type type, int middleIndex, int smallIndex) {
		callMethod[(int)type][middleIndex][smallIndex] = null;
	}

	public void CallEvent(DrawTrg.Type type, int middleIndex, int smallIndex) {
		baDim[(int)type][middleIndex].Set(smallIndex, true);
		UpdateEventCall = true;
	}
	public void CallEventImmediate(DrawTrg.Type type, int middleIndex, int smallIndex) {
		if(callMethod[(int)type][middleIndex][smallIndex] != null){
			callMethod[(int)type][middleIndex][smallIndex](optValue);
		} else {
			Debug.LogWarning(string.Format("CallEventImmediate:No Delegate:{0} {1} {2}",type, middleIndex, smallIndex));
		}
	}

	void UpdateEventCaller() {
		for(int y = 0; y < (int)DrawTrg.Type.Num; ++y) {
			for(int x = 0, xm = baDim[y].Length; x < xm; ++x) {
				for(int z = 0, zm = baDim[y][x].Length; z < zm; ++z)
				{
					// A flag raised on a cell with no callback is dropped without a warning,
					// unlike in CallEventImmediate.
					if(baDim[y][x].Get(z) == true && callMethod[y][x][z] != null) {
						callMethod[y][x][z](optValue);
					}
				}
				// Each sub-type's flags are cleared after its cells are scanned, so one CallEvent
				// produces at most one call.
				baDim[y][x].SetAll(false);
			}
		}
	}

	private void PrintBitArray(BitArray bary) {
		string outStr = string.Empty;
		foreach( bool b in bary) {
			string s = (b==true)?"1":"0";
			// Each bit is prepended, so the highest index appears leftmost. For example, bits
			// [1,0,0] print as "001".
			outStr = s + outStr;
		}
		Debug.Log(outStr);
	}

}
