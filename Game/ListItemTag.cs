/*
 * Tag component that only holds arrays of labels and sprites, each empty by default.
 */
using UnityEngine;

public class ListItemTag : TagBase
{
	public UILabel[] textList = new UILabel[0];
	public UISprite[] spriteList = new UISprite[0];
}
