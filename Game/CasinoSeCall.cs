/*
 * Base for the casino sound-effect classes, whose Init sets the static file name and loads that
 * bank on the ENEMY port; sndId is shared, so the last successful load serves every subclass's
 * Play and Stop.
 */
using System;
using System.Runtime.CompilerServices;

public abstract class CasinoSeCall
{
	protected CasinoSeCall() { }

	protected static SND_ID sndId;

	protected static String sndFileName = string.Empty;

	protected static void SndLoad()
	{
		FileBytePtr fileBytePtr = new FileBytePtr(new byte[1024]);
		if (file.LoadFile2("snd2/mon/" + CasinoSeCall.sndFileName + ".snd", ref fileBytePtr))
		{
			CasinoSeCall.sndId = snd_mngr.sndLoadSound(SND_PORT.ENEMY, fileBytePtr);
		}
	}

	public static void Clear()
	{
		snd_mngr.sndDeletePort(SND_PORT.ENEMY);
	}
}
