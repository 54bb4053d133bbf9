/*
 * Pairs a unit id and a distance with a four-entry short color array filled in r, g, b, a order.
 */
using UnityEngine;
public struct DQ_CHARA_POINT_LIGHT_INFO
{
	public int unit_id;
	public float dist;
	public short[] pl_color;
	public DQ_CHARA_POINT_LIGHT_INFO(int uid, float dst, short r, short g, short b, short a)
	{
		this.unit_id = uid;
		this.dist = dst;
		this.pl_color = new short[4];
		this.pl_color[0] = r;
		this.pl_color[1] = g;
		this.pl_color[2] = b;
		this.pl_color[3] = a;
	}
	public static readonly DQ_CHARA_POINT_LIGHT_INFO Null = default(DQ_CHARA_POINT_LIGHT_INFO);
	public bool isNull()
	{
		// Null, like any default value, leaves pl_color null, while the constructor always
		// allocates it.
		return this.pl_color == null;
	}
}
