/*
 * Tag component holding inspector-assigned arrays of labels, sprites, tweens, positions, button
 * invokes, objects, nested child tags, special tweens and color groups; PartyPlayerTargetSelector
 * indexes its text, tween, position and invoke lists.
 */
using UnityEngine;

public class PrefabChildTag : TagBase
{
	public UILabel[] textList = new UILabel[0];
	public UISprite[] spriteList = new UISprite[0];
	public UITweener[] tweenList = new UITweener[0];
	public Transform[] positionList = new Transform[0];
	public UIButtonInvoke[] setInvokeList = new UIButtonInvoke[0];
	public GameObject[] otherGameObjectList = new GameObject[0];
	public PrefabChildTag[] prefabChildList = new PrefabChildTag[0];
	public TweenPlayBase[] tweenSpecialPlayList = new TweenPlayBase[0];
	public ColorSetGroup[] colorSetGroupList = new ColorSetGroup[0];
}
