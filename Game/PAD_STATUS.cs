/*
 * Plain data holders for game-pad input. PAD_STATUS keeps one pad's button word, four stick axes,
 * ids and six-entry action arrays, and CopyTo copies one snapshot into another. AUTOREPEAT_INFO
 * and GAMEPAD_SETTING each hold 32-entry auto-repeat tables.
 */
using System;

	public class PAD_STATUS : CppClass
	{
		private const int SCE_PAD2_BUTTON_PROFILE_SIZE = 4;

		// public:
		public int button;
		public int l3v;
		public int l3h;
		public int r3v;
		public int r3h;
		public int phase;
		public int state;
		public int exid;
		public int term_id;
		public int rterm_id;
		public byte[] act_direct = new byte[6];
		public byte[] act_align = new byte[6];
		public byte[] old_act_direct = new byte[6];
		public byte[] old_act_align = new byte[6];
		public int[] act_cnt = new int[6];

		public byte[] profile = new byte[SCE_PAD2_BUTTON_PROFILE_SIZE];
		public int profile_size;

		public PAD_STATUS()
		{
		}

		/// <summary>
		/// Scalars are assigned, but arrays are copied element by element into dest's existing
		/// arrays, so the two objects never share a buffer. Array.CopyTo throws if a dest array is
		/// shorter; the field initializers give every PAD_STATUS the same lengths, so this cannot
		/// happen between two of them.
		/// </summary>
		public void CopyTo(PAD_STATUS dest)
		{
			dest.button = this.button;
			dest.l3v = this.l3v;
			dest.l3h = this.l3h;
			dest.r3v = this.r3v;
			dest.r3h = this.r3h;
			dest.phase = this.phase;
			dest.exid = this.exid;
			dest.term_id = this.term_id;
			dest.rterm_id = this.rterm_id;
			act_direct.CopyTo(dest.act_direct, 0);
			act_align.CopyTo(dest.act_align, 0);
			old_act_direct.CopyTo(dest.old_act_direct, 0);
			old_act_align.CopyTo(dest.old_act_align, 0);
			act_cnt.CopyTo(dest.act_cnt, 0);
			profile.CopyTo(dest.profile, 0);
			dest.profile_size = this.profile_size;
		}
	}

	public class AUTOREPEAT_INFO : CppClass
	{
		// public:
		public uint button;
		public uint auto_repeat;
		public int[] count = new int[32];
		public int[] start = new int[32];
		public int[] repeat = new int[32];

		public	AUTOREPEAT_INFO ()
		{
		}
	}
	
	public class GAMEPAD_SETTING : CppClass
	{
		// public:
		public	GAMEPAD_SETTING ()
		{
			// Zero here, and every table entry starts at the int default of zero.
			autorep_button = 0;
		}

		public int autorep_button;
		public int[] autorep_start = new int[32];
		public	int[] autorep_repeat = new int[32];
	}
