/*
 * Runs the party-conversation mode: it tests whether the party can gather around the player, loads
 * the data, places the members, drives their idle motions and speaker choice, and then undoes all
 * of it. CheckPartyTalk picks a Y angle and a camera position and leaves them in party_talk_angle
 * and ptlk_fix_cpos/ptlk_fix_cref. PreLoadPartyTalk queues the pack, message and config files into
 * the stack that PartyStackID names. The StartPartyTalk coroutine then rotates the same pt_cpos
 * slots by that angle, loads and places the characters, saves the player pose and camera, and sets
 * party_talk. While party_talk is set, StepPartyTalk, PartyTalkSelectCharacter and the draw
 * methods run each frame, gated by the background-capture counter. EndPartyTalk restores what
 * StartPartyTalk saved and calls InitPartyTalk to clear every static field.
 */
using Debug = cpp.Debug;
using System.Collections;

public class partytalk : CppClass
{
    private const short PARTY_TALK_MOT_PLAYER = -1;
    private const short PARTY_TALK_MOT_STAND = 0;
    private const short PARTY_TALK_MOT_IDLE1 = 1;
    private const short PARTY_TALK_MOT_IDLE2 = 2;
    /// <summary>
    /// Matches the seven entries in each row of pt_cpos, and the seven slots each row is
    /// transformed into.
    /// </summary>
    private const int PTY_POS_NUM = 7;
    /// <summary>
    /// Slot index that StartPartyTalk uses for character 4 when the horse pieces were not loaded.
    /// Every other member uses its own loop index.
    /// </summary>
    private const int PTY_POS_TORODE_ONLY = 5;
    /// <summary>
    /// In degrees this is the 0.5745329 radians that StartPartyTalk subtracts from character 4's
    /// facing when the horse is loaded.
    /// </summary>
    private const float HORSE_ROT = 32.918312f;
    /// <summary>
    /// In degrees this is the 0.5934119 radians that StartPartyTalk applies instead when the
    /// vertical ground test under character 4 hits and the horse is loaded.
    /// </summary>
    private const float WAGON_ROT = 34f;
    /// <summary>
    /// Texture block that EndPartyTalk deletes through the texture manager.
    /// </summary>
    private static int PTALK_CAPTEXBLOCK = 0xa3;
    /// <summary>
    /// Character index drawn by DrawPartyChara and deleted by EndPartyTalk, both only under ship
    /// control.
    /// </summary>
    private static int SHIP_BG = 0x60;
    public const int PARTY_TALK_PARTY_NUM = 6;
    /// <summary>
    /// Set as the last part of StartPartyTalk's setup and cleared by InitPartyTalk. StepPartyTalk,
    /// the capture logic and the draw methods do nothing while it is false.
    /// </summary>
    private static bool party_talk = false;
    /// <summary>
    /// Frame counter for the background capture: StartPartyTalk resets it to 0,
    /// CapturePtTalkBackGround raises it, and a value of 2 or more counts as capture finished.
    /// </summary>
    private static int CaptureBackGroundFlag = 0;
    /// <summary>
    /// When non-zero, PartyTalkSelectCharacter treats the frame as if the select button were
    /// pressed, then clears it.
    /// </summary>
    private static int ptt_auto_push = 0;
    /// <summary>
    /// Stack handle from PreLoadPartyTalk, used by StartPartyTalk and released by EndPartyTalk; -1
    /// means no stack is held.
    /// </summary>
    private static int PartyStackID = -1;
    /// <summary>
    /// Y angle found by CheckPartyTalk and reused by StartPartyTalk, so the members are placed in
    /// the same rotated layout whose sight lines were tested.
    /// </summary>
    private static float party_talk_angle;
    /// <summary>
    /// EndPartyTalk reads entries 1 to 3 as characters to reassign to those scene slots when they
    /// differ from the current ones.
    /// </summary>
    private static CCharacter2[] party_save_chr = new CCharacter2[4];
    private static int[] party_save_txblock = new int[4];
    /// <summary>
    /// One flag per map slot, 28 in all. EndPartyTalk reactivates each map whose flag is non-zero
    /// and zeroes every flag.
    /// </summary>
    private static int[] map_onoff_flag = new int[0x1c];
    private static int NOW_TALK_PARTY_ID_NUM = 5;
    /// <summary>
    /// Indexed by unit id 0 to 4. A non-zero entry marks that unit as the current speaker, and
    /// StepPartyTalk then stops driving its idle motion.
    /// </summary>
    private static int[] now_talk_party_id = new int[NOW_TALK_PARTY_ID_NUM];
    private static int PARTY_CHARA_CTRL_NUM = 0x20;
    private static int[] chara_onoff_flag = new int[PARTY_CHARA_CTRL_NUM];
    /// <summary>
    /// Camera field of view read in CheckPartyTalk and put back in EndPartyTalk, undoing the fixed
    /// view angle that StepPartyTalk sets.
    /// </summary>
    private static float saveProjection = 0f;
    /// <summary>
    /// World-space camera position and look-at point, both derived in CheckPartyTalk from the
    /// chosen rotation matrix and read by GetPartyTalkCameraPos.
    /// </summary>
    private static UnityEngine.Vector3 ptlk_fix_cpos;
    private static UnityEngine.Vector3 ptlk_fix_cref;
    /// <summary>
    /// Camera id and player pose saved in StartPartyTalk so that EndPartyTalk can return to them.
    /// </summary>
    private static CameraID old_cam_id;
    private static UnityEngine.Vector3 old_chara_pos;
    private static UnityEngine.Vector3 old_chara_rot;
    /// <summary>
    /// Uniform scale applied to a member whose HP is below 1 while they are shown in the
    /// conversation.
    /// </summary>
    private static float DEAD_SCALE_CHARA = 0.45f;
    private static CCharacter2 talk_mainchara;
    /// <summary>
    /// Idle-motion state for unit ids 0 to 4. The entries are created in InitPartyTalk, not here.
    /// </summary>
    private static PARTY_TALK_MOTINFO[] party_motion;
    private static CMessage pPartyTalkGuidMes;
    /// <summary>
    /// Three rows of seven local offsets around the player. The rows are rotated by the talk angle
    /// and moved to the player position to give the member and test slots.
    /// </summary>
    private static UnityEngine.Vector3[][] pt_cpos;

    public static bool ReadyPartyTalk = false;
    public static int StartPartyTalk_ret = 0;

    private void StrmReadTimingChange(int index, float chng_timing)
    {
    }

    private static int torode_load = 0;
    private static int horse_load = 0;
    private static string[] mainchara_idle_motion;
    private static int party_talk_now_okflag = 0;

    /// <summary>
    /// Builds the offset rows. Row 1 differs from row 0 only in slots 3 and 4, which sit at
    /// (0,0,10). Row 2 adds slot 6 at z -200, while rows 0 and 1 leave slot 6 as the zero vector.
    /// The idle motion names are stored so that an index equals a mot_id value 0, 1 or 2.
    /// </summary>
    static partytalk()
    {
        partytalk.party_motion = new PARTY_TALK_MOTINFO[5];
        partytalk.pt_cpos = new UnityEngine.Vector3[3][];
        UnityEngine.Vector3[] vectorArray = new UnityEngine.Vector3[7];
        vectorArray[0] = new UnityEngine.Vector3(6f, 0f, -40f);
        vectorArray[1] = new UnityEngine.Vector3(-14f, 0f, -40f);
        vectorArray[2] = new UnityEngine.Vector3(16f, 0f, -48f);
        vectorArray[3] = new UnityEngine.Vector3(-9f, 8f, -100f);
        vectorArray[4] = new UnityEngine.Vector3(0f, 0f, -120f);
        vectorArray[5] = new UnityEngine.Vector3(-7f, 4f, -80f);
        partytalk.pt_cpos[0] = vectorArray;
        UnityEngine.Vector3[] vectorArray2 = new UnityEngine.Vector3[7];
        vectorArray2[0] = new UnityEngine.Vector3(6f, 0f, -40f);
        vectorArray2[1] = new UnityEngine.Vector3(-14f, 0f, -40f);
        vectorArray2[2] = new UnityEngine.Vector3(16f, 0f, -48f);
        vectorArray2[3] = new UnityEngine.Vector3(0f, 0f, 10f);
        vectorArray2[4] = new UnityEngine.Vector3(0f, 0f, 10f);
        vectorArray2[5] = new UnityEngine.Vector3(-7f, 4f, -80f);
        partytalk.pt_cpos[1] = vectorArray2;
        UnityEngine.Vector3[] vectorArray3 = new UnityEngine.Vector3[7];
        vectorArray3[0] = new UnityEngine.Vector3(6f, 0f, -40f);
        vectorArray3[1] = new UnityEngine.Vector3(-14f, 0f, -40f);
        vectorArray3[2] = new UnityEngine.Vector3(16f, 0f, -48f);
        vectorArray3[3] = new UnityEngine.Vector3(-9f, 8f, -100f);
        vectorArray3[4] = new UnityEngine.Vector3(0f, 0f, -120f);
        vectorArray3[5] = new UnityEngine.Vector3(-7f, 4f, -80f);
        vectorArray3[6] = new UnityEngine.Vector3(0f, 0f, -200f);
        partytalk.pt_cpos[2] = vectorArray3;
        partytalk.mainchara_idle_motion = new string[] { "立ち", "アイドリング１", "アイドリング２" };
    }

    /// <summary>
    /// Resets all session state. The five motion-info entries are created first, because the loop
    /// below writes idle data through InitIdleMotionInfo for units 0 to 3. Unit 4 keeps the default
    /// values of its new entry.
    /// </summary>
    public static void InitPartyTalk()
    {
        for (int i = 0; i < 5; i++)
        {
            partytalk.party_motion[i] = new PARTY_TALK_MOTINFO();
        }
        partytalk.party_talk = false;
        partytalk.party_talk_angle = 0f;
        partytalk.PartyStackID = -1;
        partytalk.talk_mainchara = null;
        partytalk.pPartyTalkGuidMes = null;
        for (int j = 0; j < 4; j++)
        {
            partytalk.party_save_chr[j] = null;
            partytalk.party_save_txblock[j] = -1;
            partytalk.InitIdleMotionInfo(j, -1);
        }
        for (int k = 0; k < partytalk.NOW_TALK_PARTY_ID_NUM; k++)
        {
            partytalk.now_talk_party_id[k] = 0;
        }
        partytalk.horse_load = 0;
        partytalk.torode_load = 0;
        partytalk.ptt_auto_push = 0;
        for (int l = 0; l < 0x1c; l++)
        {
            partytalk.map_onoff_flag[l] = 0;
        }
        for (int m = 0; m < partytalk.PARTY_CHARA_CTRL_NUM; m++)
        {
            partytalk.chara_onoff_flag[m] = 0;
        }
    }

    /// <summary>
    /// A negative id clears every speaker flag. Any other id sets only its own entry and must be
    /// below NOW_TALK_PARTY_ID_NUM, since the index is not checked.
    /// </summary>
    public static void SetNowPartyTalkID(int id)
    {
        if (id < 0)
        {
            for (int i = 0; i < partytalk.NOW_TALK_PARTY_ID_NUM; i++)
            {
                partytalk.now_talk_party_id[i] = 0;
            }
        }
        else
        {
            partytalk.now_talk_party_id[id] = 1;
        }
    }

    public static int IsTorodeOnly()
    {
        // The list ends with an empty-string sentinel, which stops the scan below. Each name is
        // turned into a map number before it is compared.
        string[] mapNames = new string[] { "m10", "m10i01", "m10i02", "m10i03", "m10i04", "c01i01", "c01i02", "c01i03", "c01i04", "c01i05", "c01i06", string.Empty };
        int nowMapNo = dq_mapjump.GetNowMapNo();
        int index = 0;
        while (mapNames[index] != string.Empty)
        {
            if (nowMapNo == dq_mapinfo.SearchMapNo(mapNames[index]))
            {
                // Returns on the first matching name. If the sentinel is reached without a match,
                // the result is 0.
                return 1;
            }
            index++;
        }
        return 0;
    }

    public static int IsLoadHorseData()
    {
        return partytalk.horse_load;
    }

    /// <summary>
    /// Gives 1 only when the current map both loads the horse and is on the IsTorodeOnly list.
    /// </summary>
    public static int IsTorodeLoad()
    {
        if (dq_mapinfo.IsHorseLoad(dq_mapjump.GetNowMapNo()) && (partytalk.IsTorodeOnly() != 0))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Starts the background reads for a conversation. It first switches streaming to read mode and
    /// breaks any pending background read, so the new queue starts empty. The stack comes from
    /// GetChildStackDQ, or from GetChildStack under ship control. pttSetFieldTalkFileName runs
    /// before the file names are built, because they are made from the active message file name.
    /// </summary>
    public static void PreLoadPartyTalk(dqCScene scene)
    {
        dq_main.ChangeReadStreamingTiming(scene, eDQ_STRM_TIMING_MODE.DQ_STRM_TIMING_MODE_READ);
        if (@file.ReadBGSync())
        {
            @file.BreakReadBG();
        }
        @file.StartReadBG();
        if (!ship_ctrl2.IsShipCtrl_2())
        {
            partytalk.PartyStackID = scene.GetChildStackDQ("p_talk", 0x10000);
        }
        else
        {
            partytalk.PartyStackID = scene.GetChildStack("p_talk");
        }
        pttSetFieldTalkFileName();
        mgCStack readMemory = scene.GetReadMemory();
        // The stack block is started, ended and freed at once. Only its address is kept, as the
        // write cursor for the loads queued below.
        FileBytePtr adr = (FileBytePtr) readMemory.StartStackMode(2, 0, 0x40);
        readMemory.EndStackMode();
        readMemory.Free(adr);
        if (mloop_sub.GetGameShowMode() == eTESTPLAY_MODE.TESTPLAY_BTL)
        {
            string fname = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        fname = "chara/dq_ptalk.pak";
                        break;

                    case 1:
                        fname = "event/ptt/game_show.bin";
                        break;

                    case 2:
                        fname = "event/ptt/game_show.cfg";
                        break;
                }
                int readSize;
                @file.LoadFileBG(fname, ref adr, out readSize);
                // Moves the cursor past each file, so the files are packed back to back in queue
                // order.
                adr.byteptr += readSize;
            }
        }
        else
        {
            // Files 0 to 2 are always queued here. Under ship control the upper bound becomes 3,
            // which also queues the ship character file.
            int lastIndex = 2;
            if (ship_ctrl2.IsShipCtrl_2())
            {
                lastIndex = 3;
            }
            string[] fnames = new string[] { "chara/dq_ptalk2.pak", "event/ptt/" + ScriptFunc.GetPartyTalkMesMan().GetActiveFileName() + ".bin", "event/ptt/" + ScriptFunc.GetPartyTalkMesMan().GetActiveFileName() + ".cfg", "chara/nakama_ship.chr" };
            // Only the pack and the .bin name pass through language path conversion. The .cfg name
            // is used as built.
            lang_func.ConvertLanguageFilePath(ref fnames[0]);
            lang_func.ConvertLanguageFilePath(ref fnames[1]);
            for (int j = 0; j <= lastIndex; j++)
            {
                int readSize;
                @file.LoadFileBG(fnames[j], ref adr, out readSize);
                adr.byteptr += readSize;
            }
        }
    }

    /// <summary>
    /// Returns 1 when the party can gather here. The formation is spun around the player until
    /// every sight line to member slots 0 to 4 is clear of map collision, and then the fixed
    /// camera's view is tested. If no clear angle is found, it returns 0 without changing the state
    /// of the mode. The FOV, the angle and the camera points are still written as side effects.
    /// </summary>
    public static int CheckPartyTalk(dqCScene scene)
    {
        CCharacter2 controlChara = scene.GetControlChara();
        CCamera activeCamera = scene.GetActiveCamera();
        if (!controlChara || !activeCamera)
        {
            return 0;
        }
        UnityEngine.Vector3 p = controlChara.GetPosition();
        // Base angle is the camera's Y angle plus pi, kept in range by mgAngleLimit.
        float baseAngle = mg_calc.mgAngleLimit(3.1415927f + activeCamera.GetAngleY());
        UnityEngine.Matrix4x4 mat;
        mg_calc.mgRotMatrixY(out mat, baseAngle);
        mat[0, 3] = p.x;
        mat[1, 3] = p.y;
        mat[2, 3] = p.z;
        int checkHit = 1;
        int posType = 1;
        // Field and world-field maps use offset row 0 and camera row 0. Any other map uses row 1
        // for both.
        if (dq_mapinfo.IsCheckField(dq_mapjump.GetMainMapNo()) || dq_mapinfo.IsCheckWorldField(dq_mapjump.GetMainMapNo()))
        {
            posType = 0;
        }
        UnityEngine.Vector3[] vnp = new UnityEngine.Vector3[7];
        mg_calc.mgApplyMatrixN_W1(ref vnp, mat, partytalk.pt_cpos[posType], 7);
        int encountNo = dq_ctrl.main_ctrl_info.enc_poly.attr.encountNo;
        // With this encounter attribute under the player, the obstruction search is skipped and
        // the base angle is used as it is.
        if (encountNo == -1600)
        {
            checkHit = 0;
        }
        CCameraControl control = scene.GetActiveCamera() as CCameraControl;
        if (control != null)
        {
            partytalk.saveProjection = control.GetFov();
        }
        if (checkHit != 0)
        {
            int found = 0;
            int tryCnt = 0;
            float addAngle = 0f;
            // Up to 32 tries that alternate around the base angle in steps of pi/16: try 0 is
            // +pi/16, try 1 is -pi/16, try 2 is +2pi/16, and so on down to try 31 at -pi. The base
            // angle itself is not among the tries, because the step is added before its first use.
            while (tryCnt < 0x20)
            {
                if ((tryCnt % 2) == 0)
                {
                    addAngle += 0.19634955f;
                    partytalk.party_talk_angle = mg_calc.mgAngleLimit(baseAngle + addAngle);
                }
                else
                {
                    partytalk.party_talk_angle = mg_calc.mgAngleLimit(baseAngle - addAngle);
                }
                mg_calc.mgRotMatrixY(out mat, partytalk.party_talk_angle);
                mat[0, 3] = p.x;
                mat[1, 3] = p.y;
                mat[2, 3] = p.z;
                mg_calc.mgApplyMatrixN_W1(ref vnp, mat, partytalk.pt_cpos[posType], 7);
                // Each ray starts 10 units above the player and ends 5 units above a slot. One map
                // hit rejects the whole angle.
                UnityEngine.Vector3 cv1 = p;
                cv1.y += 10f;
                int posCnt = 0;
                while (posCnt < 5)
                {
                    UnityEngine.Vector3 target = vnp[posCnt];
                    target.y += 5f;
                    UnityEngine.RaycastHit hit;
                    if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, cv1, target, out hit, false, COLATR_CHARA_PASS.CTRLCHR, false))
                    {
                        break;
                    }
                    posCnt++;
                }
                // posCnt only reaches 5 when no ray broke out of the loop, so all five slots were
                // clear.
                if (posCnt == 5)
                {
                    found = 1;
                    break;
                }
                tryCnt++;
            }
            if (found == 0)
            {
                return 0;
            }
        }
        else
        {
            partytalk.party_talk_angle = mg_calc.mgAngleLimit(baseAngle);
        }
        int camStart = 0;
        int camNum = 1;
        // Row i holds a look-at offset in column 0 and a camera position offset in column 1.
        // Because camStart is only 0 or 1 and camNum is 1, only one of rows 0 or 1 is tested here.
        UnityEngine.Vector3[,] camOfs = new UnityEngine.Vector3[,] { { new UnityEngine.Vector3(0f, 25f, -20f), new UnityEngine.Vector3(0f, 25f, 45f) }, { new UnityEngine.Vector3(0f, 25f, -20f), new UnityEngine.Vector3(0f, 25f, 45f) }, { new UnityEngine.Vector3(-10f, 30f, -20f), new UnityEngine.Vector3(-30f, 90f, 100f) } };
        if (posType == 1)
        {
            camStart = 1;
            camNum = 1;
        }
        int camClear = 0;
        for (int i = camStart; i < (camStart + camNum); i++)
        {
            // mat still holds the rotation of the angle that was accepted, or the base angle when
            // the search was skipped, so the camera points agree with party_talk_angle.
            mg_calc.mgApplyMatrixW1(out partytalk.ptlk_fix_cpos, mat, camOfs[i, 1]);
            mg_calc.mgApplyMatrixW1(out partytalk.ptlk_fix_cref, mat, camOfs[i, 0]);
            UnityEngine.Vector3 dir;
            UnityEngine.Vector3 v = partytalk.ptlk_fix_cpos;
            UnityEngine.Vector3 ev = partytalk.ptlk_fix_cref;
            // The ray start is pushed back 10% along the look-at-to-camera direction. For example,
            // a camera 70 units from its look-at point starts the ray 77 units away.
            mg_calc.mgVu0SubVector(out dir, v, ev);
            mg_calc.mgVu0ScaleVector(out dir, dir, 0.1f);
            mg_calc.mgAddVector(ref v, dir);
            UnityEngine.RaycastHit hit2;
            if (!move.UnityCheckHit(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, v, ev, out hit2, true, COLATR_CHARA_PASS.CTRLCHR, false))
            {
                camClear = 1;
                break;
            }
        }
        // When the search was skipped, the result is 1 even if the camera ray was blocked.
        if ((checkHit != 0) && (camClear == 0))
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Coroutine that builds the scene. It loads the pack contents, places members on the slots
    /// rotated by party_talk_angle, switches to the party camera and sets party_talk.
    /// StartPartyTalk_ret starts at 0 and becomes 1 only when outline message data is active. An
    /// early exit leaves it 0 and party_talk false.
    /// </summary>
    public static IEnumerator StartPartyTalk(dqCScene scene)
    {
        partytalk.StartPartyTalk_ret = 0;
        CCharacter2 main_c = scene.GetControlChara();
        CCamera camera = scene.GetActiveCamera();
        if (!main_c || !camera)
        {
            yield break;
        }

        UnityEngine.Vector3 pos = main_c.GetPosition();
        partytalk.old_chara_pos = main_c.GetPosition();
        partytalk.old_chara_rot = main_c.GetRotation();
        float angle = partytalk.party_talk_angle;
        UnityEngine.Matrix4x4 mat;
        mg_calc.mgRotMatrixY(out mat, angle);
        mat[0, 3] = pos.x;
        mat[1, 3] = pos.y;
        mat[2, 3] = pos.z;
        UnityEngine.Vector3[] p = new UnityEngine.Vector3[7];
        // Slot row choice: 0 on maps that load the horse, 2 under ship control (overriding the
        // horse case), and 1 otherwise. This choice can differ from the row CheckPartyTalk tested.
        int map = 1;
        if (dq_mapinfo.IsHorseLoad(dq_mapjump.GetNowMapNo()))
        {
            map = 0;
        }
        if (ship_ctrl2.IsShipCtrl_2())
        {
            map = 2;
        }
        mg_calc.mgApplyMatrixN_W1(ref p, mat, partytalk.pt_cpos[map], 7);
        mgCStack stack = scene.GetStack(partytalk.PartyStackID);
        // Background file 0 is the first one PreLoadPartyTalk queued, the character pack.
        BG_READ_INFO buf = @file.GetReadBGFile(0);
        if (buf == null)
        {
            yield break;
        }

        FileBytePtr read_buffer = new FileBytePtr((BytePtr) buf.adr, buf.fname, buf.size);
        int horse_need_load = dq_mapinfo.IsHorseLoad(dq_mapjump.GetNowMapNo()) ? 1 : 0;
        if (ship_ctrl2.IsShipCtrl_2())
        {
            horse_need_load = 1;
        }
        if (read_buffer)
        {
            mgCTextureManager texman = mglib.mgGetTextureManager();
            CCharacter2 chara4 = scene.GetCharacter(4);
            CCharacter2 chara5 = scene.GetCharacter(5);
            CCharacter2 chara6 = scene.GetCharacter(6);
            int load_hrs = 0;
            btl_cmn.sLoadInfo.Init();
            btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
            btl_cmn.sLoadInfo.model_stack = stack;
            btl_cmn.sLoadInfo.motion_stack = stack;
            btl_cmn.sLoadInfo.ol_flag = true;
            FileBytePtr chr = @file.GetPackFile(read_buffer, "c005a.chr");
            // Character 4 is built from the pack only when the player is not already controlling
            // it, and only when either the horse is needed or the map is torode-only.
            if (chara4 && chr && !dq_ctrl_ext.IsTorodeCtrl(scene))
            {
                if ((horse_need_load != 0) || (partytalk.IsTorodeOnly() != 0))
                {
                    partytalk.TorodeCharaBuild(scene, stack, chr);
                    partytalk.torode_load = 1;
                }
            }
            // The two horse parts go into characters 5 and 6, each counted in load_hrs. This
            // happens only if the horse exists and the map is not torode-only.
            if ((horse_need_load != 0) && (partytalk.IsHorseExist() != 0) && (partytalk.IsTorodeOnly() == 0))
            {
                chr = @file.GetPackFile(read_buffer, "c006a.chr");
                if (chara5 && chr)
                {
                    texman.TextureNameCat("5");
                    scene.SetStatus(SCNID.CHARA, 5, SCN_ST.LOAD);
                    btl_cmn.sLoadInfo.pack = chr;
                    chara5.Initialize(true);
                    chara5.LoadChrFile(btl_cmn.sLoadInfo);
                    chara5.SetFootSeNo(0);
                    load_hrs++;
                }
                chr = @file.GetPackFile(read_buffer, "c006aw.chr");
                if (chara6 && chr)
                {
                    texman.TextureNameCat("6");
                    scene.SetStatus(SCNID.CHARA, 6, SCN_ST.LOAD);
                    btl_cmn.sLoadInfo.pack = chr;
                    chara6.Initialize(true);
                    chara6.LoadChrFile(btl_cmn.sLoadInfo);
                    chara6.SetFootSeNo(0);
                    load_hrs++;
                }
            }
            // Clears the texture name suffix, so textures loaded later are not tagged "5" or "6".
            texman.TextureNameCat(null);
            // The horse is linked only when character 4 and both horse parts loaded. Each frame
            // hierarchy can appear a few frames later, so the coroutine yields until all three
            // exist.
            if ((0 < partytalk.torode_load) && (2 <= load_hrs) && chara4 && chara5 && chara6)
            {
                mgCFrame fr = null;
                while (chara4.GetFrame() == null)
                {
                    yield return null;
                }
                while (chara5.GetFrame() == null)
                {
                    yield return null;
                }
                while (chara6.GetFrame() == null)
                {
                    yield return null;
                }
                // Attaches character 6 to frame "a" of character 5, and character 4 to frame "isu"
                // of character 6. That makes the chain 5, then 6, then 4, so moving 5 carries the
                // other two.
                fr = chara5.GetFrame().SearchFrame("a");
                if (fr)
                {
                    chara6.GetFrame().SetReference(fr, null);
                }
                fr = chara6.GetFrame().SearchFrame("isu");
                if (fr)
                {
                    chara4.GetFrame().SetReference(fr, null);
                }
                chara4.ResetAlphaFade();
                chara5.ResetAlphaFade();
                chara6.ResetAlphaFade();
                partytalk.horse_load = 1;
            }
        }
        // The message and config files below are only readable after every queued background read
        // has finished.
        while (@file.ReadBGSync())
        {
            yield return null;
        }

        string mfname = string.Empty;
        string tfname = string.Empty;
        if (mloop_sub.GetGameShowMode() == eTESTPLAY_MODE.TESTPLAY_BTL)
        {
            mfname = "event/ptt/game_show.bin";
            tfname = "event/ptt/game_show.cfg";
        }
        else
        {
            mfname = "event/ptt/" + ScriptFunc.GetPartyTalkMesMan().GetActiveFileName() + ".bin";
            lang_func.ConvertLanguageFilePath(ref mfname);
            tfname = "event/ptt/" + ScriptFunc.GetPartyTalkMesMan().GetActiveFileName() + ".cfg";
        }
        BG_READ_INFO bginfo = @file.GetReadBGFile(mfname);
        CMessage mes = scene.GetMessage(7);
        BytePtr ptr;
        int fsize;
        if ((mes != null) && (bginfo != null))
        {
            ptr = (BytePtr) bginfo.adr;
            fsize = bginfo.size;
            // The message buffer gets its own copy of the file bytes rather than a view into the
            // stack memory.
            BytePtr toBuf = new BytePtr(new byte[fsize]);
            Conversion.memcpy(toBuf, ptr, fsize);
            mes.SetBuff(toBuf.bytes);
        }
        if (!ship_ctrl2.IsShipCtrl_2())
        {
            // Off the ship, characters 1 to 3 get their nakama files. Character 4 gets one only
            // when torode_load is exactly 1.
            for (int j = 1; j < 5; j++)
            {
                string s = string.Empty;
                switch (j)
                {
                    case 1:
                        s = "c002_nakama.chr";
                        break;

                    case 2:
                        s = "c004_nakama.chr";
                        break;

                    case 3:
                        s = "c003_nakama.chr";
                        break;

                    case 4:
                        if (partytalk.torode_load != 1)
                        {
                            continue;
                        }
                        s = "c005_nakama.chr";
                        break;
                }
                CCharacter2 chara = scene.GetCharacter(j);
                if (!chara)
                {
                    continue;
                }
                btl_cmn.sLoadInfo.Init();
                FileBytePtr chr = @file.GetPackFile(read_buffer, s);
                btl_cmn.sLoadInfo.pack = chr;
                btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
                btl_cmn.sLoadInfo.model_stack = stack;
                btl_cmn.sLoadInfo.motion_stack = stack;
                btl_cmn.sLoadInfo.ol_flag = false;
                chara.LoadChrFile(btl_cmn.sLoadInfo);
            }
        }
        BG_READ_INFO bginfo2 = @file.GetReadBGFile(tfname);
        if (bginfo2 != null)
        {
            ptr = (BytePtr) bginfo2.adr;
            fsize = bginfo2.size;
            ScriptFunc.GetPartyTalkMesMan().CreateMessageData(stack, ptr.bytes, fsize);
        }
        mes = scene.GetMessage(6);
        BytePtr packPtr;
        if (mes != null)
        {
            ptr = packPtr = @file.GetPackFile(read_buffer, "arasuji.bin", out fsize);
            if (packPtr)
            {
                BytePtr ptr3 = new BytePtr(new byte[fsize]);
                Conversion.memcpy(ptr3, ptr, fsize);
                mes.SetBuff(ptr3.bytes);
            }
        }
        ptr = packPtr = @file.GetPackFile(read_buffer, "arasuji.cfg", out fsize);
        if (packPtr)
        {
            ScriptFunc.GetPartyTalkMesMan().CreateOutlineMesData(stack, ptr, fsize);
        }
        if (ScriptFunc.GetPartyTalkMesMan().GetOutlineFlag() && (mes != null))
        {
            mes.SetControl(MessageWindowManager.Instance.Controller);
        }
        // Unit 0 gets mot_id -1, so StepIdleMotion leaves the player's motion alone. The player is
        // put back at the saved pose.
        int talk_player = 0;
        partytalk.party_motion[talk_player].mot_id = -1;
        partytalk.party_motion[talk_player].idle_cnt = -1;
        partytalk.party_motion[talk_player].old_mot = -1;
        partytalk.talk_mainchara = scene.GetCharacter(talk_player);
        partytalk.talk_mainchara.SetPosition(partytalk.old_chara_pos);
        partytalk.talk_mainchara.SetRotation(partytalk.old_chara_rot);
        int skipTop = 0;
        // Once party slot i holds id 0, skipTop stays 1 and every later slot is read one further
        // on. For example, with party ids 0,1,2,3, the loop reads slots 1, 2, 3 and 4, so id 0 is
        // never placed here.
        for (int i = 0; i < 4; i++)
        {
            if (user_param.GetPartyCharaID(i, 0) == 0)
            {
                skipTop = 1;
            }
            int chara_no = user_param.GetPartyCharaID(i + skipTop, 0);
            // Character 4 skips the party-membership test. Any other id that is not in the party
            // gets no slot.
            if ((chara_no != 4) && !dq_main.SaveData.UserData.CheckCharaNowParty(chara_no))
            {
                continue;
            }
            CCharacter2 vch = scene.GetCharacter(chara_no);
            if (chara_no != 4)
            {
                // Each placed member starts standing, with a random countdown between 60 and 240
                // before its first idle motion.
                partytalk.party_motion[chara_no].mot_id = 0;
                partytalk.party_motion[chara_no].idle_cnt = (short) menuutil.iRand(60, 240, true);
            }
            if (!vch)
            {
                continue;
            }
            int usePos = i;
            if ((chara_no == 4) && (partytalk.horse_load == 0))
            {
                usePos = PTY_POS_TORODE_ONLY;
            }
            vch.SetMotion("立ち", MTN.PLAY);
            UnityEngine.Vector3 v0 = p[usePos];
            v0.y += 60f;
            CCPoly dmyp;
            UnityEngine.Vector3 dmyv;
            // Casts straight down from 60 above the slot. The hit result only changes character
            // 4's horse rotation below, not the position.
            bool hit = move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, v0, -200f, out dmyp, out dmyv, COLATR_CHARA_PASS.NONE);
            if (chara_no == 4)
            {
                scene.SetActive(SCNID.CHARA, 4);
                if (partytalk.horse_load != 0)
                {
                    // With the horse loaded, all three pieces play the horse stance and are
                    // switched active, then reset just after. vch ends up holding character 5,
                    // which receives the rotation and position below.
                    vch.SetMotion("馬立ち", MTN.NO_INT);
                    scene.SetActive(SCNID.CHARA, 5);
                    scene.SetActive(SCNID.CHARA, 6);
                    vch = scene.GetCharacter(6);
                    vch.SetMotion("馬立ち", MTN.NO_INT);
                    vch = scene.GetCharacter(5);
                    vch.SetMotion("馬立ち", MTN.NO_INT);
                }
                else
                {
                    vch.SetMotion("立ち", MTN.NO_INT);
                }
                if (vch == null)
                {
                    continue;
                }
                scene.ResetActive(SCNID.CHARA, 4);
                scene.ResetActive(SCNID.CHARA, 5);
                scene.ResetActive(SCNID.CHARA, 6);
                scene.ResetActive(SCNID.CHARA, 160);
            }
            UnityEngine.Vector3 v = p[usePos];
            // Vector from the slot to the player (the matrix's translation column), normalised.
            // Its atan2 gives the Y angle that turns the member to face the player.
            mg_calc.mgVu0SubVector(out v, mat.GetColumn(3), v);
            mg_calc.mgVu0Normalize(out v, v);
            float rotY = Conversion.atan2f(v.x, v.z);
            if ((chara_no == 4) && (partytalk.horse_load != 0))
            {
                vch.SetRotation(0f, mg_calc.mgAngleLimit(rotY - 0.5745329f), 0f);
            }
            else
            {
                vch.SetRotation(0f, rotY, 0f);
            }
            UnityEngine.Matrix4x4 identity;
            mg_calc.mgUnitMatrix(out identity);
            UnityEngine.Vector3 setPos;
            if ((chara_no != 4) || !hit)
            {
                setPos = p[usePos];
            }
            else
            {
                setPos = p[usePos];
                if (partytalk.horse_load != 0)
                {
                    vch.SetRotation(0f, mg_calc.mgAngleLimit(rotY - 0.5934119f), 0f);
                }
            }
            vch.SetPosition(setPos);
            scene.ResetActive(SCNID.CHARA, chara_no);
            if (chara_no < 4)
            {
                dq_mainchara.ResetMainCharaDAPosition(scene, chara_no);
                // Members with HP below 1 have their equipment hidden, are scaled by
                // DEAD_SCALE_CHARA and are raised 8 units.
                if (user_param.GetPartyHp(dq_menu.ConvertPartyNoSceneToLocal(chara_no)) < 1)
                {
                    dq_mainchara.EquipDrawOnOff(scene, chara_no, EQUIP_DRAW.EQUIP_DRAW_OFF);
                    vch.SetScale(partytalk.DEAD_SCALE_CHARA, partytalk.DEAD_SCALE_CHARA, partytalk.DEAD_SCALE_CHARA);
                    vch.SetPosition(setPos[0], setPos[1] + 8f, setPos[2]);
                }
                else
                {
                    dq_mainchara.EquipDrawOnOff(scene, chara_no, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
                }
            }
        }
        CMessage sysMes = scene.GetMessage(0);
        // Guide message window built on the system message's text line table. It is drawn by
        // DrawPartyCtrlGuidMes and dropped in EndPartyTalk.
        partytalk.pPartyTalkGuidMes = dq_mes.CreateCMes(stack, 0xd0, sysMes.lpTextLineTbl, MessageWindowManager.Instance.Controller);
        partytalk.pPartyTalkGuidMes.Preset(5);
        partytalk.pPartyTalkGuidMes.SetDrawSpeed(0f);
        partytalk.pPartyTalkGuidMes.SetAbsWinXY(40, 30);
        partytalk.party_talk = true;
        dq_main.SaveData.AddShortFlag(30, 1);
        partytalk.NotPartyMainCharaActive(scene, 0);
        // The previous camera id is saved before the switch, and EndPartyTalk restores both the
        // active and the before camera from it.
        partytalk.old_cam_id = scene.GetActiveCameraID();
        scene.ChangeActiveCamera(CameraID.PARTY);
        scene.SetBeforeCamera(CameraID.PARTY);
        partytalk.CaptureBackGroundFlag = 0;
        int icnt = 0;
        while (icnt < 7)
        {
            scene.SetStatus(SCNID.CHARA, icnt, SCN_ST.SHADOW_OFF);
            CCharacter2 jch = scene.GetCharacter(icnt);
            if (jch)
            {
                jch.SetLightIntFrame(5f);
            }
            int k = 0;
            while (k < 3)
            {
                // Each of characters 0 to 6 has three sub-characters at index*3+8 onward.
                // Character 2, for example, maps to 14, 15 and 16, and they all get the same light
                // interpolation frames.
                CCharacter2 kch = scene.GetCharacter((icnt * 3) + 8 + k);
                if (kch)
                {
                    kch.SetLightIntFrame(5f);
                }
                k++;
            }
            icnt++;
        }
        dq_main.GetMainDrawInfo().SetBit(4, false);
        dq_main.GetMainDrawInfo().SetBit(8, true);
        dq_main.GetMainDrawInfo().SetBit(0x1000, true);
        scene.ResetActive(SCNID.CHARA, 0);
        dq_ctrl.SwitchTaimatsu(false, true);
        // The captured background image is shown behind the scene, dimmed to half brightness.
        App.cameraManager.bgTexture = App.captureNGUI.CapturedBg;
        App.cameraManager.bgTextureColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
        // One frame passes with that background in place before the capture UI is hidden and
        // animation and weather are paused.
        yield return null;
        App.captureNGUI.Visible = false;
        dq_ctrl.PauseObjectAnimeManager(true);
        scene.PauseWeather(true);
        dq_ctrl_ext.DqCtrlBridgeInit();
        dq_main.SetCheckReadTimingFlag(true);
        if (ScriptFunc.GetPartyTalkMesMan().GetOutlineFlag())
        {
            partytalk.PartyCtrlGuildMesFlag(scene, 0);
            partytalk.StartPartyTalk_ret = 1;
        }
        else
        {
            partytalk.PartyCtrlGuildMesFlag(scene, 0);
        }
    }

    /// <summary>
    /// Undoes StartPartyTalk roughly in reverse. It restores scales, saved characters, maps and the
    /// camera, deletes the torode and horse characters, puts the player back at the saved pose,
    /// releases the stack and calls InitPartyTalk. After that call, party_talk and every load flag
    /// are cleared. It then resets lighting, draw bits, FOV and pausing.
    /// </summary>
    public static void EndPartyTalk(dqCScene scene)
    {
        partytalk.PartyCtrlGuildMesFlag(scene, 0);
        for (int i = 0; i < 4; i++)
        {
            int charaNo = i + 1;
            CCharacter2 ch = scene.GetCharacter(charaNo);
            if (ch)
            {
                ch.SetScale(1f, 1f, 1f);
            }
            // charaNo != 4 is checked before party_save_chr is indexed, which keeps the index
            // inside its four entries.
            if (((charaNo != 4) && partytalk.party_save_chr[charaNo]) && !object.ReferenceEquals(ch, partytalk.party_save_chr[charaNo]))
            {
                scene.AssignChara(charaNo, partytalk.party_save_chr[charaNo], null);
            }
        }
        CCharacter2 ch7 = scene.GetCharacter(7);
        if (ch7)
        {
            ch7.SetScale(1f, 1f, 1f);
        }
        for (int j = 0; j < 0x1c; j++)
        {
            if (partytalk.map_onoff_flag[j] != 0)
            {
                scene.SetStatus(SCNID.MAP, j, SCN_ST.ACTIVE);
            }
            partytalk.map_onoff_flag[j] = 0;
        }
        scene.SetBeforeCamera(partytalk.old_cam_id);
        scene.SetActiveCamera(partytalk.old_cam_id);
        for (int k = 0; k < 4; k++)
        {
            int nowCharaID = user_param.GetPartyCharaID(k, 0);
            // Members still in the party, other than the leading live one, are made active again.
            // The ones not placed as villagers are blended back to the standing motion.
            if (dq_main.SaveData.UserData.CheckCharaNowParty(nowCharaID) && (user_param.GetPartyLiveTop() != nowCharaID))
            {
                scene.ResetActive(SCNID.CHARA, nowCharaID);
                if (!scene.IsPlacedVillager(k))
                {
                    CCharacter2 chara = scene.GetCharacter(nowCharaID);
                    if (chara)
                    {
                        chara.SetChangeStep(0.2f);
                        chara.SetMotion("立ち", MTN.NO_INT);
                        chara.Step(1f);
                    }
                }
            }
        }
        partytalk.pPartyTalkGuidMes = null;
        partytalk.NotPartyMainCharaActive(scene, 1);
        if (ship_ctrl2.IsShipCtrl_2())
        {
            scene.ResetActive(SCNID.CHARA, user_param.GetPartyLiveTop());
        }
        scene.ResetActive(SCNID.CHARA, 4);
        scene.ResetActive(SCNID.CHARA, 5);
        scene.ResetActive(SCNID.CHARA, 6);
        scene.ResetActive(SCNID.CHARA, 7);
        // Reads torode_load before InitPartyTalk clears it further down. Characters 5 and 6 are
        // reinitialised in either case.
        if ((partytalk.horse_load != 0) || (partytalk.torode_load != 0))
        {
            if (partytalk.torode_load != 0)
            {
                partytalk.TorodeCharaDelete(scene);
            }
            for (int hcnt = 5; hcnt < 7; hcnt++)
            {
                CCharacter2 hch = scene.GetCharacter(hcnt);
                if (hch)
                {
                    hch.Initialize(false);
                }
            }
        }
        for (int n = 0; n < 4; n++)
        {
            int charaNo = n + 1;
            CCharacter2 torodeCh = scene.GetCharacter(charaNo);
            if (charaNo == 4)
            {
                UnityEngine.Matrix4x4 identity;
                mg_calc.mgUnitMatrix(out identity);
                if (torodeCh)
                {
                    mgCFrame frame = torodeCh.GetFrame();
                    if (frame)
                    {
                        // Resets character 4's frame transform to identity, which stops it from
                        // staying at the horse-mounted placement.
                        frame.SetTransMatrix(identity);
                    }
                    if (torodeCh.GetShadowModelEnable())
                    {
                        mgCModel shadowModel = torodeCh.GetShadowModel();
                        if (shadowModel)
                        {
                            frame = torodeCh.GetFrame();
                            if (frame)
                            {
                                frame.SetTransMatrix(identity);
                            }
                        }
                    }
                }
            }
        }
        if (ship_ctrl2.IsShipCtrl_2())
        {
            scene.DeleteChara(partytalk.SHIP_BG);
        }
        // The control character takes the saved pose back, and auto-rotation is set to the saved Y
        // angle.
        partytalk.talk_mainchara = scene.GetControlChara();
        partytalk.talk_mainchara.SetPosition(partytalk.old_chara_pos);
        partytalk.talk_mainchara.SetRotation(partytalk.old_chara_rot);
        dq_ctrl.DqCharaAutoRot(partytalk.old_chara_rot.y);
        dq_ctrl.SwitchTaimatsu(true, true);
        ScriptFunc.GetPartyTalkMesMan().ClearMessageData();
        CMessage mes = scene.GetMessage(7);
        mes.SetMesFileBuff((byte[]) null, 0);
        mes = scene.GetMessage(6);
        mes.SetMesFileBuff((byte[]) null, 0);
        scene.ReleaseStack(partytalk.PartyStackID);
        partytalk.PartyStackID = -1;
        // From here on party_talk is false and talk_mainchara is null, so no per-frame method
        // acts.
        partytalk.InitPartyTalk();
        dq_draw.ResetCharaMapColLight(scene, 0);
        dq_draw.SetCharaMapColLight(scene, 4, 0, false);
        dq_draw.SetCharaMapColLight(scene, 5, 0, false);
        dq_draw.SetCharaMapColLight(scene, 6, 0, false);
        for (int ccnt = 0; ccnt < 4; ccnt++)
        {
            CCharacter2 lch = scene.GetCharacter(ccnt);
            if (lch)
            {
                // Light interpolation goes back to 15 frames from the 5 set at the start, for
                // characters 0 to 3 and their sub-characters.
                lch.SetLightIntFrame(15f);
            }
            for (int sub = 0; sub < 3; sub++)
            {
                CCharacter2 sch = scene.GetCharacter((ccnt * 3) + 8 + sub);
                if (sch)
                {
                    sch.SetLightIntFrame(15f);
                }
            }
        }
        mgCTextureManager texman = mglib.mgGetTextureManager();
        int blk = partytalk.PTALK_CAPTEXBLOCK;
        texman.DeleteBlock(blk);
        // Flips draw bits 4, 8 and 0x1000 back to their pre-start state, and clears 1 and 0x20000,
        // which the capture step set.
        dq_main.GetMainDrawInfo().SetBit(4, true);
        dq_main.GetMainDrawInfo().SetBit(8, false);
        dq_main.GetMainDrawInfo().SetBit(0x1000, false);
        dq_main.GetMainDrawInfo().SetBit(1, false);
        dq_main.GetMainDrawInfo().SetBit(0x20000, false);
        for (int scnt = 0; scnt < 4; scnt++)
        {
            scene.ResetStatus(SCNID.CHARA, scnt, SCN_ST.SHADOW_OFF);
        }
        scene.SetActive(SCNID.CHARA, scene.GetControlCharaID());
        App.captureNGUI.Visible = true;
        App.cameraManager.bgTexture = null;
        App.cameraManager.bgTextureColor = UnityEngine.Color.white;
        if (dq_ctrl_ext.IsTorodeCtrl(scene))
        {
            scene.SetActive(SCNID.CHARA, 4);
            scene.ResetStatus(SCNID.CHARA, 4, SCN_ST.SHADOW_OFF);
            for (int acnt = 0; acnt < 4; acnt++)
            {
                scene.ResetActive(SCNID.CHARA, acnt);
            }
        }
        for (int dcnt = 1; dcnt < 4; dcnt++)
        {
            CCharacter2 ech = scene.GetCharacter(dcnt);
            if (ech)
            {
                dq_mainchara.DeleteExtCharaData(ech, DEF_DQ_MOTID.DQ_MOTID_EV_ID_LAST);
            }
        }
        scene.LoadReadStack();
        CCameraControl camera = scene.GetActiveCamera() as CCameraControl;
        if (camera)
        {
            // Puts back the FOV saved in CheckPartyTalk and pushes it into the projection matrix.
            camera.SetFov(partytalk.saveProjection);
            mgCDrawManager drawman = mglib.mgGetDrawManager();
            drawman.SetProjMatrixFov(camera.GetFovRad());
        }
        dq_ctrl.PauseObjectAnimeManager(false);
        scene.PauseWeather(false);
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            for (int mcnt = 0; mcnt < 4; mcnt++)
            {
                partytalk.party_save_chr[mcnt] = null;
                partytalk.party_save_txblock[mcnt] = -1;
                partytalk.InitIdleMotionInfo(mcnt, -1);
            }
            partytalk.talk_mainchara = null;
        }
    }

    /// <summary>
    /// Per-frame update while the mode is on. It advances the background capture, runs idle motions
    /// for units 0 to 3 that are not speaking, and keeps the active characters 4 to 6 in their
    /// standing motion unless unit 4 is speaking. It also fixes the camera to a 51.77 degree
    /// horizontal FOV, converted to vertical.
    /// </summary>
    public static void StepPartyTalk(dqCScene scene)
    {
        if (!partytalk.party_talk)
        {
            return;
        }
        partytalk.CapturePtTalkBackGround();
        for (int i = 0; i < 4; i++)
        {
            if (partytalk.now_talk_party_id[i] != 0)
            {
                continue;
            }
            // The return value of StepIdleMotion is not used here.
            partytalk.StepIdleMotion(scene, i);
        }
        if ((partytalk.torode_load != 0) && (partytalk.now_talk_party_id[4] == 0))
        {
            for (int j = 4; j < 7; j++)
            {
                CCharacter2 ch = scene.GetCharacter(j);
                if (!ch || !scene.IsActive(SCNID.CHARA, j))
                {
                    continue;
                }
                if (partytalk.horse_load != 0)
                {
                    ch.SetMotion("馬立ち", MTN.PLAY);
                }
                else
                {
                    ch.SetMotion("立ち", MTN.PLAY);
                }
            }
        }
        CCameraControl camera = scene.GetActiveCamera() as CCameraControl;
        if (camera)
        {
            float veiwFov = 51.77f;
            camera.SetFov(mg_draw.mgHFovToVFovDeg(veiwFov));
            mgCDrawManager drawman = mglib.mgGetDrawManager();
            drawman.SetProjMatrixFov(camera.GetFovRad());
        }
    }

    /// <summary>
    /// Places the party camera at the fixed position. Its look-at point moves a quarter of the way
    /// toward the main character in x and z: with cref.x 0 and the character at x 8, vRef.x becomes
    /// 2.
    /// </summary>
    public static void GetPartyTalkCameraPos(dqCScene scene)
    {
        scene.SetActiveCamera(CameraID.PARTY);
        CCameraControl camera = scene.GetActiveCamera() as CCameraControl;
        UnityEngine.Vector3 vRef = partytalk.ptlk_fix_cref;
        CCharacter2 mchr = partytalk.talk_mainchara;
        if (mchr)
        {
            UnityEngine.Vector3 vMC = mchr.GetPosition();
            vRef.x += (vMC.x - partytalk.ptlk_fix_cref.x) / 4f;
            vRef.z += (vMC.z - partytalk.ptlk_fix_cref.z) / 4f;
        }
        camera.SetPos(partytalk.ptlk_fix_cpos);
        camera.SetRef(vRef);
        camera.Step(-1f);
    }

    /// <summary>
    /// Only slots 1 to 3 that hold placed villagers are touched: flag 0 deactivates them for the
    /// conversation, and any other value reactivates them.
    /// </summary>
    private static void NotPartyMainCharaActive(dqCScene scene, int flag)
    {
        for (int i = 1; i < 4; i++)
        {
            if (scene.IsPlacedVillager(i))
            {
                if (flag != 0)
                {
                    scene.SetActive(SCNID.CHARA, i);
                }
                else
                {
                    scene.ResetActive(SCNID.CHARA, i);
                }
            }
        }
    }

    public static bool IsPartyTalkMode()
    {
        return partytalk.party_talk;
    }

    /// <summary>
    /// Ids outside 0 to 4 are ignored. The unit returns to the standing state, with no previous
    /// idle motion and the given countdown.
    /// </summary>
    private static void InitIdleMotionInfo(int charaid, int idle_cnt)
    {
        if ((charaid < 0) || (4 < charaid))
        {
            return;
        }
        PARTY_TALK_MOTINFO pinfo = partytalk.party_motion[charaid];
        pinfo.idle_cnt = (short) idle_cnt;
        pinfo.mot_id = 0;
        pinfo.old_mot = -1;
    }

    /// <summary>
    /// Starts an idle motion, alternating between motion 1 and motion 2 according to old_mot, and
    /// sets how many plays it lasts before standing again.
    /// </summary>
    public static void SetIdleMotion(CCharacter2 chara, int charaid)
    {
        PARTY_TALK_MOTINFO pinfo;
        if ((!chara || (charaid < 0)) || (4 < charaid))
        {
            return;
        }
        if (!dq_main.SaveData.UserData.CheckCharaNowParty(charaid) && (charaid < 4))
        {
            return;
        }
        pinfo = partytalk.party_motion[charaid];
        if (pinfo.old_mot == 1)
        {
            pinfo.mot_id = 2;
        }
        else
        {
            pinfo.mot_id = 1;
        }
        // Rows are unit ids and columns are mot_id minus 1. A value of 1 means one play. Any other
        // value v gives v plus iRand(0,3) plays, so unit 2's motion 1 plays at least 3 times.
        int[,] numArray = new int[,] { { 1, 1 }, { 1, 1 }, { 3, 1 }, { 1, 1 }, { 1, 1 } };
        if (numArray[charaid, pinfo.mot_id - 1] == 1)
        {
            pinfo.idle_cnt = 1;
        }
        else
        {
            pinfo.idle_cnt = (short) (numArray[charaid, pinfo.mot_id - 1] + menuutil.iRand(0, 3, false));
        }
        chara.SetChangeStep(0.05f);
        // Plays without looping, so StepIdleMotion can see each play end and count it.
        chara.SetMotion(partytalk.mainchara_idle_motion[pinfo.mot_id], MTN.NO_LOOP);
    }

    /// <summary>
    /// One frame of the idle state machine for a unit. While standing, it counts frames down to the
    /// next idle motion. While idling, it counts finished plays, restarts the same motion until the
    /// count runs out, and then returns to standing with a new wait. It returns 1 when nothing was
    /// done or the unit just returned to standing, and 0 otherwise.
    /// </summary>
    public static int StepIdleMotion(CScene scene, int charaid)
    {
        if (!scene || (charaid < 0) || (4 < charaid))
        {
            return 1;
        }
        PARTY_TALK_MOTINFO pinfo = partytalk.party_motion[charaid];
        // mot_id -1 (set for the player unit) turns off idle handling for that unit.
        if (pinfo.mot_id == -1)
        {
            return 1;
        }
        CCharacter2 chara = scene.GetCharacter(charaid);
        if (!chara)
        {
            return 1;
        }
        if (!dq_main.SaveData.UserData.CheckCharaNowParty(charaid) && (charaid < 4))
        {
            return 1;
        }
        string name = chara.GetNowMotionName();
        if (name == string.Empty)
        {
            return 1;
        }
        if (name == "立ち")
        {
            pinfo.idle_cnt -= 1;
            if (pinfo.idle_cnt < 1)
            {
                partytalk.SetIdleMotion(chara, charaid);
                return 0;
            }
        }
        else if (chara.CheckMotionEnd())
        {
            pinfo.idle_cnt -= 1;
            if (pinfo.idle_cnt < 1)
            {
                // Recording the finished motion in old_mot makes the next SetIdleMotion choose the
                // other idle motion. The new standing wait is drawn between 180 and 270.
                pinfo.old_mot = pinfo.mot_id;
                pinfo.mot_id = 0;
                pinfo.idle_cnt = (short) menuutil.iRand(180, 270, true);
                MTN mtn = MTN.NO_INT;
                // Motions other than the three idle names switch with MTN.PLAY; a switch away from
                // one of the three uses MTN.NO_INT.
                if (((name != partytalk.mainchara_idle_motion[0]) && (name != partytalk.mainchara_idle_motion[1])) && (name != partytalk.mainchara_idle_motion[2]))
                {
                    mtn = MTN.PLAY;
                }
                chara.SetMotion("立ち", mtn);
                return 1;
            }
            MTN mtn2 = MTN.NO_INT;
            if (((name != partytalk.mainchara_idle_motion[0]) && (name != partytalk.mainchara_idle_motion[1])) && (name != partytalk.mainchara_idle_motion[2]))
            {
                mtn2 = MTN.PLAY;
            }
            chara.SetMotion(partytalk.mainchara_idle_motion[pinfo.mot_id], mtn2);
        }
        return 0;
    }

    public static void InitPartyTalkEnable()
    {
        partytalk.SetPartyTalkEnable(1);
    }

    public static void SetPartyTalkEnable(int flag)
    {
        partytalk.party_talk_now_okflag = flag;
    }

    public static int GetPartyTalkEnable()
    {
        return partytalk.party_talk_now_okflag;
    }

    public static void SetPartyCursorPos(CCamera cam, UnityEngine.Vector3 arg_pos)
    {
    }

    /// <summary>
    /// Gives 1 only while the mode is on and CapturePtTalkBackGround has reached 2. Selection and
    /// the draw methods wait on this.
    /// </summary>
    private static int IsPtTalkCaptureEnd()
    {
        int num = 0;
        if (partytalk.party_talk)
        {
            if (2 <= partytalk.CaptureBackGroundFlag)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
        }
        else
        {
            num = 0;
        }
        return num;
    }

    /// <summary>
    /// Counts the frames before the conversation view is complete. On the normal path the first
    /// call only raises the counter to 1, and the second sets draw bits 1 and 0x20000, activates
    /// the characters and raises it to 2. After that every call returns at once.
    /// </summary>
    private static void CapturePtTalkBackGround()
    {
        if (!partytalk.party_talk)
        {
            return;
        }
        dqCScene mainScene = mloop.GetMainScene();
        if (mainScene == null)
        {
            return;
        }
        // Under ship control the counter goes straight to 2 on the first call, and characters 1 to
        // 6 are activated (1 to 3 only if in the party) and stepped once.
        if (ship_ctrl2.IsShipCtrl_2())
        {
            if (partytalk.CaptureBackGroundFlag != 0)
            {
                return;
            }
            partytalk.CaptureBackGroundFlag = 2;
            dq_main.GetMainDrawInfo().SetBit(1, true);
            dq_main.GetMainDrawInfo().SetBit(0x20000, true);
            for (int i = 1; i < 7; i++)
            {
                if ((i < 4) && !dq_main.SaveData.UserData.CheckCharaNowParty(i))
                {
                    continue;
                }
                mainScene.SetActive(SCNID.CHARA, i);
                CCharacter2 ch = mainScene.GetCharacter(i);
                ch.Step(1f);
            }
            mainScene.SetActive(SCNID.CHARA, 160);
            return;
        }
        if (partytalk.CaptureBackGroundFlag >= 2)
        {
            return;
        }
        if (partytalk.CaptureBackGroundFlag != 0)
        {
            dq_main.GetMainDrawInfo().SetBit(1, true);
            dq_main.GetMainDrawInfo().SetBit(0x20000, true);
            for (int j = 1; j < 7; j++)
            {
                int active = 0;
                if (j < 4)
                {
                    if (dq_main.SaveData.UserData.CheckCharaNowParty(j))
                    {
                        active = 1;
                    }
                }
                else if (j == 4)
                {
                    // Character 4 is shown for a horse map, a loaded torode or torode control.
                    // Characters 5 and 6 are shown only on horse maps. Character 160 is shown only
                    // when the horse chain was linked.
                    if (dq_mapinfo.IsHorseLoad(dq_mapjump.GetNowMapNo()) || (partytalk.torode_load != 0) || dq_ctrl_ext.IsTorodeCtrl(mainScene))
                    {
                        active = 1;
                    }
                }
                else if (dq_mapinfo.IsHorseLoad(dq_mapjump.GetNowMapNo()))
                {
                    active = 1;
                }
                if (active != 0)
                {
                    mainScene.SetActive(SCNID.CHARA, j);
                }
            }
            if (partytalk.horse_load != 0)
            {
                mainScene.SetActive(SCNID.CHARA, 160);
            }
        }
        partytalk.CaptureBackGroundFlag += 1;
    }

    /// <summary>
    /// Only under ship control, and only after the capture has finished, is the ship background
    /// character drawn.
    /// </summary>
    public static void DrawPartyChara(dqCScene scene)
    {
        if (!partytalk.party_talk)
        {
            return;
        }
        if (partytalk.IsPtTalkCaptureEnd() == 0)
        {
            return;
        }
        if (ship_ctrl2.IsShipCtrl_2())
        {
            scene.DrawChara(partytalk.SHIP_BG, 1, 0);
        }
    }

    /// <summary>
    /// Returns the inverse of save bit flag 11, and 1 when no save data exists. IsHorseSePlay below
    /// returns the flag itself and true without save data.
    /// </summary>
    public static int IsHorseExist()
    {
        if (!dq_main.SaveData)
        {
            return 1;
        }
        return (dq_main.SaveData.GetBitFlag(11) ? 0 : 1);
    }

    public static bool IsHorseSePlay()
    {
        if (!dq_main.SaveData)
        {
            return true;
        }
        return dq_main.SaveData.GetBitFlag(11);
    }

    /// <summary>
    /// Loads the given pack into character 4, with the texture name suffix "4" during the load. The
    /// suffix is cleared afterwards, and the shadow-off status is removed so the character casts a
    /// shadow. A null scene, stack or pack makes the call do nothing.
    /// </summary>
    public static void TorodeCharaBuild(dqCScene scene, mgCStack stack, FileBytePtr chr)
    {
        if ((scene && stack) && chr)
        {
            int chara_no = 4;
            CCharacter2 torode_ch = scene.GetCharacter(chara_no);
            btl_cmn.sLoadInfo.Init();
            btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
            btl_cmn.sLoadInfo.model_stack = stack;
            btl_cmn.sLoadInfo.motion_stack = stack;
            btl_cmn.sLoadInfo.ol_flag = true;
            mgCTextureManager texman = mglib.mgGetTextureManager();
            texman.TextureNameCat("4");
            scene.SetStatus(SCNID.CHARA, chara_no, SCN_ST.LOAD);
            btl_cmn.sLoadInfo.pack = chr;
            torode_ch.Initialize(true);
            torode_ch.LoadChrFile(btl_cmn.sLoadInfo);
            torode_ch.SetFootSeNo(0);
            torode_ch.SetFootSeID(scene.GetSeFootID());
            texman.TextureNameCat(null);
            scene.ResetStatus(SCNID.CHARA, chara_no, SCN_ST.SHADOW_OFF);
        }
    }

    /// <summary>
    /// Deletes character 4's data and reinitialises the slot. It does nothing when the scene or
    /// character is missing.
    /// </summary>
    public static void TorodeCharaDelete(dqCScene scene)
    {
        if (scene)
        {
            int chara_no = 4;
            CCharacter2 torode_ch = scene.GetCharacter(chara_no);
            if (torode_ch)
            {
                torode_ch.DeleteChara();
                torode_ch.Initialize(false);
            }
        }
    }

    /// <summary>
    /// Only on map number 0x1b does the scenario progress pick the field talk file: up to 6 gives
    /// pt_field01, 7 to 15 gives pt_field02, and above 15 gives pt_field03. Progress 10, for
    /// example, selects pt_field02. Other maps keep the current active name.
    /// </summary>
    private static void pttSetFieldTalkFileName()
    {
        if (dq_mapjump.GetNowMapNo() == 0x1b)
        {
            CScenario scenario = dq_main.SaveData.Scenario;
            int progress = scenario.GetProgress();
            CPartyTalkMesManager pttman = ScriptFunc.GetPartyTalkMesMan();
            if (progress <= 6)
            {
                pttman.SetActiveFileName("pt_field01");
            }
            if ((6 < progress) && (progress <= 15))
            {
                pttman.SetActiveFileName("pt_field02");
            }
            if (15 < progress)
            {
                pttman.SetActiveFileName("pt_field03");
            }
        }
    }

    /// <summary>
    /// Builds a light set for one character from the global lights and ambient, overridden by the
    /// scene's character lighting. For light ids 10 and up, every direction, colour and the ambient
    /// are scaled to 40%, so a colour of 1.0 becomes 0.4, and ambient alpha is set to 128.
    /// </summary>
    private static void pttIntcCharaLight(CScene scene, int chara_id, int light_id, int bInt)
    {
        DirLight[] lights = new DirLight[4];
        mglib.mgGetLight(ref lights);
        UnityEngine.Color ambient = mglib.mgGetAmbient();
        scene.GetCharaLightingDq(ref lights, ref ambient, 0);
        if (10 <= light_id)
        {
            for (int i = 0; i < 4; i++)
            {
                lights[i].dir *= 0.4f;
                lights[i].color *= 0.4f;
            }
            ambient *= 0.4f;
            ambient.a = 128f;
        }
        CCharacter2 ch = scene.GetCharacter(chara_id);
        if (ch)
        {
            ch.SetIntcLightCol(light_id, lights, ambient, bInt != 0);
        }
    }

    /// <summary>
    /// Applies the light change to the character and, for ids below 4, to its three sub-characters
    /// at id*3+8 onward. Id 1 also covers 11, 12 and 13.
    /// </summary>
    private static void pttSetIntcCharaLight(CScene scene, int chara_id, int chng_li_no, int bInt)
    {
        partytalk.pttIntcCharaLight(scene, chara_id, chng_li_no, bInt);
        if (chara_id < 4)
        {
            for (int i = 0; i < 3; i++)
            {
                partytalk.pttIntcCharaLight(scene, (chara_id * 3) + 8 + i, chng_li_no, bInt);
            }
        }
    }

    /// <summary>
    /// Fills pt_list with the units from party slots, using the same skipTop shift as
    /// StartPartyTalk, and returns how many have talk_flag 1. Entry 0 is never talkable. An entry
    /// is cleared when its party status check gives 1, when a unit 0 to 3 is not in the party, or
    /// when it is unit 4 without a loaded and active character 4. Unit 5 is cleared as well,
    /// because unit5Ok stays 0.
    /// </summary>
    public static int GetTalkablePartyCharacter(ref PARTY_TALK_LIST[] pt_list, CScene scene)
    {
        int talkable = 0;
        Debug.AssertMsg(pt_list.Length >= 6, string.Format("pt_list is small:{0}", pt_list.Length), new object[0]);
        int unit5Ok = 0;
        int torodeOk = 0;
        if (((scene.GetStatus(SCNID.CHARA, 4) & SCN_ST.LOAD) != 0) && scene.IsActive(SCNID.CHARA, 4))
        {
            torodeOk = 1;
        }
        unit5Ok = 0;
        int skipTop = 0;
        pt_list[0].unit_id = 0;
        pt_list[0].talk_flag = 0;
        for (int i = 1; i < 6; i++)
        {
            if (user_param.GetPartyCharaID(i - 1, 0) == 0)
            {
                skipTop = 1;
            }
            pt_list[i].unit_id = user_param.GetPartyCharaID((i - 1) + skipTop, 0);
            pt_list[i].talk_flag = 1;
            if ((user_param.CheckPartyStatus((i - 1) + skipTop) == 1) || (((((0 <= pt_list[i].unit_id) && (pt_list[i].unit_id <= 3)) && !dq_main.SaveData.UserData.CheckCharaNowParty(pt_list[i].unit_id)) || ((pt_list[i].unit_id == 4) && (torodeOk == 0))) || ((pt_list[i].unit_id == 5) && (unit5Ok == 0))))
            {
                pt_list[i].talk_flag = 0;
            }
        }
        // The count runs over the whole array, so entries past index 5 in a longer caller array
        // are counted by whatever flags they already hold.
        for (int j = 0; j < pt_list.Length; j++)
        {
            if (pt_list[j].talk_flag == 1)
            {
                talkable++;
                UIDebug.Log(string.Format("Talkable[{0}]:{1}", j, pt_list[j].unit_id));
            }
        }
        return talkable;
    }

    /// <summary>
    /// Returns the chosen speaker's unit id, or -1. The result is -1 until the capture has finished
    /// and on any frame without the select input. The talkable list is rebuilt each call by the
    /// same rules as GetTalkablePartyCharacter.
    /// </summary>
    public static int PartyTalkSelectCharacter(CScene scene, out int dead_event)
    {
        dead_event = 0;
        if (partytalk.IsPtTalkCaptureEnd() == 0)
        {
            return -1;
        }
        int cursorNo = 0;
        int selId = -1;
        int torodeOk = 0;
        if (((scene.GetStatus(SCNID.CHARA, 4) & SCN_ST.LOAD) != 0) && scene.IsActive(SCNID.CHARA, 4))
        {
            torodeOk = 1;
        }
        int unit5Ok = 0;
        PARTY_TALK_LIST[] talkList = new PARTY_TALK_LIST[6];
        int skipTop = 0;
        talkList[0].unit_id = 0;
        talkList[0].talk_flag = 0;
        for (int i = 1; i < 6; i++)
        {
            if (user_param.GetPartyCharaID(i - 1, 0) == 0)
            {
                skipTop = 1;
            }
            talkList[i].unit_id = user_param.GetPartyCharaID((i - 1) + skipTop, 0);
            talkList[i].talk_flag = 1;
            if ((user_param.CheckPartyStatus((i - 1) + skipTop) == 1) || (((((0 <= talkList[i].unit_id) && (talkList[i].unit_id <= 3)) && !dq_main.SaveData.UserData.CheckCharaNowParty(talkList[i].unit_id)) || ((talkList[i].unit_id == 4) && (torodeOk == 0))) || ((talkList[i].unit_id == 5) && (unit5Ok == 0))))
            {
                talkList[i].talk_flag = 0;
            }
        }
        for (int j = 1; j < 5; j++)
        {
            if (j != 4)
            {
                dq_draw.SetCharaMapColLight(scene, j, 0, true);
            }
            else
            {
                dq_draw.SetCharaMapColLight(scene, 4, 0, true);
                dq_draw.SetCharaMapColLight(scene, 5, 0, true);
                dq_draw.SetCharaMapColLight(scene, 6, 0, true);
            }
        }
        partytalk.SetPartyCursorPos(null, UnityEngine.Vector3.zero);
        int selIndex = 0;
        // The select input comes from button 0x29 or ptt_auto_push. The target order index is read
        // from the current field menu command, which must be a talk action, and the command is
        // then removed.
        if (mloop.GetMainPadCtrl().Btn(0x29) || (partytalk.ptt_auto_push != 0))
        {
            FieldMenuCommand.RecordMenuCommand command = null;
            FieldMenuCommand.Get().GetCurrentCommand(ref command);
            Debug.AssertMsg(command.param.type == FieldMenuCommand.MCType.TalkAction, "not talk action?" + command.param.type + ":" + command.uniqueId, new object[0]);
            cursorNo = command.param.talkActionCmd.toTalkOrderIndex;
            UIDebug.Log("party talk cursor_no:" + cursorNo);
            command = null;
            FieldMenuCommand.Get().SendRemoveCommand(0);
            partytalk.ptt_auto_push = 0;
            // A positive index picks that entry only if it is talkable. Otherwise the scan starts
            // after entry 0 and moves forward, wrapping to 0 after entry 5. For example, if
            // entries 1 and 2 are not talkable and 3 is, selIndex goes 1, 2, 3 and selId takes
            // unit 3's id.
            if (0 < cursorNo)
            {
                if (talkList[cursorNo].talk_flag != 0)
                {
                    selId = talkList[cursorNo].unit_id;
                    selIndex = cursorNo;
                }
            }
            else
            {
                for (int k = 0; k < 7; k++)
                {
                    selIndex++;
                    if (talkList[selIndex].talk_flag != 0)
                    {
                        selId = talkList[selIndex].unit_id;
                        break;
                    }
                    if (5 <= selIndex)
                    {
                        selIndex = 0;
                    }
                }
                if ((dead_event != 0) && (selId <= 0))
                {
                    dead_event = 1;
                }
            }
        }
        // The chosen unit is flagged as speaking, which stops StepPartyTalk's idle handling for
        // it. Its idle state is reset with a 120-frame countdown.
        if (0 <= selId)
        {
            partytalk.SetNowPartyTalkID(selId);
            partytalk.InitIdleMotionInfo(selId, 120);
            for (int m = 1; m < 5; m++)
            {
                if (m != 4)
                {
                    dq_draw.SetCharaMapColLight(scene, m, 0, true);
                }
                else
                {
                    dq_draw.SetCharaMapColLight(scene, 4, 0, true);
                    dq_draw.SetCharaMapColLight(scene, 5, 0, true);
                    dq_draw.SetCharaMapColLight(scene, 6, 0, true);
                }
            }
        }
        return selId;
    }

    public static void PartyCtrlGuildMesFlag(dqCScene scene, int mode)
    {
    }

    /// <summary>
    /// Steps and draws the guide message each frame. It does this only while the mode is on, the
    /// capture has finished and the message from StartPartyTalk still exists.
    /// </summary>
    public static void DrawPartyCtrlGuidMes()
    {
        if (!partytalk.IsPartyTalkMode())
        {
            return;
        }
        if (partytalk.IsPtTalkCaptureEnd() == 0)
        {
            return;
        }
        if (!partytalk.pPartyTalkGuidMes)
        {
            return;
        }
        partytalk.pPartyTalkGuidMes.Step();
        partytalk.pPartyTalkGuidMes.Draw();
    }

    public enum ePARTYTALK_GUIDMES
    {
        PARTYTALK_GUIDMES_OFF,
        PARTYTALK_GUIDMES_ALL,
        PARTYTALK_GUIDMES_TALKONLY
    }
}
