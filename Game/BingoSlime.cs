/*
 * Drives the crane's Animation component by mapping each Anim value to a clip name and playing
 * that clip. Update restarts the wait clip whenever the state is WaitLoop and nothing is playing,
 * so that state loops while the others play once.
 */
using UnityEngine;

public class BingoSlime : MonoBehaviour
{
	// 表示するアニメ
	public enum Anim
	{
		WaitLoop = 0,
		Wait,
		GoingDown,
		DownWait,
		GoingUp,
		UpWait,
		DunkLeft,
		DunkRight
	};
	
	
	public GameObject _crane;
	/// <summary>
	/// Starts as WaitLoop, the enum's zero value, so the wait clip loops even before any SetAnim
	/// call.
	/// </summary>
	private Anim	_anim;

	// Update is called once per frame
	void Update()
	{
		// 待機アニメが終わったら無限ループさせる
		if (_anim == Anim.WaitLoop && !IsPlaying())
		{
			_crane.animation.Play(GetAnimName(_anim));
		}
	}
	
	// アニメをセットする
	public void SetAnim(Anim anim)
	{
		_anim = anim;
		_crane.animation.Play(GetAnimName(_anim));
	}
	
	// アニメ再生中かどうかを返す
	public bool IsPlaying()
	{
		return _crane.animation.isPlaying;
	}
	
	// アニメを受け取ってアニメ名を返す
	private string GetAnimName(Anim anim)
	{
		switch (anim)
		{
		case Anim.WaitLoop:
		case Anim.Wait:
			return "待ち";
		case Anim.GoingDown:
			return "下がり";
		case Anim.DownWait:
			return "下がり待ち";
		case Anim.GoingUp:
			return "上がり";
		case Anim.UpWait:
			return "上がり待ち";
		case Anim.DunkLeft:
			return "落とす01";
		case Anim.DunkRight:
			return "落とす02";
		default:
			return null;
		}
	}
}
