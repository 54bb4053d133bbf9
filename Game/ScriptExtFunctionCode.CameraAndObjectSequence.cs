/*
 * Script-callable functions that take their arguments off a ScriptStack in call order and pass
 * them to a sprite, to the one camera sequence in mData.mCameraSeq, or to an object sequence
 * looked up by number through GetObjSeq. Each function reads a fixed list of values. Where a
 * function compares argc, that count turns optional trailing values on and off, and otherwise
 * defaults fill in. A failed sprite or sequence lookup throws ScriptAssertException. Every
 * function that does not throw returns true. Only the two CHECK functions write a result back onto
 * the stack, and none of the functions here reads retry or obj.
 */
using UnityEngine;

public partial class ScriptExtFunctionCode
{
//arg0:eventspriteid arg1:x arg2:y
	public bool _SPRITE_SET_SCALE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Each postfix stack++ hands the current slot to the reader and then advances, so values
		// come off in the order the script passed them: id, then x scale, then y scale.
		int id = ScriptFunc.GetStackInt(stack++);
		float x = ScriptFunc.GetStackFloat(stack++);
		float y = ScriptFunc.GetStackFloat(stack++);
		CEventSprite2 es = this.GetEventSprite(id);
		// All three arguments are read before the lookup is checked, so a bad id still uses up its
		// scale values before the exception is thrown.
		if( es == null){
			throw new ScriptAssertException("_SPRITE_SET_SCALE: GetEventSprite( id) fail id="+id);
		}
		
		es.SetScale( x, y);
		
		return true;
	}

	/// <summary>
	/// Takes a sprite id and an integer blend value, and passes the integer to SetAlphaBlend
	/// unchanged; a sprite that cannot be found raises the same kind of exception as
	/// _SPRITE_SET_SCALE.
	/// </summary>
	public bool _SPRITE_SET_ALPHAB(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int id = ScriptFunc.GetStackInt(stack++);
		int ab = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 es = this.GetEventSprite(id);
		if( es == null){
			throw new ScriptAssertException("_SPRITE_SET_ALPHAB: GetEventSprite( id) fail id="+id);
		}
		
		es.SetAlphaBlend(ab);
		
		return true;
	}
	//////////////////
	//カメラシーケンス
	//
	public bool _CMRS_CHECK(ScriptStack stack,int argc,ref int retry,object obj)
	{
		// The value is inverted, so the script gets true while the camera sequence has not ended
		// and false once CheckEnd reports the end, which fits a wait loop that repeats while the
		// result is true.
		ScriptFunc.SetStack(stack++, !mData.mCameraSeq.CheckEnd() );	//0ならfalse
		
		return true;
	}
	public bool _CMRS_INIT(ScriptStack stack,int argc,ref int retry,object obj)
	{
		// Clears the one shared camera sequence; every later _CMRS_ call builds on
		// mData.mCameraSeq, so steps set before this call are dropped by Clear.
		mData.mCameraSeq.Clear();
		
		return true;
	}
	public bool _CMRS_PR_DELAY( ScriptStack stack,int argc,ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		// The frame count goes to PRDelay as read, with no check, so zero or negative values reach
		// the sequence unchanged.
		mData.mCameraSeq.PRDelay(frm);
		return true;
	}
	public bool _CMRS_SET_POS(ScriptStack stack,int argc,ref int retry,object obj)
	{
		Vector3 v = Vector3.zero;
		// The Vector3 indexer maps 0, 1 and 2 to x, y and z, so the three floats fill the vector
		// in script order.
		v[0] = ScriptFunc.GetStackFloat(stack++);
		v[1] = ScriptFunc.GetStackFloat(stack++);
		v[2] = ScriptFunc.GetStackFloat(stack++);
		
		mData.mCameraSeq.SetPos( v );
		
		return true;
	}
	public bool _CMRS_SET_REF(ScriptStack stack,int argc,ref int retry,object obj)
	{
		Vector3 v = Vector3.zero;
		v[0] = ScriptFunc.GetStackFloat(stack++);
		v[1] = ScriptFunc.GetStackFloat(stack++);
		v[2] = ScriptFunc.GetStackFloat(stack++);
		
		mData.mCameraSeq.SetRef( v );
		
		return true;
	}
	public bool _CMRS_MOVE( ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Takes two vectors and then a frame count, seven values in all. The first three floats go
		// to pos and the next three to pos2, in the order Move takes them.
		Vector3 pos = Vector3.zero;
		Vector3 pos2 = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		pos[2] = ScriptFunc.GetStackFloat(stack++);
		pos2[0] = ScriptFunc.GetStackFloat(stack++);
		pos2[1] = ScriptFunc.GetStackFloat(stack++);
		pos2[2] = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		
		mData.mCameraSeq.Move( pos, pos2, frm );
		
		return true;
	}
	public bool _CMRS_MOVE_REF( ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 pos = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		pos[2] = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		
		mData.mCameraSeq.MoveRef( pos, frm );
		
		return true;
	}
	public bool _CMRS_INIT_PAS(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.InitPas();
		
		return true;
	}
	public bool _CMRS_SET_PAS_FRM(ScriptStack stack, int argc,ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.SetPasFrm(frm);
		return true;
	}
	public bool _CMRS_ADD_PAS( ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Both vectors are filled field by field before they are used, which satisfies definite
		// assignment without a zero start. The first three floats are the ref vector and the last
		// three the pos vector, the reverse of the pos-first order in _CMRS_MOVE.
		Vector3 posRef;
		Vector3 posPos;
		posRef.x = ScriptFunc.GetStackFloat(stack++);
		posRef.y = ScriptFunc.GetStackFloat(stack++);
		posRef.z = ScriptFunc.GetStackFloat(stack++);
		posPos.x = ScriptFunc.GetStackFloat(stack++);
		posPos.y = ScriptFunc.GetStackFloat(stack++);
		posPos.z = ScriptFunc.GetStackFloat(stack++);
		
		mData.mCameraSeq.AddPas( posRef, posPos );
		
		return true;
	}
	public bool _CMRS_START_PAS(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.StartPas();
		return true;
	}
	public bool _CMRS_AHD_DELAY( ScriptStack stack, int argc,ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.AHDDelay(frm);
		return true;
	}
	public bool _CMRS_SET_ANGLE(ScriptStack stack,int argc,ref int retry,object obj)
	{
		float angle = ScriptFunc.GetStackFloat(stack++);
		mData.mCameraSeq.SetAngle(angle);
		return true;
	}
	public bool _CMRS_SET_HEIGHT(ScriptStack stack, int argc, ref int retry,object obj)
	{
		float height = ScriptFunc.GetStackFloat(stack++);
		mData.mCameraSeq.SetHeight(height);
		return true;
	}
	public bool _CMRS_SET_DIST( ScriptStack stack, int argc, ref int retry,object obj)
	{
		float dist = ScriptFunc.GetStackFloat( stack++);
		mData.mCameraSeq.SetDist( dist);
		return true;
	}
	public bool _CMRS_SET_AHD( ScriptStack stack, int argc,ref int retry,object obj)
	{
		float ang = ScriptFunc.GetStackFloat(stack++);
		float height = ScriptFunc.GetStackFloat(stack++);
		float dist= ScriptFunc.GetStackFloat(stack++);
		
		// The three floats are passed to SetAHD in the order they were read: ang, height, dist.
		mData.mCameraSeq.SetAHD( ang, height, dist );
		return true;
	}
	
	/// <summary>
	/// Same first three values as _CMRS_SET_AHD, followed by an integer frame count handed to
	/// MoveAHD.
	/// </summary>
	public bool _CMRS_MOVE_AHD( ScriptStack stack,int argc,ref int retry,object obj)
	{
		float ang = ScriptFunc.GetStackFloat(stack++);
		float height = ScriptFunc.GetStackFloat(stack++);
		float dist = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		
		mData.mCameraSeq.MoveAHD( ang, height, dist, frm );
		return true;
	}
	public bool _CMRS_SYNC_OBJ( ScriptStack stack, int argc,ref int retry,object obj)
	{
		Vector3 v = Vector3.zero;
		int eoh_no;
		int delay=0;
		float sync, @as, lk ;
		string motname=null;
		
		// More than two arguments selects the long form, which always reads seven values: object
		// number, three position floats, then sync, as and lk. Values eight and nine are optional.
		if( argc > 2){
			//arg0;objid, argvec:pos arg4:sync arg5:as arg6:lk
			eoh_no = ScriptFunc.GetStackInt(stack++);
			v[0] = ScriptFunc.GetStackFloat(stack++);
			v[1] = ScriptFunc.GetStackFloat(stack++);
			v[2] = ScriptFunc.GetStackFloat(stack++);
			sync = ScriptFunc.GetStackFloat(stack++);
			@as = ScriptFunc.GetStackFloat(stack++);
			lk = ScriptFunc.GetStackFloat(stack++);
			
			// With argc 8 a motion name is read and delay stays 0. With argc 9 a delay follows as
			// well. With 7 or fewer, motname stays null.
			if( argc >= 8){
				motname = ScriptFunc.GetStackString(stack++);
			}
			if( argc >= 9){
				delay = ScriptFunc.GetStackInt(stack++);
			}
			mData.mCameraSeq.SetSyncObj( eoh_no, v, sync, @as, lk, delay, motname );
		}else {
			//arg0:objid arg1:motname
			eoh_no = ScriptFunc.GetStackInt( stack++);
			if( argc >= 2){
				motname = ScriptFunc.GetStackString( stack++);
			}
			mData.mCameraSeq.SetSyncObj( eoh_no, motname );
			
		}

		return true;
	}
	public bool _CMRS_RELEASE_OBJ( ScriptStack stack, int argc,ref int retry,object obj)
	{
		// Takes no arguments and ends whatever sync was set by _CMRS_SYNC_OBJ through
		// ReleaseSyncObj.
		mData.mCameraSeq.ReleaseSyncObj();
		return true;
	}
	public bool _CMRS_FADE_DELAY( ScriptStack stack, int argc, ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.FadeDelay(frm);
		return true;
	}
	public bool _CMRS_FADE_INIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mCameraSeq.FadeInit();
		return true;
	}
	public bool _CMRS_FADE_IN(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		float r=0, g=0, b=0;
		// The colour is read only when argc is exactly 4; any other count leaves r, g and b at 0.
		// For example, a call with just 30 frames fades with (0,0,0), and a call with 2 or 3
		// arguments reads only the frame count.
		if( argc == 4){
			r = ScriptFunc.GetStackFloat(stack++);
			g = ScriptFunc.GetStackFloat(stack++);
			b = ScriptFunc.GetStackFloat(stack++);
		}
		mData.mCameraSeq.FadeIn(frm,r,g,b);
		return true;
	}
	public bool _CMRS_FADE_OUT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++ );
		float r=0, g=0,b=0;
		// Same argc rule as _CMRS_FADE_IN: four arguments give frames plus r, g, b, and any other
		// count uses 0 for all three colour values.
		if( argc == 4){
			r = ScriptFunc.GetStackFloat(stack++);
			g = ScriptFunc.GetStackFloat(stack++);
			b = ScriptFunc.GetStackFloat(stack++);
		}
		mData.mCameraSeq.FadeOut( frm,r,g,b );
		
		return true;
	}
	
	public bool _CMRS_PR_SLOWING( ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The float p comes before the integer frame count; the script must pass them in that
		// order or they are read as the wrong types.
		float p = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt( stack++);
		mData.mCameraSeq.PRSlowing( p, frm );
		return true;
	}
	public bool _CMRS_AHD_SLOWING( ScriptStack stack, int argc, ref int retry, object obj)
	{
		float p = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		// Same two-value layout as _CMRS_PR_SLOWING, float first and then frames, forwarded to
		// AHDSlowing.
		mData.mCameraSeq.AHDSlowing( p, frm );
		return true;
	}
	public bool _CMRS_AHD_KEEP(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.AHDKeep();
		return true;
	}
	public bool _CMRS_AHD_RETURN(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.AHDReturn();
		return true;
	}
	public bool _CMRS_PR_KEEP(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.PRKeep();
		return true;
	}
	public bool _CMRS_PR_RETURN(ScriptStack stack,int argc,ref int retry,object obj)
	{
		mData.mCameraSeq.PRReturn();
		return true;
	}
	public bool _CMRS_QUAKE_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.QuakeDelay(frm);
		return true;
	}
	public bool _CMRS_QUAKE(ScriptStack stack,int argc,ref int retry,object obj)
	{
		Vector3 v;
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		// Three floats for the vector, then an integer frame count, passed to Quake.
		mData.mCameraSeq.Quake(v,frm);
		return true;
	}
	public bool _CMRS_MOVE2( ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector3 pos = Vector3.zero;
		Vector3 pos2 = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		pos[2] = ScriptFunc.GetStackFloat(stack++);
		pos2[0] = ScriptFunc.GetStackFloat(stack++);
		pos2[1] = ScriptFunc.GetStackFloat(stack++);
		pos2[2] = ScriptFunc.GetStackFloat(stack++);
		// Compared with _CMRS_MOVE, this form adds an integer accel before the frame count and a
		// float p after it, nine values in all.
		int accel = ScriptFunc.GetStackInt(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		float p = ScriptFunc.GetStackFloat(stack++);
		
		mData.mCameraSeq.Move2( pos, pos2, accel, frm, p );
		
		return true;
	}
	public bool _CMRS_MOVE_AHD2( ScriptStack stack,int argc,ref int retry,object obj)
	{
		float ang = ScriptFunc.GetStackFloat(stack++);
		float height = ScriptFunc.GetStackFloat(stack++);
		float dist = ScriptFunc.GetStackFloat(stack++);
		int accel = ScriptFunc.GetStackInt(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		float p = ScriptFunc.GetStackFloat(stack++);
		
		// Adds accel and p around the frame count in the same order as _CMRS_MOVE2, six values in
		// total.
		mData.mCameraSeq.MoveAHD2( ang, height, dist, accel,frm,p);
		return true;
	}
	public bool _CMRS_CHARA_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
		int frm = ScriptFunc.GetStackInt(stack++ );
		mData.mCameraSeq.CharaDelay(frm);
		return true;
	}
	public bool _CMRS_CHARA_ATTACH( ScriptStack stack, int argc, ref int retry,object obj)
	{
		int eoh_no= ScriptFunc.GetStackInt(stack++);
		float offset =ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		// Reads an object number, a float offset and a frame count, and hands them to CharaAttach
		// in that order.
		mData.mCameraSeq.CharaAttach(eoh_no, offset, frm);
		return true;
	}
	public bool _CMRS_MOVE_POS( ScriptStack stack, int argc,ref int retry,object obj)
	{
		Vector3 v = Vector3.zero;
		v[0] = ScriptFunc.GetStackFloat(stack++);
		v[1] = ScriptFunc.GetStackFloat(stack++);
		v[2] = ScriptFunc.GetStackFloat(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.MovePos(v, frm);
		return true;
	}
	public bool _CMRS_QUAKE2( ScriptStack stack, int argc, ref int retry,object obj)
	{
		int reftime;
		Vector3 v;
		// The vector is built with new Vector3(), so it starts at zero before the indexer writes
		// x, y and z; the fourth value is an integer named reftime rather than a frame count.
		v = new Vector3();
		v[0] = ScriptFunc.GetStackFloat(stack++);
		v[1] = ScriptFunc.GetStackFloat(stack++);
		v[2] = ScriptFunc.GetStackFloat(stack++);
		reftime = ScriptFunc.GetStackInt(stack++);
		mData.mCameraSeq.Quake2(v, reftime);
		return true;
	}
	
	public bool _CMRS_MOVE_REF2(ScriptStack stack,int argc, ref int retry,object obj)
	{
		Vector3 pos = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		pos[2] = ScriptFunc.GetStackFloat(stack++);
		int accel = ScriptFunc.GetStackInt(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		float p = ScriptFunc.GetStackFloat(stack++);
		
		// Same accel, frames, p tail as the other "2" variants, after a single reference vector.
		mData.mCameraSeq.MoveRef2( pos, accel,frm, p);
		return true;
	}
	public bool _CMRS_MOVE_POS2( ScriptStack stack,int argc, ref int retry, object obj)
	{
		Vector3 pos = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		pos[2] = ScriptFunc.GetStackFloat(stack++);
		int accel = ScriptFunc.GetStackInt(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		float p = ScriptFunc.GetStackFloat(stack++);
		
		// Same layout as _CMRS_MOVE_REF2, but the vector goes to MovePos2.
		mData.mCameraSeq.MovePos2( pos, accel, frm, p );
		return true;
	}
	
	public bool _CMRS_ANXIETY( ScriptStack stack, int argc, ref int retry,object obj)
	{
		// Defaults for every argument count: parallel (1,1,1), the speed constant below, and
		// reftime 0.
		Vector3 parallel = Vector3.one;
		float speed = 0.012271847f;
		int reftime = 0;
		
		// Only argc 1 and 5 read anything. With 1, only reftime is read. With 5, parallel x, y, z,
		// speed and reftime are read in that order. Any other count reads nothing and Anxiety gets
		// the defaults.
		switch( argc){
		case 1:
			reftime = ScriptFunc.GetStackInt(stack++);
		break;
		case 5:
			parallel.x = ScriptFunc.GetStackFloat(stack++);
			parallel.y = ScriptFunc.GetStackFloat(stack++);
			parallel.z = ScriptFunc.GetStackFloat(stack++);
			speed = ScriptFunc.GetStackFloat(stack++);
			reftime = ScriptFunc.GetStackInt(stack++);
		break;
		}
		mData.mCameraSeq.Anxiety( speed, parallel, reftime );
		return true;
	}
	////////////////////
	//オブジェクトシーケンス	
	//
	public bool _OBJS_CHECK(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		// GetObjSeq picks an object sequence by the number given as the first argument; a null
		// result stops the script with an exception instead of a null dereference.
		if( seq == null){
			throw new ScriptAssertException("_OBJS_CHECK:CSceneObjSeq is NULL");
		}
		// As in _CMRS_CHECK, the pushed value is the negation of CheckEnd, so the script sees true
		// while this object sequence is still running.
		ScriptFunc.SetStack(stack++, !seq.CheckEnd() );	//0ならfalse
		
		return true;
	}
	public bool _OBJS_INIT(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_INIT:CSceneObjSeq is NULL");
		}
		// Clear acts only on the sequence chosen by number; other object sequences and the camera
		// sequence keep their steps.
		seq.Clear();

		return true;
	}
	public bool _OBJS_SYNC_OBJ(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum arg1:eoh_no
		CSceneObjSeq seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SYNC_OBJ:CSceneObjSeq is NULL");
		}
		
		// The object number is the second argument and is read only after the lookup has
		// succeeded; a missing sequence throws before it is read.
		seq.SetEohNo( ScriptFunc.GetStackInt(stack++) );
		
		return true;
	}
	public bool _OBJS_POS_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum arg1:frame
		CSceneObjSeq seq;
		int n;
		// Both values are read before the lookup, so the sequence number comes first and the frame
		// count second in script order.
		n = ScriptFunc.GetStackInt(stack++);
		int fr = ScriptFunc.GetStackInt(stack++ );
		seq = this.GetObjSeq( n );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_POS_DELAY:CSceneObjSeq is NULL");
		}
		seq.PosDelay(fr);
		
		return true;
	}
	public bool _OBJS_SET_POS(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3 pos
		CSceneObjSeq seq;
		Vector3 v;
		// The sequence number is kept in n so the exception message can report it together with
		// the position and argc.
		int n = ScriptFunc.GetStackInt(stack++);
		seq = this.GetObjSeq( n );
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		// The message joins seqnum, the three position values and argc into one string, for
		// example "seqnum=3pos=1:0:2: argc=4", which shows the values that were read when the
		// lookup failed.
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SET_POS: GetObjSeq(seqnum) fail seqnum="+ n +"pos=" + v[0]+":"+ v[1] +":"+ v[2]+": argc="+argc);
		}
		seq.SetPos(v);
		
		return true;
	}
	public bool _OBJS_MOVE(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3 posvec
//arg4 frame
//arg5 mode
		CSceneObjSeq seq;
		Vector3 v;
		int frame;
		// mode defaults to 0 and is read only when argc is 6 or more; argc 5 gives number, vector
		// and frame count with mode 0.
		int mode = 0;
		
		seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		frame = ScriptFunc.GetStackInt(stack++);
		if( argc >= 6){
			mode = ScriptFunc.GetStackInt(stack++);
		}
		if( seq == null){
			throw new ScriptAssertException("_OBJS_MOVE:CSceneObjSeq is NULL");
		}
		seq.Move(v,frame,mode);
		
		return true;
	}
	public bool _OBJS_INIT_PAS(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq;
		
		seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_INIT_PAS:CSceneObjSeq is NULL");
		}
		seq.InitPas();
		
		return true;
	}
	public bool _OBJS_SET_PAS_FRM(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SET_PAS_FRM:CSceneObjSeq is NULL");
		}
		
		// The frame value is read after the null check, so for a missing sequence only the number
		// has been taken off the stack.
		seq.SetPasFrm(ScriptFunc.GetStackInt(stack++) );
		
		return true;
	}
	public bool _OBJS_ADD_PAS(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg 1,2,3 posvec
		CSceneObjSeq seq;
		Vector3 v;
		int n = ScriptFunc.GetStackInt(stack++);
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		// All four values are read before the lookup, so the vector is taken off the stack even
		// when the sequence number is bad.
		seq = this.GetObjSeq(n );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_ADD_PAS:CSceneObjSeq is NULL");
		}
		seq.AddPas(v);
		
		return true;
	}
	public bool _OBJS_START_PAS(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1 mode
		CSceneObjSeq seq;
		int mode =0;
		int n = ScriptFunc.GetStackInt(stack++);
		
		seq = this.GetObjSeq( n );
		// A second argument, when given, sets the mode passed to StartPas; with only the number,
		// StartPas receives 0.
		if( argc >= 2){
			mode = ScriptFunc.GetStackInt(stack++);
		}
		if( seq == null){
			throw new ScriptAssertException("_OBJS_START_PAS:CSceneObjSeq is NULL");
		}
		seq.StartPas(mode);
		
		return true;
	}
	public bool _OBJS_ROT_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1 frames
		CSceneObjSeq seq;
		
		int n = ScriptFunc.GetStackInt(stack++);
		int r = ScriptFunc.GetStackInt(stack++);
		
		seq = this.GetObjSeq( n );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_ROT_DELAY:CSceneObjSeq is NULL");
		}
		// The frame count, read as the second argument, goes to RotDelay after the lookup
		// succeeds.
		seq.RotDelay(r);
		
		return true;
	}
	public bool _OBJS_SET_ROT(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3 rot vec
		CSceneObjSeq seq =this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		Vector3 v;
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SET_ROT:CSceneObjSeq is NULL");
		}
		// The three floats fill x, y and z in order, and the full vector is passed to SetRot.
		seq.SetRot(v);
		
		return true;
	}
	public bool _OBJS_ROTATION(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3 rotvec
//arg4.frames
		CSceneObjSeq seq;
		Vector3 v;
		int frame;
		int n = ScriptFunc.GetStackInt(stack++);
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		frame = ScriptFunc.GetStackInt(stack++);
		seq = this.GetObjSeq( n );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_ROTATION:CSceneObjSeq is NULL");
		}
		// Takes a rotation vector and a frame count, and passes both to Rotation on the chosen
		// sequence.
		seq.Rotation(v,frame);
		
		return true;
	}
	public bool _OBJS_REFERENCE(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3:refvec
//arg4.frame
		CSceneObjSeq refseq;
		Vector3 v;
		int frame;
		int n = ScriptFunc.GetStackInt(stack++);
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		frame = ScriptFunc.GetStackInt(stack++);

		refseq = this.GetObjSeq( n );
		if( refseq == null){
			throw new ScriptAssertException("_OBJS_REFERENCE:CSceneObjSeq is NULL");
		}
		// The vector and the frame count go to Reference on the sequence chosen by the first
		// argument.
		refseq.Reference(v,frame);
		
		return true;
	}
	public bool _OBJS_MOTION_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1 frames
		CSceneObjSeq seq;
		int n = ScriptFunc.GetStackInt(stack++);
		int fr = ScriptFunc.GetStackInt(stack++);
		seq = this.GetObjSeq(n);
		if( seq == null){
			throw new ScriptAssertException("_OBJS_MOTION_DELAY:CSceneObjSeq is NULL");
		}
		seq.MotionDelay(fr ); //アニメ遅延セットする
		
		return true;
	}
	public bool _OBJS_SET_MOTION(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1:motion name
//arg2:mode
//arg3:frame_len
		CSceneObjSeq seq;
		string str;
		// Defaults used when optional values are missing: argc 2 plays the named motion with
		// MTN.PLAY and a frame length of -1.
		MTN mode= MTN.PLAY;
		float frmlen=-1.0f;
		
		seq = GetObjSeq(ScriptFunc.GetStackInt(stack++));
		str = ScriptFunc.GetStackString(stack++);
		if( argc >= 3){
			// The integer is cast straight to MTN, so the script passes the enum's numeric value.
			mode = (MTN)ScriptFunc.GetStackInt(stack++);
		}
		if( argc >= 4){
			frmlen = ScriptFunc.GetStackFloat(stack++);
		}
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SET_MOTION:CSceneObjSeq is NULL");
		}
		seq.SetMotion(str, mode,frmlen);	//モーションを予約する、終了時待ち時間つき
		
		return true;
	}
	public bool _OBJS_NEXT_MOTION(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1:motion name
//arg2:mode
//arg3:frame_len
		CSceneObjSeq seq;
		string str;
		MTN mode= MTN.PLAY;
		float frmlen=-1.0f;
		
		// Same argument layout and defaults as _OBJS_SET_MOTION, but the motion goes to
		// NextMotion.
		seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		str = ScriptFunc.GetStackString(stack++);
		if( argc >= 3){
			mode = (MTN)ScriptFunc.GetStackInt(stack++);
		}
		if( argc >= 4){
			frmlen = ScriptFunc.GetStackFloat(stack++);
		}
		if( seq == null){
			throw new ScriptAssertException("_OBJS_NEXT_MOTION:CSceneObjSeq is NULL");
		}
		seq.NextMotion(str, mode,frmlen);	//モーションを予約する、終了時待ち時間つき
		
		return true;
	}
	public bool _OBJS_MOTION_WAIT(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq;
		seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_MOTION_WAIT:CSceneObjSeq is NULL");
		}
		seq.MotionWait();	//アニメ終了まで待つ
		
		return true;
	}
	public bool _OBJS_SEQ_MOT_TRG(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0 id
		int id = ScriptFunc.GetStackInt(stack++);
		// The sequence is chosen by the single argument, and the failure message includes that id.
		CSceneObjSeq os = this.GetObjSeq(id);
		if( os == null){
			throw new ScriptAssertException("_OBJS_SEQ_MOT_TRG: GetObjSeq( id) fail id="+id);
		}
		os.SetMotionTrg();
		
		return true;
	}
	public bool _OBJS_CHENGE_STEP( ScriptStack stack, int argc, ref int retry, object obj)
	{
//arg0:id arg1:advance
		CSceneObjSeq os;
		// Default step used when no second argument is given.
		float a=0.2f;
		int id = ScriptFunc.GetStackInt(stack++);
		
		if( argc >= 2){
			a = ScriptFunc.GetStackFloat(stack++);
		}
		
		os = GetObjSeq(id);
		if( os == null){
			throw new ScriptAssertException("_OBJS_CHENGE_STEP:CSceneObjSeq is NULL");
		}
		
		// Zero or negative values are replaced by the default, so SetChengeStep only receives a
		// positive value: an argument of -1 or 0 becomes 0.2, while 0.5 passes through unchanged.
		if( a <= 0) a = 0.2f;
		os.SetChengeStep(a);
		
		return true;
	}
	public bool _OBJS_TEXA_DELAY( ScriptStack stack, int argc, ref int retry, object obj)
	{
//arg0:id arg1:frame
		CSceneObjSeq os;
		int id = ScriptFunc.GetStackInt(stack++);
		int fr = ScriptFunc.GetStackInt(stack++);
		
		os = GetObjSeq( id);
		if( os == null){
			throw new ScriptAssertException("_OBJS_TEXA_DELAY:CSceneObjSeq is NULL");
		}
		
		// The frame count is the second argument and goes to TexAnimeDelay on the chosen sequence.
		os.TexAnimeDelay(fr);
		
		return true;
	}
	public bool _OBJS_TEX_ANIME(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:id arg1:sec arg2:videoname(option)
		CSceneObjSeq os;
		int sec;
		string name=null;
		
		// Stack order is number, then an integer sec, then an optional name; when argc is under 3
		// the name stays null.
		os = GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		sec = ScriptFunc.GetStackInt(stack++);
		
		if( argc >= 3){
			name = ScriptFunc.GetStackString(stack++);;
		}
		
		if( os == null){
			throw new ScriptAssertException("_OBJS_TEX_ANIME:CSceneObjSeq is NULL");
		}
		
		// TexAnime takes the name first and the seconds second, the reverse of the order in which
		// the script passes them.
		os.TexAnime(name, sec );	//テクスチアニメ指定を予約する
		
		return true;
	}
	public bool _OBJS_SEQ_MOT_TRG_WAIT(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0 id
		int id = ScriptFunc.GetStackInt(stack++);
		CSceneObjSeq os = this.GetObjSeq(id);
		if( os == null){
			throw new ScriptAssertException("_OBJS_SEQ_MOT_TRG_WAIT: GetObjSeq( id) fail id="+id);
		}
		// Same lookup and failure message format as _OBJS_SEQ_MOT_TRG, but calls MotionTrgWait.
		os.MotionTrgWait();
		
		return true;
	}
	public bool _OBJS_JUMP( ScriptStack stack, int argc, ref int retry, object obj)
	{
//arg0:eoh arg1,2,3 pos arg4 speed arg5:loop
		CSceneObjSeq os;
		Vector3 v;
		int loop;
		float speed;
		// The first value selects the object sequence through GetObjSeq, followed by three
		// position floats, a float speed and an integer loop count. All six values are required.
		int id = ScriptFunc.GetStackInt(stack++);
		
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		speed = ScriptFunc.GetStackFloat(stack++);
		loop = ScriptFunc.GetStackInt(stack++);
		
		os = this.GetObjSeq(id);
		if( os == null){
			throw new ScriptAssertException("_OBJS_JUMP:CSceneObjSeq is NULL");
		}
		
		os.Jump(v, speed, loop);
		
		return true;
	}
	public bool _OBJS_COLOR_DELAY(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum arg1:frame
		CSceneObjSeq seq;
		int n;
		n = ScriptFunc.GetStackInt(stack++);
		int fr = ScriptFunc.GetStackInt(stack++ );
		seq = this.GetObjSeq( n );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_COLOR_DELAY:CSceneObjSeq is NULL");
		}
		// Reads the number and then a frame count, and passes the count to ColorDelay on the
		// chosen sequence.
		seq.ColorDelay(fr);
		
		return true;
	}
	public bool _OBJS_SET_COLOR(ScriptStack stack,int argc,ref int retry,object obj)
	{
//arg0:seqnum
//arg1,2,3,4 color
//arg5 frame
		CSceneObjSeq seq;
		// Four floats fill x, y, z and w in order; the frame count is optional and stays 0 when
		// argc is under 6.
		Vector4 v;
		int n;
		int frames=0;
		n = ScriptFunc.GetStackInt(stack++);
		v.x = ScriptFunc.GetStackFloat(stack++);
		v.y = ScriptFunc.GetStackFloat(stack++);
		v.z = ScriptFunc.GetStackFloat(stack++);
		v.w = ScriptFunc.GetStackFloat(stack++);
		if( argc >= 6){
			frames = ScriptFunc.GetStackInt(stack++);
		}
		seq = this.GetObjSeq(n);
		if( seq == null){
			throw new ScriptAssertException("_OBJS_SET_COLOR:CSceneObjSeq is NULL");
		}
		seq.SetColor(v, frames);
		return true;
	}
	public bool _OBJS_RESET_MOTION( ScriptStack stack, int argc, ref int retry, object obj)
	{
//arg0:seqnum
		CSceneObjSeq seq;
		seq = this.GetObjSeq( ScriptFunc.GetStackInt(stack++) );
		if( seq == null){
			throw new ScriptAssertException("_OBJS_RESET_MOTION:CSceneObjSeq is NULL");
		}
		// Takes only the sequence number; ResetMotion is called on the sequence it selects.
		seq.ResetMotion();	//モーションを初期化する
		
		return true;
	}
	public bool _OBJS_SCALE_DELAY( ScriptStack stack, int argc,ref int retry,object obj)
	{
		// Reads the id and the frame count before the lookup; the exception message reports the id
		// that failed.
		int id = ScriptFunc.GetStackInt(stack++);
		int frm = ScriptFunc.GetStackInt(stack++);
		CSceneObjSeq oj = this.GetObjSeq(id);
		if( oj == null){
			throw new ScriptAssertException("_OBJS_SCALE_DELAY: GetObjSeq( id) fail id="+id);
		}
		oj.ScaleDelay(frm);
		return true;
	}
}
