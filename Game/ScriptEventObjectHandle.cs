/*
 * Holds one script-event target: a character, map object, sprite, character-object frame or
 * function point. A single untyped slot stores whichever target was set, and mKind records which
 * one it is. Each Set overload checks that the kind matches its argument type and that the target
 * is not null, throwing ScriptAssertException otherwise.
 */
using UnityEngine;

public class ScriptEventObjectHandle
{
	public ScriptEventObjectHandle()
	{
		Init();
	}

	/// <summary>
	/// Clears the handle. The Set overloads write only the fields they take, so mChara_no and
	/// mWorld_coord_f keep their earlier values unless Init runs first.
	/// </summary>
	public void Init()
	{
		mKind = EOHKIND.EOH_KIND_NOTHING;
		mChara_no = -1;
		mWorld_coord_f = true;
		mUnionVal = null;
	}

	/// <summary>
	/// On success this overload and the others always return true; bad input throws instead.
	/// </summary>
	public bool Set(EOHKIND kind, int cno, CCharacter2 chr)
	{
		if (   chr == null
			|| kind != EOHKIND.EOH_KIND_CHAR)
		{
			throw new ScriptAssertException("arg error kind:"+kind+" chr:"+chr);
		}
		mKind = kind;
		mChara_no = cno;
		mChara = chr;

		return true;
	}

	public bool Set(EOHKIND kind, CObjectFrame obj, bool f)
	{
		if (   obj == null
			|| kind != EOHKIND.EOH_KIND_MAPOBJ )
		{
			throw new ScriptAssertException("arg error kind:"+kind+" obj:"+obj);
		}
		mKind = kind;
		mMapobj = obj;
		mWorld_coord_f = f;

		return true;
	}

	public bool Set(EOHKIND kind, CEventSprite2 sprite)
	{
		if (   sprite == null
			|| kind != EOHKIND.EOH_KIND_SPRITE )
		{
			throw new ScriptAssertException("arg error kind:"+kind+" sprite:"+sprite);
		}
		mKind = kind;
		mSprite = sprite;

		return true;
	}

	/// <summary>
	/// Here mChara_no stores chrid, so what that field means depends on mKind.
	/// </summary>
	public bool Set(EOHKIND kind, mgCFrame frame, int chrid)
	{
		if (   frame == null
			|| kind != EOHKIND.EOH_KIND_CHROBJ )
		{
			throw new ScriptAssertException("arg error kind:"+kind+" frame:"+frame);
		}
		mKind = kind;
		mChrobj = frame;
		mChara_no = chrid;

		return true;
	}

	public bool Set(EOHKIND kind, CFuncPoint point)
	{
		if (   point == null
			|| kind != EOHKIND.EOH_KIND_FUNCP )
		{
			throw new ScriptAssertException("arg error kind:"+kind+" point:"+point);
		}
		mKind = kind;
		mFuncp = point;

		return true;
	}


	public enum EOHKIND {
		EOH_KIND_NOTHING = -1,
		EOH_KIND_CHAR,
		EOH_KIND_MAPOBJ,
		EOH_KIND_SPRITE,
		EOH_KIND_CHROBJ,
		EOH_KIND_FUNCP,
		EOH_KIND_NUM,
	};

	public EOHKIND mKind;
	public int mChara_no;
	public bool mWorld_coord_f;
	/// <summary>
	/// Every typed property below casts this one slot, so reading one that differs from what was
	/// stored throws InvalidCastException; a null slot casts without error.
	/// </summary>
	protected object mUnionVal;

	public CCharacter2 mChara {
		get { return (CCharacter2)mUnionVal; }
		set { mUnionVal = value; }
	}
	public CObjectFrame mMapobj {
		get { return (CObjectFrame)mUnionVal; }
		set { mUnionVal = value; }
	}
	public CEventSprite2 mSprite {
		get { return (CEventSprite2)mUnionVal; }
		set { mUnionVal = value; }
	}
	public mgCFrame mChrobj {
		get { return (mgCFrame)mUnionVal; }
		set { mUnionVal = value; }
	}
	public CFuncPoint mFuncp {
		get { return (CFuncPoint)mUnionVal; }
		set { mUnionVal = value; }
	}
}
