/*
 * Keeps the per-port sound data: up to seven bank slots, sixteen sound-effect sequence slots, and
 * sequencer and reverb settings, plus a text loader that turns a configuration listing into
 * sndSeInfo records. Initialize decides how many banks a port type gets and clears the rest,
 * InitSeSeq resets the sequence slots, and StepSeSq advances running sequences each frame and
 * frees their slots when they finish. A sequence slot is free whenever its se_seq_id is negative,
 * and every search and allocation tests that.
 */
using System.Text;
using UnityEngine;

/*---------------------------------------------------------------------------------------*/
/*	サウンド：ＢＧＭ																	*/
/*---------------------------------------------------------------------------------------*/

#region sndPortInfo

// ポート情報
public class sndPortInfo : CppClass
{
	public sndCSoundMemory		m_memory;

	public int port_no;
	public int sq_port_no;
	
	// 子ポートのセットフラグ
	public bool set_rev_core0;
	public bool set_rev_core1;

	public int		port_vol;

	public int		mem_dir;
	public int		def_rev_type;
	public int		def_rev_depth;

	/// <summary>
	/// Seven slots; Initialize keeps only the first bank_max of them and sets the others to null,
	/// so GetBankInfo can return null even for an index in range.
	/// </summary>
	public sndBankInfo[]	bank_info = new sndBankInfo[7];
	
	public string vol_fname;		// ボリュームファイル名

	public int msin_id;
	public int sq_no;
	public SND_SEQ sq_status;
	public int sq_vol;
	public int sq_se_id;

	private const int SND_SE_SEQ_ST_NUM = 16;
	/// <summary>
	/// Sixteen sequence slots created by InitSeSeq, which Initialize calls; GetEmptySeSeq and
	/// SearchSeSeq index them directly, so InitSeSeq must run before either is used.
	/// </summary>
	public sndSeSeqStatus[]	SeSeqSt = new sndSeSeqStatus[SND_SE_SEQ_ST_NUM];

//----------------------------------------
	public sndBankInfo GetBankInfo( int bank_no )
	{
		if ( bank_no < 0 || bank_no >= 7 ){ return null; }
		return bank_info[bank_no];
	}

	public int GetBankNo( string sndname )
	{
		for( int bank_no = 0; bank_no < 7; bank_no++ )
		{
			if ( bank_info[bank_no] == null ){ continue; }
			if ( bank_info[bank_no].sndName == sndname ){ return bank_no; }
		}
		// Returns 0 when no bank has the name, which is the same value as a match in bank 0; null
		// slots are skipped.
		return 0;
	}

	public void InitSeSeq()
	{
		int i;
		for( i = 0; i < SND_SE_SEQ_ST_NUM; i++ )
		{
			if ( SeSeqSt[i] == null ){ SeSeqSt[i] = new sndSeSeqStatus(); }
			SeSeqSt[i].Initialize();
		}
	}

	public sndSeSeqStatus GetEmptySeSeq()
	{
		int i;
		for( i = 0; i < SND_SE_SEQ_ST_NUM; i++ )
		{
			// First slot with a negative se_seq_id, or null when all sixteen are busy.
			if ( SeSeqSt[i].se_seq_id < 0 ){ return SeSeqSt[i]; }
		}
		return null;
	}

	public sndSeSeqStatus SearchSeSeq( int bank, int se_id, int play_id )
	{
		int i;
		for( i = 0; i < SND_SE_SEQ_ST_NUM; i++ )
		{
			sndSeSeqStatus ss = SeSeqSt[i];
			// Only busy slots are compared, and bank, se_id and play_id must all match.
			if ( ss.se_seq_id < 0 ){ continue; }
			if ( ss.bank != bank ){ continue; }
			if ( ss.se_id != se_id ){ continue; }
			if ( ss.play_id != play_id ){ continue; }
			return ss;
		}
		return null;
	}

	public void StepSeSq( float frame_rate )
	{
		int i;
		for( i = 0; i < SND_SE_SEQ_ST_NUM; i++ )
		{
			sndSeSeqStatus ss = SeSeqSt[i];
			if ( ss.se_seq_id < 0 ){ continue; }
			
			sndCSeSeq seq = snd_mngr.GetSeSeq(ss.se_seq_id);
			// A slot whose sequence cannot be found stays busy.
			if(seq == null) continue;
			
			// Step returning true marks the sequence finished and frees the slot.
			if ( seq.Step( frame_rate ) ){ ss.se_seq_id = -1; }
		}
	}
	
	//------------------------------
	// info定義
	//------------------------------
	private enum SeInfoKind : int
	{
		ID, Name, Comment, Bank, Seq, Prog, Key, Loop, Comment2, Volume, RandomPitch, PitchUpperLimit, PitchLowerLimit, Num,
	};

	// sndname.txtの中のしていのパラメータを読み出すためのもの
	public void LoadSeInfoTxt(int bank_no, string txt, int size)
	{
		sndBankInfo info = GetBankInfo(bank_no);
		// Does nothing when the bank slot is missing; otherwise the parsed count and table replace
		// the bank's SeNum and SeInfo.
		if(!info) return;
		
		int se_num;
		AudioCfgInfo [] array;
		LoadAudioCfgTxt(txt,size, out se_num, out array);
		info.SeNum = se_num;
		info.SeInfo = (sndSeInfo[])array;
	}
	//--------------------------
	public static void LoadAudioCfgTxt(BytePtr read, out int seNum, out AudioCfgInfo[] outInfo)
	{
		// Reads the rest of the buffer as a string, copies it, and parses it with its length as
		// the end index.
		string str_buff = (string)read.GetString(read.remain, true);
		str_buff = (string)str_buff.Clone();
		LoadAudioCfgTxt(str_buff,str_buff.Length, out seNum,out outInfo);
	}
	
		
	public static void LoadAudioCfgTxt(string txt, int size, out int seNum, out AudioCfgInfo[] outInfo)
	{
		// Two passes over the same text: the first counts lines up to the one whose first field is
		// END, sizing the table, and the second fills it. The count includes lines that the second
		// pass skips because their first field does not start with a digit, so t can end below
		// seNum while seNum stays as counted.
		seNum = 0;
		string []str_p = new string[(int)SeInfoKind.Num]; // 配列の初期化
		string str1,str2,str3,str4,str5,str6,str7,str8,str9,str10,str11,str12,str13;
		int str_start = 0;
		int str_end   = size;
		
		// 現在の位置が出力サイズと同じになるまで
		while(str_start < str_end)
		{
			// 次のラインを取得して
			str_start = dq_sound.GetLine(str_p,txt,str_start,str_end);
			
			// 終了したら、抜け
			if(str_p[0] == "END") break;
			seNum++;
		}
		// サウンドを探索して、テーブルに格納する
		outInfo = mg_memory.NEW_TABLE<sndSeInfo>(null,seNum);
		// If seNum is 0 the table is empty and is returned as it is.
		if(seNum == 0) return;
		// A first table entry that tests false is treated as out of memory: the error is logged
		// and seNum is set to 0.
		if(!(CppClass)outInfo[0])
		{
			Debug.LogError("se memory over!!!\n");

			// メモリオーバー
			seNum = 0;
			return;
		}
		str_start = 0;
		int t = 0;
		while(str_start < str_end)
		{
			// 検索個数まで
			if(t >= seNum) break;

			// Fields are cleared before each line so a short line cannot keep values from the
			// previous one; missing fields then reach the parsers as null, which TryParse reports
			// as failure.
			for(int i=0; i<str_p.Length;i++) str_p[i] = null;
			// 次のラインを取得して
			str_start = dq_sound.GetLine(str_p,txt,str_start,str_end);
			
			// 終了したら、抜け
			if(str_p[0] == "END") break;
			
			// 先頭が数値以外だったら飛ばす
			if('0' > str_p[0][0] || str_p[0][0] > '9') continue;
			
			sndSeInfo info = new sndSeInfo();
			
			// Loop and RandomPitch become 1 for any field that is present and starts with a
			// non-control character, whatever its text; the pitch limits parse with the invariant
			// culture so a '.' decimal point is accepted, and failures give 0.
			str1=str_p[0];	// ID
			str2=str_p[1];
			str3=str_p[2];
			str4=str_p[3];	// Extern[]
			str5=str_p[4];
			str6=str_p[5];	// ProgNo	prog_no
			str7=str_p[6];	// KeyNo
			str8=str_p[7];	// LoppFlag
			str9=str_p[8];	// Name
			str10=str_p[9];	// Volume
			str11=str_p[10];// RandomPitch
			str12=str_p[11];// PitchUpperLimit
			str13=str_p[12];// PitchLowerLimit

			// 基本的に値は0で初期化されているハズなんだけど
			info.type = SE_TYPE.NORMAL;
			info.data_id = 0;
			
			// ProgNoのロード short型
			if(!short.TryParse(str6,out info.prog_no))	info.prog_no = 0;

			// Externのロード
			// 外部指定あり
			if(str4 != null &&  str4[0] != '*')
			{
				// A field that does not start with '*' names an external port; the entry becomes
				// EXTERN only when the lookup returns a non-negative index.
				info.extern_port = (sbyte)snd_mngr.SearchPortName(str4);
				if(info.extern_port >= 0)	info.type = SE_TYPE.EXTERN;
			}
				
			// KeyNoのロード sbyte型
			if(!sbyte.TryParse(str7,out info.key_no))	info.key_no = 0;

			// LoopFlagのロード sbyte型
			info.loop = (string.IsNullOrEmpty(str8)||char.IsControl(str8[0]))?(sbyte)0:(sbyte)1;
			
			// VolumeNoのロード sbyte型
			if(!sbyte.TryParse(str10,out info.def_vol))	info.def_vol = 63;
			// Volume falls back to 63 when unparsable and is divided by 127, so 63 gives about
			// 0.496 and 127 gives 1.0.
			info.vol = (float)info.def_vol / (float)127;
			
			// RandomPitchのロード sbyte型
			info.randomPitch = (string.IsNullOrEmpty(str11)||char.IsControl(str11[0]))?(sbyte)0:(sbyte)1;
			

			// PitchUpperLimitのロード float型
			if(!float.TryParse(str12,System.Globalization.NumberStyles.Float|System.Globalization.NumberStyles.AllowThousands,System.Globalization.CultureInfo.InvariantCulture,out info.pitchUpper))	info.pitchUpper = 0;
	
			// PitchLowerLimitのロード float型
			if(!float.TryParse(str13,System.Globalization.NumberStyles.Float|System.Globalization.NumberStyles.AllowThousands,System.Globalization.CultureInfo.InvariantCulture,out info.pitchLower))	info.pitchLower = 0;
			
			// Nameのロード string型
			info.name = str9;

			// Only parsed lines are stored, in file order, at consecutive indexes from 0.
			outInfo[t++] = ((sndSeInfo)info);					
		}
	}
	//----------------------------------------

	public void LoadVolInfoTxt( int bank_no, CharPtr txt, int size )
	{
		// とりあえず無くす 
		return;
	}

	//----------------------------------------

	public void Initialize( SND_PORT port )
	{
		m_memory = null;

		port_vol = 127;
		mem_dir =  0;
		port_no =  -1;
		sq_port_no = -1;

		set_rev_core0 = false;
		set_rev_core1 = false;

		msin_id = -1;

		sq_no = -1;		// シーケンサー再生なし
		sq_status = SND_SEQ.STOP;
		sq_vol = 0; 	// オフ
		sq_se_id = -1;
		
		InitSeSeq();

		def_rev_type = 0; def_rev_depth = 0;

		int bank_max;
		// Bank count by port type: ENEMY gets 7, SP and EVENT 4, every other type 1.
		switch(port)
		{
		case SND_PORT.ENEMY: bank_max = 7; break;
		case SND_PORT.SP:	 bank_max = 4; break;
		case SND_PORT.EVENT:  bank_max = 4; break;
		default:  bank_max = 1; break;
		}
		
		int bank_no;
		for( bank_no = 0; bank_no < 7; bank_no++ )
		{
			if ( bank_no >= bank_max )
			{
				bank_info[bank_no] = null;
				continue;
			}
			if ( bank_info[bank_no] == null ){ bank_info[bank_no] = new sndBankInfo(); }
			bank_info[bank_no].Initialize();
		}


	}

}
#endregion
#region sndBankInfo

/// <summary>
/// Holds one bank's data: addresses and IDs, the sound-effect table loaded from text, sequence
/// tables and, when the plugin is not used, a set of Unity AudioSources.
/// </summary>
public class sndBankInfo : CppClass
{
	public const int AUDIO_SOURCE_NUM = 5;
	public bool use_flag;
	
	// ﾊﾝﾄﾞｼｪﾝｸとｻｳﾝﾄﾞﾃﾞｰﾀ
	public uint		hd_addr;
	public uint		bd_addr;
	public int		bd_size;
	public int		hdbd_id;
	public string		vol_file;

	// SE
	public int		SeNum;
	public sndSeInfo[] SeInfo;
	
	// BGM
	public string		sndName;

	public GameObject m_AudioObject;
	public AudioSource[] m_Source;
	public bool[]	useAudioSource;  // どの部屋で使用しているか
		
	public int packLoadSeIndex;
	public PackSeLoad packLoadType;
	
	public int		SeqNum;		// ｼｰｹﾝｽ数
	public string[]		SeqName;	// SE名	
	public uint[]		pSqAdr;		// 各ｼｰｹﾝｽのT_SONGTBLが
	public int[]		pSqID;		// SeSequence番号
	public int  SeSeqNum;
	public sndCSeSeqData[]	SeSeq;		// ｼｰｹﾝｽ数

	//----------------------------------------
	public SE_TYPE SearchSeq( string name, out int seq_no, out int sq_data_id)
	{
		seq_no = 0;
		sq_data_id = 0;
		
		return SE_TYPE.NORMAL;
	}
	//----------------------------------------

	public sndSeInfo GetSeInfo( int se_no )
	{
		// Valid indexes are 0 to SeNum-1; anything else, including any index while SeNum is 0,
		// gives null.
		if ( se_no < 0 || se_no >= SeNum ){ return null; }
		return SeInfo[se_no];
	}
	
	public sndCSeSeqData GetSeSeqData( int seq_no )
	{
		if ( seq_no < 0 || seq_no >= SeSeqNum ){ return null; }
		return SeSeq[seq_no];
	}

	public void Initialize()
	{
		use_flag = false;

		// Only with DebugDefs.SoundNotUsePlugin: the holder GameObject is created once under
		// App.soundPlace and kept, any source still playing is stopped, and then fresh arrays of
		// five empty sources and usage flags replace the old ones.
		if(DebugDefs.SoundNotUsePlugin)
		{
			if(m_AudioObject==null)
			{
				m_AudioObject = new GameObject("BankObject");
				m_AudioObject.transform.parent = App.soundPlace.transform;
			}
			if(m_Source!=null)
			{
				// とりあえず出力中のは消しておく・・・とか大丈夫かしらん
				for( int i = 0; i < AUDIO_SOURCE_NUM; i++ )
				{
					if(m_Source[i]!=null && m_Source[i].isPlaying)  m_Source[i].Stop();
				}
			}
			m_Source = new AudioSource[AUDIO_SOURCE_NUM];
			useAudioSource = new bool[AUDIO_SOURCE_NUM];
			
			for( int i = 0; i < AUDIO_SOURCE_NUM; i++ )
			{
				m_Source[i] = null;
				useAudioSource[i] = false;
			}
		}
		
		InitParam();
	}

	public void InitParam()
	{
		// Resets data references and counts only; use_flag, the GameObject and the sources are
		// left as they are.
		hd_addr = 0;
		bd_addr = 0;
		bd_size = 0;
		hdbd_id = -1;

		SeNum = 0;
		SeInfo = null;
		
		SeqNum = 0;
		SeqName = null;
		
		SeSeqNum = 0;
		SeSeq = null;
		
		vol_file = null;

		pSqAdr = null;
		pSqID = null;
		sndName = null;
		packLoadSeIndex = -1;
		packLoadType = PackSeLoad.Unuse;
	}
	
	//----------------------------------------
	// SEパックのロード方式
	public enum PackSeLoad
	{
		UsePack,			// パック1をロードして再生使用
		UseStationedPack,	// 常設パックをロードして再生使用
		Unuse,				// 未使用
	}
	
};

#endregion
#region sndSeSeqStatus

// SE sequence status
public class sndSeSeqStatus : CppClass
{
	public short	se_seq_id;
	public short	se_id;
	public sbyte		bank;
	public sbyte		play_id;
	public sbyte		status;

	public sndSeSeqStatus()
	{
		Initialize();
	}

	public void Initialize()
	{
		// A negative se_seq_id is the free marker tested by sndPortInfo; the other fields keep
		// their last values.
		se_seq_id = -1;
	}
};
#endregion
