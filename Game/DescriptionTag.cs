/*
 * Tag component that only holds inspector-assigned arrays of labels, tweens, transforms, objects,
 * button invokes and special tweens, each empty by default.
 */
using UnityEngine;

public class DescriptionTag : TagBase
{
	public UILabel[] textList = new UILabel[0];
	public UITweener[] tweenList = new UITweener[0];
	public Transform[] positionList = new Transform[0];
	public GameObject[] otherGameObjectList = new GameObject[0];
	public UIButtonInvoke[] setInvokeList = new UIButtonInvoke[0];
	public TweenPlayBase[] tweenSpecialPlayList = new TweenPlayBase[0];
}
