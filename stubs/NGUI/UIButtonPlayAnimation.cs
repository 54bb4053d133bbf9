// Small working replacement for the NGUI library: UIButtonPlayAnimation plays an animation clip of the object when clicked and reports its end to eventReceiver.
using UnityEngine;

public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private Animation mPlaying;

	private void OnClick()
	{
		if (enabled) StartPlay(true);
	}

	/// <summary>Plays the clip from its start (forward) or stops it at its start; the end is reported once the clip stops.</summary>
	public void StartPlay(bool forward)
	{
		Animation anim = (target != null) ? target : animation;
		if (anim == null) return;
		anim.Stop();
		anim.Rewind();
		if (!forward)
		{
			mPlaying = null;
			return;
		}
		if (string.IsNullOrEmpty(clipName)) anim.Play();
		else anim.Play(clipName);
		mPlaying = anim;
	}

	private void Update()
	{
		if (mPlaying == null || mPlaying.isPlaying) return;
		mPlaying = null;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
}
