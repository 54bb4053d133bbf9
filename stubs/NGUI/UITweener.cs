// Small working replacement for the NGUI library: UITweener, the base of the tweens. It moves a tween factor from 0 to 1 (or back) over duration seconds on the engine's frame loop (Update), honours the play style, and reports the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>How the tween goes on once it reaches an end. PingPong2 is the game's second bouncing style; it bounces like PingPong.</summary>
	public enum Style
	{
		Once,
		Loop,
		PingPong,
		PingPong2,
	}

	/// <summary>All: input is locked under the object's name while the tween plays.</summary>
	public enum BlockInputOnPlay
	{
		None,
		All,
	}

	public delegate void OnFinished(UITweener tween);

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup = 0;
	public BlockInputOnPlay blockInputOnPlay = BlockInputOnPlay.None;

	/// <summary>Receives the message callWhenFinished when a Once tween ends.</summary>
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;
	/// <summary>Called each time a Loop or ping-pong tween reaches an end and goes on.</summary>
	public OnFinished onReachedLoopTerminal;

	private float mFactor = 0f;
	private float mDirection = 1f;
	private bool mStarted = false;
	private float mStartTime = 0f;
	private string mLockName = null;

	/// <summary>Factor change per second, signed by the play direction.</summary>
	public float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; }
	}

	/// <summary>Where the tween is, 0 (from) to 1 (to).</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	/// <summary>True while the tween runs toward "to".</summary>
	public bool isForward
	{
		get { return mDirection > 0f; }
	}

	private void Update()
	{
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				mFactor -= Mathf.Floor(mFactor);
				if (onReachedLoopTerminal != null) onReachedLoopTerminal(this);
			}
		}
		else if (style == Style.PingPong || style == Style.PingPong2)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
				if (onReachedLoopTerminal != null) onReachedLoopTerminal(this);
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
				if (onReachedLoopTerminal != null) onReachedLoopTerminal(this);
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			CallTweenWhenFinished();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	private void OnDisable()
	{
		ReleaseInputLock();
	}

	private void OnDestroy()
	{
		ReleaseInputLock();
	}

	private void ReleaseInputLock()
	{
		if (mLockName != null)
		{
			UICamera.UnlockInput(mLockName);
			mLockName = null;
		}
	}

	/// <summary>Reports the end: onFinished, then the message callWhenFinished to eventReceiver.</summary>
	public void CallTweenWhenFinished()
	{
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Puts the tween at factor (0..1) and applies the value.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Plays toward "to" (forward) or back toward "from", from where the tween is.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		if (blockInputOnPlay == BlockInputOnPlay.All && mLockName == null && enabled)
		{
			mLockName = gameObject.name;
			UICamera.LockInput(mLockName);
		}
	}

	/// <summary>Jumps to the end of that direction and stops, without reporting the end.</summary>
	public void PlayImmediate(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mFactor = forward ? 1f : 0f;
		mStarted = false;
		Sample(mFactor, true);
		enabled = false;
	}

	/// <summary>Rewinds to the start of the current direction (the delay counts again on the next play).</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = (mDirection < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetEnable(bool sw)
	{
		enabled = sw;
	}

	/// <summary>Applies the value at factor to the target.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
