/*
 * Wraps a native sound library in a Unity component that initializes it and starts its timers.
 * Bank bytes from Resources or byte arrays are copied into unmanaged memory, registered, and
 * tracked in 363 slots; sounds are then created, started, faded and queried by id. The parallel
 * arrays m_bankIDs and m_scdBins stay in step, and bank id 0 marks a free slot. On quit, sounds
 * are stopped, every slot is released and the library is terminated.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

public class SdSoundSystem : MonoBehaviour
{
	/// <summary>
	/// Length of both slot arrays; every slot search and release loop covers exactly this many
	/// entries.
	/// </summary>
	public const int LOAD_SOUND_DATA_MAX = 363;
	/// <summary>
	/// Bank id 0 marks a free slot, and ClearBank and UnregisterBank treat it as nothing to remove.
	/// </summary>
	public const int INVALID_BANK_ID = 0;
	public const int INVALID_SOUND_ID = -1;
	/// <summary>
	/// Set only after the library initializes; pause handling and termination do nothing while it
	/// is false.
	/// </summary>
	private bool isInitialized;

	// The native sound library libsdlib_android is stood in by StandIns.SdSoundLibrary.
	private static int SdSoundSystem_AddData(IntPtr scdBin) { return StandIns.SdSoundLibrary.SdSoundSystem_AddData(scdBin); }

	public static int SdSoundSystem_CreateSound(int bankID, int soundIndex) { return StandIns.SdSoundLibrary.SdSoundSystem_CreateSound(bankID, soundIndex); }

	private static int SdSoundSystem_Initialize(string strConfig) { return StandIns.SdSoundLibrary.SdSoundSystem_Initialize(strConfig); }

	private static int SdSoundSystem_RemoveData(int bankID) { return StandIns.SdSoundLibrary.SdSoundSystem_RemoveData(bankID); }

	public static void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec) { StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_SetPause(soundID, pauseOn, transTimeMSec); }

	private static void SdSoundSystem_SoundCtrl_SetRandomPitch(int soundID, float higherPitch, float lowerPitch, int transTimeMSec) { StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_SetRandomPitch(soundID, higherPitch, lowerPitch, transTimeMSec); }

	public static void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec) { StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_SetVolume(soundID, volume, transTimeMSec); }

	private static void SdSoundSystem_StartTimerMSEC(int intervalTimeMSec, int priority) { StandIns.SdSoundLibrary.SdSoundSystem_StartTimerMSEC(intervalTimeMSec, priority); }

	private static void SdSoundSystem_StartTimerVSYNC(int intervalTimeMSec, int priority) { StandIns.SdSoundLibrary.SdSoundSystem_StartTimerVSYNC(intervalTimeMSec, priority); }

	private static int SdSoundSystem_Resume() { return StandIns.SdSoundLibrary.SdSoundSystem_Resume(); }

	public static int SdSoundSystem_SoundCtrl_Start(int soundID, int offsetTimeMSec) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_Start(soundID, offsetTimeMSec); }

	private static int SdSoundSystem_SoundCtrl_StartFadeIn(int soundID, int transTimeMSec, float initVolume, float targetVolume, int offsetTimeMSec) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_StartFadeIn(soundID, transTimeMSec, initVolume, targetVolume, offsetTimeMSec); }

	public static void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec) { StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_Stop(soundID, transTimeMSec); }

	private static void SdSoundSystem_StopAllSounds(int transTimeMSec) { StandIns.SdSoundLibrary.SdSoundSystem_StopAllSounds(transTimeMSec); }

	private static int SdSoundSystem_Suspend() { return StandIns.SdSoundLibrary.SdSoundSystem_Suspend(); }

	private static void SdSoundSystem_Terminate() { StandIns.SdSoundLibrary.SdSoundSystem_Terminate(); }

	public static float SdSoundSystem_SoundCtrl_GetVolume(int soundID) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_GetVolume(soundID); }

	/// <summary>
	/// Returns 0 for an id with no live sound, and callers here treat 0 as gone.
	/// </summary>
	public static int SdSoundSystem_SoundCtrl_IsExist(int soundID) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_IsExist(soundID); }

	private static int SdSoundSystem_SoundCtrl_IsPaused(int soundID) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_IsPaused(soundID); }

	private static int SdSoundSystem_SoundCtrl_GetPlayTime(int soundID) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_GetPlayTime(soundID); }

	private static int SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(int soundID) { return StandIns.SdSoundLibrary.SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(soundID); }

	/// <summary>
	/// Unmanaged copy of each slot's bank bytes; its pointer goes to the library and is freed only
	/// when the slot is released.
	/// </summary>
	private IntPtr[] m_scdBins = new IntPtr[LOAD_SOUND_DATA_MAX];

	private int[] m_bankIDs = new int[LOAD_SOUND_DATA_MAX];

	private int playingBGMSoundID = -1;

	public bool Initialize()
	{
		if (this.isInitialized)
		{
			DebugDefs.SoundLog("SdSoundSystemの初期化はすでに終わっています。");
			return true;
		}
		int result = SdSoundSystem_Initialize(string.Empty);
		// A negative result leaves isInitialized false, so a later call tries again.
		if (result < 0)
		{
			DebugDefs.SoundLogError("SdSoundSystemの初期化に失敗しました。");
			return false;
		}
		// The timer interval is one frame in ms: at a 60 fps target, 1000 / 60 = 16; with no
		// target, the current deltaTime is used, so 0.02 s gives 20.
		int timerMsec = 0;
		if (Application.targetFrameRate > 0)
		{
			timerMsec = 1000 / Application.targetFrameRate;
		}
		else
		{
			timerMsec = (int)(Time.deltaTime * 1000f);
		}
		int priority = -1;
		SdSoundSystem_StartTimerMSEC(timerMsec, priority);
		SdSoundSystem_StartTimerVSYNC(timerMsec, priority);
		this.isInitialized = true;
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			this.m_bankIDs[i] = 0;
			this.m_scdBins[i] = IntPtr.Zero;
		}
		return true;
	}

	public void OnApplicationQuit()
	{
		// Sounds stop before their banks are removed, and banks are removed before the library is
		// terminated.
		SdSoundSystem_StopAllSounds(0);
		this.UnregisterBankAll();
		this.FinalizePlugin();
	}

	public void OnApplicationPause(bool pause)
	{
		if (!this.isInitialized)
		{
			return;
		}
		// Forgets the BGM id if its sound has ended, before the library is suspended or resumed.
		if (SdSoundSystem_SoundCtrl_IsExist(this.playingBGMSoundID) == 0)
		{
			this.playingBGMSoundID = -1;
		}
		if (pause)
		{
			SdSoundSystem_Suspend();
		}
		else
		{
			SdSoundSystem_Resume();
		}
	}

	private void FinalizePlugin()
	{
		if (!this.isInitialized)
		{
			return;
		}
		SdSoundSystem_Terminate();
		this.isInitialized = false;
	}

	/// <summary>
	/// If Resources finds no TextAsset at the path, the chain ends at the null check below and
	/// leaves scdBin and bankID unchanged.
	/// </summary>
	private void RegisterBank(string filePath, ref IntPtr scdBin, ref int bankID)
	{
		TextAsset asset = Resources.Load(filePath) as TextAsset;
		this.RegisterBank(asset, ref scdBin, ref bankID);
	}

	private void RegisterBank(UnityEngine.Object asset, ref IntPtr scdBin, ref int bankID)
	{
		TextAsset textAsset = asset as TextAsset;
		this.RegisterBank(textAsset, ref scdBin, ref bankID);
	}

	private void RegisterBank(TextAsset asset, ref IntPtr scdBin, ref int bankID)
	{
		if (null == asset)
		{
			return;
		}
		byte[] bytes = asset.bytes;
		this.RegisterBank(bytes, ref scdBin, ref bankID);
	}

	/// <summary>
	/// Copies the bytes into a new HGlobal buffer and registers its pointer, storing both in the
	/// caller's slot so UnregisterBank can free them later; asset must not be null.
	/// </summary>
	private void RegisterBank(byte[] asset, ref IntPtr scdBin, ref int bankID)
	{
		scdBin = Marshal.AllocHGlobal(asset.Length);
		Marshal.Copy(asset, 0, scdBin, asset.Length);
		bankID = SdSoundSystem_AddData(scdBin);
	}

	/// <summary>
	/// Each half runs only if set and is reset afterwards, so a repeat call or a free slot does
	/// nothing.
	/// </summary>
	private void UnregisterBank(ref int bankId, ref IntPtr scdBin)
	{
		if (bankId != 0)
		{
			SdSoundSystem_RemoveData(bankId);
			bankId = 0;
		}
		if (IntPtr.Zero != scdBin)
		{
			Marshal.FreeHGlobal(scdBin);
			scdBin = IntPtr.Zero;
		}
	}

	/// <summary>
	/// Registers a bank in a free slot and creates sound index 0 from it, returning the sound id
	/// plus the bank id; a missing asset leaves the slot free and passes bank 0 on.
	/// </summary>
	public int CreateSound(string fileName, out int bankID)
	{
		int slot = 0;
		// Picks the first free slot; if all 363 are taken, slot stays 0 and slot 0 is overwritten.
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (this.m_bankIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		// Only the bare file name is kept, so "bgm/town.wav" becomes "Sound/town.android.akb".
		string filePath = "Sound/" + System.IO.Path.GetFileNameWithoutExtension(fileName) + ".android.akb";
		this.RegisterBank(filePath, ref this.m_scdBins[slot], ref this.m_bankIDs[slot]);
		bankID = this.m_bankIDs[slot];
		return SdSoundSystem_CreateSound(this.m_bankIDs[slot], 0);
	}

	public int CreateSound(UnityEngine.Object asset, out int bankID)
	{
		int slot = 0;
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (this.m_bankIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		this.RegisterBank(asset, ref this.m_scdBins[slot], ref this.m_bankIDs[slot]);
		bankID = this.m_bankIDs[slot];
		return SdSoundSystem_CreateSound(this.m_bankIDs[slot], 0);
	}

	public int CreateSound(byte[] asset, out int bankID)
	{
		int slot = 0;
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (this.m_bankIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		this.RegisterBank(asset, ref this.m_scdBins[slot], ref this.m_bankIDs[slot]);
		bankID = this.m_bankIDs[slot];
		return SdSoundSystem_CreateSound(this.m_bankIDs[slot], 0);
	}

	/// <summary>
	/// Registers a bank without creating a sound and returns its bank id, which is 0 when the asset
	/// is not a TextAsset.
	/// </summary>
	public int LoadSound(UnityEngine.Object asset)
	{
		int slot = 0;
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (this.m_bankIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		this.RegisterBank(asset, ref this.m_scdBins[slot], ref this.m_bankIDs[slot]);
		return this.m_bankIDs[slot];
	}

	public int LoadSound(byte[] asset)
	{
		int slot = 0;
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (this.m_bankIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		this.RegisterBank(asset, ref this.m_scdBins[slot], ref this.m_bankIDs[slot]);
		return this.m_bankIDs[slot];
	}

	/// <summary>
	/// Releases the first slot holding bankId; 0 returns at once, and an id found in no slot only
	/// logs a warning.
	/// </summary>
	public void ClearBank(int bankId)
	{
		if (bankId == 0)
		{
			return;
		}
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			if (bankId == this.m_bankIDs[i])
			{
				this.UnregisterBank(ref this.m_bankIDs[i], ref this.m_scdBins[i]);
				return;
			}
		}
		DebugDefs.SoundLogWarning("ClearBankで解放されないID：" + bankId);
	}

	private void UnregisterBankAll()
	{
		for (int i = 0; i < LOAD_SOUND_DATA_MAX; i++)
		{
			this.UnregisterBank(ref this.m_bankIDs[i], ref this.m_scdBins[i]);
		}
	}

	public void BGMStart(ref AudioCfgInfo bgminfo, float vol, bool create)
	{
		// A new sound is created when create is set or the stored id no longer exists; otherwise
		// the existing sound is reused.
		if (create || SdSoundSystem_SoundCtrl_IsExist(bgminfo.soundID) == 0)
		{
			bgminfo.soundID = SdSoundSystem_CreateSound(bgminfo.bankID, 0);
		}
		SdSoundSystem_SoundCtrl_SetVolume(bgminfo.soundID, vol, 0);
		// A paused sound is unpaused rather than started again, so it continues from where it
		// stopped.
		if (SdSoundSystem_SoundCtrl_IsPaused(bgminfo.soundID) != 0)
		{
			SdSoundSystem_SoundCtrl_SetPause(bgminfo.soundID, 0, 0);
		}
		else
		{
			SdSoundSystem_SoundCtrl_Start(bgminfo.soundID, 0);
		}
		this.playingBGMSoundID = bgminfo.soundID;
	}

	public void SEStart(ref sndSeInfo seinfo, SND_PORT port)
	{
		this.SEStart(ref seinfo, seinfo.bankID, port);
	}

	/// <summary>
	/// Each call creates a new sound and overwrites seinfo.soundID, so earlier instances keep
	/// playing but are no longer tracked.
	/// </summary>
	public void SEStart(ref sndSeInfo seinfo, int bankId, SND_PORT port)
	{
		seinfo.soundID = SdSoundSystem_CreateSound(bankId, 0);
		if (seinfo.randomPitch != 0)
		{
			SdSoundSystem_SoundCtrl_SetRandomPitch(seinfo.soundID, seinfo.pitchUpper, seinfo.pitchLower, 0);
		}
		// Volume is the product of three factors, e.g. 0.8 * 1.0 * 0.5 = 0.4, set with no ramp.
		SdSoundSystem_SoundCtrl_SetVolume(seinfo.soundID, seinfo.vol * snd_mngr.sndGetDefPortVol(port) * dq_sound.GetSEPortVolume(port), 0);
		SdSoundSystem_SoundCtrl_Start(seinfo.soundID, 0);
	}

	/// <summary>
	/// Ramps the volume to 0 over timeMSec; this call does not stop the sound. Seconds overloads
	/// truncate, e.g. 0.25f gives 250.
	/// </summary>
	public void FadeOutSE(sndSeInfo seinfo, int timeMSec)
	{
		SdSoundSystem_SoundCtrl_SetVolume(seinfo.soundID, 0f, timeMSec);
	}

	public void FadeOutSE(sndSeInfo seinfo, float time)
	{
		this.FadeOutSE(seinfo, (int)(time * 1000f));
	}

	public void FadeOutSE(sndSeInfo seinfo)
	{
		this.FadeOutSE(seinfo, (int)(seinfo.fadeOutTime * 1000f));
	}

	/// <summary>
	/// Returns -1 for an id that no longer exists without querying the library, and
	/// GetElapsedPlaybackTime does the same.
	/// </summary>
	public int GetPlayTime(int soundId)
	{
		if (SdSoundSystem_SoundCtrl_IsExist(soundId) == 0)
		{
			return -1;
		}
		return SdSoundSystem_SoundCtrl_GetPlayTime(soundId);
	}

	public int GetElapsedPlaybackTime(int soundId)
	{
		if (SdSoundSystem_SoundCtrl_IsExist(soundId) == 0)
		{
			return -1;
		}
		return SdSoundSystem_SoundCtrl_GetElapsedPlaybackTime(soundId);
	}
}
