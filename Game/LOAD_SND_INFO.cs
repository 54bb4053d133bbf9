/*
 * Sound load record holding play and reload ints and a sound ID.
 */
using UnityEngine;


public struct LOAD_SND_INFO
{
	public int play;
	public int reload;
	public SND_ID snd_id;
};
