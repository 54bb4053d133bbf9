/// <summary>
/// The torch of a dark map: the placed torch part, its function points (torch, fire), the
/// character holding it and whether it shows.
/// </summary>
public class TORCH_INFO
{
	public bool			flag;
	public bool			draw_flag;
	public CMapParts	pts;
	public CFuncPoint	fc;
	public CFuncPoint	fc2;
	public int			scene_id = -1;
}
