using UnityEngine;

/// <summary>
/// One SE of a bank (a line of sndname.txt) and its playing state: where its sample comes from,
/// which AudioSource plays it, the sound ids made for it and its pending messages.
/// </summary>
public class sndSeInfo : AudioCfgInfo
{
	public const int BACKUP_SOUND_NUM = 6;

	public SE_TYPE type;
	public int data_id;
	public short prog_no;
	public sbyte extern_port = -1;
	public sbyte key_no;
	public sbyte def_vol;
	public sbyte randomPitch;
	public float pitchUpper;
	public float pitchLower;
	public float fadeOutTime;
	public int waitFrame;
	public int[] backupSoundID = new int[] { -1, -1, -1, -1, -1, -1 };
	public int stationedBankID;
	public int useStationedSeBankIndex = -1;
	public int use_audio_index = -1;
	public AssetAccessor m_Accessor;
	public FileBytePtr m_BytePtr;
	public AudioClip m_Clip;
	public SeMessageCommand m_MesCommand = new SeMessageCommand();
}
