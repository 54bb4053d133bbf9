/*
 * Gives a CCharaSnd character its own lighting. SetIntcLightCol stores a target of four
 * directional lights, an ambient color and an environment color, and when the light attribute
 * number changes it works out per-frame steps. DrawDirect applies one step per draw, writes the
 * result and a blended ambient to the draw library, runs the base draw, and then restores the
 * light info. Initialize or InitChara must run first, since they mark now_light as unset and set
 * the 15-frame interpolation length.
 */
using UnityEngine;

public class CCharacter2 : CCharaSnd {
	/// <summary>Entry-object ids SearchEntryObject looks for (MHDefs INDEXOBJ_ID_*).</summary>
	public static class CObjType
	{
		public const int HEAD		= character.INDEXOBJ_ID_NECK;		// 頭の付け根
		public const int SHOULDER	= character.INDEXOBJ_ID_BODY;		// 体付きポイント
	}

	/// <summary>Which of the entries with one id.</summary>
	public static class CNode
	{
		public const int HEAD1 = 0;
	}

	/// <summary>
	/// Shared by every instance. DrawDirect pushes it before each draw and passes the returned
	/// previous value to PopLightInfo afterwards.
	/// </summary>
	static mgLightInfo		now_li = new mgLightInfo();

	protected	Color			ambient;
	protected	Color			now_amb;
	protected	Color			int_amb;
	protected	Color			env_;
	protected	Color			now_env_;
	protected	Color			int_env_;
	/// <summary>
	/// light holds the target, now_light the values drawn this frame, and int_light the per-frame
	/// step, each indexed 0 to 3.
	/// </summary>
	protected	DirLight[]		light = new DirLight[4];
	protected	DirLight[]		now_light = new DirLight[4];
	protected	DirLight[]		int_light = new DirLight[4];

	protected	int				old_li_attr_no;
	protected	int				li_attr_no;
	protected	int				li_int_cnt;
	protected	float			lint_frame;
	/// <summary>
	/// While this is positive, DrawDirect leaves the global ambient alone; it drops by one per draw
	/// and is clamped at 0.
	/// </summary>
	protected	int				amb_chg_cancel_once;
	protected	float			amb_blend;
	protected	bool			env_color_disable;

	protected	byte			npc_talk_enable;

	public	int	ShieldId { get; set; }

	public CCharacter2() {
	}
	/// <summary>
	/// Passing false clears only PreLoadChrFile, and IsReserveLoadChrFile keeps its value.
	/// </summary>
	public void SetPreLoadChrFile(bool flg) {
		PreLoadChrFile = flg;
		if(flg)
			IsReserveLoadChrFile = true;
	}
	public int CheckFootEffect() {
		return GetFootSeNo();
	}
	//------ light関連
	public int GetLightAttrNo() {
		return li_attr_no;
	}
	public void SetLightIntFrame(float frm) {
		lint_frame = frm;
	}
	public void SetIntcLightCol(int no, DirLight[] lset, Color amb, bool bInt = true) {
		Color env = new Color(128, 128, 128, 128);
		SetIntcLightCol(no, lset, amb, env, bInt);
		// Set after the inner call, which clears the flag, so DrawDirect never writes this neutral
		// env color into now_li.
		env_color_disable = true;
	}
	public void SetIntcLightCol(int no, DirLight[] lset, Color amb, Color env, bool bInt = true) {
			Conversion.memcpy<DirLight>(light, lset);
			ambient = amb;
			env_ = env;
			li_attr_no = no;
			// The NaN marker from Initialize or InitChara means nothing has been drawn yet, so the
			// current lights start at the target.
			if(now_light[0].isNaN) {
				Conversion.memcpy<DirLight>(now_light, lset);
			}
			if(bInt) {
				// Only a change of attribute number restarts interpolation, and zero alpha steps
				// keep the alpha fixed. For example, ambient red 0.2 to 0.8 over 15 frames gives a
				// step of 0.04 per draw.
				if(li_attr_no != old_li_attr_no)	{/* 補完開始 */
					for(int i = 0 ; i < 4 ; ++i) {
						int_light[i].dir = (light[i].dir - now_light[i].dir) / lint_frame;
						int_light[i].color = (light[i].color - now_light[i].color) / lint_frame;
					}
					int_amb	= (ambient - now_amb) / lint_frame;
					int_amb.a = 0;
					int_env_ = (env_ - now_env_) / lint_frame;
					int_env_.a = 0;
					li_int_cnt = (int)lint_frame;
					old_li_attr_no = li_attr_no;
				}
			} else {
				// Without interpolation the target applies at once and any running interpolation
				// stops.
				li_int_cnt = 0;
				Conversion.memcpy<DirLight>(now_light, lset);
				now_amb	= amb;
				now_env_ = env;
			}
			env_color_disable = false;
	}
	public void GetNowLight(out DirLight[] nl) {
		nl = new DirLight[4];
		Conversion.memcpy<DirLight>(nl, now_light);
	}
	public Color GetNowAmbient() {
		return now_amb;
	}
	public Color GetNowEnv() {
		return now_env_;
	}
	public int GetNowIntLightNo() {
		return li_attr_no;
	}
	public void SetAmbientBlend(float ratio) {
		amb_blend = ratio;
	}
	public override int DrawDirect() {
		mgCDrawManager draw = mglib.mgGetDrawManager();
		mgLightInfo li_prev = draw.PushLightInfo(ref now_li);
		// Each draw adds one step, and once the counter hits 0 the values snap to the exact
		// target.
		if(li_int_cnt > 0) {
			for(int i = 0 ; i < 4 ; ++i) {
				now_light[i].dir	+= int_light[i].dir;
				now_light[i].color	+= int_light[i].color;
			}
			now_amb	+= int_amb;
			now_env_ += int_env_;
			li_int_cnt--;
		} else {
			li_int_cnt = 0;
			Conversion.memcpy<DirLight>(now_light, light);
			now_amb	= ambient;
			now_env_ = env_;
		}
		// Lights are pushed only while interpolating or for attribute numbers of 10 and up.
		if(li_int_cnt > 0 || li_attr_no >= 10) {
			mglib.mgSetLight(now_light);
			if(!env_color_disable)
				now_li.SetEnvColor(now_env_);
			if(amb_chg_cancel_once == 0) {
				// With a ratio of 0.25 the result is 25% of the existing ambient plus 75% of
				// now_amb.
				if(amb_blend > 0) {
					if(amb_blend > 1.0f)
						amb_blend = 1.0f;
					Color col = mglib.mgGetAmbient();
					col *= amb_blend;
					col += now_amb * (1.0f - amb_blend);
					mglib.mgSetAmbient(col);
				} else {
					mglib.mgSetAmbient(now_amb);
				}
			}
		}
		int ret = base.DrawDirect();
		amb_chg_cancel_once--;
		// The ratio lasts for one draw, so SetAmbientBlend must be called again before each draw
		// that needs it.
		amb_blend = 0.0f;
		if(amb_chg_cancel_once < 0)
			amb_chg_cancel_once = 0;
		draw.PopLightInfo(li_prev);
		return ret;
	}
	/// <summary>
	/// Unlike InitChara, this also clears the NPC talk flag and PreLoadChrFile, and it does not
	/// read the library lights first.
	/// </summary>
	public virtual void Initialize(bool init) {
		li_attr_no = 0;
		old_li_attr_no = 0;
		li_int_cnt = 0;
		now_amb = new Color(128, 128, 128, 128);
		int_amb = new Color(0, 0, 0, 0);
		now_env_ = new Color(128, 128, 128, 128);
		int_env_ = new Color(0, 0, 0, 0);
		now_light[0].NaN();
		lint_frame = 15;
		amb_chg_cancel_once = 0;
		env_color_disable = false;
		npc_talk_enable = 0;
		PreLoadChrFile = false;
		base.InitChara(init);
	}
	public override void InitChara(bool init) {
		li_attr_no = 0;
		old_li_attr_no = 0;
		li_int_cnt = 0;
		now_amb = new Color(128, 128, 128, 128);
		int_amb = new Color(0, 0, 0, 0);
		now_env_ = new Color(128, 128, 128, 128);
		int_env_ = new Color(0, 0, 0, 0);
		mglib.mgGetLight(ref now_light);
		now_light[0].NaN();
		lint_frame = 15;
		amb_chg_cancel_once = 0;
		SetAmbientBlend(0.0f);
		env_color_disable = false;
		base.InitChara(init);
	}
	public void SetNpcTalkEnable(int value) {
		// The byte cast keeps the low 8 bits, so 300 reads back as 44.
		npc_talk_enable = (byte)value;
	}
	public int GetNpcTalkEnable() {
		return npc_talk_enable;
	}
	public Transform FindTransform(string name) {
		GameObject obj;
		// Returns null when the Unity character or its GameObject is missing or destroyed.
		if(!unityCharacter || !(obj = unityCharacter.gameObject))
			return null;
		return Utility.FindTransform(obj.transform, name);
	}
}
