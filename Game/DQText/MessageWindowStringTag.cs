namespace DQText
{
	/// <summary>
	/// Names of the message-window texts the battle command menus tag their states with.
	/// </summary>
	public static class MessageWindowStringTag
	{
		public enum Category
		{
			BATTLE = 0,
		}

		public enum TagKind
		{
		}

		public enum Text
		{
			INIT = 0,
			BEGIN,
			WAIT_COMMAND,
			EQUIP,
			UNEQUIP,
			USE,
			USE_AND_SELECT,
			CHARACTER_SELECT,
			ENEMY_SELECT,
			MONSTER_TEAM_SELECT,
			END,
			FINISH,
			EXIT,
		}
	}
}
