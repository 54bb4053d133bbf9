// 	CBTL_DMG_SPRITE.cxx	戦闘ダメージスプライト処理
//----------------------------------------------------------------

// スプライト情報
public class	DQ_DAMAGE_SPRITE	:	DQ_SPRITE_BASE
{
	public const	float	SCREEN_Y_OFFSET = 48;

	public bool	flag;
	public HITSCORE		vis_type;		// 表示タイプ
	public sbyte		use_keta;		// 使用桁数
	public sbyte		flush;		// 完了時フラッシュ中フラグ
	public sbyte		anim;		// 出現アニメーション中フラグ
	public sbyte		scene_cnt;		// 継続カウンタ
	public int		val;		// ダメージ値
	public short		scene_id;		// シーンID
	public float		rate;		// サイン制御用タイマー
	public float		scale;		// 拡大率
	/// <summary>
	/// The five entries are indexed per digit, so use_keta should not exceed 5.
	/// </summary>
	public float[]		amp_y = new float[5];	// 文字縦揺れサイン制御用振幅
	public sbyte[]		disp_flag = new sbyte[5];	// 文字描画フラグ
}
