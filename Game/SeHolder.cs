/*
 * Replaces each AudioSource with a clone parented to this object and registers itself with
 * SePlayer under holderId, unregistering on destroy; GetSe returns the clone whose index equals
 * the SeId value.
 */
using System;

using UnityEngine;

public class SeHolder : MonoBehaviour
{
	public SePlayer.HolderId holderId;

	public AudioSource[] audioSources;

	private void Start()
	{
		for (int i = 0; i < this.audioSources.Length; i++)
		{
			if (this.audioSources[i] != null)
			{
				this.audioSources[i] = UnityEngine.Object.Instantiate(this.audioSources[i]);
				this.audioSources[i].transform.parent = this.transform;
			}
		}
		if (SePlayer.SetSeHolder(this.holderId, this))
		{
		}
	}

	private void OnDestroy()
	{
		if (SePlayer.RemoveSeHolder(this.holderId, this))
		{
		}
	}

	public AudioSource GetSe(SePlayer.SeId id)
	{
		int num = (int)id;
		AudioSource result;
		// Negative or too-large ids give null, as do empty entries.
		if (0 <= num && num < this.audioSources.Length)
		{
			result = this.audioSources[num];
		}
		else
		{
			result = null;
		}
		return result;
	}
}
