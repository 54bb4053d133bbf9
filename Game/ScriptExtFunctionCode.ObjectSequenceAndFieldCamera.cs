/*
 * Script-callable commands that connect the script stack to scene object sequences, event cameras,
 * a map collision query, the user's money and items, pad input and sound. Each handler reads its
 * arguments from consecutive ScriptStack slots, moving one slot per scalar and three per vector.
 * It then writes any results into the slots that follow, so argc counts inputs and outputs
 * together and several handlers pick their behaviour from it. Object commands resolve a numbered
 * CSceneObjSeq through GetObjSeq, and camera commands fetch the active or before camera from
 * mData.mEventScene, throwing ScriptAssertException when the target is missing. Sound loading
 * records each loaded id in mData.mEvInfo so that _GET_SND_ID can return the last one, and every
 * handler that does not throw returns true.
 */
using UnityEngine;


public partial class ScriptExtFunctionCode{
	/// <summary>
	/// Takes object number, scale x, y, z and an optional fifth time value that stays 0 when argc
	/// is 4, then hands scale and time to SetScale of the looked-up sequence.
	/// </summary>
	public bool _OBJS_SET_SCALE(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		Vector3 f_scale;
		int no,time;
		time=0;
		no = ScriptFunc.GetStackInt(stack++);
		f_scale.x = ScriptFunc.GetStackFloat(stack++);
		f_scale.y = ScriptFunc.GetStackFloat(stack++);
		f_scale.z = ScriptFunc.GetStackFloat(stack++);
		if(argc>=5){
			time = ScriptFunc.GetStackInt(stack++);
		}
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_SCALE:CSceneObjSeq is NULL");
		}
		objseq.SetScale(f_scale,time);
		return true;
	}
	/// <summary>
	/// Sets the playback position of the object's motion to a float time; argc is not checked, so
	/// exactly two slots are read.
	/// </summary>
	public bool _OBJS_SET_MOTION_NOW_TIME(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no;
		float time;
		no = ScriptFunc.GetStackInt(stack++);
		time = ScriptFunc.GetStackFloat(stack++);
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_MOTION_NOW_TIME:CSceneObjSeq is NULL");
		}
		objseq.SetMotionNowTime(time);
		return true;
	}
	/// <summary>
	/// Same lookup-and-forward pattern as the other object commands, but the assert message
	/// includes the draw id that failed.
	/// </summary>
	public bool _OBJS_SET_MOTION_WAIT_TIME(ScriptStack stack, int argc, ref int retry, object obj){
		int drawId = ScriptFunc.GetStackInt(stack++);
		float waitTime = ScriptFunc.GetStackFloat(stack++);
		CSceneObjSeq objseq = GetObjSeq(drawId);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_MOTION_WAIT_TIME: GetObjSeq( id) fail id=" + drawId);
		}
		objseq.SetMotionWaitTime(waitTime);
		return true;
	}
	/// <summary>
	/// Forwards a float step to SetStep; no range is enforced here.
	/// </summary>
	public bool _OBJS_SET_STEP(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no;
		float step;
		no = ScriptFunc.GetStackInt(stack++);
		step = ScriptFunc.GetStackFloat(stack++);
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_STEP:CSceneObjSeq is NULL");
		}
		objseq.SetStep(step);
		return true;
	}
	/// <summary>
	/// argc picks the layout: 3 is draw id, other id and joint name; 4 adds a time; 6 adds a
	/// three-slot offset vector after the name; 7 has the offset and then the time. Pieces that are
	/// not read keep their defaults of 0, an empty name and a zero vector.
	/// </summary>
	public bool _OBJS_SET_EOH_FRAME_POS(ScriptStack stack, int argc, ref int retry, object obj){
		int drawid = 0,otherid = 0,otherTime = 0;
		string jointName = string.Empty;
		Vector3 otherOffset = new Vector3();
		switch (argc) {
		case 3:
			drawid = ScriptFunc.GetStackInt(stack++);
			otherid = ScriptFunc.GetStackInt(stack++);
			jointName = ScriptFunc.GetStackString(stack++);
			break;
		case 4:
			drawid = ScriptFunc.GetStackInt(stack++);
			otherid = ScriptFunc.GetStackInt(stack++);
			jointName = ScriptFunc.GetStackString(stack++);
			otherTime = ScriptFunc.GetStackInt(stack++);
			break;
		case 6:
			drawid = ScriptFunc.GetStackInt(stack++);
			otherid = ScriptFunc.GetStackInt(stack++);
			jointName = ScriptFunc.GetStackString(stack++);
			// The offset occupies three slots, and Add(3) moves past them so any following read
			// lands on the next argument.
			otherOffset = stack.GetVector(); stack.Add(3);
			break;
		case 7:
			drawid = ScriptFunc.GetStackInt(stack++);
			otherid = ScriptFunc.GetStackInt(stack++);
			jointName = ScriptFunc.GetStackString(stack++);
			otherOffset = stack.GetVector(); stack.Add(3);
			otherTime = ScriptFunc.GetStackInt(stack++);
			break;
		}
		// A count other than 3, 4, 6 or 7 reads nothing, so drawid stays 0 and object 0 is looked
		// up.
		CSceneObjSeq objseq = GetObjSeq(drawid);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_EOH_FRAME_POS: GetObjSeq( id) fail id=" + drawid);
		}
		objseq.SetEohFramePos(otherid,jointName,otherTime,otherOffset);
		return true;
	}
	/// <summary>
	/// Object number, x, y, z move and frame count are required, five slots; a sixth gives time,
	/// otherwise 0. Example: argc 5 with (2, 1, 0, 0, 30) calls AddPos((1,0,0), 30, 0) on object 2.
	/// </summary>
	public bool _OBJS_ADD_POS(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no, frm;
		int time = 0;
		Vector3 f_move;
		no = ScriptFunc.GetStackInt(stack++);
		f_move.x = ScriptFunc.GetStackFloat(stack++);
		f_move.y = ScriptFunc.GetStackFloat(stack++);
		f_move.z = ScriptFunc.GetStackFloat(stack++);
		frm = ScriptFunc.GetStackInt(stack++);
		 if(argc >= 6){
			time = ScriptFunc.GetStackInt(stack++);
		}
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_ADD_POS:CSceneObjSeq is NULL");
		}
		objseq.AddPos(f_move,frm,time);
		return true;
	}
	/// <summary>
	/// Passes an integer delay to SeDelay of the object; exactly two slots are read.
	/// </summary>
	public bool _OBJS_SE_DELAY(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no, delay;
		no = ScriptFunc.GetStackInt(stack++);
		delay = ScriptFunc.GetStackInt(stack++);
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SE_DELAY:CSceneObjSeq is NULL");
		}
		objseq.SeDelay(delay);
		return true;
	}
	/// <summary>
	/// Object number, sound number and start are required; volume is read only when argc is at
	/// least 4 and stays 0 otherwise.
	/// </summary>
	public bool _OBJS_SE_PLAY(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no,se_no,start,volume;
		no = ScriptFunc.GetStackInt(stack++);
		se_no = ScriptFunc.GetStackInt(stack++);
		start = ScriptFunc.GetStackInt(stack++);
		volume = 0;
		 if(argc >= 4){
			volume = ScriptFunc.GetStackInt(stack++);
		}
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SE_DELAY:CSceneObjSeq is NULL");
		}
		objseq.SePlay(se_no,start,volume);
		return true;
	}
	/// <summary>
	/// Unlike the other object commands, the lookup happens before the optional argument is read;
	/// with argc 1 the type stays 5.
	/// </summary>
	public bool _OBJS_RESET_DA_POSITION(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int type = 5;
		int at_no;
		at_no = ScriptFunc.GetStackInt(stack++);
		objseq = GetObjSeq(at_no);
		if (objseq == null) {
			throw new ScriptAssertException("_OBJS_RESET_DA_POSITION: GetObjSeq( objnum) fail objnum=" + at_no);
		}
		if(argc>=2){
			type = ScriptFunc.GetStackInt(stack++);
		}
		objseq.ResetDAPosition(type);
		return true;
	}
	/// <summary>
	/// Reads seven fixed slots: object number, a three-float vector, a destination number, a frame
	/// count and a float scale; argc is not consulted.
	/// </summary>
	public bool _OBJS_MOVE2(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		Vector3 f_angle;
		int no,dstnum,frm;
		no = ScriptFunc.GetStackInt(stack++);
		f_angle.x = ScriptFunc.GetStackFloat(stack++);
		f_angle.y = ScriptFunc.GetStackFloat(stack++);
		f_angle.z = ScriptFunc.GetStackFloat(stack++);
		dstnum = ScriptFunc.GetStackInt(stack++);
		frm = ScriptFunc.GetStackInt(stack++);
		float scale = ScriptFunc.GetStackFloat(stack++);
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_MOVE2:CSceneObjSeq is NULL");
		}
		objseq.Move2(f_angle,dstnum,frm,scale);
		return true;
	}
	/// <summary>
	/// Reads draw id, a float height offset and an integer time, and asks the object's sequence to
	/// attach the camera with them.
	/// </summary>
	public bool _OBJS_ATTACH_CAMERA(ScriptStack stack, int argc, ref int retry, object obj){
		int drawid;
		float camera_offset_h;
		int time;
		drawid = ScriptFunc.GetStackInt(stack++);
		camera_offset_h = ScriptFunc.GetStackFloat(stack++);
		time = ScriptFunc.GetStackInt(stack++);
		CSceneObjSeq objseq = GetObjSeq(drawid);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SET_EOH_FRAME_POS: GetObjSeq( id) fail id=" + drawid);
		}
		objseq.AttachCamera(camera_offset_h,time);
		return true;
	}
	/// <summary>
	/// Same seven-slot layout as _OBJS_MOVE2, forwarded to Rotation2 instead of Move2.
	/// </summary>
	public bool _OBJS_ROTATION2(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		Vector3 f_angle;
		int no,dstnum,frm;
		no = ScriptFunc.GetStackInt(stack++);
		f_angle.x = ScriptFunc.GetStackFloat(stack++);
		f_angle.y = ScriptFunc.GetStackFloat(stack++);
		f_angle.z = ScriptFunc.GetStackFloat(stack++);
		dstnum = ScriptFunc.GetStackInt(stack++);
		frm = ScriptFunc.GetStackInt(stack++);
		float scale = ScriptFunc.GetStackFloat(stack++);
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_ROTATION2:CSceneObjSeq is NULL");
		}
		objseq.Rotation2(f_angle,dstnum,frm,scale);
		return true;
	}
	/// <summary>
	/// Throws ScriptAssertException on every call, whatever the arguments.
	/// </summary>
	public bool _OBJS_NORMAL_DRIVE(ScriptStack stack, int argc, ref int retry, object obj){
		throw new ScriptAssertException("_OBJS_NORMAL_DRIVE: not availe ps2 file");
	}
	/// <summary>
	/// Volume defaults to 0 unless a fourth argument is given; frame is passed through unchanged.
	/// </summary>
	public bool _OBJS_SE_STOP(ScriptStack stack, int argc, ref int retry, object obj){
		CSceneObjSeq objseq;
		int no, se_no, frame;
		int volume = 0;
		no = ScriptFunc.GetStackInt(stack++);
		se_no = ScriptFunc.GetStackInt(stack++);
		frame = ScriptFunc.GetStackInt(stack++);
		if(argc >= 4){
			volume = ScriptFunc.GetStackInt(stack++);
		}
		objseq=GetObjSeq(no);
		if(objseq == null){
			throw new ScriptAssertException("_OBJS_SE_STOP:CSceneObjSeq is NULL");
		}
		objseq.SeStop(se_no,frame,volume);
		return true;
	}
	/// <summary>
	/// Fetches the active CTaru from dq_ctrl and writes its position as three float slots, x then y
	/// then z.
	/// </summary>
	public bool _GET_BPOT_POS(ScriptStack stack, int argc, ref int retry, object obj){
		CTaru taru = dq_ctrl.pGetActiveTaru();
		if(!taru){
			throw new ScriptAssertException("_GET_BPOT_POS: GetTaru() fail");
		}
		Vector3 temp;
		taru.GetPosition(out temp);
		ScriptFunc.SetStack(stack++,temp.x);ScriptFunc.SetStack(stack++,temp.y);ScriptFunc.SetStack(stack++,temp.z);
		return true;
	}
	/// <summary>
	/// Writes the active CTaru's status cast to int, so it lands on the stack as an integer.
	/// </summary>
	public bool _GET_BPOT_STATUS(ScriptStack stack, int argc, ref int retry, object obj){
		CTaru taru = dq_ctrl.pGetActiveTaru();
		if(!taru){
			throw new ScriptAssertException("_GET_BPOT_STATUS: GetTaru() fail");
		}
		ScriptFunc.SetStack(stack++, (int)taru.GetStatus());
		return true;
	}
	/// <summary>
	/// Only indexes 0 through 3 are accepted; outside that range it returns without writing the
	/// result slot, so that slot keeps whatever it already held.
	/// </summary>
	public bool _GET_PERSON_STATUS(ScriptStack stack, int argc, ref int retry, object obj){
		int actor_work_num = ScriptFunc.GetStackInt(stack++);
		if(actor_work_num < 0 || actor_work_num > 3){
			return true;
		}
		ScriptFunc.SetStack(stack++, user_param.CheckPartyStatus(actor_work_num));
		return true;
	}
	/// <summary>
	/// Takes no input and writes the event scene's control character id.
	/// </summary>
	public bool _GET_CONTROL_CHRID(ScriptStack stack, int argc, ref int retry, object obj){
		ScriptFunc.SetStack(stack++, mData.mEventScene.GetControlCharaID() );
		return true;
	}

	/// <summary>
	/// Reads the before camera from the event scene and writes its position as three float slots.
	/// </summary>
	public bool _GET_BEFORE_CAMERA_POS(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetBeforeCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_BEFORE_CAMERA_POS:CCameraControl is NULL");
		}
		Vector3 pos = cc.GetPos();
		ScriptFunc.SetStack(stack++,pos.x);
		ScriptFunc.SetStack(stack++,pos.y);
		ScriptFunc.SetStack(stack++,pos.z);
		return true;
	}
	/// <summary>
	/// Same as _GET_BEFORE_CAMERA_POS, but writes the vector from GetRef.
	/// </summary>
	public bool _GET_BEFORE_CAMERA_REF(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetBeforeCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_BEFORE_CAMERA_REF:CCameraControl is NULL");
		}
		Vector3 pos = cc.GetRef();
		ScriptFunc.SetStack(stack++,pos.x);
		ScriptFunc.SetStack(stack++,pos.y);
		ScriptFunc.SetStack(stack++,pos.z);
		return true;
	}
	/// <summary>
	/// The first argument becomes the menu call mode, and each of the remaining argc - 1 values
	/// goes into initvol in order, so initvol needs at least that many entries. Example: argc 3
	/// with (m, 10, 20) sets callmode m, initvol[0] = 10 and initvol[1] = 20.
	/// </summary>
	public bool _GOTO_MENU(ScriptStack stack, int argc, ref int retry, object obj){
		dq_menu.DQCmdArg.callmode = (DQ_CMD) ScriptFunc.GetStackInt(stack++);
		for(int i=0; i<(argc-1); i++){
			 dq_menu.DQCmdArg.initvol[i] = ScriptFunc.GetStackInt(stack++);
		}
		// The mode is switched only after all menu arguments are stored.
		mData.mEvInfo.event_mode = EVENTMODE.MENU_EVENT;
		
		return true;
	}
	/// <summary>
	/// Any nonzero value enables time stepping and 0 disables it; the event scene is cast to
	/// dqCScene to reach TimeStepEnable.
	/// </summary>
	public bool _SET_TIME_STEP_ENABLE(ScriptStack stack, int argc, ref int retry, object obj){
		int param = ScriptFunc.GetStackInt(stack++);
		bool ret = param != 0 ? true : false;

		 ((dqCScene)mData.mEventScene).TimeStepEnable(ret);
		return true;
	}

	public bool _INIT_DRAMA_SCENE(ScriptStack stack, int argc, ref int retry, object obj){
		Debug.Log("mData.mEvInfo.skip access");
		return true;
	}
	/// <summary>
	/// The integer is cast to CameraID with no range check and handed to SetActiveCamera.
	/// </summary>
	public bool _SET_ACTIVE_CMRID(ScriptStack stack, int argc, ref int retry, object obj){
		CameraID cameraId;
		cameraId = (CameraID)ScriptFunc.GetStackInt(stack++);
		mData.mEventScene.SetActiveCamera(cameraId);
		return true;
	}
	public bool _SET_BEFORE_CMRID(ScriptStack stack, int argc, ref int retry, object obj){
		CameraID cameraId;
		cameraId = (CameraID)ScriptFunc.GetStackInt(stack++);
		mData.mEventScene.SetBeforeCamera(cameraId);
		return true;
	}
	/// <summary>
	/// Writes the before camera's next position as x, y, z.
	/// </summary>
	public bool _GET_BEFORE_CAMERA_NEXT_POS(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetBeforeCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_BEFORE_CAMERA_NEXT_POS:CCameraControl is NULL");
		}
		Vector3 pos = cc.GetNextPos();
		ScriptFunc.SetStack(stack++,pos.x);
		ScriptFunc.SetStack(stack++,pos.y);
		ScriptFunc.SetStack(stack++,pos.z);
		return true;
	}
	public bool _GET_BEFORE_CAMERA_NEXT_REF(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetBeforeCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_BEFORE_CAMERA_NEXT_REF:CCameraControl is NULL");
		}
		Vector3 pos = cc.GetNextRef();
		ScriptFunc.SetStack(stack++,pos.x);
		ScriptFunc.SetStack(stack++,pos.y);
		ScriptFunc.SetStack(stack++,pos.z);
		return true;
	}
	/// <summary>
	/// Casts the segment from pos_a to pos_b against the map using the chara collision selection,
	/// with atr_mask_no as the pass mask. On a hit, attr_flag becomes 1 and the hit point,
	/// reflected direction, accel_power and attribute are filled. On a miss, attr_flag is -1 and
	/// the others stay zero.
	/// </summary>
	public bool _CHK_INTERSECTION_POINT(ScriptStack stack, int argc, ref int retry, object obj){
		Vector3 pos_a, pos_b, cross;
		cross = Vector3.zero;
		int atr_mask_no;
		int attributes = 0;
		int attr_flag = -1;
		int accel_type;
		float accel_power = 0.0f;
		atr_mask_no = ScriptFunc.GetStackInt(stack++);
		// Each vector takes three slots; Add(3) steps over them so the next read lands on the
		// following argument.
		pos_a = stack.GetVector(); stack.Add(3);
		pos_b = stack.GetVector(); stack.Add(3);
		accel_type = ScriptFunc.GetStackInt(stack++);
		Vector3 ret_pos = Vector3.zero;
		UnityEngine.RaycastHit hitInfo;
		if(move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, pos_a, pos_b, out hitInfo, true, (COLATR_CHARA_PASS) atr_mask_no, false)){
			attr_flag = 1;
			ret_pos = Conversion.ToDQ8Pos(hitInfo.point);
			Vector3 normal = CCPoly.ConvertNormal(hitInfo);
			// mgReflectionPlane takes the hit normal, the hit point and the segment start; its
			// return value becomes accel_power and it writes cross, which is then normalised in
			// place.
			accel_power = mg_calc.mgReflectionPlane(normal, ret_pos, pos_a, out cross);
			mg_calc.mgVu0Normalize(out cross,cross);
			// The attribute is the atari value of the collision data found for this hit.
			attributes = (int) CollisionAttr.FindData(hitInfo).atari;
		}
		// Inputs fill eight slots (mask, two vectors, accel type), so argc minus 8 is the number
		// of outputs. Example: 9 writes only attr_flag, 10 adds attributes, and 11 adds
		// accel_power instead. 12 writes the hit point and the flag, and 13 adds attributes. 15
		// writes point, direction and flag, and 16 adds attributes.
		switch(argc){
		case 9:
		case 10:
		case 11:
			ScriptFunc.SetStack(stack++,attr_flag);
			if(argc == 10)ScriptFunc.SetStack(stack++,attributes);
			if(argc == 11)ScriptFunc.SetStack(stack++,accel_power);
			break;
		case 12://この辺増えたら想定した引数と噛み合ってないと思います
		case 13:
			ScriptFunc.SetStack(stack++,ret_pos.x);
			ScriptFunc.SetStack(stack++,ret_pos.y);
			ScriptFunc.SetStack(stack++,ret_pos.z);
			ScriptFunc.SetStack(stack++,attr_flag);
			if(argc == 13)ScriptFunc.SetStack(stack++,attributes);
			break;
		case 15:
		case 16:
			ScriptFunc.SetStack(stack++,ret_pos.x);
			ScriptFunc.SetStack(stack++,ret_pos.y);
			ScriptFunc.SetStack(stack++,ret_pos.z);
			ScriptFunc.SetStack(stack++,cross.x);
			ScriptFunc.SetStack(stack++,cross.y);
			ScriptFunc.SetStack(stack++,cross.z);
			ScriptFunc.SetStack(stack++,attr_flag);
			if(argc == 16)ScriptFunc.SetStack(stack++,attributes);
			break;		default:
			throw new ScriptAssertException("_CHK_INTERSECTION_POINT:Invalid arg num[" + argc + "]");
		}
		return true;
	}
	/// <summary>
	/// Reads a three-slot vector and passes it to the active camera's SetFollow, with 0.0 as the
	/// second value.
	/// </summary>
	public bool _SET_FCAMERA_FOLLOW(ScriptStack stack, int argc, ref int retry, object obj){
	Vector3 ref_move;
	CCameraControl cc = mData.mEventScene.GetActiveCamera();
	if (cc == null) {
			throw new ScriptAssertException("_SET_FCAMERA_FOLLOW: mData.mEventScene.GetActiveCamera() fail");
	}
	ref_move = stack.GetVector();stack.Add(3);
	cc.SetFollow(ref_move, 0.0f);
	return true;
	}
	/// <summary>
	/// Passes an integer frame count to the active camera's Step.
	/// </summary>
	public bool _FCAMERA_STEP(ScriptStack stack, int argc, ref int retry, object obj){
	int skip_frame;
	CCameraControl cc = mData.mEventScene.GetActiveCamera();
	if (cc == null) {
			throw new ScriptAssertException("_FCAMERA_STEP: mData.mEventScene.GetActiveCamera() fail");
	}
	skip_frame = ScriptFunc.GetStackInt(stack++);
	cc.Step(skip_frame);
	return true;
	}
	public bool _SET_FCAMERA_ANGLE(ScriptStack stack, int argc, ref int retry, object obj){
	CCameraControl cc = mData.mEventScene.GetActiveCamera();
	if (cc == null) {
			throw new ScriptAssertException("_SET_FCAMERA_ANGLE: mData.mEventScene.GetActiveCamera() fail");
	}
	return true;
	}
	/// <summary>
	/// Sets the active camera height from one float argument.
	/// </summary>
	public bool _SET_FCAMERA_HEIGHT(ScriptStack stack, int argc, ref int retry, object obj){
	float hei;
	CCameraControl cc = mData.mEventScene.GetActiveCamera();
	if (cc == null) {
		throw new ScriptAssertException("_SET_FCAMERA_HEIGHT: mData.mEventScene.GetActiveCamera() fail");
	}
	hei = ScriptFunc.GetStackFloat(stack++);
	cc.SetHeight(hei);
	return true;
	}
	/// <summary>
	/// Sets the active camera distance from one float argument.
	/// </summary>
	public bool _SET_FCAMERA_DIST(ScriptStack stack, int argc, ref int retry, object obj){
	float dist;
	CCameraControl cc = mData.mEventScene.GetActiveCamera();
	if (cc == null) {
			throw new ScriptAssertException("_SET_FCAMERA_DIST: mData.mEventScene.GetActiveCamera() fail");
	}
	dist = ScriptFunc.GetStackFloat(stack++);
	cc.SetDistance(dist);
	return true;
	}
	/// <summary>
	/// Turns the direction from pos_s to pos_d into angles. The difference is normalised, and y is
	/// the yaw from its x and z parts. x is the negated pitch from its y part against the
	/// horizontal length sqrt(x*x + z*z), and z is always 0.
	/// </summary>
	public bool _GET_REF_ANGLE(ScriptStack stack, int argc, ref int retry, object obj){
	Vector3 pos_s, pos_d;
	Vector3 ret;
		pos_s = stack.GetVector();stack.Add(3);
		pos_d = stack.GetVector();stack.Add(3);
		mg_calc.mgVu0SubVector(out pos_d, pos_d, pos_s);
		mg_calc.mgVu0Normalize(out pos_d, pos_d);
		ret.y = Conversion.atan2f(pos_d.x, pos_d.z);
		float buf = Conversion.sqrtf(pos_d.x * pos_d.x + pos_d.z * pos_d.z);
		ret.x = -Conversion.atan2f(pos_d.y, buf);
		ret.z = 0.0f;
		// The inputs take six slots, so argc 7 writes only the yaw and argc 9 writes x, y and z;
		// any other count throws.
		switch(argc){
		case 7:
			ScriptFunc.SetStack(stack++,ret.y);
			break;
		case 9:
			ScriptFunc.SetStack(stack++,ret.x);
			ScriptFunc.SetStack(stack++,ret.y);
			ScriptFunc.SetStack(stack++,ret.z);
			break;
		default:
			throw new ScriptAssertException("_GET_REF_ANGLE:Invalid arg num[" + argc + "]");
		}
	return true;
	}
	/// <summary>
	/// A nonzero mode turns camera control on, and 0 turns it off.
	/// </summary>
	public bool _SET_CAMERA_CTRL(ScriptStack stack, int argc, ref int retry, object obj){
		int mode;
		CCameraControl cc = mData.mEventScene.GetActiveCamera();
		if (cc == null) {
			throw new ScriptAssertException("_SET_CAMERA_CTRL: mData.mEventScene.GetActiveCamera() fail");
		}
		mode = ScriptFunc.GetStackInt(stack++);
		if (mode != 0) {
			cc.ControlOn();
		} else {
			cc.ControlOff();
		}
		return true;
	}
	/// <summary>
	/// Writes the active camera's Y angle as a float.
	/// </summary>
	public bool _GET_FCAMERA_ANGLE(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetActiveCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_FCAMERA_ANGLE: mData.mEventScene.GetActiveCamera() fail");
		}
		float angle = cc.GetAngleY();
		ScriptFunc.SetStack(stack++,angle);
		return true;
	}
	public bool _GET_FCAMERA_HEIGHT(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetActiveCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_FCAMERA_HEIGHT: GetActiveCamera() fail");
		}
		ScriptFunc.SetStack(stack++,cc.GetHeight());
		return true;
	}
	public bool _GET_FCAMERA_DIST(ScriptStack stack, int argc, ref int retry, object obj){
		CCameraControl cc = mData.mEventScene.GetActiveCamera();
		if (cc == null) {
			throw new ScriptAssertException("_GET_FCAMERA_DIST: GetActiveCamera() fail");
		}
		float dist = cc.GetDistance();
		ScriptFunc.SetStack(stack++,dist);
		return true;
	}
	/// <summary>
	/// Reads the money from the save's user data and writes it as an int.
	/// </summary>
	public bool _GET_MONEY(ScriptStack stack, int argc, ref int retry, object obj){
		CUserData pUser = dq_main.SaveData.UserData;
		if (pUser == null) {
			throw new ScriptAssertException("_GET_MONEY: UserDataManager fail");
		}
		int money = pUser.Money;
		ScriptFunc.SetStack(stack++,money);
		return true;
	}
	/// <summary>
	/// Adds a signed amount, so a negative argument subtracts; no limit or overflow check is made
	/// here.
	/// </summary>
	public bool _ADD_MONEY(ScriptStack stack, int argc, ref int retry, object obj){
		CUserData pUser = dq_main.SaveData.UserData;
		if (pUser == null) {
			throw new ScriptAssertException("_ADD_MONEY: UserDataManager fail");
		}
		int money = ScriptFunc.GetStackInt(stack++);
		pUser.Money += money;
		return true;
	}
	/// <summary>
	/// A negative first argument totals item_no across every type the loop covers and requires argc
	/// 3. Otherwise, argc 2 passes the first argument to CountNumChara, and argc 3 counts item_no
	/// within the type given by the first argument.
	/// </summary>
	public bool _GET_ITEM_NUM(ScriptStack stack, int argc, ref int retry, object obj){
		CUserData pUser = dq_main.SaveData.UserData;
		if (pUser == null) {
			throw new ScriptAssertException("_GET_ITEM_NUM: UserDataManager fail");
		}
		int item_num,type;
		int item_no = -1;
		int ret = 0;
		item_num = ScriptFunc.GetStackInt(stack++);
		if(item_num < 0){
			if(argc != 3){
				throw new ScriptAssertException("_GET_ITEM_NUM:Invalid arg num[" + argc + "]");
			}
			item_no = ScriptFunc.GetStackInt(stack++);
			// Example: item_num -1 and item_no 7 sum CountNumItemNo(0, 7) through
			// CountNumItemNo(4, 7).
			for(type=0; type<5/*PARAM_ITEM_NUM*/; type++){
				ret += pUser.CountNumItemNo(type,item_no);
			}
		} else {
			switch(argc){
			case 2:
				ret = pUser.CountNumChara(item_num);
				break;
			case 3:
				item_no = ScriptFunc.GetStackInt(stack++);
				ret = pUser.CountNumItemNo(item_num,item_no);
				break;
			default:
				throw new ScriptAssertException("_GET_ITEM_NUM:Invalid arg num[" + argc + "]");
			}
		}
		ScriptFunc.SetStack(stack++,ret);
		return true;
	}
	/// <summary>
	/// Reads a button kind and tests it against the bit mask from GetPadDown, writing 1 if a
	/// matching bit is set and 0 otherwise; an unknown kind throws.
	/// </summary>
	public bool _CHECK_BUTTON(ScriptStack stack, int argc, ref int retry, object obj){
		int button_type;
		int pushed = 0; //"押されてません"
		int padinfo;
		button_type = ScriptFunc.GetStackInt(stack++);
		padinfo = input.GamePad.GetPadDown();
		switch(button_type){
		case 0: //"決定"だけ
			if( (padinfo & 64) != 0){
				pushed = 1;
			}
			break;
		case 1: //"キャンセル"のみ
			// 48 covers two bits, 16 and 32, so either one counts as pushed.
			if( (padinfo & 48) != 0){
				pushed = 1;
			}
			break;
		case 2: //"メニュー"のみ
			if( (padinfo & 128) != 0){
				pushed = 1;
			}
			break;
		case 3: //スペースのつもり
			if( (padinfo & 256) != 0){
				pushed = 1;
			}
			break;
		default:
			throw new ScriptAssertException("_CHECK_BUTTON: button wrong = " + button_type);
		}
		ScriptFunc.SetStack(stack++,pushed);
		return true;
	}
	public bool _GET_LANGUAGE(ScriptStack stack, int argc, ref int retry, object obj){
		ScriptFunc.SetStack(stack++, (int) lang_func.GetLanguageCode());
		return true;
	}
	/// <summary>
	/// Reads scene id, area id and status bits. A fourth argument that is false clears those bits
	/// through ResetStatus; otherwise, including when it is absent, they are set.
	/// </summary>
	public bool _SET_STATUS(ScriptStack stack, int argc, ref int retry, object obj){
		SCNID SceneId;
		int AreaId;
		SCN_ST status_bit;
		bool bOn = true;
		SceneId = (SCNID)ScriptFunc.GetStackInt(stack++);
		AreaId = ScriptFunc.GetStackInt(stack++);
		// unchecked keeps the conversion to SCN_ST from raising an overflow exception even in a
		// checked context.
		unchecked{status_bit = (SCN_ST)ScriptFunc.GetStackInt(stack++);}
		if(4 <= argc){
			bOn = ScriptFunc.GetStackBool(stack++);
		}
		if(bOn){
			mData.mEventScene.SetStatus(SceneId,AreaId, status_bit);
		} else {
			mData.mEventScene.ResetStatus(SceneId, AreaId,status_bit);
		}
		return true;
	}
	/// <summary>
	/// Casts the argument to SND_PORT and initialises that port.
	/// </summary>
	public bool _SND_INIT_PORT(ScriptStack stack, int argc, ref int retry, object obj){
		int port;
		port = ScriptFunc.GetStackInt(stack++);
		snd_mngr.sndInitPort((SND_PORT)port);
		return true;
	}
	/// <summary>
	/// Loads a sound file and writes its id. With argc 2 the port is EVENT and the first event
	/// buffer is used. With argc 3 the port comes first, and SP or port value 100 selects the
	/// second event buffer.
	/// </summary>
	public bool _SND_LOAD_SOUND(ScriptStack stack, int argc, ref int retry, object obj){
		SND_PORT port;
		SND_ID snd_id;
		string file_name;
		string file = string.Empty;
		mgCStack buffer;
		BytePtr data;
		int se_no = -1;
		switch (argc) {
			case 2:
				port = SND_PORT.EVENT;
				buffer = mData.mBuffEventSnd;
				break;
			case 3:
				port = (SND_PORT)ScriptFunc.GetStackInt(stack++);
				if((port != SND_PORT.SP) && (port != (SND_PORT)100)){
					buffer = mData.mBuffEventSnd;
				} else {
					buffer=mData.mBuffEventSnd2;
				}
				break;
			default:
				throw new ScriptAssertException("_SND_LOAD_SOUND:Invalid arg num[" + argc + "]");
		}
		// The file is given either as an int, which GetDefEventSeFile turns into a file name, or
		// directly as a string; any other slot type throws.
		switch (stack.GetStackType()) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			se_no = ScriptFunc.GetStackInt(stack++);
			if (!((dqCScene)mData.mEventScene).GetDefEventSeFile(se_no, out file))
				throw new ScriptAssertException("_SND_LOAD_SOUND:Invalid Def event SE file");
			file_name = file;
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:
			file_name = ScriptFunc.GetStackString(stack++);
			break;
		default:
			throw new ScriptAssertException("_SND_LOAD_SOUND:Invalid stack type[" + stack.GetStackType() + "]");
		}
		// When ReadyFileRead reports false, the method returns without writing an id or touching
		// mEvInfo; retry is passed on to it by reference.
		if (!ReadyFileRead(file_name, ref retry))
			return true;
		data = (BytePtr)GetLoadBGBuff(file_name);
		// Without data, the id becomes the value with every bit set.
		if(!data){
			snd_id = (SND_ID)unchecked((uint)-1);
		} else {
			// Port value 100 loads the data as a pack into the chosen buffer on the SP port and
			// takes the id from GetSeMeID instead of sndLoadSound.
			if (port != (SND_PORT)100) {
				snd_id = snd_mngr.sndLoadSound(port, (FileBytePtr)data);
			} else {
				((dqCScene)mData.mEventScene).LoadSeMePack(data,buffer,SND_PORT.SP);
				snd_id = ((dqCScene)mData.mEventScene).GetSeMeID();
			}
		}
		ScriptFunc.SetStack(stack++,(int)snd_id);
		// The id is also stored under its port value and as the last loaded id, which _GET_SND_ID
		// returns when called with argc 1.
		mData.mEvInfo.snd_id[(int)port] = snd_id;
		mData.mEvInfo.snd_id_last = snd_id;
		return true;
	}
	/// <summary>
	/// argc picks the call. 2 plays sub number 0, or only logs when the id equals SND_ERROR. 3 adds
	/// a sub number. 4 adds a value before the sub number and calls sndSePlayV, and 5 also adds a
	/// type and calls sndSePlayVP.
	/// </summary>
	public bool _SND_SE_PLAY(ScriptStack stack, int argc, ref int retry, object obj){
		SND_ID snd_id;
		int se_no, type, no;
		int sub_no = 0;
		switch(argc){
		case 2:
			snd_id = (SND_ID)ScriptFunc.GetStackInt(stack++);
			se_no = ScriptFunc.GetStackInt(stack++);
			if ((uint)snd_id == (uint)snd_def.SND_ERROR) {
				Debug.Log("spt file error");
			} else {
				snd_mngr.sndSePlay(snd_id, se_no, 0);
			}
			break;
		case 3:
			snd_id =  (SND_ID)ScriptFunc.GetStackInt(stack++);
			se_no = ScriptFunc.GetStackInt(stack++);
			sub_no = ScriptFunc.GetStackInt(stack++);
			snd_mngr.sndSePlay(snd_id,se_no,sub_no);
			break;
		case 4:
			snd_id = (SND_ID)ScriptFunc.GetStackInt(stack++);
			se_no = ScriptFunc.GetStackInt(stack++);
			no = ScriptFunc.GetStackInt(stack++);
			sub_no = ScriptFunc.GetStackInt(stack++);
			snd_mngr.sndSePlayV(snd_id,se_no,no,sub_no);
			break;
		case 5:
			snd_id = (SND_ID)ScriptFunc.GetStackInt(stack++);
			se_no = ScriptFunc.GetStackInt(stack++);
			type = ScriptFunc.GetStackInt(stack++);
			no = ScriptFunc.GetStackInt(stack++);
			sub_no = ScriptFunc.GetStackInt(stack++);
			snd_mngr.sndSePlayVP(snd_id,se_no,type,no,sub_no);
			break;
		default:
			throw new ScriptAssertException("_SND_SE_PLAY:Invalid arg num[" + argc + "]");
		}
		return true;
	}
	/// <summary>
	/// With argc 1 only the output slot exists, so the last loaded id is written. Otherwise the
	/// first argument picks a source on the dqCScene: 0 env, 1 to 3 base and 4 battle. 5 is an
	/// indexed source whose index comes from a third argument, or is 0 with a log.
	/// </summary>
	public bool _GET_SND_ID(ScriptStack stack, int argc, ref int retry, object obj){
		SND_ID snd_id = 0;
		if (argc == 1) {
			snd_id = mData.mEvInfo.snd_id_last;
		} else {
			dqCScene event_scene = (dqCScene)mData.mEventScene;
			int se_src_no = ScriptFunc.GetStackInt(stack++);
			switch (se_src_no) {
				case 0:
					snd_id = event_scene.GetSeEnvID();
					break;
				case 1:
				case 2:
				case 3:
					snd_id = event_scene.GetSeBaseID();
					break;
				case 4:
					snd_id = event_scene.GetSeBattleID();
					break;
				case 5:
					int index = 0;
					if(2 < argc)
						index = ScriptFunc.GetStackInt(stack++);
					else
						Debug.Log("_GET_SND_ID: not initialized value");
					snd_id = event_scene.GetSeSrcID(index);
					break;
				default:
					throw new ScriptAssertException("_GET_SND_ID: no case se_src_no=" + se_src_no);
			}
		}
		ScriptFunc.SetStack(stack++,(int)snd_id);
		return true;
	}
	/// <summary>
	/// Pauses one sound number of the given id; exactly two slots are read.
	/// </summary>
	public bool _SND_SE_PAUSE(ScriptStack stack, int argc, ref int retry, object obj){
		SND_ID snd_id;
		int se_no;
		snd_id = (SND_ID)ScriptFunc.GetStackInt(stack++);
		se_no = ScriptFunc.GetStackInt(stack++);
		snd_mngr.sndSePause(snd_id, se_no);
		return true;
	}
	/// <summary>
	/// The id and sound number are read before argc is checked; stop_mode is 0 with argc 2 or comes
	/// from a third argument.
	/// </summary>
	public bool _SND_SE_STOP(ScriptStack stack, int argc, ref int retry, object obj){
		SND_ID snd_id;
		int se_no,stop_mode;
		snd_id = (SND_ID)ScriptFunc.GetStackInt(stack++);
		se_no = ScriptFunc.GetStackInt(stack++);
		switch(argc){
		case 2:
			snd_mngr.sndSeStop(snd_id, se_no, 0);
			break;
		case 3:
			stop_mode = ScriptFunc.GetStackInt(stack++);
			snd_mngr.sndSeStop(snd_id, se_no, stop_mode);
			break;
		default:
			throw new ScriptAssertException("_SND_SE_STOP:Invalid arg num[" + argc + "]");
		}
		return true;
	}
}
