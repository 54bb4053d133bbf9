/*
 * Runs the per-call handlers for scene-object scripts: each takes one SEN_OBJ_SEQ step and the
 * CSceneObjSeq state it drives, and returns 1 to stay on that step or RETCODE_NEXT_SEQ when it is
 * done. Timed handlers keep a separate counter per channel on CSceneObjSeq (position, rotation,
 * motion, texture animation, colour, scale, sound). A counter of zero marks a step's first call,
 * where start values or per-call increments are captured; later calls apply them, and finishing
 * normally resets the counter so the next step on that channel starts at zero again. Positions and
 * rotations go to mNowPos and mNowRot; motion, texture, colour and scale go through mEohMother
 * with mEohNo.
 */
using UnityEngine;

public partial class CSceneObjSeqFunc
{
    /// <summary>
    /// Values serve as step codes (seq.code, compared in scsSetMotion) and mFunc lists handlers in
    /// this same order, so inserting or reordering a value needs the same change in the mFunc
    /// table.
    /// </summary>
    public enum SOBJSID
    {
        SOBJSID_NON_FUNC,
        SOBJSID_POS_DELAY,
        SOBJSID_SET_POS,
        SOBJSID_MOVE,
        SOBJSID_MOVE2,
        SOBJSID_INIT_PAS,
        SOBJSID_SET_PAS_FRM,
        SOBJSID_ADD_PAS,
        SOBJSID_START_PAS,
        SOBJSID_JUMP,
        SOBJSID_SET_EOH_FRAME_POS,
        SOBJSID_ADD_POS,
        SOBJSID_ATTACH_CAMERA,
        SOBJSID_ROT_DELAY,
        SOBJSID_SET_ROT,
        SOBJSID_ROTATION,
        SOBJSID_ROTATION2,
        SOBJSID_REFERENCE,
        SOBJSID_MOTION_DELAY,
        SOBJSID_SET_MOTION,
        SOBJSID_NEXT_MOTION,
        SOBJSID_MOTION_WAIT,
        SOBJSID_MOTION_TRG,
        SOBJSID_MOTION_TRG_WIAT,
        SOBJSID_SET_STEP,
        SOBJSID_SET_CHANGE_STEP,
        SOBJSID_RESET_MOTION,
        SOBJSID_SET_MOTION_NOW_TIME,
        SOBJSID_SET_MOTION_WAIT_TIME,
        SOBJSID_NORMAL_DRIVE,
        SOBJSID_TEX_ANIME_DELAY,
        SOBJSID_TEX_ANIME,
        SOBJSID_COLOR_DELAY,            // 32
        SOBJSID_SET_COLOR,              // 33
        SOBJSID_SCALE_DELAY,
        SOBJSID_SET_SCALE,
        SOBJSID_SE_DELAY,
        SOBJSID_SE_PLAY,
        SOBJSID_RESET_DA_POSITION,
        SOBJSID_SE_STOP,
        SOBJSID_MAX
    };

    /// <summary>
    /// Movement modes read from iparam2 by scsMove and scsAddPos and from iparam by scsStartPas:
    /// AIR keeps the full 3D position, GRND also sets height from the map through HitTestFunc.
    /// </summary>
    public const int CHRS_MOVE_TYPE_AIR = 0;
    public const int CHRS_MOVE_TYPE_GRND = 1;

    /// <summary>
    /// Entry N is the handler for SOBJSID value N; each takes the step and the object state and
    /// returns 1 or RETCODE_NEXT_SEQ.
    /// </summary>
    public SCRIPT_CHARAFUNC[] mFunc;

    public CSceneObjSeqFunc()
    {
        // scsDummy sits at both SOBJSID_NON_FUNC (index 0) and SOBJSID_MAX (index 40), giving 41
        // entries for values 0 through 40; positions must stay aligned with the enum.
        mFunc = 
        new SCRIPT_CHARAFUNC[] {
            new SCRIPT_CHARAFUNC( scsDummy ),

            new SCRIPT_CHARAFUNC( scsPosDelay ),
            new SCRIPT_CHARAFUNC( scsSetPos ),
            new SCRIPT_CHARAFUNC( scsMove ),
            new SCRIPT_CHARAFUNC( scsMove2 ),
            new SCRIPT_CHARAFUNC( scsInitPas ),
            new SCRIPT_CHARAFUNC( scsSetPasFrm ),
            new SCRIPT_CHARAFUNC( scsAddPas ),
            new SCRIPT_CHARAFUNC( scsStartPas ),
            new SCRIPT_CHARAFUNC( scsJump ),
            new SCRIPT_CHARAFUNC( scsSetEohFramePos ),
            new SCRIPT_CHARAFUNC( scsAddPos ),
            new SCRIPT_CHARAFUNC( scsAttachCamera ),
            new SCRIPT_CHARAFUNC( scsRotDelay ),
            new SCRIPT_CHARAFUNC( scsSetRot ),
            new SCRIPT_CHARAFUNC( scsRotation ),
            new SCRIPT_CHARAFUNC( scsRotation2 ),
            new SCRIPT_CHARAFUNC( scsReference ),
            new SCRIPT_CHARAFUNC( scsMotionDelay ),
            new SCRIPT_CHARAFUNC( scsSetMotion ),
            new SCRIPT_CHARAFUNC( scsNextMotion ),
            new SCRIPT_CHARAFUNC( scsMotionWait ),
            new SCRIPT_CHARAFUNC( scsMotionTrg ),
            new SCRIPT_CHARAFUNC( scsMotionTrgWait ),
            new SCRIPT_CHARAFUNC( scsSetMotStep ),
            new SCRIPT_CHARAFUNC( scsSetMotChangeStep ),
            new SCRIPT_CHARAFUNC( scsResetMotion ),
            new SCRIPT_CHARAFUNC( scsSetMotionNowTime ),
            new SCRIPT_CHARAFUNC( scsSetMotionWaitTime ),
            new SCRIPT_CHARAFUNC( scsNormalDrive ),
            new SCRIPT_CHARAFUNC( scsTexAnimeDelay ),
            new SCRIPT_CHARAFUNC( scsTexAnime ),
            new SCRIPT_CHARAFUNC( scsColorDelay ),
            new SCRIPT_CHARAFUNC( scsSetColor ),
            new SCRIPT_CHARAFUNC( scsScaleDelay ),
            new SCRIPT_CHARAFUNC( scsSetScale ),
            new SCRIPT_CHARAFUNC( scsSeDelay ),
            new SCRIPT_CHARAFUNC( scsSePlay ),
            new SCRIPT_CHARAFUNC( scsResetDAPosition ),
            new SCRIPT_CHARAFUNC( scsSeStop),
            new SCRIPT_CHARAFUNC(scsDummy )
        };
    }

    //----------------------------------------------------
    protected void AddVector(ref Vector3 ans, Vector3 src, Vector3 plus)
    {
        ans = src + plus;
    }
    protected void AddVector(ref Vector4 ans, Vector4 src, Vector4 plus)
    {
        ans = src + plus;
    }

    //----------------------------------------------------
    protected void SubVector(ref Vector3 ans, Vector3 src, Vector3 sub)
    {
        ans = src - sub;
    }
    protected void SubVector(ref Vector4 ans, Vector4 src, Vector4 sub)
    {
        ans = src - sub;
    }

    //----------------------------------------------------
    protected void NormalizeVector(ref Vector3 nor, Vector3 src)
    {
        // Unity returns a zero vector when the input is too small to normalise, which scsReference
        // relies on when the object stands on its target point.
        nor = src.normalized;
    }


    //----------------------------------------------------
    protected void MulVector(ref Vector3 ans, Vector3 src, float mul)
    {
        ans = src * mul;
    }

    //----------------------------------------------------
    protected void DivVector(ref Vector3 ans, Vector3 src, float div)
    {
        ans = src / div;
    }
    protected void DivVector(ref Vector4 ans, Vector4 src, float div)
    {
        ans = src / div;
    }

    //----------------------------------------------------
    protected float DistVector(Vector3 src, Vector3 dest)
    {
        return Vector3.Distance(src, dest);
    }

    /// <summary>
    /// Snaps the object's height to the map by casting from val_epos above the current position
    /// down to val_epos below it; val_scs and add_flag are not used. Height is left unchanged when
    /// nothing is hit.
    /// </summary>
    protected void HitTestFunc(CSceneObjSeq scs, float val_scs, float val_epos, bool add_flag)
    {
        // The cast runs vertically through the current position, from val_epos above to val_epos
        // below; callers pass 10 or 20, so only surfaces inside that band are found.
        Vector3 source = scs.mNowPos;
        source.y += val_epos;

        Vector3 dest = scs.mNowPos;
        dest.y -= val_epos;

        RaycastHit _hit;
        if (move.UnityCheckHit(COL_SELECT.CHARA, 
                               UNITY_COL_FLAG.Map,
                               source, dest,
                               out _hit,
                               true,
                               COLATR_CHARA_PASS.NONE,
                               false))
        {
            // Only the height changes here; x and z stay as the caller set them.
            scs.mNowPos.y = Conversion.ToDQ8PosY(_hit.point.y);
        }
    }

    //----------------------------------------------------
    public int scsPosDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Waits iparam calls: with iparam 3 the counter goes 0, 1, 2 to 3 over three calls and the
        // fourth call finishes. Zero or negative iparam finishes on the first call.
        if (scs.mPosCnt >= seq.iparam)
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mPosCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSetPos(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mNowPos = seq.vect;
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsMove(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Reached after iparam counted calls; with iparam 0 or less the first call lands here, so
        // the division below never sees zero.
        if (scs.mPosCnt >= seq.iparam)
        {
            // The final call snaps to the exact target; ground mode takes only x and z and
            // re-derives height with the ±10 band, since HitTestFunc reads only val_epos. Any
            // other iparam2 leaves the position where the last step put it.
            if (seq.iparam2 == CHRS_MOVE_TYPE_AIR)
            {
                scs.mNowPos = seq.vect;
            }
            else
            if (seq.iparam2 == CHRS_MOVE_TYPE_GRND)
            {
                scs.mNowPos.x = seq.vect.x;
                scs.mNowPos.z = seq.vect.z;
                HitTestFunc(scs, 20.0f, 10.0f, false);
            }

            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        // The first call only computes the per-call step. Example: iparam 4 from x=0 to x=8 gives
        // a step of 2; calls at counter 1, 2, 3 move to 2, 4, 6 and the call at counter 4 snaps to
        // 8.
        if (scs.mPosCnt <= 0)
        {
            DivVector(ref scs.mOnePos, (seq.vect - scs.mNowPos), seq.iparam);
        }
        else
        {
            // The step is added on all three axes even in ground mode; the map hit then overrides
            // y, and with no hit y keeps the added value.
            scs.mNowPos += scs.mOnePos;
            if (seq.iparam2 == CHRS_MOVE_TYPE_GRND)
            {
                HitTestFunc(scs, 10.0f, 10.0f, false);
            }
        }
        scs.mPosCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsMove2(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Eased move over iparam base calls: iparam2 0 accelerates and decelerates, 1 only
        // accelerates, 2 only decelerates. Ramp length mAsPframe is iparam times param3,
        // truncated.
        int pos_as_frame;
        if (seq.iparam2 == 0)
        {
            pos_as_frame = scs.mAsPframe;
        }
        else
        {
            pos_as_frame = scs.mAsPframe / 2;
        }

        // Mode 0 runs iparam + mAsPframe counted calls, modes 1 and 2 run iparam + mAsPframe/2; no
        // snap to seq.vect follows, so the end position is whatever the ramps accumulated.
        if (scs.mPosCnt >= (seq.iparam + pos_as_frame))
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        if (scs.mPosCnt <= 0)
        {
            Vector3 aa = new Vector3();

            SubVector(ref aa, seq.vect, scs.mNowPos);
            DivVector(ref scs.mOnePos, aa, seq.iparam);
            // mOnePos is the cruising step per call and mVeloPos the speed change per call, cruise
            // divided by ramp length. Example: iparam 10 and param3 0.2 give mAsPframe 2 and
            // mVeloPos equal to half of mOnePos.
            scs.mAsPframe = (int)(seq.iparam * seq.param3);

            scs.mVeloPos = scs.mOnePos;
            DivVector(ref scs.mVeloPos, scs.mVeloPos, scs.mAsPframe);

            // Modes 0 and 1 start at one speed increment and ramp up; mode 2 starts at full cruise
            // speed and only ramps down.
            if (seq.iparam2 != 2)
            {
                scs.mStPos = scs.mVeloPos;
            }
            else
            {
                scs.mStPos = scs.mOnePos;
            }
        }
        else
        {
            bool bFlag = false;
            // Speed grows by mVeloPos before being applied, so in the example above the call at
            // counter 1 already moves a full mOnePos.
            if (scs.mPosCnt < scs.mAsPframe)
            {
                if (seq.iparam2 == 0 || seq.iparam2 == 1)
                {
                    AddVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);
                    AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);

                    bFlag = true;
                }
            }

            // Mode 2 starts slowing half a ramp before iparam, mode 0 at iparam; mode 1 never
            // slows. In the example, counters 10 and 11 move by half a step and then by zero, and
            // counter 12 finishes.
            if ((seq.iparam2 == 2 && scs.mPosCnt >= (seq.iparam - (scs.mAsPframe / 2))) ||
                (seq.iparam2 == 0 && scs.mPosCnt >= seq.iparam))
            {
                SubVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);
                AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);

                bFlag = true;
            }

            // Between the ramps the object cruises at mOnePos per call.
            if (bFlag == false)
            {
                AddVector(ref scs.mNowPos, scs.mNowPos, scs.mOnePos);
            }
        }

        scs.mPosCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsInitPas(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // scsInitPas, scsSetPasFrm and scsAddPas each prepare mChrPas in a single call and finish
        // at once; scsStartPas then plays the result.
        scs.mChrPas.Initialize();
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsSetPasFrm(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mChrPas.SetFrame(seq.iparam);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsAddPas(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mChrPas.AddCharaPas(seq.vect);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsStartPas(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // mPosCnt serves only as a started flag here: set to 1 after Setup and Run so they happen
        // once, and reset to 0 when the path ends.
        if (scs.mPosCnt <= 0)
        {
            scs.mChrPas.Setup();
            scs.mChrPas.Run();
            scs.mPosCnt = 1;
        }
        // Yaw goes through a local because a Vector3 indexer element cannot be passed by ref; Step
        // advances position and yaw on every call, including the first.
        float rot = scs.mNowRot[1];
        scs.mChrPas.Step(ref scs.mNowPos, ref rot);
        scs.mNowRot[1] = rot;

        // Ground mode here is chosen by iparam, not iparam2 as in scsMove.
        if (seq.iparam == CHRS_MOVE_TYPE_GRND)
        {
            HitTestFunc(scs, 10.0f, 10.0f, true);
        }

        if (scs.mChrPas.CheckEnd())
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        return 1;
    }

    //----------------------------------------------------
    public int scsJump(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // The first call records start and end points; seq.param and the frame count iparam2 go to
        // EventETC.CalcPosParabolicJump.
        if (scs.mPosCnt <= 0)
        {
            scs.mJumpSpos = scs.mNowPos;
            scs.mJumpEpos = seq.vect;
        }

        if (scs.mPosCnt >= seq.iparam2)
        {
            scs.mNowPos = scs.mJumpEpos;
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        // The counter rises before the position is computed, so frames 1 through iparam2 are
        // evaluated. Example: iparam2 3 evaluates frames 1, 2, 3 on three calls and the fourth
        // snaps to the end point. With iparam2 0 or less the first call snaps straight to
        // seq.vect.
        scs.mPosCnt++;
        EventETC.CalcPosParabolicJump(out scs.mNowPos, scs.mJumpSpos, scs.mJumpEpos, seq.param, seq.iparam2, scs.mPosCnt);
        return 1;
    }

    //----------------------------------------------------
    public int scsSetEohFramePos(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        Vector3 framepos = new Vector3();

        // If mEohMother cannot resolve frame iparam with name, the step finishes without moving
        // the object.
        if (!scs.mEohMother.GetFramePos(seq.iparam, seq.name, ref framepos))
        {
            return RETCODE_NEXT_SEQ;
        }

        AddVector(ref scs.mNowPos, framepos, seq.vect);
        // iparam2 sets how long to follow the frame: negative never finishes because the counter
        // never advances; 0 places once and finishes; a positive N finishes on the call where the
        // counter reaches N, after N+1 placements.
        if (seq.iparam2 >= 0 && scs.mPosCnt >= seq.iparam2)
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        if (seq.iparam2 > 0)
        {
            scs.mPosCnt++;
        }
        return 1;
    }

    //----------------------------------------------------
    public int scsAddPos(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Adds seq.vect per call for iparam calls, then finishes on the next call; ground mode
        // re-derives height with the ±20 band after each addition.
        if (scs.mPosCnt >= seq.iparam)
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        AddVector(ref scs.mNowPos, scs.mNowPos, seq.vect);
        if (seq.iparam2 == CHRS_MOVE_TYPE_GRND)
        {
            HitTestFunc(scs, 20.0f, 20.0f, false);
        }
        scs.mPosCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsAttachCamera(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // iparam2 works as in scsSetEohFramePos except that the counter always advances: negative
        // never finishes, and N finishes without placing on the call after N placements.
        if (seq.iparam2 >= 0 && scs.mPosCnt >= seq.iparam2)
        {
            scs.mPosCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        // The explicit cast throws InvalidCastException if the active camera is not a
        // CCameraControl.
        CCameraControl camctrl = (CCameraControl)App.mainEvent.mScriptData.GetActiveCamera();

        Vector3 pos = new Vector3();
        Vector3 _ref = new Vector3();
        Vector3 vec = new Vector3();
        Vector3 ans = new Vector3();

        // Places the object param units from the camera along its view direction, from position
        // toward the look-at point; a negative param puts it behind the camera.
        pos = camctrl.GetPos();
        _ref = camctrl.GetRef();
        SubVector(ref vec, _ref, pos);
        NormalizeVector(ref vec, vec);
        MulVector(ref vec, vec, seq.param);
        AddVector(ref ans, pos, vec);
        scs.mNowPos = ans;

        scs.mPosCnt++;
        return 1;
    }

    public int scsResetDAPosition(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.ResetDAPosition(scs.mEohNo, seq.iparam);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsRotDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Same wait pattern as scsPosDelay, but on mRotCnt, leaving mPosCnt untouched.
        if (scs.mRotCnt >= seq.iparam)
        {
            scs.mRotCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mRotCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSetRot(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mNowRot = seq.vect;
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsRotation(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Angles are radians kept in (-π, π] per axis; each wrap adds or subtracts a single full
        // turn, so a value may leave that range by at most one turn per call.
        int i;
        float inc;

        // Negative iparam spins by seq.vect every call and always returns 1, so the step never
        // finishes on its own.
        if (seq.iparam < 0)
        {
            for (i = 0; i < 3; i++)
            {
                scs.mNowRot[i] += seq.vect[i];
                if (scs.mNowRot[i] > Mathf.PI)
                {
                    scs.mNowRot[i] -= Mathf.PI * 2.0f;
                }
                else
                    if (scs.mNowRot[i] <= -Mathf.PI)
                    {
                        scs.mNowRot[i] += Mathf.PI * 2.0f;
                    }
            }
        }
        else
        {
            // The final call snaps to the exact target angles; iparam 0 snaps on the first call,
            // before any division.
            if (scs.mRotCnt >= seq.iparam)
            {
                scs.mNowRot = seq.vect;
                scs.mRotCnt = 0;
                return RETCODE_NEXT_SEQ;
            }

            if (scs.mRotCnt <= 0)
            {
                for (i = 0; i < 3; i++)
                {
                    // Takes the shorter way round: from 3.0 to -3.0 the raw difference -6.0 is at
                    // most -π, so 2π is added, giving about 0.28 and turning through π instead of
                    // back through 0.
                    inc = seq.vect[i] - scs.mNowRot[i];
                    if (inc > Mathf.PI)
                    {
                        inc -= Mathf.PI * 2.0f;
                    }
                    else
                        if (inc <= -Mathf.PI)
                        {
                            inc += Mathf.PI * 2.0f;
                        }
                    scs.mOneRot[i] = inc / seq.iparam;
                }
            }
            else
            {
                for (i = 0; i < 3; i++)
                {
                    scs.mNowRot[i] += scs.mOneRot[i];
                    if (scs.mNowRot[i] > Mathf.PI)
                    {
                        scs.mNowRot[i] -= Mathf.PI * 2.0f;
                    }
                    else
                        if (scs.mNowRot[i] <= -Mathf.PI)
                        {
                            scs.mNowRot[i] += Mathf.PI * 2.0f;
                        }
                }
            }
            scs.mRotCnt++;
        }
        return 1;
    }

    //----------------------------------------------------
    public int scsRotation2(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Same eased scheme and iparam2 modes as scsMove2, applied to mNowRot with mRotCnt,
        // mOneRot, mVeloRot, mStRot and mAsRframe.
        int rot_as_frame;

        if (seq.iparam2 == 0)
        {
            rot_as_frame = scs.mAsRframe;
        }
        else
        {
            rot_as_frame = scs.mAsRframe / 2;
        }

        if (scs.mRotCnt >= (seq.iparam + rot_as_frame))
        {
            scs.mRotCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        if (scs.mRotCnt <= 0)
        {
            Vector3 aa = new Vector3();

            SubVector(ref aa, seq.vect, scs.mNowRot);
            // Each axis delta passes through mg_calc.mgAngleLimit before being split into steps
            // per call, whereas scsRotation wraps by hand.
            aa[0] = mg_calc.mgAngleLimit(aa[0]);
            aa[1] = mg_calc.mgAngleLimit(aa[1]);
            aa[2] = mg_calc.mgAngleLimit(aa[2]);

            DivVector(ref scs.mOneRot, aa, seq.iparam);

            scs.mAsRframe = (int)(seq.iparam * seq.param3);

            scs.mVeloRot = scs.mOneRot;
            DivVector(ref scs.mVeloRot, scs.mVeloRot, scs.mAsRframe);

            if (seq.iparam2 != 2)
            {
                scs.mStRot = scs.mVeloRot;
            }
            else
            {
                scs.mStRot = scs.mOneRot;
            }
        }
        else
        {
            bool bFlag = false;
            if (scs.mRotCnt < scs.mAsRframe)
            {
                if (seq.iparam2 == 0 || seq.iparam2 == 1)
                {
                    AddVector(ref scs.mStRot, scs.mStRot, scs.mVeloRot);
                    AddVector(ref scs.mNowRot, scs.mNowRot, scs.mStRot);

                    // Only the Y angle is wrapped into (-π, π] after each step; X and Z accumulate
                    // without wrapping.
                    if (scs.mNowRot[1] > Mathf.PI)
                    {
                        scs.mNowRot[1] -= Mathf.PI * 2.0f;
                    }
                    else
                        if (scs.mNowRot[1] <= -Mathf.PI)
                        {
                            scs.mNowRot[1] += Mathf.PI * 2.0f;
                        }
                    bFlag = true;
                }
            }

            if ((seq.iparam2 == 2 && scs.mRotCnt >= (seq.iparam - (scs.mAsRframe / 2))) || (seq.iparam2 == 0 && scs.mRotCnt >= seq.iparam))
            {
                SubVector(ref scs.mStRot, scs.mStRot, scs.mVeloRot);
                AddVector(ref scs.mNowRot, scs.mNowRot, scs.mStRot);

                if (scs.mNowRot[1] > Mathf.PI)
                {
                    scs.mNowRot[1] -= Mathf.PI * 2.0f;
                }
                else
                    if (scs.mNowRot[1] <= -Mathf.PI)
                    {
                        scs.mNowRot[1] += Mathf.PI * 2.0f;
                    }
                bFlag = true;
            }

            // The cruise phase adds the plain step per call.
            if (bFlag == false)
            {
                AddVector(ref scs.mNowRot, scs.mNowRot, scs.mOneRot);
                if (scs.mNowRot[1] > Mathf.PI)
                {
                    scs.mNowRot[1] -= Mathf.PI * 2.0f;
                }
                else
                    if (scs.mNowRot[1] <= -Mathf.PI)
                    {
                        scs.mNowRot[1] += Mathf.PI * 2.0f;
                    }
            }
        }
        scs.mRotCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsReference(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Turns yaw to face the point seq.vect over iparam calls; iparam 0 or less finishes at
        // once without turning, and the guard keeps the point from being copied into mNowRot.
        if (scs.mRotCnt >= seq.iparam)
        {
            if (seq.iparam > 0)
            {
                scs.mNowRot = seq.vect;
            }
            scs.mRotCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        if (scs.mRotCnt <= 0)
        {
            Vector3 aa, bb;
            float rad_y = 0.0f;

            aa = bb = Vector3.zero;

            // Direction from target to object, flattened; the negated atan2 gives the yaw looking
            // from the object toward the target. Example: object at the origin and target (5,0,0)
            // give aa (-1,0,0) and rad_y atan2(1,0) = π/2; a target at (0,0,5) gives 0.
            SubVector(ref aa, scs.mNowPos, seq.vect);
            aa[1] = 0.0f;

            NormalizeVector(ref aa, aa);

            // When the object stands on the target, the normalised vector is zero and yaw stays 0.
            if (aa[0] != 0.0f || aa[2] != 0.0f)
            {
                rad_y = Mathf.Atan2(-aa[0], -aa[2]);
            }

            bb[1] = rad_y;
            // seq.vect is overwritten with (0, yaw, 0), replacing the point with the target
            // rotation, so the final snap also sets X and Z rotation to 0.
            seq.vect = bb;

            float inc = seq.vect[1] - scs.mNowRot[1];
            if (inc > Mathf.PI)
            {
                inc -= Mathf.PI * 2.0f;
            }
            else
                if (inc <= -Mathf.PI)
                {
                    inc += Mathf.PI * 2.0f;
                }
            // Only Y is interpolated, with the same shorter-way correction as scsRotation.
            scs.mOneRot[1] = inc / seq.iparam;
        }
        else
        {
            scs.mNowRot[1] += scs.mOneRot[1];
            if (scs.mNowRot[1] > Mathf.PI)
            {
                scs.mNowRot[1] -= Mathf.PI * 2.0f;
            }
            else
                if (scs.mNowRot[1] <= -Mathf.PI)
                {
                    scs.mNowRot[1] += Mathf.PI * 2.0f;
                }
        }
        scs.mRotCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsMotionDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Wait on the motion channel, counted on mMotCnt.
        if (scs.mMotCnt >= seq.iparam)
        {
            scs.mMotCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mMotCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSetMotion(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // iparam3 on the step itself marks the motion as already set; only SEN_OBJ_SEQ.Initial
        // clears it, so running the same step node again skips SetMotion.
        if (seq.iparam3 == 0)
        {
            scs.mEohMother.SetMotion(scs.mEohNo, seq.name, (MTN)seq.iparam, seq.param2);

            // If the next step is SET_CHANGE_STEP or NORMAL_DRIVE, this step advances in the same
            // call; otherwise it raises App.mainEvent.scsExit, marks itself done and advances on
            // the following call.
            if (seq.next != null)
            {
                if (seq.next.code == (int)SOBJSID.SOBJSID_SET_CHANGE_STEP ||
                    seq.next.code == (int)SOBJSID.SOBJSID_NORMAL_DRIVE)
                {
                    return RETCODE_NEXT_SEQ;
                }
            }
            App.mainEvent.scsExit = 1;
            seq.iparam3 = 1;
            return 1;
        }
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsNextMotion(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        if (seq.iparam3 == 0)
        {

            // Polls until the current motion ends, then sets the new one; otherwise mirrors
            // scsSetMotion, except that only SET_CHANGE_STEP avoids the one-call pause.
            if (scs.mEohMother.CheckMotionEnd(scs.mEohNo))
            {
                scs.mEohMother.SetMotion(scs.mEohNo, seq.name, (MTN)seq.iparam, seq.param2);
                if (seq.next != null)
                {
                    if (seq.next.code == (int)SOBJSID.SOBJSID_SET_CHANGE_STEP)
                    {
                        return RETCODE_NEXT_SEQ;
                    }
                }
                App.mainEvent.scsExit = 1;
                seq.iparam3 = 1;
                return 1;
            }
            return 1;
        }
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsMotionWait(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        if (scs.mEohMother.CheckMotionEnd(scs.mEohNo))
        {
            return RETCODE_NEXT_SEQ;
        }
        return 1;
    }

    //----------------------------------------------------
    public int scsMotionTrg(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.SetMotionTrg(scs.mEohNo);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsSetMotStep(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.SetStep(scs.mEohNo, seq.param);
        // Raises scsExit like the motion setters but advances in the same call.
        App.mainEvent.scsExit = 1;
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsSetMotChangeStep(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.SetChangeStep(scs.mEohNo, seq.param);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsResetMotion(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.ResetMotion(scs.mEohNo);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsSetMotionNowTime(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.SetMotionNowTime(scs.mEohNo, seq.param);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsSetMotionWaitTime(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        scs.mEohMother.SetMotionWaitTime(scs.mEohNo, seq.param);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsNormalDrive(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Does nothing itself; scsSetMotion checks for this code in the next step.
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsMotionTrgWait(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Always returns 1, so this step stays current on every call.
        return 1;
    }

    //----------------------------------------------------
    public int scsTexAnimeDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        if (scs.mAnmCnt >= seq.iparam)
        {
            scs.mAnmCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mAnmCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsTexAnime(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // An empty name is passed as null; iparam is passed as a bool, nonzero meaning true.
        if (seq.name.Equals(string.Empty))
        {
            scs.mEohMother.SetTexAnim(scs.mEohNo, (seq.iparam != 0), null);
        }
        else
        {
            scs.mEohMother.SetTexAnim(scs.mEohNo, (seq.iparam != 0), seq.name);
        }
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsColorDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        if (scs.mColCnt >= seq.iparam)
        {
            scs.mColCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mColCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSetColor(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // The counter rises before the end test. Example: iparam 3 computes the step on the first
        // call and adds it on the next three, and on the third addition the counter passes 3 and
        // the exact target is set. iparam 0 or less sets the target on the first call without
        // dividing.
        if (scs.mColCnt <= 0)
        {
            Vector4 aa, bb;
            bb = new Vector4();
            aa = bb;

            scs.mEohMother.GetColor(scs.mEohNo, ref bb);
            SubVector(ref aa, seq.color, bb);

            if (seq.iparam > 0)
            {
                DivVector(ref scs.mOneCol, aa, seq.iparam);
            }
        }
        else
        {
            Vector4 bb = new Vector4();
            // Colour is read back from mEohMother each call before the step is added, so changes
            // made elsewhere during the fade are carried along.
            scs.mEohMother.GetColor(scs.mEohNo, ref bb);
            AddVector(ref bb, bb, scs.mOneCol);
            scs.mEohMother.SetColor(scs.mEohNo, bb);
        }
        scs.mColCnt++;
        if (scs.mColCnt > seq.iparam)
        {
            scs.mEohMother.SetColor(scs.mEohNo, seq.color);
            scs.mColCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        return 1;
    }

    //----------------------------------------------------
    public int scsScaleDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        if (scs.mScaleCnt >= seq.iparam)
        {
            scs.mScaleCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mScaleCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSetScale(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // The final call sets the exact target scale; iparam 0 or less does so on the first call,
        // before any division. Example: iparam 4 computes the step, adds it three times, then
        // snaps.
        if (scs.mScaleCnt >= seq.iparam)
        {
            scs.mEohMother.SetScale(scs.mEohNo, seq.vect);
            scs.mScaleCnt = 0;
            return RETCODE_NEXT_SEQ;
        }

        if (scs.mScaleCnt <= 0)
        {
            Vector3 aa, bb;
            bb = new Vector3();
            aa = bb;

            scs.mEohMother.GetScale(scs.mEohNo, ref bb);
            SubVector(ref aa, seq.vect, bb);
            DivVector(ref scs.mOneScale, aa, seq.iparam);
        }
        else
        {
            Vector3 bb = new Vector3();

            // Scale is read back each call, as in the colour fade.
            scs.mEohMother.GetScale(scs.mEohNo, ref bb);
            AddVector(ref bb, bb, scs.mOneScale);
            scs.mEohMother.SetScale(scs.mEohNo, bb);
        }
        scs.mScaleCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSeDelay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Wait on the sound channel, counted on mSeCnt.
        if (scs.mSeCnt >= seq.iparam)
        {
            scs.mSeCnt = 0;
            return RETCODE_NEXT_SEQ;
        }
        scs.mSeCnt++;
        return 1;
    }

    //----------------------------------------------------
    public int scsSePlay(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // seq.iparam is cast to SND_ID and seq.iparam2 is passed as the second argument; the step
        // finishes in the same call.
        snd_mngr.sndSePlay((SND_ID)seq.iparam, seq.iparam2, 0);
        return RETCODE_NEXT_SEQ;
    }

    public int scsSeStop(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        snd_mngr.sndSeStop((SND_ID)seq.iparam, seq.iparam2, 0);
        return RETCODE_NEXT_SEQ;
    }

    //----------------------------------------------------
    public int scsDummy(SEN_OBJ_SEQ seq, CSceneObjSeq scs)
    {
        // Sits at the NON_FUNC and MAX positions of mFunc and returns 1 every call, so such a step
        // never finishes.
        return 1;
    }
}
