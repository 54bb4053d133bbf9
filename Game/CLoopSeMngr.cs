using System.Collections.Generic;

/// <summary>
/// Looping SEs by sound, SE and voice id: SeLoopPlayStop starts one, or only renews the stop time
/// of one already sounding.
/// </summary>
public class CLoopSeMngr
{
	protected class LOOP_SE
	{
		public SND_ID snd_id;
		public int se_id;
		public int vid;
		public int remain;
	}

	protected List<LOOP_SE> mList = new List<LOOP_SE>();

	public void SeLoopPlayStop(SND_ID snd_id, int se_id, int stop_time, int vid)
	{
		SeLoopPlayStop(snd_id, se_id, stop_time, 1.0f, 0.0f, vid);
	}

	public void SeLoopPlayStop(SND_ID snd_id, int se_id, int stop_time, float vol, float pan, int vid)
	{
		foreach (LOOP_SE e in mList)
		{
			if (e.snd_id.Equals(snd_id) && e.se_id == se_id && e.vid == vid)
			{
				e.remain = stop_time;
				return;
			}
		}
		LOOP_SE n = new LOOP_SE();
		n.snd_id = snd_id;
		n.se_id = se_id;
		n.vid = vid;
		n.remain = stop_time;
		mList.Add(n);
		snd_mngr.sndSePlayVPf(snd_id, se_id, vol, pan, vid);
	}
}
