/// <summary>Takes requests for the battle screen from the menus (the debug start of skill point sharing); the screen reads the last one.</summary>
public class BattleGUIController
{
	public enum Req
	{
		None,
		StartSkillPointDivideUp,
	}

	static readonly BattleGUIController instance = new BattleGUIController();

	public Req request = Req.None;

	public static BattleGUIController Get()
	{
		return instance;
	}

	public void Request(Req req)
	{
		request = req;
	}
}
