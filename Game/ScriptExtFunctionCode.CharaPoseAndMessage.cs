/*
 * Handlers called from event scripts to fade the screen, set the camera's field of view, read or
 * change characters' position, rotation, motion, scale, parenting and visibility, drive a bone
 * animation, toggle field function points and open, close and place message windows. Each takes
 * the same four parameters, reads its arguments from the ScriptStack in call order, advancing with
 * stack++, and writes any results with SetStack into the slots that follow the arguments. Most
 * work on shared state reached through mData, such as mEventScene, mEvInfo, characters and message
 * objects. argc often selects between call forms, and a failed character, message, camera or map
 * lookup raises ScriptAssertException.
 */
using UnityEngine;

// A piece of the global ScriptExtFunctionCode (ScriptExtFunctionTable binds these handlers).
    public partial class ScriptExtFunctionCode
    {
        /// <summary>
        /// Returns up to four values from dq_menu.DQCmdArg.endvol to the script in index order.
        /// argc decides how many are pushed, so argc 2 pushes endvol[0] then endvol[1], and argc 0
        /// pushes nothing.
        /// </summary>
        public bool _GET_MENU_PARAM(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int bak0, bak1, bak2, bak3;

            // All four entries are read up front whatever argc is, so endvol must hold at least
            // four elements even when fewer are requested.
            bak0 = dq_menu.DQCmdArg.endvol[0];
            bak1 = dq_menu.DQCmdArg.endvol[1];
            bak2 = dq_menu.DQCmdArg.endvol[2];
            bak3 = dq_menu.DQCmdArg.endvol[3];

            if (argc >= 1)
                ScriptFunc.SetStack(stack++, bak0);
            if (argc >= 2)
                ScriptFunc.SetStack(stack++, bak1);
            if (argc >= 3)
                ScriptFunc.SetStack(stack++, bak2);
            if (argc >= 4)
                ScriptFunc.SetStack(stack++, bak3);
            // The argc check comes after the pushes, so argc 5 or more writes all four values
            // before the exception is raised.
            if (argc >= 5)
                throw new ScriptAssertException("_GET_MENU_PARAM: Invalid arg num[" + argc + "]");

            return true;

        }

        /*
         *    ローカル配列にループ回数を登録します
         *    _SET_LOCAL_CNT( cnt0_no, val0 ) 
         *    ローカル配列の確保数を返します
         *    _GET_LOCAL_CNT( cnt0_no )   =   変数 
         *    ローカル配列の確保数を返します
         *    _GET_LOCAL_CNT2( lcnt2_no)  = 変数 
         *    NOTE: 
         */
        public bool _SET_LOCAL_CNT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int no, val;

            no = ScriptFunc.GetStackInt(stack++);
            val = ScriptFunc.GetStackInt(stack++);

            // The handler's result is whatever SetLocalCnt returns, unlike the two getters below,
            // which return true or throw.
            return SetLocalCnt(no, val);
        }

        public bool _GET_LOCAL_CNT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int ret, no;

            no = ScriptFunc.GetStackInt(stack++);
            ret = mData.GetLocalCnt(no);
            // A negative count is the failure signal from GetLocalCnt; zero is a valid result and
            // is pushed like any other.
            if (ret < 0)
                throw new ScriptAssertException("_GET_LOCAL_CNT: GetLocalCnt( no) fail; no=" + no);
            ScriptFunc.SetStack(stack++, ret);

            return true;
        }

        public bool _GET_LOCAL_CNT2(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int ret, no;

            no = ScriptFunc.GetStackInt(stack++);
            ret = mData.GetLocalCnt2(no);
            // Same rule as _GET_LOCAL_CNT, applied to the value from GetLocalCnt2: negative
            // raises, zero or more is pushed.
            if (ret < 0)
                throw new ScriptAssertException("_GET_LOCAL_CNT2: GetLocalCnt2( no) fail; no=" + no);

            ScriptFunc.SetStack(stack++, ret);

            return true;
        }

        /*
         *    画角
         *    _SET_PROJECTION( 画角(radian) ) 
         *    NOTE: 
         */

        public bool _SET_PROJECTION(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCameraControl ca;
            mgCDrawManager dm;

            // The event scene's active camera must exist; without one the projection cannot be
            // applied and the handler raises.
            if ((ca = mData.mEventScene.GetActiveCamera()) == null)
                throw new ScriptAssertException("_SET_PROJECTION:CCameraControl is null");

            float deg = ScriptFunc.GetStackFloat(stack++);

            // The script value is a horizontal angle in degrees and is converted to the vertical
            // degrees the camera stores, so scripts work in one convention while CCameraControl
            // keeps the other.
            ca.SetFov(mg_draw.mgHFovToVFovDeg(deg));
            dm = mglib.mgGetDrawManager();
            // This runs after SetFov so the draw manager's projection matrix takes the camera's
            // updated angle in radians; done first, the matrix would keep the previous field of
            // view.
            dm.SetProjMatrixFov(ca.GetFovRad());

            return true;
        }

        public bool _GET_PROJECTION(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCameraControl ca;

            if ((ca = mData.mEventScene.GetActiveCamera()) == null)
                throw new ScriptAssertException("_GET_PROJECTION:CCameraControl is null");

            float fov = ca.GetFov();

            // Converted back to horizontal degrees, so the value read here has the same form
            // _SET_PROJECTION accepts and can be passed straight back to it.
            fov = mg_draw.mgVFovToHFovDeg(fov);

            ScriptFunc.SetStack(stack++, fov);
            return true;
        }

        /*
         *     フェードイン開始
         *     _SET_FADE_IN( step )
         *     NOTE: 全部フェードしなくても動かなくした（デグレしない）
         */
        public bool _SET_FADE_IN(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int step;
            int[] rgb = new int[3];

            // While a character file load is reserved, retry is set to 1 and no argument is read,
            // leaving the stack as it was; the fade only starts on a call made after the
            // reservation has cleared, which also resets retry to 0.
            if (CCharaSnd.IsReserveLoadChrFile)
            {
                retry = 1;
                return true;
            }
            retry = 0;

            // ステップ指定
            step = ScriptFunc.GetStackInt(stack++);

            // The raw step goes through GameDeltaFrame.TIMESPEED_ADJUSTRATE before use, the same
            // adjustment _SET_FADE_OUT makes, so both fade directions are scaled alike.
            step = GameDeltaFrame.TIMESPEED_ADJUSTRATE(step);

            // Only argc 1 (step) and 4 (step plus red, green, blue) start a fade; with 2 or 3
            // arguments the switch matches nothing and no fade begins, though retry has already
            // been cleared.
            switch (argc)
            {
                case 1:
                    mData.mEventScene.FadeIn(step);
                    break;
                case 4:
                    rgb[0] = ScriptFunc.GetStackInt(stack++);
                    rgb[1] = ScriptFunc.GetStackInt(stack++);
                    rgb[2] = ScriptFunc.GetStackInt(stack++);
                    mData.mEventScene.FadeIn(step, rgb[0], rgb[1], rgb[2]);    // CSDK無いけど条件付きで可能にする.
                    break;
            }

            return true;
        }


        /*
         *     フェードアウト開始
         *     _SET_FADE_OUT( step, [,r,g,b] )
         *     NOTE: 
         */
        public bool _SET_FADE_OUT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int step;
            int[] rgb = new int[3];

            step = ScriptFunc.GetStackInt(stack++);

            step = GameDeltaFrame.TIMESPEED_ADJUSTRATE(step);

            // argc picks the colour and the final flag: 1 fades to black with the flag true, 2 to
            // black with a script-given flag, 4 to the given RGB with true, 5 to the given RGB
            // with the flag read last; any other count starts no fade.
            switch (argc)
            {
                case 1:
                    mData.mEventScene.FadeOut(step, 0, 0, 0, true);
                    break;
                case 2:
                    // In the two-argument form the second value is the flag, not a colour, so it
                    // is read as a bool right after the step.
                    mData.mEventScene.FadeOut(step, 0, 0, 0, ScriptFunc.GetStackBool(stack++));
                    break;
                case 4:
                    rgb[0] = ScriptFunc.GetStackInt(stack++);
                    rgb[1] = ScriptFunc.GetStackInt(stack++);
                    rgb[2] = ScriptFunc.GetStackInt(stack++);
                    mData.mEventScene.FadeOut(step, rgb[0], rgb[1], rgb[2], true);
                    break;
                case 5:     //@100217
                    rgb[0] = ScriptFunc.GetStackInt(stack++);
                    rgb[1] = ScriptFunc.GetStackInt(stack++);
                    rgb[2] = ScriptFunc.GetStackInt(stack++);
                    mData.mEventScene.FadeOut(step, rgb[0], rgb[1], rgb[2], ScriptFunc.GetStackBool(stack++));
                    break;
            }
            return true;
        }


        /*
         *   CD のシーク位置を指定
         *   _CD_SEEK( posi )
         *   NOTE: 
         */

        public bool _CD_SEEK(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            // The single argument is stepped over, then ScriptAssertException is raised on every
            // call.
            stack++;

            throw new ScriptAssertException("_CD_SEEK: sceCdSeek() isnot exist");
        }

        /*
         *     視線位置から回転角（Ｙのみ）の計算
         *     _GET_ROT_LOOK_POS(dst_x,dst_z) = rot_y 
         *     NOTE: 
         */
        public bool _GET_ROT_LOOK_POS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            float x, z;
            float ret;

            x = ScriptFunc.GetStackFloat(stack++);
            z = ScriptFunc.GetStackFloat(stack++);

            // x is passed first and z second, the same order _TURN_CHARA uses when it turns a
            // character toward a point, so both produce Y angles measured the same way.
            ret = Conversion.atan2f(x, z);

            ScriptFunc.SetStack(stack++, ret);
            return true;
        }

        /*
         *     モーションブラー処理設定
         *     _SET_MOTION_BLUR( step ) -> 
         *     NOTE: 
         */
        public bool _SET_MOTION_BLUR(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            // The single integer goes to the event scene's MotionBlur unchanged.
            mData.mEventScene.MotionBlur(ScriptFunc.GetStackInt(stack++));
            return true;
        }

        /*
         *     スクリプトロード
         *     _LOAD_SCRIPT(scr_name,時間)
         *     NOTE: 
         */
        public bool _LOAD_SCRIPT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            string name;
            int time;

            name = ScriptFunc.GetStackString(stack++);
            time = ScriptFunc.GetStackInt(stack++);

            // Both arguments are read before the null check, so a bad name still consumes the time
            // value.
            if (name == null)
                throw new ScriptAssertException("_LOAD_SCRIPT:Invalid string id");

            // Nothing is loaded here: the script name, the start time and the return code 15 are
            // only stored in mEvInfo for whatever reads it afterwards.
            mData.mEvInfo.redoad_script_fname = name;
            mData.mEvInfo.in_start_event = time;
            mData.mEvInfo.ret = 15;//USE_BATTLE_FILE

            return true;
        }

        /*
         *     会話カメラ位置計算
         *     _SET_TALK_CAMERA(cx,cy,cz,x1,y1,z1,x2,y2,z2)
         *     _SET_TALK_CAMERA(cx,cy,cz,rot,asp1,asp2)
         *     NOTE: SetCameraDefaultRange
         */
        public bool _SET_TALK_CAMERA(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            Vector3 pos = new Vector3();
            Vector3 look = new Vector3();
            Vector3 answorld;
            float rot;
            Vector3 center;
            Vector4[] pos_data = {
                 new Vector4(-94, 35.5f, -106.5f, 1),	//上の雲と右の大ダルマの間
                 new Vector4(105, 32.5f, -28.5f, 1),	//中央噴水と修行場の間
                 new Vector4(113, 34.5f,  82.5f, 1),	//修行場と右大ダルマの間
            };
            Matrix4x4 rotmat;

            // Seven floats are read in order: the first point (x,y,z), the second point (x,y,z)
            // and a Y rotation angle.
            pos.x = ScriptFunc.GetStackFloat(stack++);
            pos.y = ScriptFunc.GetStackFloat(stack++);
            pos.z = ScriptFunc.GetStackFloat(stack++);
            look.x = ScriptFunc.GetStackFloat(stack++);
            look.y = ScriptFunc.GetStackFloat(stack++);
            look.z = ScriptFunc.GetStackFloat(stack++);
            rot = ScriptFunc.GetStackFloat(stack++);

            // The look target is the midpoint of the two points raised by 30 units; for points
            // (0,0,0) and (10,0,20) the centre becomes (5,30,10).
            mg_calc.mgVu0AddVector(out center, pos, look);
            mg_calc.mgVu0ScaleVector(out center, center, 0.5f);
            center.y += 30.0f;

            // pos_data[1]がベース,真ん中の位置から、視点方向のベクトルを求める。
            mg_calc.mgRotMatrixY(out rotmat, rot);
            // The offset (105, 32.5, -28.5) is rotated about Y by rot; MultiplyVector uses only
            // the rotation part of the matrix, and the Vector4 loses its w when it becomes a
            // Vector3.
            answorld = rotmat.MultiplyVector(pos_data[1]);
            
            // The rotated offset is added to the centre to give the camera position; with rot 0
            // and the centre (5,30,10) above, the camera sits at (110, 62.5, -18.5).
            mg_calc.mgVu0AddVector(out answorld, center, answorld);

            // Six results follow the arguments: the camera position first, then the look-at
            // centre.
            ScriptFunc.SetStack(stack++, answorld.x);
            ScriptFunc.SetStack(stack++, answorld.y);
            ScriptFunc.SetStack(stack++, answorld.z);
            ScriptFunc.SetStack(stack++, center.x);
            ScriptFunc.SetStack(stack++, center.y);
            ScriptFunc.SetStack(stack++, center.z);

            return true;
        }

        /*
         *     スタックにキャラクタのカスタムパーツを取得
         *     _COPY_CHARA( type,ev_no,charno )
         *     NOTE:
         */
        public bool _COPY_CHARA(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int charno, ev_no, type;
            mgCStack st;

            // type indexes mEvInfo.stack_id to find the stack id, which is resolved through the
            // event scene; a null stack raises before any copy is made.
            type = ScriptFunc.GetStackInt(stack++);  // stackの種類(TYPE_?)
            ev_no = ScriptFunc.GetStackInt(stack++); // アイテムスタックid
            charno = ScriptFunc.GetStackInt(stack++);

            st = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[type]);
            if (null == st)
                throw new ScriptAssertException("_COPY_CHARA:Invalid stack id");

            // The order differs from the script call: the character number comes first, then ev_no
            // and the resolved stack.
            mData.mEventScene.CopyChara(charno, ev_no, st);

            return true;
        }

        /*
         *     スタートボタンの取得
         *     _GET_START_BUTTON = start_button
         *     NOTE: 
         */
        public bool _GET_START_BUTTON(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            ScriptFunc.SetStack(stack++, mData.mEvInfo.start_button);
            return true;
        }

        /*
         *     フィールド地点フラグのセット
         *     _FUNC_POINT_SHOW(type,name,mode) -> (set mode)
         *     _FUNC_POINT_SHOW(map_no,name,mode) -> (set mode)
         *     _FUNC_POINT_SHOW(dng_no,parts_no,name,mode) -> (set mode)
         *     NOTE: 
         */
        public bool _FUNC_POINT_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMap map = null;
            CMapParts parts = null;
            CFuncPoint fp = null;
            string parts_name = string.Empty;
            string fp_name = string.Empty;
            int parts_no = -1;

            // The argument count only selects which map is searched: four arguments use the map in
            // field_sub.FldLightMap[0], any other count the event scene's main map. Either way the
            // same three values are read below.
            switch (argc)
            {
                case 4:
                    if (null == (map = field_sub.FldLightMap[0].pMap))    // ダンジョンフェードで場合使用
                        throw new ScriptAssertException("_FUNC_POINT_SHOW:Empty main map");
                    break;

                default:
                    if (null == (map = mData.mEventScene.GetMainMap()))
                        throw new ScriptAssertException("_FUNC_POINT_SHOW:Empty main map");
                    break;
            }

            // The type of the next argument chooses the lookup: an integer is a part number, a
            // string a part name. A value of any other type leaves fp null, so the handler returns
            // without reading further.
            switch (stack.GetStackType())
            {
                case SCRIPT_DATA_TYPE.TYPE_INT:     // mapNo
                    parts_no = ScriptFunc.GetStackInt(stack++);
                    fp_name = ScriptFunc.GetStackString(stack++);
                    if (null == (parts = map.GetPlaceParts(parts_no)))
                        throw new ScriptAssertException("_FUNC_POINT_SHOW:Empty map parts");
                    fp = parts.FuncPointMngr.Search(fp_name);
                    break;
                case SCRIPT_DATA_TYPE.TYPE_STR:
                    parts_name = ScriptFunc.GetStackString(stack++);
                    fp_name = ScriptFunc.GetStackString(stack++);
                    // An empty part name skips the part lookup and searches the function points of
                    // the map itself.
                    if (!parts_name.Length.Equals(0))
                    {
                        if (null == (parts = map.GetPlaceParts(parts_name)))
                            throw new ScriptAssertException("_FUNC_POINT_SHOW:Empty name");
                        fp = parts.FuncPointMngr.Search(fp_name);
                    }
                    else
                        fp = map.FuncPointMngr.Search(fp_name);
                    break;
            }
            // A function point that is not found is ignored without error, and the mode argument
            // is then left unread.
            if (null == fp) return true;

            fp.on_flg = ScriptFunc.GetStackBool(stack++);

            // ここから RESUME 用登録
            if (!DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA)
            {
                // Resume data receives both identifiers; the unused one keeps its initial value,
                // parts_no -1 on the string path and an empty parts_name on the integer path, and
                // argc == 4 records which map source was searched.
                ResumeExtensionData.SetFuncPointShow(parts_no, parts_name, fp_name, (argc == 4), fp.on_flg);
            }

            return true;
        }

        /*
         *     フィールド現在地情報取得
         *     _GET_NOW_MAP_NO = map_no
         *     NOTE: 
         */
        public bool _GET_NOW_MAP_NO(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            ScriptFunc.SetStack(stack++, mData.mEventScene.GetNowMapNo());
            return true;
        }

        public bool _GET_NOW_SUBMAP_NO(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            ScriptFunc.SetStack(stack++, mData.mEventScene.GetNowSubMapNo());
            return true;
        }

        /*
         *     フィールド出発地情報取得
         *     _GET_OLD_MAP_NO = map_no
         *     NOTE: 復帰アイテム用
         */
        public bool _GET_OLD_MAP_NO(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            ScriptFunc.SetStack(stack++, mData.mEventScene.GetOldMapNo());
            return true;
        }

        public bool _GET_OLD_SUBMAP_NO(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int old;
            old = mData.mEventScene.GetOldSubMapNo();
            ScriptFunc.SetStack(stack++, old);

            return true;
        }

        /*
         *     キャラクタの座標（点）取得
         *     _GET_CHARA_POS(no) = x,y,z 
         *     NOTE: 
         */
        public bool _GET_CHARA_POS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            Vector3 pos;
            int char_no;

            char_no = ScriptFunc.GetStackInt(stack++);
            // The character is looked up through mData.GetCharacter, and its position is pushed as
            // x, y, z after the character number.
            c = mData.GetCharacter(char_no);
            if (null == c)
                throw new ScriptAssertException("_GET_CHARA_POS:No chara[" + char_no + "]");

            pos = c.GetPosition();

            ScriptFunc.SetStack(stack++, pos[0]);
            ScriptFunc.SetStack(stack++, pos[1]);
            ScriptFunc.SetStack(stack++, pos[2]);

            return true;
        }


        /*
         *     キャラクタの会話位置取得
         *     _GET_CHARA_TALK_POS(no) = x,y,z 
         *     NOTE: 
         */
        public bool _GET_CHARA_TALK_POS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {

            int char_no;

            char_no = ScriptFunc.GetStackInt(stack++);
            // A character number that GetChara cannot resolve raises ScriptAssertException with
            // the number in the message.
            CCharacter2 f = GetChara(char_no);
            if (f == null)
                throw new ScriptAssertException("_GET_CHARA_TALK_POS:No chara[" + char_no + "]");

            return true;
        }


        /*
         *     キャラクタの方向転換のみ（前後移動なし）
         *     _TURN_CHARA(charno,x,y,z)
         *     NOTE: 
         */
        public bool _TURN_CHARA(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int chara_no;
            CCharacter2 c;
            Vector3 pos_2;
            Vector3 pos_1;
            Vector3 look;
            Vector3 angbuff2;
            float ang;
            float ang2;

            chara_no = ScriptFunc.GetStackInt(stack++);
            // The character is resolved before the target is read, so a bad number raises with the
            // point and the angle argument still on the stack.
            c = GetChara(chara_no);
            if (c == null)
                throw new ScriptAssertException("_TURN_CHARA:No chara[" + chara_no + "]");
            pos_2.x = ScriptFunc.GetStackFloat(stack++);
            pos_2.y = ScriptFunc.GetStackFloat(stack++);
            pos_2.z = ScriptFunc.GetStackFloat(stack++);
            ang2 = ScriptFunc.GetStackFloat(stack++);

            pos_1 = c.GetPosition();
            look = c.GetRotation();

            // mgVu0SubVector combines the target and the character's current position into
            // angbuff2, whose x and z give the target heading ang through atan2f; its y plays no
            // part.
            mg_calc.mgVu0SubVector(out angbuff2, pos_2, pos_1);
            ang = Conversion.atan2f(angbuff2.x, angbuff2.z);

            // Only the Y angle changes, moving from the current heading toward ang through
            // mgAngleInterpolate with ang2 as its third argument; X and Z rotation and the
            // position stay as they were.
            look.y = mg_calc.mgAngleInterpolate(look.y, ang, ang2, 0);

            c.SetRotation(look);

            return true;
        }

        /*
         *     キャラクタの/座標設定
         *     _SET_CHARA_POS(no,x,y,z)
         *     NOTE: 
         */
        public bool _SET_CHARA_POS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int no;

            Vector3 pos;
            no = ScriptFunc.GetStackInt(stack++);
            c = mData.GetCharacter(no);
            if (null == c)
                throw new ScriptAssertException("_SET_CHARA_POS:No chara[" + no + "]");
            // GetVector reads the three coordinates at the current slot and Add(3) moves the stack
            // past them, the same pattern _SET_CHARA_ROT uses in its four-argument form.
            pos = stack.GetVector(); stack.Add(3);
            c.SetPosition(pos);
            return true;
        }

        /*
         *     キャラクタの／回転設定
         *     _SET_CHARA_ROT(no,roty)
         *     _SET_CHARA_ROT(no,x,y,z)
         *     NOTE: 
         */
        public bool _SET_CHARA_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            Vector3 rot;
            int no;

            no = ScriptFunc.GetStackInt(stack++);
            c = mData.GetCharacter(no);
            if (null == c)
                throw new ScriptAssertException("_SET_CHARA_ROT:No chara[" + no + "]");

            // Starting from zero means the two-argument form sets only Y and clears any X and Z
            // rotation, and an argc other than 2 or 4 applies a zero rotation.
            rot = Vector3.zero;        // ここで初期化しておかないとワーニングが出る
            switch (argc)
            {
                case 2:
                    rot[1] = ScriptFunc.GetStackFloat(stack++);
                    break;
                case 4:
                    rot = stack.GetVector();stack.Add(3);
                    break;
            }

            c.SetRotation(rot);

            return true;
        }

        /*
         *     キャラクタの回転角取得
         *     _GET_CHARA_ROT(no) = roty
         *     _GET_CHARA_ROT(no) = x,y,z
         *     NOTE: 
         */
        public bool _GET_CHARA_ROT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            Vector3 rot;
            int no;

            no = ScriptFunc.GetStackInt(stack++);
            c = mData.GetCharacter(no);
            if (null == c)
                throw new ScriptAssertException("_GET_CHARA_ROT:No chara[" + no + "]");

            rot = c.GetRotation();

            // argc selects the output: 2 pushes only the Y angle, 4 pushes X, Y and Z; any other
            // count pushes nothing.
            switch (argc)
            {
                case 2:
                    ScriptFunc.SetStack(stack++, rot[1]);
                    break;
                case 4:
                    ScriptFunc.SetStack(stack++, rot[0]);
                    ScriptFunc.SetStack(stack++, rot[1]);
                    ScriptFunc.SetStack(stack++, rot[2]);
                    break;
            }

            return true;
        }


        /*
         *     キャラクタのモーション変更
         *     _SET_MOTION(no,filename)
         *     NOTE: 
         */
        public bool _SET_MOTION(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            string fname;
            MTN mode = MTN.PLAY;        // デフォルト

            // Every argument, including the optional mode, is read before the null check, so the
            // stack is consumed even when the character is missing.
            c = GetChara(ScriptFunc.GetStackInt(stack++));
            fname = ScriptFunc.GetStackString(stack++);

            if (argc >= 3)
                mode = (MTN)ScriptFunc.GetStackInt(stack++);

            if (null == c)
                throw new ScriptAssertException("_SET_MOTION:No chara");

            c.SetMotion(fname, mode);

            return true;
        }

        /*
         *     キャラクタモーションの進行
         *     _SET_STEP(no,step)
         *     NOTE: 
         */
        public bool _SET_STEP(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;

            c = GetChara(ScriptFunc.GetStackInt(stack++));
            if (null == c)
                throw new ScriptAssertException("_SET_STEP:No chara");

            c.SetStep(ScriptFunc.GetStackFloat(stack++));

            return true;
        }

        /*
         *     ボーンアニメ
         *     _SET_BONE_ANIM(test_no,tyoe)
         *     NOTE: 
         */
        public bool _SET_BONE_ANIM(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            float time;

            // The first argument selects an operation. Only cases 0 and 8 initialise mBoneAnime
            // and attach it to a character, so one of them has to run before the timing and on/off
            // cases act on the intended model.
            switch (ScriptFunc.GetStackInt(stack++))
            {
                case 0:
                    mData.mBoneAnime.Initialize();
                    int no = ScriptFunc.GetStackInt(stack++);
                    // The character here comes from mEventScene.GetCharacter rather than the
                    // mData.GetCharacter used by the position and rotation handlers.
                    mData.mBoneAnime.Attach(mData.mEventScene.GetCharacter(no));
                    // Case 0 uses cut frames of 8, while case 8 below uses 1 with 32 cut frames.
                    mData.mBoneAnime.Set1CutFrame(8);
                    break;
                case 1:
                    time = ScriptFunc.GetStackFloat(stack++);
                    // Cases 1, 5, 6 and 7 each set a named joint's animation time from the script
                    // and switch animation on; they differ only in the joint name and the count
                    // passed, 5 or 2.
                    mData.mBoneAnime.SettingAnimeTime("jnt4_1", 5, time);
                    mData.mBoneAnime.SetAnimeFlg(true);

                    break;
                case 2:
                    // Case 2 switches animation off through the flag, while case 3 calls Finish on
                    // the animation.
                    mData.mBoneAnime.SetAnimeFlg(false);
                    break;
                case 3:
                    mData.mBoneAnime.Finish();
                    break;
                case 4:
                    time = ScriptFunc.GetStackFloat(stack++);
                    mData.mBoneAnime.SetAnimeFlg(true);
                    break;
                case 5:
                    time = ScriptFunc.GetStackFloat(stack++); ;
                    mData.mBoneAnime.SettingAnimeTime("kuti", 2, time);
                    mData.mBoneAnime.SetAnimeFlg(true);
                    break;
                case 6:
                    time = ScriptFunc.GetStackFloat(stack++);
                    mData.mBoneAnime.SettingAnimeTime("jnt11_1", 5, time);
                    mData.mBoneAnime.SetAnimeFlg(true);
                    break;
                case 7:
                    time = ScriptFunc.GetStackFloat(stack++);
                    mData.mBoneAnime.SettingAnimeTime("C5_kuti", 5, time);
                    mData.mBoneAnime.SetAnimeFlg(true);
                    break;
                case 8:					//@090826
                    mData.mBoneAnime.Initialize();
                    no = ScriptFunc.GetStackInt(stack++);
                    mData.mBoneAnime.Attach(mData.mEventScene.GetCharacter(no));
                    // Case 8 builds a fixed setup: one-frame cuts, 32 cut frames and a time of
                    // 0.35 on the 1kuchi joint, reading no time argument; unlike cases 1, 5, 6 and
                    // 7 it does not switch animation on.
                    mData.mBoneAnime.Set1CutFrame(1);
                    mData.mBoneAnime.SetCutFrameNum(32, true);
                    time = 0.35f;
                    mData.mBoneAnime.SettingAnimeTime("1kuchi", 5, time);
                    break;
                default:
                    // Any selector outside 0 to 8 raises.
                    throw new ScriptAssertException("_SET_BONE_ANIM:Invalid type");
            }

            return true;
        }

        /*
         *     キャラクタの縮尺設定
         *     _SET_SCALE(no,xs,ys,zs)
         *     NOTE: 
         */
        public bool _SET_SCALE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            float[] sx = new float[3];

            // All four values are read before the lookup, so a missing character still consumes
            // the three scale factors.
            int no = ScriptFunc.GetStackInt(stack++);
            sx[0] = ScriptFunc.GetStackFloat(stack++);
            sx[1] = ScriptFunc.GetStackFloat(stack++);
            sx[2] = ScriptFunc.GetStackFloat(stack++);
            c = GetChara(no);
            if (null == c)
                throw new ScriptAssertException("_SET_SCALE:Empty CCharacter2");

            c.SetScale(sx[0], sx[1], sx[2]);

            return true;
        }


        /*
         *     キャラクタの親フレーム設定
         *     _SET_REFERENCE(parentno,name,uniqueid)
         *     NOTE: 
         */

        public bool _SET_REFERENCE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 parent, my;
            mgCFrame fr, my_fr;
            int parentno, uniqueid;
            string name;

            parentno = ScriptFunc.GetStackInt(stack++);
            name = ScriptFunc.GetStackString(stack++);
            uniqueid = ScriptFunc.GetStackInt(stack++);

            // Both characters are resolved with mData.GetCharacter, the parent by parentno and the
            // child by uniqueid.
            if (null == (parent = mData.GetCharacter(parentno)))
                throw new ScriptAssertException("_SET_REFERENCE:No chara(parent)[" + parentno + "]");
            if (null == (my = mData.GetCharacter(uniqueid)))
                throw new ScriptAssertException("_SET_REFERENCE:No chara(my)[" + uniqueid + "]");
            if (null == (fr = parent.GetFrame()))
                throw new ScriptAssertException("_SET_REFERENCE:No fame(parent)[" + parentno + "]");
            // A non-empty name attaches to the sub-frame of that name found under the parent's
            // frame; an empty name attaches to the frame GetFrame returns for the parent.
            if (!string.Empty.Equals(name))
            {
                if (null == (fr = fr.SearchFrame(name)))
                    throw new ScriptAssertException("_SET_REFERENCE:Frame Not Found : fame(parent)[" + name + "] char[" + parent.unityCharacter.filepath + "]");
            }

            if (null == (my_fr = my.GetFrame()))
                throw new ScriptAssertException("_SET_REFERENCE:Frame Not Found : fame(my)[" + uniqueid + "] :parent_name=" + name + " :parent_no=" + parentno + ":char=" + my.unityCharacter.filepath);

            // The child's frame is linked to the chosen parent frame with a null second argument;
            // _DEL_REFERENCE removes the link through DeleteReference.
            my_fr.SetReference(fr, null);

            return true;
        }

        /*
         *     キャラクタの参照解除
         *     _DEL_REFERENCE(no)
         *     NOTE: 
         */
        public bool _DEL_REFERENCE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            mgCFrame f;

            int no = ScriptFunc.GetStackInt(stack++);
            c = GetChara(no);
            if (null == c)
                throw new ScriptAssertException("_DEL_REFERENCE:Empty CCharacter2");

            // A character without a frame raises instead of being skipped.
            if (null == (f = c.GetFrame()))
                throw new ScriptAssertException("_DEL_REFERENCE:Empty mgCFrame");

            f.DeleteReference();

            return true;
        }

        /*
          *     キャラクタとの座標から恰好取得
          *     _GET_COORDINATE_ANGLE(charno,x,y,z) = anlge
          *     NOTE: 
          */
        public bool _GET_COORDINATE_ANGLE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            Vector3 p1, p0;
            Vector3 p10;
            float ang = 0;

            int charno;
            // p10 is given a value before SubVector because it is passed by ref, which requires an
            // assigned variable.
            p10 = new Vector3();

            charno = ScriptFunc.GetStackInt(stack++);
            p1.x = ScriptFunc.GetStackFloat(stack++);
            p1.y = ScriptFunc.GetStackFloat(stack++);
            p1.z = ScriptFunc.GetStackFloat(stack++);
            c = GetChara(charno);
            if (null == c)
                throw new ScriptAssertException("_GET_COORDINATE_ANGLE:Empty CCharacter2");

            p0 = c.GetPosition();

            // The offset between the character and the point is flattened to the XZ plane and
            // normalised, so height differences do not change the angle.
            SubVector(ref p10, p0, p1);
            p10.y = 0;
            p10.Normalize();

            // If both horizontal components are near zero, as when the point is straight above or
            // below the character, Normalize leaves a zero vector and the angle stays 0.
            if( Mathf.Abs(p10.x)> 1.401298E-22f || Mathf.Abs(p10.z)> 1.401298E-22f )
                ang = Mathf.Atan2(-p10[0], -p10.z);

            ScriptFunc.SetStack(stack++, ang);

            return true;
        }

        /*
         *     キャラクタの横幅取得
         *     GET_CHARA_WIDTH(char_no) -> width 
         *     NOTE: 
         */
        public bool _GET_CHARA_WIDTH(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int char_no;

            char_no = ScriptFunc.GetStackInt(stack++);
            c = GetChara(char_no);
            if (null == c)
                throw new ScriptAssertException("_GET_CHARA_WIDTH: GetChara(char_no) fail char_no=" + char_no);

            return true;
        }

        /*
         *     キャラクタの縦高さ取得
         *     GET_CHARA_HEIGHT(char_no) -> height 
         *     NOTE: 
         */
        public bool _GET_CHARA_HEIGHT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;

            int charaNo = ScriptFunc.GetStackInt(stack++);
            if (null == (c = GetChara(charaNo)))
                throw new ScriptAssertException("_GET_CHARA_HEIGHT:Empty CCharacter2");

            // The height pushed is the character's GetHeight value.
            ScriptFunc.SetStack(stack++, c.GetHeight());
            return true;
        }

        /*
         *     キャラクタの重さ取得
         *     GET_CHARA_WEIGHT(char_no) -> weight 
         *     NOTE: 
         */
        public bool _GET_CHARA_WEIGHT(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int char_no;

            char_no = ScriptFunc.GetStackInt(stack++);
            c = GetChara(char_no);
            if (null == c)
                throw new ScriptAssertException("_GET_CHARA_WEIGHT: GetChara(char_no) fail char_no=" + char_no);

            return true;
        }

        /*
         *     キャラクタの表示、非表示
         *     SET_CHARA_SHOW(char_no,flg[,fade_flg[,step]])
         *         char_no : キャラクタの番号
         *         flg : 表示させるなら 1 、表示させないなら 0
         *         fade_flg : @100228 追加
         *                    FadeIn or FadeOut させるなら 1、させないなら 0、指定しないときは 0
         *         step     : @100228 追加
         *                    フェードタイプは 0-255（大きいほど早い） FadeIn or FadeOut なしのときは無視
         *                    指定しないときは 1（ゆっくり）
         *     NOTE: 
         */
        public bool _SET_CHARA_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            bool flg;
            bool fade_flg = false;
            float step = 0.1f;

            c = GetChara(ScriptFunc.GetStackInt(stack++));
            if (null == c)
                throw new ScriptAssertException("_SET_CHARA_SHOW:Empty CCharacter2");

            flg = ScriptFunc.GetStackBool(stack++);

            // SetEnable is applied first in every form; the fade arguments only change how the
            // draw-off flag, the alpha fade and the steps are handled.
            c.SetEnable(flg);
            if (argc >= 3)
            {
                // ここから @100228 追加
                fade_flg = ScriptFunc.GetStackBool(stack++);

                c.SetFadeFlag(fade_flg);
                // With fade on, draw-off bit 1 is set or cleared and the handler returns without
                // ResetAlphaFade, so the alpha fade is left in place. The steps are set only when
                // a fourth argument is given; with three arguments, steps from an earlier call
                // remain.
                if (fade_flg == true)  // フェードオン
                {
                    if (flg == true) // 見えるように
                    {
                        c.ResetDrawOffFlag(1u); // 描画有効
                    }
                    else // 見えないように
                    {
                        c.SetDrawOffFlag(1u); // あえて無効
                    }
                    if (argc >= 4)
                    {
                        step = ScriptFunc.GetStackFloat(stack++);
                        c.SetFadeInStep(step);    // フェードイン
                        c.SetFadeOutStep(step);    // フェードアウト
                    }
                    return true;
                }
            }

            // Reached with two arguments or with fade off: visibility switches at once through bit
            // 1, the alpha fade is reset, and both steps return to 1.0.
            if (flg == true)  // フェードオフ
            {
                c.ResetDrawOffFlag(1u);     // 描画有効
            }
            else
            {
                c.SetDrawOffFlag(1u);       // 描画無効
            }

            c.ResetAlphaFade(); // フェードしない		
            c.SetFadeInStep(1.0f);    // フェードイン
            c.SetFadeOutStep(1.0f);    // フェードアウト

            return true;
        }

        /*
         *     キャラクタの表示、非表示
         *     GET_CHARA_SHOW(char_no) -> 
         *     NOTE: 
         */
        public bool _GET_CHARA_SHOW(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int char_no;

            char_no = ScriptFunc.GetStackInt(stack++);
            c = GetChara(char_no);
            if (null == c)
                throw new ScriptAssertException("_GET_CHARA_SHOW: GetChara(char_no) fail char_no=" + char_no);

            return true;
        }

        /*
         *     キャラクタの描画停止
         *     _CHARA_DA_ENABLE(charno,value)
         *     NOTE: 
         */
        public bool _CHARA_DA_ENABLE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int cid;

            cid = ScriptFunc.GetStackInt(stack++);
            // An unknown cid raises with the id in the message before any further argument is
            // read.
            if (null == (c = GetChara(cid)))
                throw new ScriptAssertException("_CHARA_DA_ENABLE:Empty CCharacter2 cid=" + cid);

            switch (argc)
            {
                case 2:
                    ScriptFunc.GetStackBool(stack++);
                    break;
                case 3:													//@090824
                    ScriptFunc.GetStackInt(stack++);
                    ScriptFunc.GetStackBool(stack++);
                    break;
            }
            return true;
        }

        /*
         *     キャラクタモーション状態初期化
         *     _CHARA_RESET_MOTION(charno)
         *     NOTE: 
         */
        public bool _CHARA_RESET_MOTION(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            int cid;

            cid = ScriptFunc.GetStackInt(stack++);
            if (null == (c = GetChara(cid)))
                throw new ScriptAssertException("_CHARA_RESET_MOTION:Empty CCharacter2 cid=" + cid);

            c.ResetMotion();

            return true;
        }

        /*
         *     キャラクタモデルの接続ポイント取得
         *     _GET_CHARA_OBJPOS(charno,n) = x,y,z
         *     NOTE: -> ent_no ent_type
         *          0x00050000;EM0CAM_0000
         */
        public bool _GET_CHARA_OBJPOS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CCharacter2 c;
            Vector3 pos;
            bool ret;
            int charno, n;

            pos = new Vector3();

            charno = ScriptFunc.GetStackInt(stack++);
            if (null == (c = GetChara(charno)))
                throw new ScriptAssertException("_GET_CHARA_OBJPOS:Empty CCharacter2");

            n = ScriptFunc.GetStackInt(stack++);
            // n selects the entry point on the model, and GetEntryObjectPos fills pos through its
            // out parameter.
            ret = c.GetEntryObjectPos(n, out pos);

            // A failed lookup only logs; three values are still pushed, holding whatever
            // GetEntryObjectPos wrote to its out parameter.
            if (!ret)
                Debug.Log("GetEntryObjectPos() fail cid=" + charno);
            ScriptFunc.SetStack(stack++, pos[0]);
            ScriptFunc.SetStack(stack++, pos[1]);
            ScriptFunc.SetStack(stack++, pos[2]);

            return true;
        }


        ////////////////////////////
        // メッセージ系,clsno: MESwin クラスの配列備え付け可能数
        /*
         *     メッセージ作成
         *     _MES_MAKE(clsno,id_no)
         *     NOTE: 
         */
        public bool _MES_MAKE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            int clsno, num, mesSize;
            SCRIPT_DATA_TYPE type;
            CMessage m;
            string mptr, li_mes2, li_mes3;

            // メッセージのクラス
            clsno = ScriptFunc.GetStackInt(stack++);
            // clsno selects the message object through mData.GetEventMessage; an unknown number
            // raises.
            if (null == (m = mData.GetEventMessage(clsno)))
                throw new ScriptAssertException("_MES_MAKE:No Message mes_cls_no=" + clsno);

            // 文字列かFlow_ptrか求めるｍを取得出来れば文字か求めることが出来る
            type = stack.GetStackType();

            // Only an integer message id is handled; a string raises a not-ready assertion and any
            // other type raises with its numeric type value.
            switch (type)
            {
                case SCRIPT_DATA_TYPE.TYPE_INT:  // 文字列ID
                    num = ScriptFunc.GetStackInt(stack++);
                    // The file lookup runs only when num is not -1 and the message has a file
                    // buffer with a positive size; otherwise num is passed to the MakeMesWin(int)
                    // overload.
                    if ((-1 != num) && (null != (mptr = m.GetMesFileBuff())) && (0 < (mesSize = m.GetMesFileSize())))
                    {
                        if (null == mptr) throw new ScriptAssertException("_MES_MAKE:Number string message is NULL");
                        if (mesSize <= 0) throw new ScriptAssertException("_MES_MAKE:Number string message size 0");
                        
                        // メッセージテーブルからメッセージ先頭検索(MESファイル)
                        li_mes2 = CMessage.GetBuffMesIdPtr(mptr, mesSize, num);
                        if (null == li_mes2)
                        {
                            // An id not found in the file still opens a window, with null passed
                            // as its text.
                            m.MakeMesWin(null, false);
                            return true;
                        }
                        else
                        {
                            li_mes3 = li_mes2;
                            // The text is stored in the message object with SetMesMakePtr and read
                            // back with GetMesMakePtr, so the window is built from the string as
                            // kept by CMessage.
                            m.SetMesMakePtr(li_mes3);
                            mptr = m.GetMesMakePtr();
                            m.MakeMesWin(mptr, false);
                        }
                    }
                    else
                    {
                        m.MakeMesWin(num);
                    }
                    break;
                case SCRIPT_DATA_TYPE.TYPE_STR:
                    throw new ScriptAssertException("_MES_MAKE:String Message command not ready");
                default:
                    throw new ScriptAssertException("_MES_MAKE:Invalid message type [" + (int)type + "]");
            }

            return true;
        }

        /*
         *     メッセージ消去
         *     _MES_CLOSE(clsno)
         *     NOTE: 
         */
        public bool _MES_CLOSE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMessage m;
            int clsno;

            // メッセージのクラス
            clsno = ScriptFunc.GetStackInt(stack++);
            m = mData.GetEventMessage(clsno);
            // An unknown class number is ignored here, while the other message handlers in this
            // class raise for it.
            if (null == m) return true;

            m.CloseMesWin();

            return true;
        }

        /*
         *     メッセージのページ待ち
         *     _MES_NEXTPAGE(clsno)
         *     NOTE: 
         */
        public bool _MES_NEXTPAGE(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMessage m;
            int clsno;

            // メッセージのクラス
            clsno = ScriptFunc.GetStackInt(stack++);
            if (null == (m = mData.GetEventMessage(clsno)))
                throw new ScriptAssertException("_MES_NEXTPAGE:No Message");

            if (m.GetDrawFontPause() == true)
                return true;

            if (true != m.PageWaitFlg)
                return true;

            return true;
        }

        /*
         *     メッセージのカリング
         *     _SET_MES_AUTOSET(mes_cls_no,参照座標x,参照座標y,参照座標z)
         *     _SET_MES_AUTOSET(mes_cls_no,char, char)
         *     NOTE: 
         */
        public bool _SET_MES_AUTOSET(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMessage m;
            CCharacter2 p2, p3;
            int[] i = new int[4];

            // This handler and _SET_MES_SHIPPO look the message up through GetMes, the others
            // through mData.GetEventMessage.
            m = GetMes(ScriptFunc.GetStackInt(stack++));
            if (null == m)
                throw new ScriptAssertException("_SET_MES_AUTOSET:No Message");

            switch (argc)
            {
                case 5: // 1-4
                    // Four integers are read into i in order, and AutoSet receives a reference to
                    // i[0].
                    for (int j = 0; j < 4; j++)
                        i[j] = ScriptFunc.GetStackInt(stack++);

                    m.AutoSet(ref i[0]);
                    break;
                case 3: // 2
                    p2 = GetChara(ScriptFunc.GetStackInt(stack++));
                    if (!p2) throw new ScriptAssertException("_SET_MES_AUTOSET: GetChara() fail");
                    p3 = GetChara(ScriptFunc.GetStackInt(stack++));
                    if (!p3) throw new ScriptAssertException("_SET_MES_AUTOSET: GetChara() fail");
                    break;
                default:
                    // Counts other than 3 and 5 raise, with argc in the message.
                    throw new ScriptAssertException("_SET_MES_AUTOSET: argc = " + argc);
            }

            return true;
        }

        /*
          *  _SET_MES_SHIPPO(mes_cls_no,flag)
          *  NOTE: 吹き出し用の尻尾の表示ＯＮ・オフ
          */
        public bool _SET_MES_SHIPPO(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMessage m = GetMes(ScriptFunc.GetStackInt(stack++));
            if (null == m)
                throw new ScriptAssertException("_SET_MES_SHIPPO:No Message");

            int flag = ScriptFunc.GetStackInt(stack++);
            // Any non-zero flag passes true to ShippoOn; zero passes false.
            m.ShippoOn(!flag.Equals(0));

            return true;
        }


        /*
         *   メッセージ位置情報
         *   _SET_MES_POS(mes_cls_no,一端,他端)
         *   _SET_MES_POS(mes_cls_no,x,y)
         *   NOTE:
         */
        public bool _SET_MES_POS(ScriptStack stack, int argc, ref int retry, System.Object obj)
        {
            CMessage m;
            int i;

            m = mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
            if (null == m)
                throw new ScriptAssertException("_SET_MES_POS:No Message");

            // argc 2 passes one integer to the integer overload of AbsFukidashiPosSet, argc 3
            // passes x and y as floats; any other count leaves the position unchanged.
            switch (argc)
            {
                case 2:
                    i = ScriptFunc.GetStackInt(stack++);
                    m.AbsFukidashiPosSet(i);
                    break;
                case 3:
                    float x = ScriptFunc.GetStackFloat(stack++);
                    float y = ScriptFunc.GetStackFloat(stack++);
                    m.AbsFukidashiPosSet(x, y);

                    break;
            }

            return true;
        }

    }
