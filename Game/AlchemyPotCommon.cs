/// <summary>
/// Handles the sound and screen transitions for entering and leaving the alchemy pot, and chooses
/// the pot's window prefab from the save data's level. Going in, FadeOutField fades the field BGM
/// and the screen, and FadeInAlchemyPot starts the pot's own stream on handle 5. Going out,
/// FadeOutAlchemyPot fades and stops that stream, and FadeInField deletes it and brings the field
/// BGM back. The stream on handle 5 is created only in FadeInAlchemyPot, and the two later methods
/// fetch it.
/// </summary>
public class AlchemyPotCommon
{

	/// <summary>
	/// Matches the 1.2-second volume fades used throughout this class.
	/// </summary>
	public const float BLACK_FADE_TIME = 1.2f;

	/// <summary>
	/// Version2 and Version3 share one prefab; any other level leaves windowPrefabFilename
	/// unchanged before UpdateRealWindowPrefabFilename runs.
	/// </summary>
	public void SetVisualAlchemyPot(AlchemyPot alchemyPot)
	{
		nsAlchemyPot.AlchemyPotVersion alchemyPotVersion = (nsAlchemyPot.AlchemyPotVersion)savedata.CheckRenkinLevel();
		if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version1)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama1";
		}
		else if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version2)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama3";
		}
		else if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version3)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama3";
		}
		alchemyPot.UpdateRealWindowPrefabFilename();
	}

	/// <summary>
	/// VolFadeWait blocks until the field BGM has faded. If the sound file fails to load, sndId is
	/// left unchanged and the SP port is not reset. The screen fade length is 36 frames scaled by
	/// the time-speed rate.
	/// </summary>
	public void FadeOutField(ref SND_ID sndId)
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		CStrmObj activeBGMStream = scene.GetActiveBGMStream();
		int handle = activeBGMStream.GetHandle();
		snd_strm.VolFadeOut(handle, 1.2f, 0f, 0f, -1f);
		snd_strm.VolFadeWait(handle);
		FileBytePtr bytePointer = new FileBytePtr();
		int size;
		if (@file.LoadFile2("snd2/sp/SP_300.snd", ref bytePointer, out size))
		{
			snd_mngr.sndInitPort(SND_PORT.SP);
			sndId = snd_mngr.sndLoadSound(SND_PORT.SP, bytePointer);
		}
		int fadeFrame = 36;
		fadeFrame = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fadeFrame);
		mloop.GetMainScene().FadeOut(fadeFrame, 0f, 0f, 0f, true);
	}

	/// <summary>
	/// Stops the field BGM and resets its volume fade so a later restart is not left silent.
	/// </summary>
	public void StopStream()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		CStrmObj activeBGMStream = scene.GetActiveBGMStream();
		int handle = activeBGMStream.GetHandle();
		scene.StopStreamBGM();
		snd_strm.VolFadeReset(handle);
	}

	/// <summary>
	/// Allocates and creates the handle-5 stream and sets it to the BGM volume. It then plays
	/// stream BGM file 18 and sets the read timing to 0.6 before fading the screen in.
	/// </summary>
	public void FadeInAlchemyPot()
	{
		CStrmManager strmManager = mloop.GetStrmManager();
		BytePtr bytePtr = new BytePtr();
		bytePtr.bytes = new byte[6401];
		strmManager.AllocStrmBuff(eSTRMHDL_ID.STRM_HDL_ID_5, bytePtr, 102400);
		strmManager.CreateStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 2);
		strmManager.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5, dq_sound.GetSoundVolumeBGM());
		string fileName = string.Empty;
		dq_sound.GetStreamBGMFile(out fileName, 18);
		strmManager.OpenStrm(eSTRMHDL_ID.STRM_HDL_ID_5, fileName, true);
		strmManager.PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1f, -1);
		strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.6f);
		int fadeFrame = 36;
		fadeFrame = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fadeFrame);
		mloop.GetMainScene().FadeIn(fadeFrame);
	}

	/// <summary>
	/// Fades out and stops the handle-5 stream, then resets its fade and sets its read timing back
	/// to 0.75.
	/// </summary>
	public void FadeOutAlchemyPot()
	{
		snd_mngr.sndInitPort(SND_PORT.SP);
		CStrmManager strmManager = mloop.GetStrmManager();
		CStrmObj cstrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		int handle = cstrmObj.GetHandle();
		snd_strm.VolFadeOut(handle, 1.2f, 0f, 0f, -1f);
		snd_strm.VolFadeWait(handle);
		strmManager.StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		snd_strm.VolFadeReset(handle);
		strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.75f);
		int fadeFrame = 36;
		fadeFrame = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fadeFrame);
		mloop.GetMainScene().FadeOut(fadeFrame, 0f, 0f, 0f, true);
	}

	/// <summary>
	/// Deletes the handle-5 stream and waits for that to finish before fading in the handle-0
	/// stream and restarting the scene BGM.
	/// </summary>
	public void FadeInField()
	{
		dqCScene mainScene = mloop.GetMainScene();
		snd_mngr.sndInitPort(SND_PORT.SP);
		CStrmManager strmManager = mloop.GetStrmManager();
		CStrmObj cstrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		strmManager.DeleteStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		strmManager.SyncStrm(eSTRMHDL_ID.STRM_HDL_ID_5, eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
		cstrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_0);
		snd_strm.VolFadeIn(cstrmObj.GetHandle(), 1.2f, 0.01f, 1f, 0f);
		mainScene.PlayBGM(0, -1);
		int fadeFrame = 36;
		fadeFrame = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fadeFrame);
		mloop.GetMainScene().FadeIn(fadeFrame);
	}
}
