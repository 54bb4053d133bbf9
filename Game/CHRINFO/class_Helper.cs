/*
 * Data holders for character sound. SE_BLOCK holds one character's footstep and playback state,
 * SE_HEADER one timed sound entry of a motion, and SE_HEADER_LIST the entries of one motion, which
 * the charasnd scan fills. The Init methods restore defaults, and the copy methods copy each field
 * in turn.
 */
using UnityEngine;

namespace CHRINFO {
	public class SE_BLOCK : CppClass {
		public	SND_ID			foot_snd_id;
		public	int				foot_se_no;
		public	bool			foot_switch;
		public	SND_ID			snd_id;
		public	SND_ID			ext_snd_id;
		public	bool			volume_ctrl;
		public	float			vol;
		public	float			pan;
		public	int				foot_sound_count;
		public	int				foot_sound_l_r;
		public	CLoopSeMngr		loop_man;

		public SE_BLOCK() {
			InitSE_BLOCK();
		}
		public void InitSE_BLOCK() {
			foot_snd_id = snd_def.SND_ERROR;
			snd_id = snd_def.SND_ERROR;
			ext_snd_id = snd_def.SND_ERROR;
			foot_switch = true;
			volume_ctrl = true;
			vol = 1.0f;
			pan = 0;
			foot_sound_count = -1;
			foot_sound_l_r = 0;
			loop_man = null;
		}
		/// <summary>
		/// loop_man is copied as a reference, so both blocks then share one loop manager.
		/// </summary>
		public void Copy(SE_BLOCK se_block) {
			foot_snd_id = se_block.foot_snd_id;
			foot_se_no = se_block.foot_se_no;
			snd_id = se_block.snd_id;
			ext_snd_id = se_block.ext_snd_id;
			foot_switch = se_block.foot_switch;
			volume_ctrl = se_block.volume_ctrl;
			vol = se_block.vol;
			pan = se_block.pan;
			foot_sound_count = se_block.foot_sound_count;
			foot_sound_l_r = se_block.foot_sound_l_r;
			loop_man = se_block.loop_man;
		}
	};
	public class SE_HEADER : CppClass {
		public	float			frame;
		public	float			frame2;
		public	short			stop_time;
		public	short			se_type;	/* SE_TYPE_XXX */
		//--- char union
		private	short			u_s;
		public	short			se_id { get { return u_s; } set { u_s = value; } }
		public 	bool			tex_flag { get { return (u_s != 0); } set { u_s = (short)(value ? 1 : 0); } }
		public	short			counter;
		public	string			str;
		
		public SE_HEADER() {
			InitSE_HEADER();
		}
		public void InitSE_HEADER() {
			frame	= 0;
			frame2	= 0;
			stop_time = 0;
			se_type = 0;
			u_s	= 0;
			counter	= 0;
			str		= null;
		}
		public void CopyFrom(SE_HEADER src) {
			frame = src.frame;
			frame2 = src.frame2;
			stop_time = src.stop_time;
			se_type = src.se_type;
			u_s = src.u_s;
			counter = src.counter;
			str = src.str;
		}
	};
	public class SE_HEADER_LIST : CppClass, IMemcpy<SE_HEADER_LIST> {
		public	int				parts_id;
		public	int				data_id;
		public	int				num;
		public	SE_HEADER[]		se_header;

		public SE_HEADER_LIST() {
			InitSE_HEADER_LIST();
		}
		/// <summary>
		/// The array is shared rather than duplicated, so if the source's field is later set to
		/// null, this list still holds its entries.
		/// </summary>
		public void Memcpy(SE_HEADER_LIST src) {
			parts_id = src.parts_id;
			data_id = src.data_id;
			num = src.num;
			se_header = src.se_header;
		}
		/// <summary>
		/// parts_id and data_id keep their old values.
		/// </summary>
		public void InitSE_HEADER_LIST() {
			num = 0;
			se_header = null;
		}
	};

	public class EFFECT_INFO : CppClass {
		public	Handle		m_heffptn = new Handle(Handle.HANDLE_TYPE.PATTERN);
	};
}
