/*
 * Paged container of list entries: Create builds pageNum pages, each with dataPerPage entries made
 * by dataFunc, or by ListDataOne.Create when dataFunc is null. totalPageNum follows the page list
 * through AddPage, RemovePage and RemoveAllPage, and GetPage returns null outside that range.
 * totalValidDataNum and each page's valid count are written by the list filling code, not here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リストページ〆データクラス
/// 
/// 配置仕様
/// １０個以上アイテムを配置するとそれ以降は、ページを変えずにスクロールするから
/// ページ数／アイテム数を指定して作り、配置していくページ、
/// カーソルの位置をページデータ分の処理で自動的に記録
/// </summary>
public class ListPageData
{
	private delegate ListPageOne CreateNewPage();

	public nameShop.sItemSet[]	setItemTbl;
	
	private List<ListPageOne>    pageList = null;
	
	private CreateNewPage		createNewPageFunc = null;

	/// <summary>
	/// データクラスの追加があったら、コードを書き換える必要があります
	/// </summary>
	private ListPageOne.CreateNewData createNewDataFunc = null;

	public  int totalValidDataNum;

	public  bool    noItem=false;
	
	public ListPageData()
	{
		setItemTbl = new nameShop.sItemSet[12]; // itemtable size
	}

	/// <summary>
	/// 総ページ数
	/// </summary>
	public int totalPageNum { get; private set; }

	/// <summary>
	/// １ページ内の配置数
	/// </summary>
	public int dataNumPerPage { get; private set; }


	/// <summary>
	/// 作成処理
	/// </summary>
	/// <returns>作ったぞ</returns>
	/// <param name="pageNum">配置したいページ数</param>
	/// <param name="dataPerPage">１ページあたりのリスト配置数</param>
	/// <param name="dataFunc">ページ内にデータを配置する時に作る用のクラスが特殊な場合に定義する</param>
	public static ListPageData Create(int pageNum, int dataPerPage, ListPageOne.CreateNewData dataFunc = null)
	{
		ListPageData	createData = new ListPageData();
		createData.pageList = new List<ListPageOne>();
		createData.totalPageNum = 0;
		
		createData.dataNumPerPage = dataPerPage;
		// Pages added later through AddPage get the same slot count and entry factory, because
		// this delegate reads dataNumPerPage and createNewDataFunc when it runs.
		createData.createNewPageFunc = createData.CreateNewPageDefault; // ListPageOneを作ってるだけ
		createData.createNewDataFunc = dataFunc;
		
		for( int i = 0; i < pageNum; i++ ) {
			createData.AddPage();
		}
		
		return createData;
	}
	
	public void AddPage()
	{
		// A new page starts with totalDataNum 0 until the data is filled again.
		pageList.Add(createNewPageFunc());
		
		totalPageNum++;
	}
	
	public void RemovePage(int pageIndex)
	{
		// An invalid index makes RemoveAt throw before totalPageNum is decremented, so the count
		// stays equal to the list size.
		pageList.RemoveAt(pageIndex);
		
		totalPageNum--;
	}
	
	
	public void RemoveAllPage()
	{

		// The predicate accepts every page, so all pages are removed.
		pageList.RemoveAll(removeAll);

		totalPageNum = 0;
	}
	
	private bool removeAll(ListPageOne onepage)
	{
		return true;
	}
	
	private ListPageOne CreateNewPageDefault()
	{
		return new ListPageOne(dataNumPerPage, createNewDataFunc);
	}

	/// <summary>
	/// 指定のページＮＯを返す
	/// </summary>
	/// <returns>指定のページＮＯ</returns>
	/// <param name="pageNo">ページＮＯ</param>
	public ListPageOne GetPage(int pageNo)
	{
		ListPageOne	result = null;
		if( 0 <= pageNo && pageNo < totalPageNum ) {		
			result = pageList[pageNo];
			
		}
		return result;
	}
	
	public void	DebugDump()
	{
		for(int i = 0; i < pageList.Count; i++) {
			pageList[i].DebugDump();
		}

		UIDebug.Log("TotalPage=" + totalPageNum);
	}
}
