/*
 * Effect scripts get their bases, their compiled programs and their commands here.
 * GetEffSptBaseDefPtr reads the base list from disk on first use and keeps it. SetEffectScript
 * hands a base's program bytes to a RunScript. The command handlers, bound by number in
 * CommandTable and wrapped once by SetEffectScriptFunc, work on the shared static context, so the
 * effect they change is whichever one now_script holds when they run. A handler that needs a
 * context object that is null returns false before it writes any result.
 */
using System;
using UnityEngine;

/// <summary>
/// eff_escript モジュール: the effect scripts' side of CEffectScriptMan. It holds the table of
/// effect bases (EFF_SPT_BASE_DEF: name, kind of model, model/image file, script file), loads a
/// base's compiled script into an effect's RunScript, and runs the scripts' external commands
/// (scrFunction) on the effect being stepped (now_script) in the scene of now_scene.
/// The base table is read once from BASE_DEF_FILE, one base a line:
///   name  type(BIN_TYPE1 | IMG_TYPE | 0 | 1)  file_name  spt_fname  [changeRenderQueue 0 | 1]
/// Without the file the table is empty and no base is found.
/// The commands carry the numbers of ext_func_info_Table. A vector argument is three floats, a
/// result is written through the address arguments that follow the inputs, and the SPT_ commands
/// take the sprite number first.
/// </summary>
public static class eff_escript
{
	public const double DEG2RAD = Math.PI / 180.0;

	public const string BASE_DEF_FILE = "ef_spt/espt_base.lst";
	public const int ESPT_STACK_NUM = 96;
	public const int ESPT_CALL_NUM = 24;
	/// <summary>
	/// The table size is one past SPT_SET_ZMASK's number, so that command must keep the highest
	/// number; a command numbered above it would fall outside GetConvTableMax.
	/// </summary>
	public const int ESPT_EXT_FUNC_NUM = ext_func_info_Table.SPT_SET_ZMASK + 1;

	/// <summary>
	/// One effect base: the name callers look it up by, its chr.CHR_TYPE, the model (effect/*.chr)
	/// or image (ef_spt/*.img) file, the script (ef_spt/*.stb) and whether its model is drawn in the
	/// effect render queue.
	/// </summary>
	public class EFF_SPT_BASE_DEF
	{
		public string name;
		public byte type;
		public string file_name;
		public string spt_fname;
		public bool changeRenderQueue;
	}

	/// <summary>
	/// Shared context for every command handler. Handlers only read these fields: _SCN_ commands
	/// look characters up in now_scene, _SPT_ASSIGN/DELETE and _ES_ commands go through
	/// EffScriptMan, and most others change now_script.
	/// </summary>
	public static CScene now_scene;
	public static CEffectScriptMan EffScriptMan;
	public static EFF_SCRIPT now_script;
	public static ScriptFunction scrFunction;

	/// <summary>
	/// Null until the first GetEffSptBaseDefPtr call, then the loaded table, possibly empty. An
	/// empty table is kept as well, so a missing list file is not looked for again.
	/// </summary>
	private static EFF_SPT_BASE_DEF[] base_def;

	// ------------------------------------------------------------ base table
	/// <summary>
	/// The base at index, or null past the end of the table (the end mark SearchBaseNo scans to).
	/// </summary>
	public static EFF_SPT_BASE_DEF GetEffSptBaseDefPtr(int index)
	{
		// Loads the table on first use. Because a failed load stores an empty array rather than
		// null, later calls return null for every index without touching the file again.
		if (base_def == null)
			base_def = LoadBaseDef();
		if (index < 0 || index >= base_def.Length)
			return null;
		return base_def[index];
	}

	private static EFF_SPT_BASE_DEF[] LoadBaseDef()
	{
		FileBytePtr buff = new FileBytePtr((byte[])null);
		int size;
		// If the list file can't be loaded, an empty table results, and every lookup then falls
		// past the end.
		if (!file.LoadFile2(BASE_DEF_FILE, ref buff, out size))
			return new EFF_SPT_BASE_DEF[0];

		System.Collections.Generic.List<EFF_SPT_BASE_DEF> list = new System.Collections.Generic.List<EFF_SPT_BASE_DEF>();
		foreach (string[] f in Conversion.TableFields(Conversion.BufferText((BytePtr)buff, size), '#'))
		{
			// Lines with fewer than four fields (name, type, model file, script file) are skipped
			// without error.
			if (f.Length < 4)
				continue;
			EFF_SPT_BASE_DEF def = new EFF_SPT_BASE_DEF();
			def.name = f[0];
			chr.CHR_TYPE type;
			int n;
			// The type may be a chr.CHR_TYPE name such as BIN_TYPE1 or a plain number. A line
			// whose type field is neither is dropped. The number is cast to byte, so it must fit
			// 0..255.
			if (Enum.TryParse(f[1], out type))
				def.type = (byte)type;
			else if (int.TryParse(f[1], out n))
				def.type = (byte)n;
			else
				continue;
			def.file_name = f[2];
			def.spt_fname = f[3];
			// Only an explicit "0", or a missing fifth field, leaves the render queue unchanged.
			// Any other text, such as "1", turns it on.
			def.changeRenderQueue = f.Length > 4 && f[4] != "0";
			list.Add(def);
		}
		return list.ToArray();
	}

	// ------------------------------------------------------------ script
	public static void SetEffectScriptFunc()
	{
		// The ScriptFunction is made only once, and later calls keep the existing one.
		if (scrFunction == null)
			scrFunction = new ScriptFunction(new CommandTable());
	}

	/// <summary>
	/// Loads a base's compiled script into an effect's VM; without a script the VM stays empty.
	/// The VM keeps its own stack, so the work stack is not used for it.
	/// </summary>
	public static void SetEffectScript(RunScript script, BytePtr spt_file, mgCStack stack)
	{
		// A null program clears whatever the VM held, so the effect runs no script rather than a
		// leftover one.
		if (spt_file.isNull)
		{
			script.DeleteProgram();
			return;
		}
		byte[] bytes = spt_file.bytes;
		// Load takes a whole array, so a pointer into the middle of a buffer is first copied out
		// from pos to the end. For example, a 1000-byte buffer at pos 200 gives an 800-byte array.
		// A pointer at 0 is passed without a copy.
		if (spt_file.pos != 0)
		{
			bytes = new byte[spt_file.bytes.Length - spt_file.pos];
			Buffer.BlockCopy(spt_file.bytes, spt_file.pos, bytes, 0, bytes.Length);
		}
		// The VM gets a data stack of ESPT_STACK_NUM (96) entries and a call depth of
		// ESPT_CALL_NUM (24).
		script.Load(bytes, ESPT_STACK_NUM, ESPT_CALL_NUM);
	}

	// ------------------------------------------------------------ stack helpers
	private static Vector3 GetVector(ref ScriptStack sp)
	{
		Vector3 v;
		v.x = ScriptFunc.GetStackFloat(sp++);
		v.y = ScriptFunc.GetStackFloat(sp++);
		v.z = ScriptFunc.GetStackFloat(sp++);
		return v;
	}

	/// <summary>
	/// Writes x, y, z into three consecutive slots and advances the caller's cursor, so a result
	/// vector fills the three address arguments in that order.
	/// </summary>
	private static void SetVector(ref ScriptStack sp, Vector3 v)
	{
		ScriptFunc.SetStack(sp++, v.x);
		ScriptFunc.SetStack(sp++, v.y);
		ScriptFunc.SetStack(sp++, v.z);
	}

	private static ES_SPRITE GetSprite(ref ScriptStack sp)
	{
		// The sprite number is consumed even when it is rejected, so the cursor stays aligned.
		// Negative numbers, numbers at or past sprite_num, and an effect with no sprites all give
		// null.
		int no = ScriptFunc.GetStackInt(sp++);
		if (now_script == null || now_script.sprite == null || no < 0 || no >= now_script.sprite_num)
			return null;
		return now_script.sprite[no];
	}

	private static CCharacter2 GetSceneChara(int id)
	{
		// A negative id returns null without asking the scene.
		return (now_scene != null && id >= 0) ? now_scene.GetCharacter(id) : null;
	}

	// ------------------------------------------------------------ commands: vectors
	public static bool _ZERO_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		SetVector(ref sp, Vector3.zero);
		return true;
	}

	public static bool _NORMAL_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		Vector3 v = GetVector(ref sp);
		// A zero vector is left as zero instead of being normalized, which avoids dividing by a
		// zero length.
		if (v.sqrMagnitude > 0.0f)
			mg_calc.mgVu0Normalize(out v, v);
		SetVector(ref sp, v);
		return true;
	}

	/// <summary>
	/// Copies one vector argument into the three result slots that follow it.
	/// </summary>
	public static bool _COPY_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		Vector3 v = GetVector(ref sp);
		SetVector(ref sp, v);
		return true;
	}

	/// <summary>
	/// The arguments are two vectors (six floats) followed by three result slots, and the result is
	/// their component sum.
	/// </summary>
	public static bool _ADD_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		Vector3 a = GetVector(ref sp);
		Vector3 b = GetVector(ref sp);
		SetVector(ref sp, a + b);
		return true;
	}

	public static bool _SUB_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The second vector is subtracted from the first, so (5,0,0) then (2,0,0) gives (3,0,0).
		Vector3 a = GetVector(ref sp);
		Vector3 b = GetVector(ref sp);
		SetVector(ref sp, a - b);
		return true;
	}

	public static bool _SCALE_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The vector comes first and the scalar after it, then the result slots.
		Vector3 a = GetVector(ref sp);
		float s = ScriptFunc.GetStackFloat(sp++);
		SetVector(ref sp, a * s);
		return true;
	}

	public static bool _DIV_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		Vector3 a = GetVector(ref sp);
		float s = ScriptFunc.GetStackFloat(sp++);
		// A zero divisor returns false and leaves the result slots unwritten.
		if (s == 0.0f)
			return false;
		SetVector(ref sp, a / s);
		return true;
	}

	public static bool _DIST_VECTOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// Two vectors in, and one float result: the distance mg_calc computes between them.
		Vector3 a = GetVector(ref sp);
		Vector3 b = GetVector(ref sp);
		ScriptFunc.SetStack(sp++, mg_calc.mgDistVector(a, b));
		return true;
	}

	public static bool _DIST_VECTOR2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		Vector3 a = GetVector(ref sp);
		Vector3 b = GetVector(ref sp);
		ScriptFunc.SetStack(sp++, mg_calc.mgDistVector2(a, b));
		return true;
	}

	public static bool _SQRT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		float f = ScriptFunc.GetStackFloat(sp++);
		// Zero or negative input gives 0 instead of the NaN Mathf.Sqrt returns for negatives.
		ScriptFunc.SetStack(sp++, (f > 0.0f) ? Mathf.Sqrt(f) : 0.0f);
		return true;
	}

	public static bool _ATAN2F(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The order is y then x, as in Mathf.Atan2, and the result is in radians.
		float y = ScriptFunc.GetStackFloat(sp++);
		float x = ScriptFunc.GetStackFloat(sp++);
		ScriptFunc.SetStack(sp++, Mathf.Atan2(y, x));
		return true;
	}

	public static bool _ANGLE_LIMIT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		float a = ScriptFunc.GetStackFloat(sp++);
		ScriptFunc.SetStack(sp++, mg_calc.mgAngleLimit(a));
		return true;
	}

	/// <summary>
	/// A random number from 0 to the argument, of the argument's type.
	/// </summary>
	public static bool _GET_RAND(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The argument's own type picks the branch. A float bound keeps the fraction: with rand()
		// at 16384 and p 2.0, the result is about 1.0. An int bound truncates: with rand() at
		// 16384 and p 10, 163840/32767 ≈ 5.0002 gives 5.
		if (sp.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT)
		{
			float p = ScriptFunc.GetStackFloat(sp++);
			ScriptFunc.SetStack(sp++, Conversion.rand() * p / 32767.0f);
		}
		else
		{
			int p = ScriptFunc.GetStackInt(sp++);
			ScriptFunc.SetStack(sp++, (int)((float)Conversion.rand() * p / 32767.0f));
		}
		return true;
	}

	public static bool _INNER_PRODUCT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// Two vectors in, and one float result.
		Vector3 a = GetVector(ref sp);
		Vector3 b = GetVector(ref sp);
		ScriptFunc.SetStack(sp++, mg_calc.mgVu0InnerProduct(a, b));
		return true;
	}

	// ------------------------------------------------------------ commands: the effect's data
	public static bool _SET_ORIGIN(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// Sets the effect's origin from one vector argument. Without a current effect it returns
		// false and leaves the origin unchanged.
		if (now_script == null) return false;
		now_script.origin = GetVector(ref sp);
		return true;
	}

	public static bool _GET_ORIGIN(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		SetVector(ref sp, now_script.origin);
		return true;
	}

	/// <summary>
	/// Follows the target character (target_id) when drawing: on, and the frame to follow (an
	/// empty name follows the character's position).
	/// </summary>
	public static bool _AUTO_SET_OFFSET(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		// The first argument is the on/off flag, and any non-zero value turns following on.
		now_script.auto_ori_flg = ScriptFunc.GetStackInt(sp++) != 0;
		// With a single argument the frame name is cleared. A null string read from the stack is
		// also stored as empty, so auto_ori_name is never null afterwards.
		now_script.auto_ori_name = (argc >= 2) ? ScriptFunc.GetStackString(sp++) : string.Empty;
		if (now_script.auto_ori_name == null)
			now_script.auto_ori_name = string.Empty;
		return true;
	}

	public static bool _GET_WORK_VECT1(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// vect1 and vect2 are the work vectors a creator sets through _ES_SET_VECT1/2
		// (EffScriptMan.SetScriptVect1/2). These commands only read them back.
		if (now_script == null) return false;
		SetVector(ref sp, now_script.vect1);
		return true;
	}

	public static bool _GET_WORK_VECT2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		SetVector(ref sp, now_script.vect2);
		return true;
	}

	public static bool _GET_TARGET_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		// Pushes the effect's target character id, the id _SCN_ commands and auto-follow use.
		ScriptFunc.SetStack(sp++, now_script.target_id);
		return true;
	}

	public static bool _GET_USER_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		// Pushes the user id, which _ES_CREATE also passes on to the effects it starts.
		ScriptFunc.SetStack(sp++, now_script.user_id);
		return true;
	}

	/// <summary>
	/// Value no (0..ESM_DATA_PTR_NUM-1) as the type of the variable it is read into.
	/// </summary>
	public static bool _GET_VALUE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		int no = ScriptFunc.GetStackInt(sp++);
		// Out-of-range slots return false before the result slot is touched.
		if (no < 0 || no >= CEffectScriptMan.ESM_DATA_PTR_NUM) return false;
		// GetStackPtrType looks at the destination variable, not at a value, so a float variable
		// receives vf and an int variable receives vi from the same slot.
		if (sp.GetStackPtrType() == SCRIPT_DATA_TYPE.TYPE_FLOAT)
			ScriptFunc.SetStack(sp++, now_script.value[no].vf);
		else
			ScriptFunc.SetStack(sp++, now_script.value[no].vi);
		return true;
	}

	public static bool _SET_VALUE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		int no = ScriptFunc.GetStackInt(sp++);
		if (no < 0 || no >= CEffectScriptMan.ESM_DATA_PTR_NUM) return false;
		// Here it is the value argument's own type that decides, so the script's literal or
		// variable type picks which field of the slot is written.
		if (sp.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT)
			now_script.value[no].vf = ScriptFunc.GetStackFloat(sp++);
		else
			now_script.value[no].vi = ScriptFunc.GetStackInt(sp++);
		return true;
	}

	public static bool _SET_LIGHT_FLAG(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		now_script.light_flag = ScriptFunc.GetStackInt(sp++) != 0;
		return true;
	}

	// ------------------------------------------------------------ commands: the effect's character
	public static bool _CHR_SET_SHOW(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// Character commands need both a current effect and a character on it. Without a character
		// model they return false.
		if (now_script == null || now_script.chara == null) return false;
		now_script.chara.Show(ScriptFunc.GetStackInt(sp++) != 0);
		return true;
	}

	public static bool _CHR_SET_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		now_script.chara.SetPosition(GetVector(ref sp));
		return true;
	}

	public static bool _CHR_GET_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		SetVector(ref sp, now_script.chara.GetPosition());
		return true;
	}

	public static bool _CHR_SET_ROT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		now_script.chara.SetRotation(GetVector(ref sp));
		return true;
	}

	public static bool _CHR_GET_ROT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		SetVector(ref sp, now_script.chara.GetRotation());
		return true;
	}

	public static bool _CHR_SET_SCALE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		now_script.chara.SetScale(GetVector(ref sp));
		return true;
	}

	public static bool _CHR_GET_SCALE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		SetVector(ref sp, now_script.chara.GetScale());
		return true;
	}

	public static bool _CHR_SET_MOTION(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		// The motion is chosen by the name given as the string argument.
		now_script.chara.SetMotion(ScriptFunc.GetStackString(sp++));
		return true;
	}

	public static bool _CHR_ADD_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		// The vector is added to the current position, so it moves the character relative to where
		// it is.
		now_script.chara.SetPosition(now_script.chara.GetPosition() + GetVector(ref sp));
		return true;
	}

	public static bool _CHR_ADD_ROT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		// The sum is wrapped per axis by mgAngleLimit, so repeated small additions keep each angle
		// in that function's range.
		Vector3 r = now_script.chara.GetRotation() + GetVector(ref sp);
		now_script.chara.SetRotation(mg_calc.mgAngleLimit(r.x), mg_calc.mgAngleLimit(r.y), mg_calc.mgAngleLimit(r.z));
		return true;
	}

	public static bool _CHR_ADD_SCALE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || now_script.chara == null) return false;
		// Added component-wise to the current scale, without any limit.
		now_script.chara.SetScale(now_script.chara.GetScale() + GetVector(ref sp));
		return true;
	}

	// ------------------------------------------------------------ commands: sprites
	/// <summary>
	/// Gives the effect num sprites (replacing any it had), each set up as SPT_INIT_SPRITE does.
	/// </summary>
	public static bool _SPT_ASSIGN_SPRITE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// A count of zero or less returns false and keeps the old sprites.
		if (now_script == null || EffScriptMan == null) return false;
		int num = ScriptFunc.GetStackInt(sp++);
		if (num <= 0) return false;
		// The old sprites are released before new ones are taken, so repeated calls don't
		// accumulate them.
		EffScriptMan.DeleteSprite(now_script.sprite);
		now_script.sprite = EffScriptMan.AssignSprite(num);
		// If AssignSprite gives null, the count is zeroed so GetSprite rejects every number. For
		// example, with num 3 sprites 0..2 are created and initialised.
		now_script.sprite_num = (now_script.sprite != null) ? num : 0;
		for (int no = 0; no < now_script.sprite_num; no++)
			InitSprite(now_script.sprite[no]);
		return true;
	}

	public static bool _SPT_DELETE_SPRITE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null || EffScriptMan == null) return false;
		// Both the array and the count are cleared, so later SPT_ commands on this effect fail
		// through GetSprite.
		EffScriptMan.DeleteSprite(now_script.sprite);
		now_script.sprite = null;
		now_script.sprite_num = 0;
		return true;
	}

	public static bool _SPT_SET_TEXNAME(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (now_script == null) return false;
		// Stored as given; a null string read from the stack is kept as null here.
		now_script.tex_name = ScriptFunc.GetStackString(sp++);
		return true;
	}

	/// <summary>
	/// Still (no motion), at the origin, unrotated, scale 1 and colour 128 (1.0 on the 0..255
	/// scale where 128 is full).
	/// </summary>
	private static void InitSprite(ES_SPRITE s)
	{
		// Position, velocity and acceleration all start at zero.
		s.pos = s.vp = s.ap = Vector3.zero;
		s.rotz = s.vr = s.ar = 0.0f;
		// The convergence target equals the current colour and its speed is 0, so no colour change
		// is pending after a reset.
		s.color = s.cconv = new Vector4(128.0f, 128.0f, 128.0f, 128.0f);
		s.vc = s.ac = Vector4.zero;
		s.cconv_spd = 0.0f;
		// The scale target is likewise the current scale, so scale convergence is also idle after
		// a reset.
		s.scale = s.sconv = Vector2.one;
		s.vs = s.as_ = Vector2.zero;
		s.sconv_spd = 0.0f;
	}

	public static bool _SPT_INIT_SPRITE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The only argument is the sprite number, and any number GetSprite rejects returns false.
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		InitSprite(s);
		return true;
	}

	public static bool _SPT_SET_ALPHAB(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The blend mode number is stored as read, with no range check here.
		s.alphab = ScriptFunc.GetStackInt(sp++);
		return true;
	}

	public static bool _SPT_SET_ZMASK(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The z-mask value is stored as read.
		s.zmask = ScriptFunc.GetStackInt(sp++);
		return true;
	}

	public static bool _SPT_SET_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.pos = GetVector(ref sp);
		return true;
	}

	public static bool _SPT_GET_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		SetVector(ref sp, s.pos);
		return true;
	}

	public static bool _SPT_ADD_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Moves the sprite relative to its current position.
		s.pos += GetVector(ref sp);
		return true;
	}

	public static bool _SPT_SET_VELO_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Only stores the velocity; any stepping that applies it happens elsewhere, as with the
		// other VELO and ACC commands.
		s.vp = GetVector(ref sp);
		return true;
	}

	public static bool _SPT_SET_ACC_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.ap = GetVector(ref sp);
		return true;
	}

	public static bool _SPT_SET_ROTZ(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The absolute rotation is wrapped the same way as added rotation. Velocity and
		// acceleration are stored unwrapped.
		s.rotz = mg_calc.mgAngleLimit(ScriptFunc.GetStackFloat(sp++));
		return true;
	}

	public static bool _SPT_GET_ROTZ(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		ScriptFunc.SetStack(sp++, s.rotz);
		return true;
	}

	public static bool _SPT_ADD_ROTZ(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The rotation is wrapped after the addition, so repeated small turns stay within
		// mgAngleLimit's range.
		s.rotz = mg_calc.mgAngleLimit(s.rotz + ScriptFunc.GetStackFloat(sp++));
		return true;
	}

	public static bool _SPT_SET_VELO_ROTZ(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Stored as given; only the rotation itself is wrapped.
		s.vr = ScriptFunc.GetStackFloat(sp++);
		return true;
	}

	public static bool _SPT_SET_ACC_ROTZ(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.ar = ScriptFunc.GetStackFloat(sp++);
		return true;
	}

	/// <summary>
	/// Reads two consecutive float slots as x, y, for the 2D sprite scale.
	/// </summary>
	private static Vector2 GetVector2(ref ScriptStack sp)
	{
		Vector2 v;
		v.x = ScriptFunc.GetStackFloat(sp++);
		v.y = ScriptFunc.GetStackFloat(sp++);
		return v;
	}

	public static bool _SPT_SET_SCALE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.scale = GetVector2(ref sp);
		return true;
	}

	public static bool _SPT_GET_SCALE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The scale comes back as two floats, x then y, not three like the 3D getters.
		ScriptFunc.SetStack(sp++, s.scale.x);
		ScriptFunc.SetStack(sp++, s.scale.y);
		return true;
	}

	public static bool _SPT_SET_VELO_SCL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.vs = GetVector2(ref sp);
		return true;
	}

	public static bool _SPT_SET_ACC_SCL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.as_ = GetVector2(ref sp);
		return true;
	}

	/// <summary>
	/// The scale closes 1/speed of its gap to the target each step (speed 0 stops it).
	/// </summary>
	public static bool _SPT_SCALE_CONV(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The arguments after the sprite number are two target floats and then the speed.
		s.sconv = GetVector2(ref sp);
		s.sconv_spd = ScriptFunc.GetStackFloat(sp++);
		return true;
	}

	/// <summary>
	/// Reads four consecutive float slots as r, g, b, a, on the 0..255 scale that InitSprite uses.
	/// </summary>
	private static Vector4 GetColor(ref ScriptStack sp)
	{
		Vector4 c;
		c.x = ScriptFunc.GetStackFloat(sp++);
		c.y = ScriptFunc.GetStackFloat(sp++);
		c.z = ScriptFunc.GetStackFloat(sp++);
		c.w = ScriptFunc.GetStackFloat(sp++);
		return c;
	}

	public static bool _SPT_SET_COLOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.color = GetColor(ref sp);
		return true;
	}

	public static bool _SPT_GET_COLOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Four result slots, filled in x, y, z, w (r, g, b, a) order.
		for (int i = 0; i < 4; i++)
			ScriptFunc.SetStack(sp++, s.color[i]);
		return true;
	}

	public static bool _SPT_ADD_COLOR(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Added component-wise, with no clamp, so values can go past 255 or below 0.
		s.color += GetColor(ref sp);
		return true;
	}

	public static bool _SPT_SET_VELO_COL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// Only stores the colour velocity; as with VELO_POS, nothing is applied here.
		s.vc = GetColor(ref sp);
		return true;
	}

	public static bool _SPT_SET_ACC_COL(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		s.ac = GetColor(ref sp);
		return true;
	}

	/// <summary>
	/// The colour closes 1/speed of its gap to the target each step (speed 0 stops it).
	/// </summary>
	public static bool _SPT_COLOR_CONV(ScriptStack sp, int argc, ref int retry, object obj)
	{
		ES_SPRITE s = GetSprite(ref sp);
		if (s == null) return false;
		// The arguments after the sprite number are four target components and then the speed.
		s.cconv = GetColor(ref sp);
		s.cconv_spd = ScriptFunc.GetStackFloat(sp++);
		return true;
	}

	// ------------------------------------------------------------ commands: the scene
	public static bool _SCN_GET_CHR_POS(ScriptStack sp, int argc, ref int retry, object obj)
	{
		// The character id is consumed even when the lookup fails. Negative ids, a null scene or
		// an unknown character return false.
		CCharacter2 c = GetSceneChara(ScriptFunc.GetStackInt(sp++));
		if (c == null) return false;
		SetVector(ref sp, c.GetPosition());
		return true;
	}

	public static bool _SCN_GET_CHR_ROT(ScriptStack sp, int argc, ref int retry, object obj)
	{
		CCharacter2 c = GetSceneChara(ScriptFunc.GetStackInt(sp++));
		if (c == null) return false;
		SetVector(ref sp, c.GetRotation());
		return true;
	}

	// ------------------------------------------------------------ commands: other effects
	/// <summary>
	/// Starts the effect base of that name, not entered in the table: the ES_SET_ commands that
	/// follow set it up (CEffectScriptMan's last created effect).
	/// </summary>
	public static bool _ES_CREATE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (EffScriptMan == null) return false;
		string name = ScriptFunc.GetStackString(sp++);
		// The new effect takes over the current effect's user id and effect bits. When no effect
		// is current, it gets -1 and 0.
		int uid = (now_script != null) ? now_script.user_id : -1;
		EffScriptMan.CreateEffSpt(name, uid, false, (now_script != null) ? now_script.effect_bit : 0);
		return true;
	}

	public static bool _ES_SET_VECT1(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (EffScriptMan == null) return false;
		// The -1, -1 pair leaves EffScriptMan to pick the effect, so this command must come after
		// the _ES_CREATE it belongs to.
		EffScriptMan.SetScriptVect1(GetVector(ref sp), -1, -1);
		return true;
	}

	public static bool _ES_SET_VECT2(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (EffScriptMan == null) return false;
		EffScriptMan.SetScriptVect2(GetVector(ref sp), -1, -1);
		return true;
	}

	public static bool _ES_SET_TARGET_ID(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (EffScriptMan == null) return false;
		// Sets the created effect's target id, which it later reads through _GET_TARGET_ID.
		EffScriptMan.SetScriptTargetId(ScriptFunc.GetStackInt(sp++), -1, -1);
		return true;
	}

	public static bool _ES_SET_VALUE(ScriptStack sp, int argc, ref int retry, object obj)
	{
		if (EffScriptMan == null) return false;
		int no = ScriptFunc.GetStackInt(sp++);
		// As in _SET_VALUE, the value argument's type picks SetValueF or SetValueI. The slot
		// number is passed through unchecked here.
		if (sp.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT)
			EffScriptMan.SetValueF(no, ScriptFunc.GetStackFloat(sp++), -1, -1);
		else
			EffScriptMan.SetValueI(no, ScriptFunc.GetStackInt(sp++), -1, -1);
		return true;
	}

	// ------------------------------------------------------------ command table
	/// <summary>
	/// The effect scripts' commands by their ext_func_info_Table numbers. A number without an
	/// entry here is not run (the VM stops the script with "not found ext").
	/// </summary>
	public class CommandTable : ScriptFunctionTable
	{
		/// <summary>
		/// Returns the size of the number space the VM maps commands into, one past the highest
		/// command number.
		/// </summary>
		public override int GetConvTableMax()
		{
			return ESPT_EXT_FUNC_NUM;
		}

		public override FUNCCONVTABLE[] GetConvTable()
		{
			// A new array is built on each call. Each entry pairs a handler with the
			// ext_func_info_Table number scripts call it by, and some numbers, such as
			// SET_LIGHT_FLAG and INNER_PRODUCT, sit late in the list.
			return new FUNCCONVTABLE[] {
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ZERO_VECTOR), ext_func_info_Table.ZERO_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_NORMAL_VECTOR), ext_func_info_Table.NORMAL_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_COPY_VECTOR), ext_func_info_Table.COPY_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ADD_VECTOR), ext_func_info_Table.ADD_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SUB_VECTOR), ext_func_info_Table.SUB_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SCALE_VECTOR), ext_func_info_Table.SCALE_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_DIV_VECTOR), ext_func_info_Table.DIV_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_DIST_VECTOR), ext_func_info_Table.DIST_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_DIST_VECTOR2), ext_func_info_Table.DIST_VECTOR2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SQRT), ext_func_info_Table.SQRT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ATAN2F), ext_func_info_Table.ATAN2F),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ANGLE_LIMIT), ext_func_info_Table.ANGLE_LIMIT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_RAND), ext_func_info_Table.GET_RAND),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_ORIGIN), ext_func_info_Table.SET_ORIGIN),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_ORIGIN), ext_func_info_Table.GET_ORIGIN),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_AUTO_SET_OFFSET), ext_func_info_Table.AUTO_SET_OFFSET),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_WORK_VECT1), ext_func_info_Table.GET_WORK_VECT1),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_WORK_VECT2), ext_func_info_Table.GET_WORK_VECT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_TARGET_ID), ext_func_info_Table.GET_TARGET_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_USER_ID), ext_func_info_Table.GET_USER_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_GET_VALUE), ext_func_info_Table.GET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_VALUE), ext_func_info_Table.SET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_SET_SHOW), ext_func_info_Table.CHR_SET_SHOW),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_SET_POS), ext_func_info_Table.CHR_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_GET_POS), ext_func_info_Table.CHR_GET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_SET_ROT), ext_func_info_Table.CHR_SET_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_GET_ROT), ext_func_info_Table.CHR_GET_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_SET_SCALE), ext_func_info_Table.CHR_SET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_GET_SCALE), ext_func_info_Table.CHR_GET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_SET_MOTION), ext_func_info_Table.CHR_SET_MOTION),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_ADD_POS), ext_func_info_Table.CHR_ADD_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_ADD_ROT), ext_func_info_Table.CHR_ADD_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_CHR_ADD_SCALE), ext_func_info_Table.CHR_ADD_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_ASSIGN_SPRITE), ext_func_info_Table.SPT_ASSIGN_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_DELETE_SPRITE), ext_func_info_Table.SPT_DELETE_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_TEXNAME), ext_func_info_Table.SPT_SET_TEXNAME),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ALPHAB), ext_func_info_Table.SPT_SET_ALPHAB),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_INIT_SPRITE), ext_func_info_Table.SPT_INIT_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_POS), ext_func_info_Table.SPT_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_GET_POS), ext_func_info_Table.SPT_GET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ROTZ), ext_func_info_Table.SPT_SET_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_GET_ROTZ), ext_func_info_Table.SPT_GET_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_SCALE), ext_func_info_Table.SPT_SET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_GET_SCALE), ext_func_info_Table.SPT_GET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_COLOR), ext_func_info_Table.SPT_SET_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_GET_COLOR), ext_func_info_Table.SPT_GET_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_ADD_POS), ext_func_info_Table.SPT_ADD_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_ADD_ROTZ), ext_func_info_Table.SPT_ADD_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_ADD_COLOR), ext_func_info_Table.SPT_ADD_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_VELO_POS), ext_func_info_Table.SPT_SET_VELO_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ACC_POS), ext_func_info_Table.SPT_SET_ACC_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_VELO_ROTZ), ext_func_info_Table.SPT_SET_VELO_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ACC_ROTZ), ext_func_info_Table.SPT_SET_ACC_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_VELO_COL), ext_func_info_Table.SPT_SET_VELO_COL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ACC_COL), ext_func_info_Table.SPT_SET_ACC_COL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_VELO_SCL), ext_func_info_Table.SPT_SET_VELO_SCL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ACC_SCL), ext_func_info_Table.SPT_SET_ACC_SCL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SCALE_CONV), ext_func_info_Table.SPT_SCALE_CONV),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_COLOR_CONV), ext_func_info_Table.SPT_COLOR_CONV),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SCN_GET_CHR_POS), ext_func_info_Table.SCN_GET_CHR_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SCN_GET_CHR_ROT), ext_func_info_Table.SCN_GET_CHR_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SET_LIGHT_FLAG), ext_func_info_Table.SET_LIGHT_FLAG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ES_CREATE), ext_func_info_Table.ES_CREATE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ES_SET_VECT1), ext_func_info_Table.ES_SET_VECT1),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ES_SET_VECT2), ext_func_info_Table.ES_SET_VECT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ES_SET_TARGET_ID), ext_func_info_Table.ES_SET_TARGET_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_ES_SET_VALUE), ext_func_info_Table.ES_SET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_INNER_PRODUCT), ext_func_info_Table.INNER_PRODUCT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(_SPT_SET_ZMASK), ext_func_info_Table.SPT_SET_ZMASK),
			};
		}
	}
}
