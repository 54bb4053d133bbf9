/*
 * Drives a torch flame by wrapping a character that Initialize fetches by name from the
 * foot-effect manager. init_flag is set only when that character is found. Enable and Disable keep
 * enable_flag and the character's visibility in step. Draw returns early without a camera, work
 * memory or initialisation, hides the character when disabled and otherwise draws it directly.
 * ReInit drops the character, and Draw then does nothing until Initialize runs again.
 */
using sceVu0IVECTOR = mgVu0UBVECTOR;
// 3Dスプライト頂点情報
//
public class  DRAWINFO_3DSPRITE_VERTEX : CppClass
{
	public short	tx;
	public short	ty;
	public float	alpha;
	public sceVu0IVECTOR	p;

	public DRAWINFO_3DSPRITE_VERTEX()
	{
	}
};



//----------------------------------------
// たいまつ炎クラス
public class  CFireTorch : CppClass
{

protected const int YURAGI_SAMPLERATE_NUM = 32;

protected bool init_flag;
protected bool enable_flag;

protected sceVu0FVECTOR[] m_fire_powder = new sceVu0FVECTOR[dq_mapeffect.F_POWDER_NUM + dq_mapeffect.F_POWDER2_NUM];		/* 火の粉の位置情報    */
protected float[] m_fire_powder_cnt	= new float[dq_mapeffect.F_POWDER_NUM + dq_mapeffect.F_POWDER2_NUM];	/* 火の粉のカウント情報 */
protected short	m_fire_powder2_use_cnt;

protected sceVu0FVECTOR[]	m_fire_smoke_pos = new sceVu0FVECTOR[dq_mapeffect.F_SMOKE_NUM];		/* 煙の位置情報          */
protected sbyte	m_fire_smoke_cnt;		/* 煙のカウント情報      */

protected sceVu0FVECTOR[]	m_fire_dust_pos	= new sceVu0FVECTOR[dq_mapeffect.F_DUST_NUM];		/* 煤の位置情報     */
protected float[]		m_fire_dust_rot	= new float[dq_mapeffect.F_DUST_NUM];		/* 煤の角度情報     */
protected sbyte			m_fire_dust_cnt;		/* 煤のカウント情報 */


/* 共通　フレーム毎に変動する情報（セーブ＆ロード必須情報） */
protected UnityEngine.Vector3	old_fire_pos;			/* 炎の位置情報         */
protected sbyte						fire_cnt;			/* 炎のカウント情報     */
protected float						fire_light_cnt;			/* 光のカウント情報     */


protected sceVu0FVECTOR[]	yuragi_pos	= new sceVu0FVECTOR[dq_mapeffect.F_FIRE_YURAGI_I];		/* アニメーション描画行列 */


protected int	draw_option;		/* たいまつの出す場所を判断 */



public CCharacter	m_fire_chr;	/* 炎キャラ */




protected class  DRAWINFO_3DSPRITE_VERTEX_FIRE
{
	private float alpha;
	private DRAWINFO_3DSPRITE_VERTEX vertex = new DRAWINFO_3DSPRITE_VERTEX();
}


public CFireTorch()
{
	Initialize();
}


// 位置情報を得る
public void GetPosition(out UnityEngine.Vector3 pos)
{
	pos = old_fire_pos;
}


public void  Step()
{
	// Step re-enables the character on every call, whatever enable_flag says. Draw hides it again
	// when enable_flag is false.
	if(m_fire_chr)
	{
		m_fire_chr.Enable();
		m_fire_chr.Step();
	}
}


// たいまつ描画
public void Draw(CCamera camera, mgCMemory work_mem, float draw_rate = 1.0f)
{
	if(!camera || !work_mem) return;

	if(!init_flag) return;

	if(!enable_flag)
	{
		m_fire_chr.Disable();
		return;
	}

	m_fire_chr.Enable();
	m_fire_chr.DrawDirect();
}


// 再初期化
public void  ReInit()
{
	// Clearing init_flag before dropping the character keeps Draw from touching the null
	// m_fire_chr.
	init_flag = false;

	if(m_fire_chr)
	{
		m_fire_chr.Disable();
		m_fire_chr = null;
	}

}


public void SetOption(int opt)
{
	draw_option = opt;
}


public void Enable()
{
	enable_flag = true;

	if(m_fire_chr) m_fire_chr.Enable();
}
public void Disable()
{
	enable_flag = false;

	if(m_fire_chr) m_fire_chr.Disable();
}




public void Initialize()
{
	enable_flag = true;
	// enable_flag is set before the lookup, so a failed lookup leaves the torch enabled but
	// uninitialised.
	m_fire_chr = dq_main.GetDqFootEffect().GetBaseChara("たいまつ炎");
	if(m_fire_chr) init_flag = true;
}

};
