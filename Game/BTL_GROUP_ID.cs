/// <summary>Group names of BTL_CHARA_INFO.group_id: A is the party's group.</summary>
public static class BTL_GROUP_ID
{
	public const GROUP_ID A = GROUP_ID.HEROES;
}
