/*
 * No-op tutorial message hooks, and a voice-number split that ignores in_no and returns three
 * zeros.
 */
using UnityEngine;

public class DummyFunc
{
	public static void PresetTutorialMessage( CMessage mes )
	{
	}

	public static void RecoverTutorialMessage( CMessage mes )
	{
	}

	static public void GetVoiceDivideNo( int in_no, out int out_no_a, out int out_no_b, out int out_no_c )
	{
		out_no_a = out_no_b = out_no_c = 0 ;

	}
}
