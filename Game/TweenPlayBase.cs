using UnityEngine;

/// <summary>
/// Base of the scripts that play a set of tweens together (tweenSpecialPlayList of the prefab tags).
/// </summary>
public abstract class TweenPlayBase : MonoBehaviour
{
	// 前方向に再生
	public abstract void PlayForward();

	// 逆方向に再生
	public abstract void PlayReverse();
}
