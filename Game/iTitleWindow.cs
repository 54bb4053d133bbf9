/*
 * Title window: Open writes the text into its first label, then opens.
 */
using UnityEngine;

// タイトルウィンドウ
public class iTitleWindow : ShopDelayWindow
{
	public bool Open(string title)
	{
		windowPrefabTag.textList[0].text = title;
		return base.Open(1);
	}
}
