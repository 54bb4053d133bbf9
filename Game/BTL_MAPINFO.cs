/// <summary>
/// Battle settings of a map (btl_map0.cfg): encounter reduction table, darkening of the battle
/// picture, whether the sun is drawn.
/// </summary>
public class BTL_MAPINFO
{
	public short	map_no;
	public sbyte	enc_dec_id;
	public float	m_anten;
	public sbyte	sun_exist;
}
