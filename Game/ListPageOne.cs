/*
 * One page of list entries, created up front with dataNum entries from the given factory or
 * ListDataOne.Create, so filling rewrites existing objects instead of creating them. totalDataNum,
 * set by the caller, counts the valid leading entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListPageOne
{
	// 1ページのデータ
	public delegate ListDataOne CreateNewData();

	private List<ListDataOne>    dataList = null;
	
	private CreateNewData		createNewDataFunc = null;
	
	public ListPageOne(int dataNum, ListPageOne.CreateNewData targetNewCreate = null)
	{
		dataList = new List<ListDataOne>();
		createNewDataFunc = ListDataOne.Create;

		if( targetNewCreate != null ) {
			createNewDataFunc = targetNewCreate;
		}

		dataPerPage = dataNum;
		
		totalDataNum = 0;
		for( int i = 0; i < dataPerPage; i++ ) {
			dataList.Add(createNewDataFunc()); // menuのListPage共通化の時に作りました
		}
	}
	
	/// <summary>
	/// １ページの配置項目数
	/// </summary>
	public int dataPerPage { get; private set; }

	/// <summary>
	/// １ページの有効数
	/// </summary>
	public int totalDataNum { get; set; }
	
	public void AddData()
	{
		dataList.Add(createNewDataFunc());
	}
	
	public void RemoveData(int dataIndex)
	{
		dataList.RemoveAt(dataIndex);
	}
	
	public void RemoveAllData()
	{
		dataList.RemoveAll(removeAll);
	}
	
	private bool removeAll(ListDataOne oneData)
	{
		return true;
	}
	
	public ListDataOne GetData(int dataIndex)
	{
		ListDataOne		result = null;

		// Indices at or past dataPerPage return null even after AddData appends more: with
		// dataPerPage 5, one AddData makes Count 6, but GetData(5) is still null.
		if( 0 <= dataIndex && dataIndex < dataPerPage && dataIndex < dataList.Count ) {
			result = dataList[dataIndex];
		}

		return result;
	}
	
	public void DebugDump()
	{
		UIDebug.Log("---- page data ----");
		
		for(int i = 0; i < dataList.Count; i++ ) {
			(dataList[i] as ListDataOne).DebugDump();
		}
	}
}
