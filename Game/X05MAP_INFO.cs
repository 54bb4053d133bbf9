/*
 * Tracks one map slot: a scene_id of -1, set by Init, marks it free, and SetInfo copies in name
 * data.
 */
using UnityEngine;

public class X05MAP_INFO : CppClass 
{
	public int scene_id;
	public X05MAP_ANA m_name;

	// コンストラクタ
	public X05MAP_INFO 
 ()
 
	{
		
	}
	// 使用中の判定
	public bool IsUsed ()
 
	{
		// Any non-negative id, including 0, counts as used.
		return 0 <= scene_id;
	}

	// 設定
	public void SetInfo ( CMap pm, ref X05MAP_ANA ana_dat )
 
	{ 
		this.m_name.Copy ( ref ana_dat );
	}

	// 初期設定
	public void Init ()
 
	{
		scene_id = -1;
		m_name.Init ();
	}
}
