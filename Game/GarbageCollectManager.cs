using System;
using UnityEngine;

public class GarbageCollectManager
{
	/// <summary>
	/// ヒープ枯渇を防ぐために追加メモリ分を基準に GC 発動する(byte)
	/// </summary>
	public const int EXPAND_HEAP_BYTE = 1024 * 1024 * 60;

	/// <summary>
	/// GC 頻度(frame)
	/// </summary>
	public const int GC_CYCLE_FRAME = 30;
	
	/* End Definisions */


	/* Begin Definisions */
	/// <summary>
	/// mono ヒープ使用量 (byte)
	/// </summary>
	public uint monoUsedSize;
	
	/// <summary>
	/// mono ヒープサイズ (byte)
	/// </summary>
	public uint monoHeapSize;
	/* End Definisions */


	/* Begin Definisions */
	static public readonly int GENERATION_NUM = System.GC.MaxGeneration + 1;
	static public int[] gcCount = new int[GENERATION_NUM];
	
	public void Initialize()
	{
	}
	
	public void Main()
	{
	}
	
	/// <summary>
	/// 即時リソースを開放する
	/// </summary>
	public static void CollectDirect()
	{
		// Collects only when the runtime has run a collection of some generation since the last
		// call.
		if(IsExecGC())
		{
			System.GC.Collect();
		}
		// Taken after the collection, so the forced collect itself is not counted as new activity
		// next time.
		SaveCountGeneration();
		
		return;
	}

	private static bool IsExecGC()
	{
		for(int i=0; i<GENERATION_NUM; i++)
		{
			if(gcCount[i] != System.GC.CollectionCount(i))
			{
				return true;
			}
		}
		return false;
	}
	
	private static void SaveCountGeneration()
	{
		for(int i=0; i<GENERATION_NUM; i++)
		{
			gcCount[i] = System.GC.CollectionCount(i);
		}
	}
	/* End Definisions */
}
