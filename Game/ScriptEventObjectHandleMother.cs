/*
 * Holds a fixed table of event-object slots and routes script commands, addressed by slot number,
 * to whatever a slot currently points at: a character, a map part or piece, a sprite, a character
 * frame or a collision point. A slot is filled by one of the Set overloads, which record its kind,
 * and emptied again by Init or Clear. Most operations check the slot number, throwing
 * ScriptAssertException outside 0 to 31, and then switch on the slot's kind. Positions and
 * rotations of several kinds pass through the current event's world placement taken from
 * App.mainEvent.mScriptData. Map-object changes are also copied into ResumeExtensionData unless a
 * debug switch turns that off.
 */
using System;
using UnityEngine;

//------------------------
//	イベントオブジェクトの母
//------------------------
public class ScriptEventObjectHandleMother
{
	/// <summary>
	/// Size of the slot table, so valid slot numbers run from 0 to 31; every range check below
	/// compares against mObject.Length, which equals this value.
	/// </summary>
	public const int EOH_NUM	= 32;		// イベントオブジェクトの数
	/// <summary>
	/// One handle per slot, all created in the constructor and reused for the object's whole life;
	/// slots are cleared and refilled, never replaced.
	/// </summary>
	protected ScriptEventObjectHandle[]	mObject;
	protected ScriptFunctionData	mFunc;

	//==========================================================================
	public ScriptEventObjectHandleMother()
	{
		// Each slot is given its own handle up front, so later calls can index any slot without a
		// null check on the handle itself.
		mObject		= new ScriptEventObjectHandle[EOH_NUM];
		for(int i = 0;i < mObject.Length;i++){ mObject[i] = new ScriptEventObjectHandle(); }
		// Puts every freshly made handle into its cleared state before any Set call fills it.
		Init();
	}

	/// <summary>
	/// Read afresh on each access from the main event, so coordinate conversion and world rotation
	/// always follow the script data current at the time of the call.
	/// </summary>
	protected ScriptFunctionData mData	 { get{ return App.mainEvent.mScriptData; } }
	/// <summary>
	/// Hands out the table itself, so changes made through it reach the slots directly and skip the
	/// range and kind checks below.
	/// </summary>
	public ScriptEventObjectHandle[]	eoh { get { return mObject; } }

	//==========================================================================
	//==========================================================================
	//	初期化
	//==========================================================================
	public void	Init()
	{
		for(int i = 0;i < mObject.Length;i++){
			mObject[i].Init();
		}
	}

	/// <summary>
	/// Clears only the character slots whose stored character number equals chrid; frame slots
	/// filled with the same chrid, and all other kinds, keep their contents.
	/// </summary>
	public void	Init( int chrid)
	{
		for(int i = 0;i < mObject.Length;i++){
			if(mObject[i].mKind == ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR && mObject[i].mChara_no == chrid){
				mObject[i].Init();
			}
		}
	}

	//==========================================================================
	//	EOHに対象データのセット
	//==========================================================================
	//	キャラ
	public bool Set( int no,int cno,CCharacter2 chr)
	{
		// Each Set overload checks the slot number, then passes the matching kind tag and the
		// target to the handle, returning whatever the handle's Set reports.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	mObject[no].Set( ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR,cno,chr);
	}
	//	マップパーツ
	public bool Set( int no,CObjectFrame obj,bool f)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	mObject[no].Set( ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ,obj,f);
	}
	//	スプライト
	public bool Set( int no,CEventSprite2 sprite)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	mObject[no].Set( ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE,sprite);
	}
	//	キャラフレーム
	public bool Set( int no,mgCFrame frame, int chrid)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		// The chrid here records which character the frame belongs to; a later Init(chrid) does
		// not clear this slot, because it matches character slots only.
		return	mObject[no].Set( ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ,frame, chrid);
	}
	//	衝突判定
	public bool Set( int no,CFuncPoint point)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	mObject[no].Set( ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP,point);
	}
	public bool Clear( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		// Clearing is the same reset the constructor applies, so a cleared slot has the empty kind
		// and the kind-checked operations treat it like a slot never filled.
		mObject[no].Init();
		return true;
	}

	//	ロード終了検査
	public bool IsReady( int no)
	{
		// Used to wait until a slot's target can be driven: characters, sprites, frames and
		// collision points report ready at once, while an empty slot reports false.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:	return	true;
		// A map object counts as ready only once its Unity-side object exists and reports IsBuilt;
		// a missing Unity object or an unbuilt one gives false, and a map object of any other
		// class falls through to false as well.
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			// A map-object slot with no object attached is a broken slot, so this throws rather
			// than reporting not ready.
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			if(mObject[no].mMapobj is CMapParts){
				if(((CMapParts)(mObject[no].mMapobj)).unityMapParts == null){ return(false); }
				if(((CMapParts)(mObject[no].mMapobj)).IsBuilt){ return(true); }
			}else if(mObject[no].mMapobj is CMapPiece){
				if(((CMapPiece)(mObject[no].mMapobj)).unityMapPiece == null){ return(false); }
				if(((CMapPiece)(mObject[no].mMapobj)).IsBuilt){ return(true); }
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:	return	true;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:	return	true;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:	return	true;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING:	break;
		}
		return	false;
	}

	//==========================================================================
	//	EOH操作関数
	//==========================================================================
	//	位置
	public bool	SetPos( int no,Vector3 pos)
	{ return(	SetPos( no,pos.x,pos.y,pos.z)); }
	/// <summary>
	/// Script coordinates are local to the event; kinds placed in the world go through
	/// mData.CalcPosWorldCoord first, while screen sprites and frames take the numbers as given.
	/// </summary>
	public bool	SetPos( int no,float x,float y,float z)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		Vector3	vec	= new Vector3(x,y,z);
		switch(mObject[no].mKind)
		{
		// Character positions are always converted to world coordinates, whatever the slot's
		// world-coordinate flag says.
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			vec	= mData.CalcPosWorldCoord(vec);
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChara.SetPosition( vec.x,vec.y,vec.z);
			// After moving, the character is stepped by 1.0 at once, so the new position is
			// applied in this call rather than on a later update.
			mObject[no].mChara.DrawStep( 1.0f);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			// Map objects honour the slot's world-coordinate flag; with the flag clear, x, y and z
			// are applied as given.
			if(mObject[no].mWorld_coord_f){ vec	= mData.CalcPosWorldCoord(vec);}
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mMapobj.SetPosition( vec.x,vec.y,vec.z);
			// The value recorded for resume is the final one applied, so after conversion it holds
			// world coordinates, not the script's local ones.
			if(!DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA){
				ResumeExtensionData.SetEohPos( no, vec.x, vec.y, vec.z);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			// Screen sprites take the raw values, primitive sprites get the world conversion, and
			// a sprite of any other type is left where it is while the call still returns true.
			if(mObject[no].mSprite.GetSpriteType() == CEventSprite2.SPRITETYPE.EST_SCREEN){
				mObject[no].mSprite.SetPosition(vec);
			}else if(mObject[no].mSprite.GetSpriteType() == CEventSprite2.SPRITETYPE.EST_PRIM){
				vec	= mData.CalcPosWorldCoord(vec);
				mObject[no].mSprite.SetPosition(vec);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChrobj.SetPosition(vec);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			// A collision point moves only when the slot's world-coordinate flag is set; with it
			// clear, nothing changes and true is still returned.
			if(mObject[no].mWorld_coord_f){
				vec	= mData.CalcPosWorldCoord(vec);
				if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
				mObject[no].mFuncp.SetPosition( vec);
			}
			break;
		// An empty slot is accepted silently and reports success, whereas an unknown kind throws.
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING:	break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}
	/// <summary>
	/// Mirror of SetPos: reads each target's position and undoes the world conversion with
	/// CalcPosWorldCoordGyaku wherever SetPos would have applied CalcPosWorldCoord, so a set
	/// followed by a get returns script-local values.
	/// </summary>
	public bool	GetPos( int no,ref Vector3 vec)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mChara.GetPosition();
			vec	= mData.CalcPosWorldCoordGyaku(vec);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mMapobj.GetPosition();
			// As in SetPos, a map object is only converted back when its slot was flagged for
			// world coordinates.
			if(mObject[no].mWorld_coord_f){ vec	= mData.CalcPosWorldCoordGyaku(vec); }
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			vec = mObject[no].mSprite.GetPosition();
			// Only primitive sprites are converted back; screen sprites report their position
			// unchanged.
			if(mObject[no].mSprite.GetSpriteType() == CEventSprite2.SPRITETYPE.EST_PRIM){
				vec	= mData.CalcPosWorldCoordGyaku(vec);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mChrobj.GetPosition();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mFuncp.GetPosition();
			// Collision points are always converted back here, even though SetPos converts them
			// only when the world-coordinate flag is set.
			vec	= mData.CalcPosWorldCoordGyaku(vec);
			break;
		// An empty slot leaves vec as the caller passed it and still returns true; any other
		// unknown kind returns false.
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING:	break;
		default:	return false;
		}
		return	true;
	}

	//	向き
	public bool	SetRot( int no,Vector3 vec)
	{ return(	SetRot( no,vec.x,vec.y,vec.z)); }
	/// <summary>
	/// Rotations are offset by the event's world rotation for kinds that live in the world, with
	/// the y angle passed through mgAngleLimit after the offset.
	/// </summary>
	public bool	SetRot( int no,float x,float y,float z)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		Vector3	vec	= new Vector3(x,y,z);
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			// The whole world rotation vector is added, not just y. For example, a script y of 1.0
			// with world_rot.y of 0.5 becomes 1.5 before mgAngleLimit is applied to it.
			vec	+= mData.mEvInfo.world_rot;
			vec.y	= mg_calc.mgAngleLimit(vec.y);
			mObject[no].mChara.SetRotation(vec.x,vec.y,vec.z);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			// Map objects get the world offset only when flagged for world coordinates; otherwise
			// the angles go through untouched, with no limiting.
			if(mObject[no].mWorld_coord_f){
				vec	+= mData.mEvInfo.world_rot;
				vec.y	= mg_calc.mgAngleLimit(vec.y);
			}
			mObject[no].mMapobj.SetRotation(vec.x,vec.y,vec.z);
			if(!DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA){
				// As with position, the rotation stored for resume is the one after any world
				// offset has been added.
				ResumeExtensionData.SetEohRot( no, vec.x, vec.y, vec.z);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			// Sprites turn only in the screen plane, so only z is used and x and y are dropped.
			mObject[no].mSprite.SetRotZ(vec.z);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			// A frame whose name is "C3" receives the vector as an added rotation, with y limited
			// first; any other frame has its rotation set outright from the unlimited values.
			if(mObject[no].mChrobj.GetName().Equals("C3"))
			{
				vec.y = mg_calc.mgAngleLimit(vec.y);
				mObject[no].mChrobj.SetAddRotation(vec);
			}else{
				mObject[no].mChrobj.SetRotation(vec.x,vec.y,vec.z);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			// Collision points always get the world offset, unlike their position, which depends
			// on the flag.
			vec	+= mData.mEvInfo.world_rot;
			vec.y	= mg_calc.mgAngleLimit(vec.y);
			mObject[no].mFuncp.SetRotation(vec);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING:	break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}
	/// <summary>
	/// Inverse of SetRot for the y axis only: world_rot.y is subtracted and the result limited,
	/// while x and z come back as the target stores them, with no world offset removed.
	/// </summary>
	public bool	GetRot( int no,ref Vector3 vec)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mChara.GetRotation();
			// Example: a stored y of 1.5 with world_rot.y of 0.5 returns 1.0 after mgAngleLimit,
			// matching what SetRot was given for y.
			vec.y	-= mData.mEvInfo.world_rot.y;
			vec.y	= mg_calc.mgAngleLimit(vec.y);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mMapobj.GetRotation();
			if(mObject[no].mWorld_coord_f){
				vec.y	-= mData.mEvInfo.world_rot.y;
				vec.y	= mg_calc.mgAngleLimit(vec.y);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			// Sprites hold only a screen-plane angle, so x and y are reported as zero.
			vec.x	= 0.0f;
			vec.y	= 0.0f;
			vec.z	= mObject[no].mSprite.GetRotZ();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			// Frames are read back as stored, with no world offset; for a "C3" frame this gives
			// its current rotation, which is not necessarily the value last passed to SetRot.
			vec	= mObject[no].mChrobj.GetRotation();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mFuncp.GetRotation();
			if(mObject[no].mWorld_coord_f){
				vec.y	-= mData.mEvInfo.world_rot.y;
				vec.y	= mg_calc.mgAngleLimit(vec.y);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING:	break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}

	//	モーション
	public bool	SetMotion( int no,string name,MTN type)
	{ return(	SetMotion( no,name,type,-1)); }
	public bool	SetMotion( int no,string name,MTN type,float step)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		// Only character slots play motions; any other kind returns false without throwing.
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ return(false); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		mObject[no].mChara.SetMotion(name,type);
		// The motion is stepped by zero straight after it is chosen, advancing no time.
		mObject[no].mChara.StepMotion(0);
		return	true;
	}
	/// <summary>
	/// Designed for polling from scripts: an empty slot reports not finished, any non-character
	/// kind reports finished at once with a log line, and a character reports its own motion state.
	/// </summary>
	public bool	CheckMotionEnd( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind == ScriptEventObjectHandle.EOHKIND.EOH_KIND_NOTHING){ return(false); }
		// Returning true here means a script waiting on a non-character slot moves on immediately
		// instead of waiting forever.
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			Debug.Log("kind error ret true:" + mObject[no].mKind + " no=" + no);
			return(true);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data" + " no=" + no); }
		return	mObject[no].mChara.CheckMotionEnd();
	}
	public bool	SetMotionTrg( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	true;
	}
	public bool	GetSeqStatus( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		return	true;
	}
	public bool	SetStep( int no,float step)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		// Step changes need a character slot; any other kind is treated as a script error and
		// throws.
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		mObject[no].mChara.SetStep( step);
		return	true;
	}
	public bool	SetChangeStep( int no,float step)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		mObject[no].mChara.SetChangeStep( step);
		return	true;
	}
	public bool	ResetMotion( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		mObject[no].mChara.ResetMotion();
		return	true;
	}

	// テクスチャアニメ関連
	public bool	SetTexAnim( int no, bool flag,string name)
	{
		// Unlike most operations, an out-of-range slot returns false here instead of throwing, and
		// a non-character slot returns true with no change.
		if(no < 0 || mObject.Length <= no){ return(false); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ return(true); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		// With flag set, the named texture animation is turned on; with flag clear, a name turns
		// off only that one, and a null name turns off all of them.
		if(flag){ mObject[no].mChara.TexAnimeOn(name); }
		else if(name != null){ mObject[no].mChara.TexAnimeOff(name); }
		else{ mObject[no].mChara.TexAnimeAllOff(); }

		return(true);
	}


	//	スケール
	public bool	SetScale( int no,Vector3 vec)
	{ return(	SetScale( no,vec.x,vec.y,vec.z)); }
	/// <summary>
	/// Scale is passed through as given for every kind, with no world conversion. Unlike SetPos,
	/// there is no case for an empty slot, so an empty slot throws a kind error.
	/// </summary>
	public bool	SetScale( int no,float x,float y,float z)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChara.SetScale( x,y,z);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mMapobj.SetScale( x, y, z);
			if(!DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA){
				// Only map objects record scale for resume, and the raw values are what get
				// stored.
				ResumeExtensionData.SetEohScale( no, x, y, z);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			// Sprites are two-dimensional, so z is ignored.
			mObject[no].mSprite.SetScale( x,y);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChrobj.SetScale(x,y,z);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mFuncp.SetScale(new Vector3(x,y,z));
			break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}
	/// <summary>
	/// Reads back scale per kind; frames have no case here, so a frame slot throws, as does an
	/// empty slot.
	/// </summary>
	public bool	GetScale( int no,ref Vector3 vec)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mChara.GetScale();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mMapobj.GetScale();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			vec.x	= mObject[no].mSprite.GetScaleW();
			vec.y	= mObject[no].mSprite.GetScaleH();
			// A sprite's depth scale is reported as zero because the sprite keeps only width and
			// height.
			vec.z	= 0;
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			vec	= mObject[no].mFuncp.GetScale();
			break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}

	//	表示非表示
	public bool	SetShow( int no,bool show)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		// Visibility applies to characters, map objects and collision points; sprites, frames and
		// empty slots return false without change.
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChara.Show(show);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mMapobj.Show(show);
			if(!DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA){
				// Only map objects store their visibility for resume.
				ResumeExtensionData.SetEohEnable( no, show);
			}
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			// A collision point has no show call; its on_flg is used as the shown state.
			mObject[no].mFuncp.on_flg	= show;
			break;
		default:	return	false;
		}
		return	true;
	}
	/// <summary>
	/// Reads the state SetShow changes; characters and map objects report IsEnable, and collision
	/// points report on_flg.
	/// </summary>
	public bool	GetShow( int no,ref bool show)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			show	= mObject[no].mChara.IsEnable();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			show	= mObject[no].mMapobj.IsEnable();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_FUNCP:
			if(mObject[no].mFuncp == null){ throw new ScriptAssertException("null data"); }
			show	= mObject[no].mFuncp.on_flg;
			break;
		// Sprites, character frames and empty slots, which SetShow does not change, leave show
		// as it was.
		default:	break;
		}
		return	true;
	}


	//	フレーム操作
	//	フレーム検索
	public mgCFrame SearchFrame( int no, string name)
	{
		// Looks up a named frame under the character's root frame. A missing root is an error and
		// throws, but a missing name only logs and returns null, so callers must check the result.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		mgCFrame	root	= mObject[no].mChara.GetFrame();
		if(root == null){ throw new ScriptAssertException("GetFrame error"); }
		mgCFrame	frame	= root.SearchFrame( name);
		if(frame == null){
			Debug.Log("SearchFrame error name=" + name);
			return	null;
		}
		return	frame;
	}

	//	表示非表示
	public bool	SetFrameShow( int no,string name,int status)
	{
		// A non-character slot or a frame name that is not found both return false, so scripts can
		// toggle optional frames without failing.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ return(false); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		
		mgCFrame	frame	= SearchFrame( no,name);
		if(frame == null){
			Debug.Log("null object");
			return(false);
		}
		// status is passed straight to the frame as its draw attribute.
		frame.SetDrawAttr( status);
		return	true;
	}
	//	影表示非表示
	public bool	SetShadow( int no,bool flag)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		// The shadow is controlled through the event scene's SHADOW_OFF status for this slot's
		// character number: showing the shadow clears that status and hiding it sets it.
		if(flag){ App.mainEvent.mScriptData.mEventScene.ResetStatus( SCNID.CHARA,mObject[no].mChara_no,SCN_ST.SHADOW_OFF); }
		else{ App.mainEvent.mScriptData.mEventScene.SetStatus( SCNID.CHARA,mObject[no].mChara_no,SCN_ST.SHADOW_OFF); }

		return	true;
	}
	//	影フレーム表示非表示
	public bool	SetShadowFrameShow( int no,string name,int status)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	true;
	}
	//	フレーム移動
	public bool	SetTranslate( int no,Vector3 trans)
	{
		// Moves a whole character through its root frame, or a single frame slot directly; the
		// offset is not converted to world coordinates, and every other kind throws.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			mgCFrame	root	= mObject[no].mChara.GetFrame();
			if(root == null){ throw new ScriptAssertException("null data"); }
			root.SetTranslate(trans);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ:
			if(mObject[no].mChrobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChrobj.SetTranslate(trans);
			break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}

	//	色
	public bool	SetColor( int no,Vector4 col)
	{
		// Characters and map objects take only the alpha in w, with x, y and z ignored; sprites
		// take the full colour. Other kinds, including empty slots, throw.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mChara.SetCharaAlpha(col.w);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			mObject[no].mMapobj.SetObjAlpha(col.w);
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			// The Vector4 is converted to a Color component for component, so x, y, z and w become
			// r, g, b and a.
			mObject[no].mSprite.SetColor((Color)col);
			break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}
	public bool GetColor( int no,ref Vector4 col)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		switch(mObject[no].mKind)
		{
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR:
			if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
			// Characters and map objects store no tint, so the colour part is filled with a fixed
			// 128 in x, y and z and only w carries the real alpha.
			col.x = col.y = col.z = 128;
			col.w = mObject[no].mChara.GetCharaAlpha();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_MAPOBJ:
			if(mObject[no].mMapobj == null){ throw new ScriptAssertException("null data"); }
			col.x = col.y = col.z = 128;
			col.w = mObject[no].mMapobj.GetObjAlpha();
			break;
		case ScriptEventObjectHandle.EOHKIND.EOH_KIND_SPRITE:
			if(mObject[no].mSprite == null){ throw new ScriptAssertException("null data"); }
			col	= mObject[no].mSprite.GetColor();
			break;
		default:	throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		return	true;
	}


	// 再生しているモーションの名前
	public string	GetNowMotionName( int no)
	{
		// Reports the name of the motion the character is playing; only character slots are
		// accepted, and any other kind throws.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		return	mObject[no].mChara.GetNowMotionName();
	}
	// 再生しているモーションのタイプ
	public int	GetNowMotionType( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	0;
	}
	// モーションタイプの強制設定
	public int	SetNowMotionType( int no,int type)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	1;
	}
	// モーションのセグメントの状態
	public int	GetNowMotionStatus( int no)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	0;
	}
	// 現在時間の設定
	public int	SetMotionNowTime( int no, float time)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	1;
	}
	// ウェイトタイムの設定
	public int	SetMotionWaitTime( int no, float wait)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	1;
	}

	//	足音設定
	public bool	SetFootSoundID( int no, int id)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		// The id is passed to the character unchanged as its footstep sound number.
		mObject[no].mChara.SetFootSeNo(id);

		return	true;
	}

	//	キャラデータの取得
	public CCharacter2 GetCharacter( int no)
	{
		return	mObject[no].mChara;
	}
	
	//	フレームの座標を取得する
	public bool	GetFramePos( int no, string name, ref Vector3 pos)
	{
		// Returns a named frame's position in world space; unlike SetFrameShow, a name that is not
		// found throws here instead of returning false.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		mgCFrame	frame	= SearchFrame( no,name);
		if(frame == null){ throw new ScriptAssertException("null data"); }
		// The position written is the frame's world position as reported by GetWorldPosition0,
		// with no conversion back to event-local coordinates, unlike GetPos.
		frame.GetWorldPosition0(out pos);

		return	true;
	}

	//	フレームの向きを取得する
	//	そのフレームが向いている方向を算出する
	public bool	GetFrameRot( int no,string name,ref Vector3 rot)
	{
		// Works out where a named frame is pointing in world space, as a pitch and a yaw in
		// radians, from the frame's own forward axis.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){
			throw new ScriptAssertException("kind error:" + mObject[no].mKind);
		}
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		mgCFrame	frame	= SearchFrame( no,name);
		if(frame == null){ throw new ScriptAssertException("null data"); }

		{
			Matrix4x4	m = new Matrix4x4();
			Vector3		v;

			// The frame node's local-to-world matrix holds its full world rotation and scale,
			// including that of every parent, so the result reflects the pose of the whole
			// character.
			m = frame.unityNode.localToWorldMatrix;

			// Column 3 holds the translation; it is cleared so that only rotation and scale act on
			// the axis transformed below.
			m.SetColumn(3,new Vector3(0,0,0));			// translateの影響を除くため

			v	= new Vector3(0,0,1);

			// Local forward (0,0,1) is carried into world space and normalized, so the scale kept
			// in the matrix does not affect the angles computed next.
			v	= m.MultiplyVector(v);
			v.Normalize();

			// Pitch is minus the angle of the direction above the horizontal, and yaw is its
			// heading around y. For example, (0, 0.7071, 0.7071) gives x = -π/4 and y = 0, and (1,
			// 0, 0) gives x = 0 and y = π/2. Roll cannot be recovered from one axis, so z is
			// always 0.
			rot.x	= mg_calc.mgAngleLimit(-Mathf.Atan2(v.y,Mathf.Sqrt(v.x * v.x + v.z * v.z)));
			rot.y	= mg_calc.mgAngleLimit(Mathf.Atan2(v.x,v.z));
			rot.z	= 0;
		}

		return	true;
	}

	//	SE ID 設定
	public bool	SetSoundID( int no, SND_ID	id)
	{
		// Assigns a sound id to a character slot; any other kind or a missing character throws
		// before the id is set.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ throw new ScriptAssertException("kind error:" + mObject[no].mKind); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		mObject[no].mChara.SetSoundID(id);

		return	true;
	}

	//	フレーム表示検査
	public bool	GetFrameShow( int no,string name)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ throw new ScriptAssertException("kind error:" + mObject[no].mKind); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		return	false;
	}

	//	fadeフラグの設定（キャラ影）
	public bool	SetFadeFlag( int no,bool flag)
	{
		// Passes the fade flag to the character; only character slots are accepted, and any other
		// kind throws.
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ throw new ScriptAssertException("kind error:" + mObject[no].mKind); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }

		mObject[no].mChara.SetFadeFlag( flag);

		return	true;
	}
	//	DA追加
	public bool	ResetDAPosition( int no,int num)
	{
		if(no < 0 || mObject.Length <= no){ throw new ScriptAssertException("index overflow:" + no); }
		if(mObject[no].mKind != ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR){ return(false); }
		if(mObject[no].mChara == null){ throw new ScriptAssertException("null data"); }
		
		return	true;
	}
}
