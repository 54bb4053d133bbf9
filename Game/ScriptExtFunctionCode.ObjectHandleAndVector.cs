/*
 * Script-callable handlers read their arguments from a ScriptStack, act on the object-handle table
 * in mData.mObjHandle, scene characters, map parts or the camera, and write results back into
 * stack slots. Each handler takes the same four parameters, and none of them reads retry or obj.
 * Argument count or the type of the next slot picks the call variant. Many handlers turn a false
 * result into a ScriptAssertException so the script stops there. The vector helpers read their
 * inputs through a CloneVal cursor and write the results starting from the original stack
 * position, which is the first three argument slots.
 */
using System;
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	/// <summary>
	/// Reads the handle number, then writes the rotation into the slots that follow it. With argc 2
	/// only the Y component is written, and with argc 4 all three are written in X, Y, Z order. Any
	/// other argc writes nothing but still returns true. A failed GetRot throws before any slot is
	/// touched.
	/// </summary>
	public bool _EOH_GET_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		Vector3 vRot;
		vRot = new Vector3();

		bool ret = mData.mObjHandle.GetRot(eoh_no, ref vRot);
		if (ret)
		{
			switch (argc)
			{
				case 2:
					ScriptFunc.SetStack(stack++, vRot.y);
					break;
				case 4:
					ScriptFunc.SetStack(stack++, vRot.x);
					ScriptFunc.SetStack(stack++, vRot.y);
					ScriptFunc.SetStack(stack++, vRot.z);
					break;
			}
		}
		else
		{
			throw new ScriptAssertException("_EOH_GET_ROT: mData.mObjHandle.GetRot() fail");
		}
		return true;
	}

	/// <summary>
	/// The argument count picks the SetMotion overload. With argc 2 the mode defaults to MTN.PLAY.
	/// With argc 3 the third slot is read as an MTN value, and with argc 4 a float step is also
	/// read. Any other count throws before SetMotion is called, so a wrong count never leaves a
	/// motion half-applied.
	/// </summary>
	public bool _EOH_SET_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string pMTName = ScriptFunc.GetStackString(stack++);
		MTN mode;
		float step;

		bool ret = false;
		switch (argc)
		{
			case 2:
				ret = mData.mObjHandle.SetMotion(eoh_no, pMTName, MTN.PLAY);
				break;
			case 3:
				mode = (MTN)ScriptFunc.GetStackInt(stack++);
				ret = mData.mObjHandle.SetMotion(eoh_no, pMTName, mode);
				break;
			case 4:
				mode = (MTN)ScriptFunc.GetStackInt(stack++);
				step = ScriptFunc.GetStackFloat(stack++);
				ret = mData.mObjHandle.SetMotion(eoh_no, pMTName, mode, step);
				break;
			default:
				throw new ScriptAssertException("_EOH_SET_MOTION: Invalid argc=" + argc);
		}
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_MOTION: mData.mObjHandle.SetMotion() fail");
		}
		return true;
	}

	public bool _EOH_SET_STEP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		float step = ScriptFunc.GetStackFloat(stack++);
		bool ret = mData.mObjHandle.SetStep(eoh_no, step);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_STEP: mData.mObjHandle.SetStep() fail");
		}
		return true;
	}

	public bool _EOH_SET_TEX_ANIM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int fAnimation;
		string pName1;
		string pName2;

		// Branches on the type of the slot after the handle number, not on its value.
		switch (stack.GetStackType())
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				// In this form the integer slot is not read; the call simply turns texture
				// animation off with no name.
				if (argc == 2)
				{
					return mData.mObjHandle.SetTexAnim(eoh_no, false, null);
				}
				else if (argc == 3)
				{
					// The integer acts as an on/off flag, where any nonzero value means on, and
					// the following slot is the animation name.
					fAnimation = ScriptFunc.GetStackInt(stack++);
					pName1 = ScriptFunc.GetStackString(stack++);
					return mData.mObjHandle.SetTexAnim(eoh_no, fAnimation != 0, pName1);
				}
				else
				{
					throw new ScriptAssertException("_EOH_SET_TEX_ANIM: Invalid argc=" + argc);
				}
			case SCRIPT_DATA_TYPE.TYPE_STR:
				if (argc == 2)
				{
					pName1 = ScriptFunc.GetStackString(stack++);
					return mData.mObjHandle.SetTexAnim(eoh_no, true, pName1);
				}
				else
				{
					// With two names the first is applied with the flag false and the second with
					// the flag true. A failure on the first stops the script before the second is
					// set, and the second call's result becomes the return value.
					pName1 = ScriptFunc.GetStackString(stack++);
					pName2 = ScriptFunc.GetStackString(stack++);
					if (!mData.mObjHandle.SetTexAnim(eoh_no, false, pName1))
					{
						throw new ScriptAssertException("_EOH_SET_TEX_ANIM: mData.mObjHandle.SetTexAnim() fail");
					}
					return mData.mObjHandle.SetTexAnim(eoh_no, true, pName2);
				}
			default:
				throw new ScriptAssertException("_EOH_SET_TEX_ANIM: unknown data type");
		}
	}

	/// <summary>
	/// Reads the handle plus three floats in X, Y, Z order and returns SetScale's result directly,
	/// so a failure is reported to the caller rather than thrown.
	/// </summary>
	public bool _EOH_SET_SCALE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		float scale_x = ScriptFunc.GetStackFloat(stack++);
		float scale_y = ScriptFunc.GetStackFloat(stack++);
		float scale_z = ScriptFunc.GetStackFloat(stack++);

		return mData.mObjHandle.SetScale(eoh_no, scale_x, scale_y, scale_z);
	}

	public bool _EOH_SET_SHOW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int fShadow = ScriptFunc.GetStackInt(stack++);
		// Any nonzero integer counts as shown. For example, 2 gives true and 0 gives false.
		bool show = fShadow != 0 ? true : false;
		bool ret = mData.mObjHandle.SetShow(eoh_no, show);
		if (!ret)
		{
			// この関数は戻り値に注意してfalseだったら別の処理をする場合があるのでassert中止
			return true;
		}
		return true;
	}

	/// <summary>
	/// Writes the visibility flag into the slot after the handle number. The returned ret is always
	/// true here, because the false case throws.
	/// </summary>
	public bool _EOH_GET_SHOW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);

		bool v = false;
		bool ret = mData.mObjHandle.GetShow(eoh_no, ref v);
		if (ret)
		{
			ScriptFunc.SetStack(stack++, v);
		}
		else
		{
			throw new ScriptAssertException("_EOH_GET_SHOW: mData.mObjHandle.GetShow() fail eoh_no=" + eoh_no);
		}
		return ret;
	}


	public bool _EOH_SET_FRAME_SHOW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);
		int stat = ScriptFunc.GetStackInt(stack++);
		int code;
		// SetFrameShow receives code 1 for any nonzero stat and 2 for zero, so a script value of 5
		// becomes 1. _EOH_SET_FRAME_STATUS passes stat unmapped to the same call.
		if (stat != 0)
		{
			code = 1;
		}
		else
		{
			code = 2;
		}

		bool ret = mData.mObjHandle.SetFrameShow(eoh_no, name, code);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_FRAME_SHOW: mData.mObjHandle.SetFrameShow() fail");
		}
		return true;
	}

	public bool _EOH_SET_SHADOW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int fShadow = ScriptFunc.GetStackInt(stack++);
		bool shadow_on = fShadow != 0 ? true : false;
		
		bool ret = mData.mObjHandle.SetShadow(eoh_no, shadow_on);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_SHADOW: mData.mObjHandle.SetShadow() fail");
		}
		return true;
	}

	/// <summary>
	/// The Vector3 is filled field by field from three consecutive float slots before it is handed
	/// to SetTranslate.
	/// </summary>
	public bool _EOH_SET_TRANSLATE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		Vector3 pos;
		pos.x = ScriptFunc.GetStackFloat(stack++);
		pos.y = ScriptFunc.GetStackFloat(stack++);
		pos.z = ScriptFunc.GetStackFloat(stack++);

		bool ret = mData.mObjHandle.SetTranslate(eoh_no, pos);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_TRANSLATE: mData.mObjHandle.SetTranslate() fail eoh_no=" + eoh_no);
		}
		return true;
	}

	public bool _EOH_SYNC_SPRITE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int sprite_cno = ScriptFunc.GetStackInt(stack++);

		// The handle slot is re-initialised before the sprite lookup, so it stays reset even when
		// the lookup fails and the method throws.
		mData.mObjHandle.eoh[eoh_no].Init();
		CEventSprite2 sprite = GetEventSprite(sprite_cno);
		if (sprite == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_SPRITE: GetEventSprite() fail");
		}

		bool ret = mData.mObjHandle.Set(eoh_no, sprite);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SYNC_SPRITE: mData.mObjHandle.Set() fail");
		}
		return true;
	}

	public bool _EOH_SET_FOOT_SOUND_ID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int sndID = ScriptFunc.GetStackInt(stack++);

		// Returns SetFootSoundID's result directly instead of throwing on false.
		return mData.mObjHandle.SetFootSoundID(eoh_no, sndID);
	}

	public bool _EOH_SET_FRAME_STATUS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);
		int stat = ScriptFunc.GetStackInt(stack++);

		// stat is passed to SetFrameShow without the 1/2 mapping used by _EOH_SET_FRAME_SHOW. A
		// false result is ignored, and the method returns true either way.
		bool ret = mData.mObjHandle.SetFrameShow(eoh_no, name, stat);
		if (!ret)
		{
			return true;
		}
		return true;
	}

	public bool _EOH_GET_FRAME_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);
		Vector3 pos;
		pos = new Vector3();

		// On success the frame position is written as three floats in X, Y, Z order, starting at
		// the slot after the name.
		bool ret = mData.mObjHandle.GetFramePos(eoh_no, name, ref pos);
		if (ret)
		{
			ScriptFunc.SetStack(stack++, pos[0]);
			ScriptFunc.SetStack(stack++, pos[1]);
			ScriptFunc.SetStack(stack++, pos[2]);
		}
		else
		{
			throw new ScriptAssertException("_EOH_GET_FRAME_POS: mData.mObjHandle.GetFramePos() fail");
		}
		return true;
	}

	public bool _EOH_SET_SOUND_ID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int sndID = ScriptFunc.GetStackInt(stack++);

		// The integer slot is cast straight to SND_ID, with no range check in this method.
		bool ret = mData.mObjHandle.SetSoundID(eoh_no, (SND_ID)sndID);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_SOUND_ID: mData.mObjHandle.SetSoundID() fail");
		}
		return true;
	}

	public bool _EOH_GET_FRAME_STATUS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);

		// Whatever GetFrameShow returns is written into the slot after the name, with no failure
		// check.
		ScriptFunc.SetStack(stack++, mData.mObjHandle.GetFrameShow(eoh_no, name));
		return true;
	}

	public bool _EOH_SYNC_CHROBJ(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int chr_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);

		CCharacter2 pChar;
		// The handle is bound to a named frame inside the character's frame tree. The character,
		// its root frame and the named sub-frame must each exist, or the method throws at that
		// step. The character number is also passed on to Set.
		pChar = GetChara(chr_no);
		if (pChar == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_CHROBJ: GetChara() fail npc_no=" + chr_no);
		}
		mgCFrame p = pChar.GetFrame();
		if (p == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_CHROBJ: GetFrame() fail");
		}

		p = p.SearchFrame(name);
		if (p == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_CHROBJ: SearchFrame() fail name=" + name);
		}

		bool ret = mData.mObjHandle.Set(eoh_no, p, chr_no);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_SET_FRAME_STATUS: mData.mObjHandle.Set() fail");
		}
		return true;
	}

	public bool _EOH_SET_FADE_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		int flg = ScriptFunc.GetStackInt(stack++);

		// Any nonzero flag enables fading, and SetFadeFlag's result is returned directly.
		return mData.mObjHandle.SetFadeFlag(eoh_no, flg != 0);
	}

	public bool _EOH_RESET_DA_POSITION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		// With one argument, ResetDAPosition receives 5 as fade_flg. With two or more, the second
		// slot replaces it.
		int fade_flg = 5;
		if (2 <= argc)
		{
			fade_flg = ScriptFunc.GetStackInt(stack++);
		}

		bool ret = mData.mObjHandle.ResetDAPosition(eoh_no, fade_flg);
		if (!ret)
		{
			throw new ScriptAssertException("_EOH_RESET_DA_POSITION: mData.mObjHandle.ResetDAPosition() fail");
		}
		return true;
	}

	public bool _EOH_SET_SHADOW_FRAME_STATUS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);
		int stat = ScriptFunc.GetStackInt(stack++);

		// Unlike _EOH_SET_FRAME_SHOW, stat goes through unmapped and the result is returned
		// directly.
		return mData.mObjHandle.SetShadowFrameShow(eoh_no, name, stat);
	}

	/// <summary>
	/// The handlers from here to _EOH_SET_FRAME_ALPHA, plus _EOH_SET_FOOT_SE_ID and
	/// _EOH_SYNC_DOOR_PARTS, always throw, so any script that calls them stops.
	/// </summary>
	public bool _EOH_SYNC_SEARCH_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_SYNC_SEARCH_CHARA: not availe ps2 file");
	}

	public bool _EOH_NORMAL_DRIVE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_NORMAL_DRIVE: not availe ps2 file");
	}

	public bool _EOH_SYNC_EDIT_OBJ(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_SYNC_EDIT_OBJ: not availe ps2 file");
	}

	public bool _EOH_SET_FRAME_ALPHA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_SET_FRAME_ALPHA: not availe ps2 file");
	}

	public bool _EOH_SYNC_FUNCP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Sync CFuncPoint
		// usage:
		// EOH_SYNC_FUNCP(0, eoh1name1, 1, eoh1name2, 0, eoh2name);

		CMap pMap;
		// The main map is fetched before any argument is read, so a missing map throws without
		// consuming stack slots.
		if (!(pMap = mData.mEventScene.GetMainMap()))
		{
			throw new ScriptAssertException("_EOH_SYNC_FUNCP: GetMainMap() fail");
		}

		int eoh_no = ScriptFunc.GetStackInt(stack++);

		int pno;
		string p;
		string name = string.Empty;

		CMapParts pParts;
		CFuncPoint pFuncp = null;
		// The slot after the handle number selects the lookup route. An integer place number
		// searches that place part. A non-empty place name searches the named part. An empty place
		// name searches the map's own FuncPointMngr. Any other slot type leaves pFuncp null, so
		// the method throws below.
		switch (stack.GetStackType())
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				pno = ScriptFunc.GetStackInt(stack++);
				name = ScriptFunc.GetStackString(stack++);

				pParts = pMap.GetPlaceParts(pno);
				if (!pParts)
				{
					throw new ScriptAssertException("_EOH_SYNC_FUNCP: GetPlaceParts( pno) fail pno=" + pno);
				}
				pFuncp = pParts.FuncPointMngr.Search(name);
				break;
			case SCRIPT_DATA_TYPE.TYPE_STR:
				p = ScriptFunc.GetStackString(stack++);
				name = ScriptFunc.GetStackString(stack++);

				if(p != string.Empty)
				{
					pParts = pMap.GetPlaceParts(p);
					if (!pParts)
					{
						throw new ScriptAssertException("_EOH_SYNC_FUNCP: GetPlaceParts( pname) fail pname=" + p);
					}
					pFuncp = pParts.FuncPointMngr.Search(name);
				}
				else
				{
					pFuncp = pMap.FuncPointMngr.Search(name);
				}
				break;
		}

		// A missing point named "torode" is only logged and the script continues with true. Every
		// other missing name throws.
		if (!pFuncp)
		{
			if(name == "torode")
			{
				Debug.Log("torode FuncPoint not found");

				return true;
			}
			throw new ScriptAssertException("_EOH_SYNC_FUNCP: canot find CFuncPoint");
		}

		// Returns Set's result directly rather than throwing on false.
		return mData.mObjHandle.Set(eoh_no, pFuncp);
	}

	public bool _EOH_SET_FOOT_SE_ID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_SET_FOOT_SE_ID: not availe ps2 file");
	}

	public bool _EOH_SYNC_DOOR_PARTS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_EOH_SYNC_DOOR_PARTS: not availe ps2 file");
	}

	public bool _EOH_GET_FRAME_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 rot;
		rot = new Vector3();
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		string name = ScriptFunc.GetStackString(stack++);

		// On success the frame rotation is written as three floats, starting at the slot after the
		// name.
		bool ret = mData.mObjHandle.GetFrameRot(eoh_no, name, ref rot);
		if (ret)
		{
			ScriptFunc.SetStack(stack++, rot[0]);
			ScriptFunc.SetStack(stack++, rot[1]);
			ScriptFunc.SetStack(stack++, rot[2]);
		}
		else
		{
			throw new ScriptAssertException("_EOH_GET_FRAME_ROT: mData.mObjHandle.GetFrameRot() fail");
		}

		return true;
	}

	public bool _EOH_SET_CHENGE_END(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int eoh_no = ScriptFunc.GetStackInt(stack++);
		// Writes 1 when CheckMotionEnd reports the motion finished and 0 otherwise, into the slot
		// after the handle number.
		bool end = mData.mObjHandle.CheckMotionEnd(eoh_no);
		int flg = end ? 1 : 0;
		ScriptFunc.SetStack(stack++, flg);
		return true;
	}

	public bool _EOH_SYNC_FIELD_TBOX(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The treasure object is looked up from param.str of the scene's current event data. This
		// means the handler depends on an event being active, not on any script argument besides
		// the handle number.
		dqCScene pScene = (dqCScene)(object)mData.mEventScene;
		CSceneEventData pData = pScene.GetEventData();

		if (pData == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX: pScene.GetEventData() fail");
		}

		int eoh_no = ScriptFunc.GetStackInt(stack++);

		CCharacter2 pChar = field_sub.pFieldTreasureObj(pScene, pData.param.str);

		if(pChar == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX: field_sub.pFieldTreasureObj() fail");
		}

		// This Set overload takes -1 and the character, whereas _EOH_SYNC_CHROBJ passes a frame
		// and a character number.
		bool ret = mData.mObjHandle.Set(eoh_no, -1, pChar);

		if(!ret)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX: mData.mObjHandle.Set() fail");
		}

		return true;
	}

	public bool _EOH_SYNC_FIELD_TBOX_HUTA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene pScene = (dqCScene)(object)mData.mEventScene;
		CSceneEventData pData = pScene.GetEventData();

		if (pData == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX_HUTA: pScene.GetEventData() fail");
		}

		int eoh_no = ScriptFunc.GetStackInt(stack++);
		CCharacter2 pChar = field_sub.pFieldTreasureObj(pScene, pData.param.str);
		if(pChar == null)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX_HUTA: field_sub.pFieldTreasureObj() fail");
		}
    	// Binds the handle to the frame named "futa" under the same treasure object that
    	// _EOH_SYNC_FIELD_TBOX uses. -1 is passed where _EOH_SYNC_CHROBJ passes a character
    	// number.
    	mgCFrame pFrame = pChar.GetFrame().SearchFrame("futa");

	    bool ret = mData.mObjHandle.Set(eoh_no, pFrame, -1);
		if(!ret)
		{
			throw new ScriptAssertException("_EOH_SYNC_FIELD_TBOX_HUTA: mData.mObjHandle.Set() fail");
		}

		return true;
	}

	public bool _ZERO_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Exactly three slots are required, and all three are overwritten with 0.0f.
		if( argc != 3 )
		{
			throw new ScriptAssertException("_ZERO_VECTOR:Invalid arg num[" + argc + "]");
		}

		ScriptFunc.SetStack(stack++, 0.0f);
		ScriptFunc.SetStack(stack++, 0.0f);
		ScriptFunc.SetStack(stack++, 0.0f);

 		return true;
	}
	public bool _NORMAL_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();
		Vector3 v = Vector3.zero;

		// With argc 3, the vector in the first three slots is normalized in place. With argc 4,
		// those slots are skipped and the vector is read starting at the fourth. In both forms the
		// result goes to the first three slots, through stack rather than pStack.
		switch( argc )
		{
			case 3 :
				v[0] = pStack.GetStackPtrFloat();
				pStack.Inc();
				v[1] = pStack.GetStackPtrFloat();
				pStack.Inc();
				v[2] = pStack.GetStackPtrFloat();
				pStack.Inc();
				break;
			case 4 :
				pStack.Add(3);
				v = pStack.GetVector();
				break;
			default :
				throw new ScriptAssertException("_NORMAL_VECTOR:Invalid arg num[" + argc + "]");
		}

		// Vector3.Normalize leaves a zero-length vector as zero instead of dividing by zero.
		v.Normalize();

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}
	public bool _COPY_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();

		// Six or more arguments are accepted and anything past the source vector is ignored. The
		// first three slots are the destination, and the vector read after them is copied there.
		if( argc < 6 )
		{
			throw new ScriptAssertException("_COPY_VECTOR:Invalid arg num[" + argc + "]");
		}

		pStack.Add(3);
		Vector3 v = pStack.GetVector();

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}
	public bool _ADD_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();
		Vector3 v;
		Vector3 vd1 = Vector3.zero;
		Vector3 vd2 = Vector3.zero;

		// With argc 6 the first operand is the three float slots that also receive the result, and
		// the second operand is the vector after them. With argc 9, both operands come after the
		// three output slots. For example, (1,2,3) plus (4,5,6) writes 5, 7, 9 into the first
		// three slots.
		switch( argc )
		{
			case 6 :
				vd1[0] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd1[1] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd1[2] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd2 = pStack.GetVector();
				break;
			case 9 :
				pStack.Add(3);
				vd1 = pStack.GetVector();
				pStack.Add(3);
				vd2 = pStack.GetVector();
				break;
			default :
				throw new ScriptAssertException("_ADD_VECTOR:Invalid arg num[" + argc + "]");
		}

		v = vd1 + vd2;

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}
	public bool _SUB_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();
		Vector3 v;
		Vector3 vd1 = Vector3.zero;
		Vector3 vd2 = Vector3.zero;

		switch( argc )
		{
			case 6 :
				vd1[0] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd1[1] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd1[2] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd2 = pStack.GetVector();
				break;
			case 9 :
				pStack.Add(3);
				vd1 = pStack.GetVector();
				pStack.Add(3);
				vd2 = pStack.GetVector();
				break;
			default :
				throw new ScriptAssertException("_SUB_VECTOR:Invalid arg num[" + argc + "]");
		}

		// The order is first minus second. For example, (5,5,5) and (1,2,3) give 4, 3, 2.
		v = vd1 - vd2;

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}
	public bool _SCALE_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();
		Vector3 v;
		Vector3 vd = Vector3.zero;
		float s;

		// With argc 4 the vector is the three in-place slots and the scale is at the fourth. With
		// argc 7 the vector starts after the three output slots and the scale comes three slots
		// later. For example, (1,2,3) with a scale of 2 writes 2, 4, 6.
		switch( argc )
		{
			case 4 :
				vd[0] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd[1] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd[2] = pStack.GetStackPtrFloat();
				pStack.Inc();
				s = pStack.GetFloat();
				break;
			case 7 :
				pStack.Add(3);
				vd = pStack.GetVector();
				pStack.Add(3);
				s = pStack.GetFloat();
				break;
			default :
				throw new ScriptAssertException("_SCALE_VECTOR:Invalid arg num[" + argc + "]");
		}

		v = vd * s;

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}
	public bool _DIV_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptStack pStack = stack.CloneVal();
		Vector3 v;
		Vector3 vd = Vector3.zero;
		float s;

		switch( argc )
		{
			case 4 :
				vd[0] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd[1] = pStack.GetStackPtrFloat();
				pStack.Inc();
				vd[2] = pStack.GetStackPtrFloat();
				pStack.Inc();
				s = pStack.GetFloat();
				break;
			case 7 :
				pStack.Add(3);
				vd = pStack.GetVector();
				pStack.Add(3);
				s = pStack.GetFloat();
				break;
			default :
				throw new ScriptAssertException("_DIV_VECTOR:Invalid arg num[" + argc + "]");
		}

		// Any divisor whose absolute value is below this threshold throws. This covers 0 and -0
		// and stops the script instead of producing infinities.
		if(Mathf.Abs(s) < 1.401298e-22f)
		{
			throw new ScriptAssertException("_DIV_VECTOR:Divide by zero");
		}
		v = vd / s;

		ScriptFunc.SetStack(stack++, v[0]);
		ScriptFunc.SetStack(stack++, v[1]);
		ScriptFunc.SetStack(stack++, v[2]);

 		return true;
	}

	public bool _DIST_VECTOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 vd1, vd2;
		float d;

		// This handler reads and advances stack itself instead of a clone. With argc 4 it writes
		// the length of the vector at the start into the slot after it, so (3,4,0) gives 5. With
		// argc 7 it writes the distance between two vectors into the slot after the second one.
		switch( argc )
		{
			case 4 :
				vd1 = stack.GetVector();
				stack.Add(3);
				d = vd1.magnitude;
				break;
			case 7 :
				vd1 = stack.GetVector();
				stack.Add(3);
				vd2 = stack.GetVector();
				stack.Add(3);
 
				d = Vector3.Distance(vd1, vd2);
				break;
			default :
				throw new ScriptAssertException("_DIST_VECTOR:Invalid arg num[" + argc + "]");
		}

		ScriptFunc.SetStack(stack++, d);

 		return true;
	}
	public bool _DIST_VECTOR2(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Delegates to _DIST_VECTOR with the same arguments, so both names behave identically.
		return _DIST_VECTOR(stack, argc, ref retry, obj);
	}



	public bool _SQRT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if( argc != 2 )
		{
			throw new ScriptAssertException("_SQRT:Invalid arg num[" + argc + "]");
		}

		// Mathf.Sqrt of a negative input gives NaN, which is written back without a check.
		float fValue = ScriptFunc.GetStackFloat(stack++);

		ScriptFunc.SetStack(stack++, Mathf.Sqrt(fValue));
		
		return true;
	}

	public bool _ATAN2F(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if( argc != 3 )
		{
			throw new ScriptAssertException("_ATAN2F:Invalid arg num[" + argc + "]");
		}

		// The arguments are taken in y, x order, and the result is in radians. For example, y 1
		// and x 0 gives about 1.5708.
		float y = ScriptFunc.GetStackFloat(stack++);
		float x = ScriptFunc.GetStackFloat(stack++);
		
		ScriptFunc.SetStack(stack++, Mathf.Atan2(y, x));
		
		return true;
	}

	public bool _ANGLE_CMP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if( argc != 4 )
		{
			throw new ScriptAssertException("_ANGLE_CMP:Invalid arg num[" + argc + "]");
		}

		float cu = ScriptFunc.GetStackFloat(stack++);
		float tg = ScriptFunc.GetStackFloat(stack++);
		float pw = ScriptFunc.GetStackFloat(stack++);
		
		// Takes three floats and writes mgAngleCmp's result into the fourth slot.
		ScriptFunc.SetStack(stack++, mg_calc.mgAngleCmp(cu, tg, pw));
		
		return true;
	}

	public bool _ANGLE_LIMIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if( argc != 1 )
		{
			throw new ScriptAssertException("_ANGLE_LIMIT:Invalid arg num[" + argc + "]");
		}
		// The single slot is both input and output: its float is replaced in place by
		// mgAngleLimit's result.
		ScriptFunc.SetStack(stack, mg_calc.mgAngleLimit(stack.GetStackPtrFloat()));
		stack++;
		return true;
	}

	public bool _GET_RAND(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if( argc != 2 )
		{
			throw new ScriptAssertException("_GET_RAND:Invalid arg num[" + argc + "]");
		}

		// The type of the argument slot decides the behaviour. A float gives a float in [0, value]
		// inclusive, while an integer gives an int in [0, value) with the top excluded, so 3
		// yields 0, 1 or 2. The result goes into the second slot.
		if(stack.GetStackType() == SCRIPT_DATA_TYPE.TYPE_FLOAT)
		{
			float fValue = ScriptFunc.GetStackFloat(stack++);

			ScriptFunc.SetStack(stack++, UnityEngine.Random.Range(0.0f, fValue));
		}
		else
		{
			int iValue = ScriptFunc.GetStackInt(stack++);

			ScriptFunc.SetStack(stack++, UnityEngine.Random.Range(0, iValue));
		}
		return true;
	}

	/// <summary>
	/// Writes the distance from point p to the segment s-t, or -1 when p's projection falls outside
	/// the segment. For example, with s=(0,0,0), t=(10,0,0) and p=(4,3,0): len is 10, d is 4, the
	/// foot point is (4,0,0) and the result is 3. With p=(12,1,0), d is 12, so -1 is written.
	/// </summary>
	public bool _LINE_POINT_DIST(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 s = stack.GetVector();
		stack.Add(3);
 
 		Vector3 t = stack.GetVector();
		stack.Add(3);
 
 		Vector3 p = stack.GetVector();
		stack.Add(3);
		Vector3 sp, st;
 
 		float len = mg_calc.mgDistVector(s, t);
		mg_calc.mgVu0SubVector(out sp, p, s);
		mg_calc.mgVu0SubVector(out st, t, s);
		mg_calc.mgVu0Normalize(out st, st);
		// d is the signed length of (p - s) along the unit direction from s to t, measured from s.
		float d = mg_calc.mgVu0InnerProduct(sp, st);

		if (d < 0.0f || d > len)
		{
			ScriptFunc.SetStack(stack++, -1.0f);
			return true;
		}
		// The foot point s + dir*d is rebuilt into st, so the distance below is measured
		// perpendicular to the segment.
		mg_calc.mgVu0ScaleVector(out st, st, d);
		mg_calc.mgVu0AddVector(out st, s, st);
		d = mg_calc.mgDistVector(p, st);
 		ScriptFunc.SetStack(stack++, d);
		return true;
 	}

	public bool _ADD_CHARA_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 v, pos;
		int chr_no = ScriptFunc.GetStackInt(stack++);
		// The offset vector follows the character number, and the character's current position is
		// moved by it.
		v = stack.GetVector();
 		stack.Add(3);
 
  		CCharacter2 pChar = ((dqCScene)(object)mData.mEventScene).GetCharacter(chr_no);
		if (pChar == null)
		{
			throw new ScriptAssertException("_ADD_CHARA_POS: Character is NULL chr_no=" + chr_no);
		}

		pos = pChar.GetPosition();
 		mg_calc.mgVu0AddVector(out pos, pos, v);
 		pChar.SetPosition(pos);
 		return true;
 	}
 
 	public bool _ADD_CHARA_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 v, rot;
		int chrno = ScriptFunc.GetStackInt(stack++);
		v = stack.GetVector();
 		stack.Add(3);
 
  		CCharacter2 pChar = ((dqCScene)(object)mData.mEventScene).GetCharacter(chrno);
		if (pChar == null)
		{
			throw new ScriptAssertException("_ADD_CHARA_ROT: Character is NULL chr_no=" + chrno);
		}

		// Each component of the summed rotation is passed through mgAngleLimit before being stored
		// back on the character.
		rot = pChar.GetRotation();
  		mg_calc.mgVu0AddVector(out rot, rot, v);
 		rot[0] = mg_calc.mgAngleLimit(rot[0]);
 		rot[1] = mg_calc.mgAngleLimit(rot[1]);
 		rot[2] = mg_calc.mgAngleLimit(rot[2]);
 		pChar.SetRotation(rot);
		return true;
	}
 
 	public bool _GET_PARTS_ORIGIN(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int i, part_num;
		CMapParts[] parts = new CMapParts[8];
		Vector3 v;
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		float l = ScriptFunc.GetStackFloat(stack++);
		CMap pmap = null;
 		if (!(pmap = mData.mEventScene.GetMainMap()))
		{
			throw new ScriptAssertException("_GET_PARTS_ORIGIN: GetMainMap() fail");
		}
		mgVu0FBOX box;
 		box = new mgVu0FBOX();

 		// Builds a cube of half-size l around v. For example, v=(10,0,5) with l=2 gives min
 		// (8,-2,3) and max (12,2,7).
 		for (i = 0; i < 3; i++)
		{
			box.max[i] = v[i] + l;
			box.min[i] = v[i] - l;
		}
 		// At most 8 parts fit in the array. A result of zero or less throws, so the loop below
 		// always has at least one part.
 		part_num = pmap.GetPlaceParts(box, parts, 8);
 		if (part_num <= 0)
		{
			throw new ScriptAssertException("_GET_PARTS_ORIGIN: GetPlaceParts() fail");
		}
	 
 		Vector3 nearest_pos = Vector3.zero;
 		float distance = float.MaxValue;

		// The part whose position is closest to v wins. The strict comparison keeps the earlier
		// part on a tie. The winner's position is written into the three slots after the four
		// input slots.
		for (i = 0; i < part_num; i++)
		{
			Vector3 part_pos = parts[i].GetPosition();

			float dist = Vector3.Distance(v, part_pos);
			if( dist < distance )
			{
				nearest_pos = part_pos;
				distance = dist;
			}
		}

		ScriptFunc.SetStack(stack++, nearest_pos.x);
		ScriptFunc.SetStack(stack++, nearest_pos.y);
		ScriptFunc.SetStack(stack++, nearest_pos.z);

		return true;
	}

 	public bool _CTRLC_STEP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl pCamera = GetCamera();
		// Advances the camera by a fixed step of 1.0.
		pCamera.Step(1.0f);
		return true;
	}

	public bool _CTRLC_SET_ROTATE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The float argument is passed straight to the camera's SetRotate.
		float frt = ScriptFunc.GetStackFloat(stack++);
		CCameraControl pCamera = GetCamera();
		pCamera.SetRotate(frt);
		return true;
	}
}
