/*
 * Plays an Animation-driven effect, optionally after a delay. It can also turn the effect to face
 * the main camera and destroy it or its parent once the animation stops.
 */
using UnityEngine;

[RequireComponent (typeof (Animation))]
public class EffectController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(delayTime > 0.0f)
		{
			delaytimer = delayTime;
			// Stopping here holds the effect still until Update's countdown reaches zero and plays
			// it.
			animation.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(delaytimer > 0.0f)
		{
			delaytimer -= Time.deltaTime;
			if(delaytimer > 0.0f)
			{
				// Returning early also skips the autoDestroy check, which would otherwise see the
				// stopped animation and destroy the effect before it starts.
				return;
			}
			animation.Play();
		}
		if(lookAtCamera)
		{
			Camera cam = Camera.main;
			if(cam)
			{
				transform.forward = -cam.transform.forward;
			}
		}
		if(autoDestroy)
		{
			if(!animation.isPlaying)
			{
				if(destroyParent)
				{
					GameObject.Destroy(transform.parent.gameObject);
				}
				else
				{
					GameObject.Destroy(gameObject);
				}
				return;
			}
		}
	}
	
	
	public bool  lookAtCamera;
	public float delayTime;
	public bool  autoDestroy;
	public bool	 destroyParent;
	
	private float delaytimer;
	
	
	//-------------------------
	public bool isPlaying
	{
		get
		{
			return animation.isPlaying;
		}
	}

	//---------
	public void SetDefaultAnimeAndPlay(string clipName)
	{
		animation.clip = animation.GetClip( clipName );
		animation.Play();
	}
	
	public void AnimePlay(string clipName)
	{
		animation.Play( clipName );
	}

}
