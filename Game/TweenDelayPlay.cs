using UnityEngine;

/// <summary>
/// Plays a list of tweens one after another: each entry starts its tween delay seconds after the play
/// begins. Playing in reverse starts the entries in the opposite order (the longest delay first). An
/// entry whose enable is false is left out of the sequence.
/// </summary>
public class TweenDelayPlay : TweenPlayBase
{
	/// <summary>
	/// Which point of the sequence the finish callback waits for. Max: the end of the entry that
	/// finishes last.
	/// </summary>
	public enum DelayIndex
	{
		Max,
	}

	[System.Serializable]
	public class DelayPlayTween
	{
		public UITweener	tween;
		// 再生開始までの秒数
		public float		delay;
		// 再生対象にするか
		public bool			enable = true;
	}

	public DelayPlayTween[] delayPlayTweenList = new DelayPlayTween[0];

	private bool		isPlaying;
	private bool		isForward = true;
	private float		playTime;
	private bool[]		started = new bool[0];
	private GameObject	finishReceiver;
	private string		finishMethod;

	// 前方向に再生
	public override void PlayForward()
	{
		StartPlay( true, null, null, false );
	}

	// 前方向に再生し、全体の終了時に obj の finished を呼ぶ
	public void PlayForward( DelayIndex index, GameObject obj, string finished, bool resetOnPlay )
	{
		StartPlay( true, obj, finished, resetOnPlay );
	}

	// 逆方向に再生
	public override void PlayReverse()
	{
		StartPlay( false, null, null, false );
	}

	// 逆方向に再生し、全体の終了時に obj の finished を呼ぶ
	public void PlayReverse( DelayIndex index, GameObject obj, string finished )
	{
		StartPlay( false, obj, finished, false );
	}

	// 遅延なしで前方向の終端へ
	public void PlayForwardImmediate()
	{
		PlayImmediate( true );
	}

	// 遅延なしで逆方向の終端へ
	public void PlayReverseImmediate()
	{
		PlayImmediate( false );
	}

	/// <summary>
	/// Stops the sequence and rewinds every entry's tween to its "from" end, stopped.
	/// </summary>
	public void ResetTweenPlay()
	{
		StopSequence();
		foreach( DelayPlayTween entry in delayPlayTweenList ) {
			if( entry != null && entry.tween != null ) {
				entry.tween.PlayImmediate( false );
			}
		}
	}

	/// <summary>
	/// Forgets a pending end (its callback is dropped) and rewinds each tween to the start of the
	/// direction it last played, so the same direction plays again from the start.
	/// </summary>
	public void ResetTweenFinish()
	{
		StopSequence();
		foreach( DelayPlayTween entry in delayPlayTweenList ) {
			if( entry != null && entry.tween != null ) {
				entry.tween.Reset();
			}
		}
	}

	/// <summary>
	/// Stops the sequence and every entry's tween (including the left-out ones) at its start.
	/// </summary>
	public void ResetAndStopAllTween()
	{
		StopSequence();
		foreach( DelayPlayTween entry in delayPlayTweenList ) {
			if( entry != null && entry.tween != null ) {
				entry.tween.Reset();
				entry.tween.enabled = false;
			}
		}
	}

	private void StartPlay( bool forward, GameObject obj, string finished, bool resetOnPlay )
	{
		isForward		= forward;
		finishReceiver	= obj;
		finishMethod	= finished;
		playTime		= 0f;
		started			= new bool[delayPlayTweenList.Length];
		isPlaying		= true;
		if( resetOnPlay ) {
			foreach( DelayPlayTween entry in delayPlayTweenList ) {
				if( IsPlayable( entry ) ) {
					entry.tween.PlayImmediate( !forward );
				}
			}
		}
		// Entries due at once start now, so a zero delay plays on this frame as a direct tween Play would.
		StartDueEntries();
	}

	private void PlayImmediate( bool forward )
	{
		StopSequence();
		isForward = forward;
		foreach( DelayPlayTween entry in delayPlayTweenList ) {
			if( IsPlayable( entry ) ) {
				entry.tween.PlayImmediate( forward );
			}
		}
	}

	private void StopSequence()
	{
		isPlaying		= false;
		finishReceiver	= null;
		finishMethod	= null;
	}

	private static bool IsPlayable( DelayPlayTween entry )
	{
		return entry != null && entry.enable && entry.tween != null;
	}

	private float MaxDelay()
	{
		float max = 0f;
		foreach( DelayPlayTween entry in delayPlayTweenList ) {
			if( IsPlayable( entry ) && entry.delay > max ) {
				max = entry.delay;
			}
		}
		return max;
	}

	// 逆再生では遅延の長いものから始める
	private float StartTime( DelayPlayTween entry, float maxDelay )
	{
		return isForward ? entry.delay : maxDelay - entry.delay;
	}

	private void StartDueEntries()
	{
		float maxDelay = MaxDelay();
		for( int i = 0; i < delayPlayTweenList.Length; i++ ) {
			DelayPlayTween entry = delayPlayTweenList[i];
			if( started[i] || !IsPlayable( entry ) ) {
				continue;
			}
			if( playTime >= StartTime( entry, maxDelay ) ) {
				started[i] = true;
				entry.tween.Play( isForward );
			}
		}
	}

	private void Update()
	{
		if( !isPlaying ) {
			return;
		}
		playTime += Time.unscaledDeltaTime;
		StartDueEntries();

		// 全て開始し、全て止まったら終了
		for( int i = 0; i < delayPlayTweenList.Length; i++ ) {
			DelayPlayTween entry = delayPlayTweenList[i];
			if( !IsPlayable( entry ) ) {
				continue;
			}
			if( !started[i] || entry.tween.enabled ) {
				return;
			}
		}
		GameObject receiver	= finishReceiver;
		string method		= finishMethod;
		StopSequence();
		if( receiver != null && !string.IsNullOrEmpty( method ) ) {
			receiver.SendMessage( method, SendMessageOptions.DontRequireReceiver );
		}
	}
}
