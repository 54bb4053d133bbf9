/// <summary>
/// Spell event flags, each a distinct power of two, so several can be combined with OR.
/// </summary>
public static class player_ev_spell
{
	public const int EV_SPELL_P1_CALLTEAM          = 0x00000200;	// 味方を呼ぶ系
	public const int EV_SPELL_P1_GIGABREAK         = 0x00000400;	// ギガブレイク
	public const int EV_SPELL_P1_GIGASLUSH         = 0x00000800;	// ギガスラッシュ

	public const int EV_SPELL_P3_BEGIRAGON          = 0x00010000;	// ベギラゴン
	public const int EV_SPELL_P3_MAHYADO            = 0x00020000;
}
