/*
 * Unity tag component that only holds an array of UIWidget references, empty by default.
 */
using UnityEngine;

public class ColorSetGroup : TagBase
{	//ウィジウットカラー切り替えグループ
	public UIWidget[] widgetList = new UIWidget[0];
}
