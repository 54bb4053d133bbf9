using System.Collections.Generic;

/// <summary>
/// Talk message ids: one line per entry,
/// "v_unq prog chpt time kind snum s_id mv_f code [command]" (blank-, tab- or comma-separated;
/// "//" starts a comment). A message code is found by villager, chapter, time and talk count.
/// </summary>
public class CTalkMasIdManager
{
	public class VILLTALK_STAT
	{
		public int v_unq;
		public int prog;
		public int chpt;
		public int time;
		public int kind;
		public int snum;
		public int s_id;
		public int mv_f;
		public int code;
		public string str;
	}

	protected List<VILLTALK_STAT> mList = new List<VILLTALK_STAT>();

	public void Load(byte[] data, int size, mgCStack stack)
	{
		Load(new BytePtr(data), size, stack);
	}

	public void Load(BytePtr buff, int size, mgCStack stack)
	{
		mList.Clear();
		if (!buff || size <= 0)
		{
			return;
		}
		foreach (string[] f in Conversion.TableFields(Conversion.BufferText(buff, size)))
		{
			if (f.Length < 9)
			{
				continue;
			}
			VILLTALK_STAT s = new VILLTALK_STAT();
			s.v_unq = int.Parse(f[0]);
			s.prog = int.Parse(f[1]);
			s.chpt = int.Parse(f[2]);
			s.time = int.Parse(f[3]);
			s.kind = int.Parse(f[4]);
			s.snum = int.Parse(f[5]);
			s.s_id = int.Parse(f[6]);
			s.mv_f = int.Parse(f[7]);
			s.code = int.Parse(f[8]);
			s.str = (f.Length > 9) ? f[9] : string.Empty;
			mList.Add(s);
		}
	}

	/// <summary>
	/// The message code of villager vid in chapter ch at time for talk count cnt; -1 when none.
	/// </summary>
	public int GetMessageCode(int vid, int ch, int time, int cnt)
	{
		VILLTALK_STAT s = pGetMessageCode(vid, ch, time, cnt);
		return (s != null) ? s.code : -1;
	}

	/// <summary>
	/// The entry itself (with its command string); null when none.
	/// </summary>
	public VILLTALK_STAT pGetMessageCode(int vid, int ch, int time, int cnt)
	{
		foreach (VILLTALK_STAT s in mList)
		{
			if (s.v_unq == vid && s.chpt == ch && s.time == time && s.snum == cnt)
			{
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// The talk state of villager v_unq at progress prog and time (any time when time_check_off).
	/// enable is 1 when there is one.
	/// </summary>
	public VILLTALK_STAT GetVillTalkStat(int v_unq, int prog, int time, bool time_check_off, out int enable)
	{
		foreach (VILLTALK_STAT s in mList)
		{
			if (s.v_unq == v_unq && s.prog == prog && (time_check_off || s.time == time))
			{
				enable = 1;
				return s;
			}
		}
		enable = 0;
		return null;
	}
}
