/// <summary>
/// A field block built in the scene: its map id, its entry in the field memory map, the NPC
/// group placed for the current time band and the treasure chests built on it.
/// </summary>
public class FLD_BLOCK_DATA : CppClass
{
	/// <summary>
	/// A treasure chest built on the block: its management name and its character.
	/// </summary>
	public class BUILD_TREASURE_B
	{
		public string kanri_str;
		public CCharacter2 pChr;
	}

	private int map_id = -1;
	public FLDMEM_MAPTABLE fld_block_info;
	private FLDMEM_SUBINFO now_subinfo;
	private CList<BUILD_TREASURE_B> treasure_list;

	public void Initialize()
	{
		map_id = -1;
		ClearBlockInfo();
	}

	public void ClearBlockInfo()
	{
		fld_block_info = null;
		now_subinfo = null;
		treasure_list = null;
	}

	public int GetMapID()
	{
		return map_id;
	}

	public bool CompareFieldCord(int cord)
	{
		return fld_block_info != null && fld_block_info.field_cord == cord;
	}

	public CList<BUILD_TREASURE_B> pGetTresureList()
	{
		return treasure_list;
	}

	/// <summary>
	/// 時間帯同期: takes the block's NPC group for the scene's time band (0 day, 1 night) as the
	/// placed one. up is set when the player comes up onto the field.
	/// </summary>
	public void Check(dqCScene scene, bool up)
	{
		if (fld_block_info == null || !scene)
		{
			return;
		}
		now_subinfo = fld_block_info.GetFldNowSubInfo(scene.GetNowTimeBand());
	}

	/// <summary>
	/// The world-tree step run before Check when coming up. The block table holds no world-tree
	/// entry, so nothing changes here.
	/// </summary>
	public void Sekaijyu(dqCScene scene)
	{
	}
}
