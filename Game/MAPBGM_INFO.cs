/// <summary>
/// Maps whose name starts with map_head play bgm_no[0] or bgm_no[1] instead of the set BGM.
/// </summary>
public class MAPBGM_INFO
{
	public string map_head;
	public int[] bgm_no;

	public MAPBGM_INFO(string map_head, int bgm0, int bgm1)
	{
		this.map_head = map_head;
		this.bgm_no = new int[] { bgm0, bgm1 };
	}
}
