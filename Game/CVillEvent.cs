/// <summary>
/// The script of one villager: the CEvent runner plus who it belongs to (unique id, scene slot),
/// its program, current action and how often it was talked to. Script functions get it as their
/// object.
/// </summary>
public class CVillEvent : CEvent
{
	public int	unique_id;
	public int	chara_id;
	public int	prog_no;
	public int	action;
	public int	talk_cnt;

	public CScene scene
	{
		get { return mScene; }
	}

	public override void Initialize()
	{
		base.Initialize();
		unique_id = -1;
		chara_id = -1;
		prog_no = -1;
		action = 0;
		talk_cnt = 0;
	}

	/// <summary>Steps the villager's program with itself as the script's object.</summary>
	public override bool Step()
	{
		return Step(this);
	}
}
