/*
 * Drives one holdable map object through a small state machine: Hold attaches it to a character's
 * "box" frame (BRL_HOLD), Throw detaches it and lets a bound triangle carry it (BRL_FLY), and
 * Broken swaps in a broken model or the Joro model (BRL_BROKEN). Step must be called every frame;
 * it dispatches on m_stat and counts m_alpha down. When m_alpha reaches zero, Step hides the
 * current or previous object and returns to BRL_NULL. m_tri simulates the whole object, while up
 * to BRL_FRMNUM fragment triangles in m_pce move child transforms whose original local poses are
 * kept in m_frm so they can be restored. Terrain hits come from dq_taru sphere and segment casts.
 */
using UnityEngine;

public class CTaru : CppClass
{
    /// <summary>
    /// Normal flow is BRL_NULL, then BRL_HOLD (Hold), then BRL_FLY (Throw), then BRL_BROKEN
    /// (Broken). Step returns to BRL_NULL once the fade ends; Init and JoroOff return to it
    /// directly.
    /// </summary>
    public enum BRL
    {
        BRL_NULL,
        BRL_HOLD,
        BRL_FLY,
        BRL_BROKEN,
    };
    /// <summary>
    /// Upper bound on fragments; it sizes both m_pce and m_frm, and the lookup in Broken stops
    /// there even if more named children exist.
    /// </summary>
    const int BRL_FRMNUM = 20;		//	ブレイクパーツ数

    /// <summary>
    /// The burst threshold is m_fnum / 1.5 as a float; for example, 12 fragments burst after 8
    /// hits, and 10 fragments need 7 hits (above 6.67).
    /// </summary>
    const float TARU_CLASH_START_PARAM = 1.5f;		// 何破片目の衝突判定で衝撃を開始するか

    /// <summary>
    /// Only Step, Hold, Throw and Broken change this; GetPosition and Step both branch on it.
    /// </summary>
    BRL m_stat;
    CMapParts m_taru_parts;
    CMapPiece m_taru_piece;
    /// <summary>
    /// Previous object that was still fading (m_alpha &gt; 0) when Hold picked up a new one; Step
    /// keeps fading it and hides it at zero.
    /// </summary>
    CMapParts m_taru_parts_old;
    CMapPiece m_taru_piece_old;
    HoldObjType m_typ;
    CBoundTriangle m_tri = new CBoundTriangle();	//	弾道
    CBoundTriangle[] m_pce;                         // 破片
    /// <summary>
    /// Slots stay null until Broken fills them; Init and Broken restore and clear them before
    /// reuse.
    /// </summary>
    BackupInitialValue[] m_frm = new BackupInitialValue[BRL_FRMNUM];
    /// <summary>
    /// Number of consecutive fragment transforms found in Broken, from 0 to BRL_FRMNUM; BrokenStep
    /// and GetPosition only read the first m_fnum entries of m_pce and m_frm.
    /// </summary>
    int m_fnum;
    /// <summary>
    /// Child of the holder's frame with the same name as the held node; HoldStep and GetPosition
    /// prefer it over the parts node when it exists.
    /// </summary>
    Transform m_hold_transform;

    /// <summary>
    /// Values above 1 act as a hold time, because Step clamps the applied alpha to 1. With an
    /// adjust rate of 1, Broken's 8.0 keeps the object opaque for about 44 steps and then fades it
    /// over about 6 steps.
    /// </summary>
    float m_alpha;                                  // タルつぶれ用アルファ
    /// <summary>
    /// Velocity of m_tri captured when the object breaks; GetCrashVelocity returns it.
    /// </summary>
    Vector3 m_crash_velo;
    /// <summary>
    /// Accumulates across BrokenStep calls, adding one for each piece whose hit state is 1 on that
    /// step.
    /// </summary>
    int m_hitcnt;		                        // 衝突した破片数
    /// <summary>
    /// Effect id from CreateEffSpt in Broken's Joro branch; BrokenStepJoro uses it to move that
    /// effect.
    /// </summary>
    int m_smell_id;

    /// <summary>
    /// While set, Step returns at once, so neither motion nor the m_alpha countdown advances.
    /// </summary>
    bool m_pause;

    Vector3 joro_pos;

    static readonly Vector3 JORO_CENTER_FOR_UNITY = new Vector3(0.0f, 0.28f, 0.0f);
    /// <summary>
    /// The same Joro center offset as JORO_CENTER_FOR_UNITY, converted into DQ8 space;
    /// GetCenterOffset returns it.
    /// </summary>
    static readonly Vector3 JORO_CENTER = Conversion.ToDQ8Pos(JORO_CENTER_FOR_UNITY);

    /// <summary>
    /// Snapshot of one fragment transform's local position, scale and rotation, so its motion after
    /// a break can be undone. It also holds the fragment's center offset for the triangle.
    /// </summary>
    class BackupInitialValue
    {
        public Vector3 center_offset_for_unity;

        /// <summary>
        /// 初期位置
        /// </summary>
        Vector3 initial_pos;
        Vector3 initial_scale;
        Quaternion initial_rot;

        /// <summary>
        /// A null transform leaves t unset, and ReturnToInitialValue then does nothing.
        /// </summary>
        public BackupInitialValue(Transform t)
        {
            if (!t)
                return;

            this.t = t;
            this.initial_pos = t.localPosition;
            this.initial_scale = t.localScale;
            this.initial_rot = t.localRotation;
        }

        public Transform t { get; private set; }

        /// <summary>
        /// DQ8的な空間での位置
        /// </summary>
        public Vector3 center_offset_for_dq8
        {
            get { return Conversion.ToDQ8Pos(center_offset_for_unity); }
            set { center_offset_for_unity = Conversion.DQ8ToUnityPos(value); }
        }

        /// <summary>
        /// 初期位置に戻す
        /// </summary>
        public void ReturnToInitialValue()
        {
            if (!t)
                return;

            t.localPosition = initial_pos;
            t.localScale = initial_scale;
            t.localRotation = initial_rot;
        }

        /// <summary>
        /// Accepts null because m_frm slots are null until Broken fills them.
        /// </summary>
        public static void SafeReturnToInitialValue(BackupInitialValue n)
        {
            if (n == null)
                return;

            n.ReturnToInitialValue();
        }
    }

    /// <summary>
    /// m_frm slots are still null here, so Init's restore loop only clears them.
    /// </summary>
    public CTaru()
    {
        m_taru_parts = null;
        Init();
    }

    /// <summary>
    /// Puts the object into BRL_NULL. It drops the holder link, restores any fragment transforms to
    /// their backed-up local pose, and rebuilds m_tri as the default flight triangle. Hold calls it
    /// when the holder has no "box" frame, and JoroOff calls it at the end.
    /// </summary>
    public void Init()
    {
        // The fragment table is allocated once and reused; later calls only re-init its entries.
        if (m_pce == null)
            m_pce = mg_memory.NEW_TABLE<CBoundTriangle>(null, BRL_FRMNUM);

        m_stat = BRL.BRL_NULL;

        //	タルパーツ

        if (m_taru_parts != null)
            DeleteReference(m_taru_parts);
        m_taru_parts = null;

        //	タルピース

        m_taru_piece = null;
        m_taru_parts_old = null;
        m_taru_piece_old = null;
        m_fnum = 0;
        m_typ = HoldObjType.Taru;
        m_alpha = 0;
        m_pause = false;

        // Restoring before clearing puts a reused broken model back in one piece.
        for (int i = 0; i < BRL_FRMNUM; i++)
        {
            BackupInitialValue.SafeReturnToInitialValue(m_frm[i]);
            m_frm[i] = null;
            m_pce[i].Init();
        }

        // Unit-circle points at 0°, 120° and 240° in the XZ plane, scaled by 5, give m_tri an
        // equilateral triangle of circumradius 5 around its origin.
        Vector3[] pos = new Vector3[3];
        mg_calc.mgSET_VECTOR4(out pos[0], 0.0f, 0.0f, 1.0f, 1.0f);
        mg_calc.mgSET_VECTOR4(out pos[1], 0.866f, 0.0f, -0.500f, 1.0f);
        mg_calc.mgSET_VECTOR4(out pos[2], -0.866f, 0.0f, -0.500f, 1.0f);
        mg_calc.mgVu0ScaleVector(out pos[0], pos[0], 5.0f);
        mg_calc.mgVu0ScaleVector(out pos[1], pos[1], 5.0f);
        mg_calc.mgVu0ScaleVector(out pos[2], pos[2], 5.0f);

        m_tri.Init();
        m_tri.SetTriVertex(pos);
        m_tri.SetVertexDist();
        m_hold_transform = null;
    }

    /// <summary>
    /// (タルのパーツ, たるを持っているキャラのパーツ)
    /// </summary>
    /// <param name="CMapParts parts">Parts.保持するタルのパーツ</param>
    /// <param name="CCharacter2 chara">Chara.たるを持っているキャラのパーツ</param>
    public void Hold(CMapParts parts, CCharacter2 chara)
    {
        if (parts == null)
            return;
        if (chara == null)
            return;
        // Keeps the previous object for fading only if its fade is still running.
        if (m_taru_parts != null && m_alpha > 0)
        {
            m_taru_parts_old = m_taru_parts;
            m_taru_piece_old = m_taru_piece;
        }
        m_taru_parts = parts;
        m_stat = BRL.BRL_HOLD;
        // Resetting the hit count lets a later break run its burst again.
        m_hitcnt = 0;
        m_tri.Init2();
        m_typ = dq_taru.CheckHoldObj(parts);

        CMapPiece piece = null;
        if ((piece = dq_taru.GetHoldPiece(parts)) == null)
            return;
        // The piece found on the held parts is hidden. In the Joro branch, a piece from
        // p_joro_hand is shown instead.
        piece.Show(false);

        // The original Joro parts are reset, pinned at their position, scaled to zero and
        // disabled. An anime slot from the manager then targets them with mNext of one, and the
        // anime step is skipped if no slot is free.
        if (m_typ == HoldObjType.Joro)
        {
            joro_pos = parts.GetPosition();

            // World rotation is taken before the reset, so the substitute p_joro_hand parts can
            // receive it below.
            Quaternion rot = m_taru_parts.unityNode.rotation;

            m_taru_parts.InitObjFrameBase();
            m_taru_parts.SetPosition(joro_pos);
            m_taru_parts.SetScale(0, 0, 0);
            m_taru_parts.Disable();

            CMapObjAnimeManager mgr = ScriptFunc.GetMapObjAnimeManager();
            CMapObjectAnime anime = null;

            if ((anime = mgr.GetNotusedAnime()) != null)
            {
                anime.mObject = m_taru_parts;
                anime.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_JORO;
                mg_calc.mgSET_VECTOR4(out anime.mNext, 1.0f, 1.0f, 1.0f, 1.0f);
                anime.mSpeed = GameDeltaFrame.MOTSPEED_ADJUSTRATE(12.0f);
                anime.mMaxSpeed = 0.1f;
                anime.mStopTime = GameDeltaFrame.TIMESPEED_ADJUSTRATE(180);
            }

            CMapPiece joro_piece = null;
            if ((joro_piece = m_taru_parts.SearchPiece("joro-a")) != null)
                joro_piece.Show(true);

            dqCScene scene = mloop.GetMainScene();
            CMap map = scene.GetMainMap();
            // If p_joro_hand is missing, the method returns here with m_taru_parts still pointing
            // at the disabled original.
            if ((parts = map.GetPlaceParts("p_joro_hand")) == null)
                return;

            m_taru_parts = parts;

            m_taru_parts.unityNode.rotation = rot;
            m_taru_parts.SyncParameterByUnity();

            m_taru_parts.Show(true);
            m_taru_parts.Enable();

            piece = dq_taru.GetHoldPiece(parts);
            piece.Show(true);
            piece.Enable();
        }
        else
        {
            // A full-alpha start lets Step fade out any previous object in m_taru_piece_old over
            // the next steps.
            m_alpha = 1.0f;
        }

        // parts is p_joro_hand in the Joro branch and the original parts otherwise, which is the
        // object that actually follows the holder.
        parts.SetDistClipFlag(false);

        var frame = chara.GetFrame().SearchFrame("box");
        // A holder without a "box" frame cannot carry anything, so everything is reset to
        // BRL_NULL.
        if (frame == null)
        {
            Init();
            return;
        }

        SetReference(m_taru_parts, frame);

        m_taru_parts.SetTransMatrix(Matrix4x4.identity);
        // FindChild yields null when the frame has no child of that name; HoldStep then falls back
        // to the parts node.
        m_hold_transform = frame.unityNode.FindChild(m_taru_parts.unityNode.name);
        for (var i = 0; i < BRL_FRMNUM; i++)
        {
            m_pce[i].Init();
        }
        // Runs once now so m_tri starts at the held pose before the first Step.
        HoldStep();
    }

    /// <summary>
    /// Makes parts follow frame through a Compliance component. Any existing Compliance is removed
    /// first. The stored offset_rotation is parts rotation times the inverse of frame rotation,
    /// which keeps their current relative orientation; if both are rotated 90° about Y, the offset
    /// is identity.
    /// </summary>
    static void SetReference(CMapParts parts, mgCFrame frame)
    {
        if (!parts || !parts.unityNode)
            return;
        DeleteReference(parts);

        if (!frame || !frame.unityNode)
            return;

        var offset_rot = parts.unityNode.rotation;

        var compliance = parts.unityNode.gameObject.AddComponent<Compliance>();
        if (!compliance)
        {
            Debug.LogError("Failed to AddComponent<Compliance>()", parts.unityNode);
            return;
        }

        compliance.offset_rotation = offset_rot * Quaternion.Inverse(frame.unityNode.rotation);

        compliance.affect_display = true;

        compliance.target = frame.unityNode;
    }

    /// <summary>
    /// Removes the Compliance link added by SetReference; Unity's Object.Destroy takes effect after
    /// the current update.
    /// </summary>
    static void DeleteReference(CMapParts parts)
    {
        if (!parts || !parts.unityNode)
            return;
        var compliance = parts.unityNode.GetComponent<Compliance>();
        if (!compliance)
            return;

        UnityEngine.Object.Destroy(compliance);
    }

    /// <summary>
    /// (CCharacter2 chara).たるを投げる
    /// </summary>
    /// <param name="CCPoly[] __poly">Poly</param>
    /// <param name="int __poly_max">Poly max.</param>
    public void Throw(CCharacter2 chara, CCPoly[] __poly, int __poly_max)
    {
        Throw(chara);
    }

    /// <summary>
    /// (CCharacter2 chara).たるを投げる
    /// </summary>
    public void Throw(CCharacter2 chara)
    {
        if (chara == null)
            return;
        if (m_taru_parts == null)
            return;

        DeleteReference(m_taru_parts);
        m_hold_transform = null;

        m_tri.AddVelocity(new Vector3(0, -2.5f, 0));
        m_tri.SetHitState(2);
        m_tri.m_speed_limit_mode = CBoundTriangle.SPEED_LIMIT_MODE.SYNTHESIS;

        // TransformSetting writes m_tri's pose onto the node, and SyncParameterByUnity copies the
        // node back into the parts.
        m_tri.TransformSetting(m_taru_parts.unityNode, GetCenterOffsetForUnity());
        m_taru_parts.SyncParameterByUnity();

        m_stat = BRL.BRL_FLY;

        // For these three types the triangle's own collision is off, because FlyStep detects
        // terrain with HitCheck1 instead. The check here also breaks an object that is already
        // touching terrain at the moment it is thrown.
        if (m_typ == HoldObjType.Taru ||
            m_typ == HoldObjType.Kibako ||
            m_typ == HoldObjType.Tsubo)
        {
            m_tri.m_collision_enabled = false;
            m_tri.m_simply = false;
            m_tri.m_jacksup = 0.0f;
            m_tri.SetHeight(0);
            if (HitCheck1())
                Broken(null, 0);
        }
        else if (m_typ == HoldObjType.Joro)
        {
            // The Joro relies on the triangle's own collision with height 5; FlyStep ends its
            // flight when m_tri.CheckBound reports a hit.
            m_tri.m_collision_enabled = true;
            m_tri.m_simply = false;
            m_tri.m_jacksup = 0.0f;
            m_tri.SetHeight(5.0f);
            // Starts the fade of any previous object, as Hold does for the other types.
            m_alpha = 1.0f;
        }
    }

    /// <summary>
    /// (CCPoly[] poly, int poly_max).たる、つぼが壊れる、ジョロ起動
    /// </summary>
    public void Broken(CCPoly[] poly, int poly_max)
    {
        Broken();
    }

    /// <summary>
    /// たる、つぼが壊れる、ジョロ起動
    /// </summary>
    public void Broken()
    {
        if (m_typ == HoldObjType.Taru ||
            m_typ == HoldObjType.Kibako ||
            m_typ == HoldObjType.Tsubo)
        {
            //	たる壊れ
            dqCScene scene = null;
            CMap map = null;
            if ((scene = mloop.GetMainScene()) == null)
                return;
            if ((map = scene.GetMainMap()) == null)
                return;

            // The destruction is recorded with the parts ID of the flown object before its
            // reference is cleared below.
            ResumeExtensionData.SetDestroyTaru(m_taru_parts.GetPartsID());
            // The pot's program runs for it (its contents: _GET_BROKENOBJ_ITEMNO of the part last held).
            App.mainEvent.last_chrsts_hand_obj_name = m_taru_parts.GetName();
            dq_main.EvBoot.SetBootTask(1, SPT_DEF.PROG_POT);

            // Moves the flown object 1024 units below the origin and hides it, since the broken
            // model stands in for it from here on.
            m_taru_parts.SetPosition(0.0f, -1024.0f, 0.0f);
            m_taru_parts.Disable();
            m_taru_parts.Show(false);

            // Clearing the old references means Step no longer fades the previous object after a
            // break.
            m_taru_parts = null;
            m_taru_parts_old = null;
            m_taru_piece = null;
            m_taru_piece_old = null;
            m_hold_transform = null;

            CMapParts parts = null;
            // Exactly one of the three broken models is used and the other two are hidden, so a
            // broken model left from an earlier break of another type does not stay visible.
            switch (m_typ)
            {
                case HoldObjType.Taru:
                    m_taru_parts = map.GetPlaceParts("p_tarucrj");
                    if ((parts = map.GetPlaceParts("p_kibakocrj")) != null)
                        parts.Show(false);
                    if ((parts = map.GetPlaceParts("p_tsubocrj")) != null)
                        parts.Show(false);
                    break;
                case HoldObjType.Kibako:
                    m_taru_parts = map.GetPlaceParts("p_kibakocrj");
                    if ((parts = map.GetPlaceParts("p_tarucrj")) != null)
                        parts.Show(false);
                    if ((parts = map.GetPlaceParts("p_tsubocrj")) != null)
                        parts.Show(false);
                    break;
                case HoldObjType.Tsubo:
                    m_taru_parts = map.GetPlaceParts("p_tsubocrj");
                    if ((parts = map.GetPlaceParts("p_kibakocrj")) != null)
                        parts.Show(false);
                    if ((parts = map.GetPlaceParts("p_tarucrj")) != null)
                        parts.Show(false);
                    break;
                default:
                    break;
            }

            if (m_taru_parts == null)
            {
                m_stat = BRL.BRL_NULL;
                return;
            }

            m_taru_parts.Enable();
            m_taru_parts.Show(true);

            CMapPiece piece = null;
            string piece_name = null;
            switch (m_typ)
            {
                case HoldObjType.Taru:
                    piece_name = "tarucrj-m";
                    break;
                case HoldObjType.Kibako:
                    piece_name = "kibakocrj-m";
                    break;
                case HoldObjType.Tsubo:
                    piece_name = "tsubocrj-m";
                    break;
                default:
                    break;
            }
            piece = m_taru_parts.SearchPiece(piece_name);

            if (piece == null)
            {
                m_taru_parts.Disable();
                return;
            }

            m_taru_piece = piece;

            Transform base_frame = piece.unityNode;
            // Fragments of a broken model used earlier are put back to their original pose before
            // being collected again.
            for (var i = 0; i < m_frm.Length; ++i)
            {
                BackupInitialValue.SafeReturnToInitialValue(m_frm[i]);
                m_frm[i] = null;
            }
            m_fnum = 0;
            // Fragment names carry a two-digit 1-based index: i = 0 looks for "b_taru01" and then
            // "b_taru01__n1". The first index with neither name ends the search, so m_fnum counts
            // only consecutive fragments from 01.
            for (int i = 0; i < BRL_FRMNUM; i++)
            {
                string n1_name = null;
                switch (m_typ)
                {
                    case HoldObjType.Taru:
                        piece_name = string.Format("b_taru{0:D2}", i + 1);
                        n1_name = string.Format("b_taru{0:D2}__n1", i + 1);
                        break;
                    case HoldObjType.Kibako:
                        piece_name = string.Format("b_hako{0:D2}", i + 1);
                        n1_name = string.Format("b_hako{0:D2}__n1", i + 1);
                        break;
                    case HoldObjType.Tsubo:
                        piece_name = string.Format("b_tsubo{0:D2}", i + 1);
                        n1_name = string.Format("b_tsubo{0:D2}__n1", i + 1);
                        break;
                    default:
                        break;
                }

                var j = base_frame.FindChild(piece_name);
                if (j == null)
                {
                    j = base_frame.FindChild(n1_name);
                    if (j == null)
                    {
                        break;
                    }
                }
                m_frm[i] = new BackupInitialValue(j);
                ++m_fnum;
            }


            Vector3 pos;
            Vector3 vel;
            Vector3 velo_add = Vector3.zero;
            // One step backward along the flight. Adding it to each fragment point's old position
            // below gives the fragments the same per-step displacement the object had.
            Vector3 base_dir = m_tri.GetPositionOld() - m_tri.GetPosition();

            m_tri.TransformSetting(m_taru_parts.unityNode, GetCenterOffsetForUnity());
            // Averages the fragments' world positions into a DQ8-space center, which the collision
            // casts below start from.
            for (var i = 0; i < m_fnum; ++i)
            {
                velo_add += m_frm[i].t.position;
            }
            velo_add /= m_fnum;
            velo_add = Conversion.ToDQ8Pos(velo_add);

            m_taru_parts.SyncParameterByUnity();

            vel = m_tri.GetVelocity();
            m_crash_velo = vel;

            for (int i = 0; i < m_fnum; i++)
            {
                m_pce[i].Init2();

                Vector3[] tri = new Vector3[m_pce[i].GetPoint().Length];

                float height = 1.0f;

                var t = m_frm[i].t;

                // The fragment triangle is derived from the mesh bounds. Size (2, 1, 4) gives
                // vertices (0,0,2), (-1,0,-2) and (1,0,-2) after halving, a centroid of
                // (0,0,-0.67) in Unity units, and height 1 × 20 × 0.5 = 10. The center offset is
                // the bounds center plus that centroid.
                Bounds mesh_bounds;
                if (Utility.TryGetMeshBounds(out mesh_bounds, t))
                {
                    height = mesh_bounds.size.y;
                    tri[0].Set(+0.0f, 0, mesh_bounds.size.z);
                    tri[1].Set(-mesh_bounds.size.x, 0, -mesh_bounds.size.z);
                    tri[2].Set(+mesh_bounds.size.x, 0, -mesh_bounds.size.z);

                    var center = Vector3.zero;
                    for (var j=0;j<tri.Length;++j)
                    {
                        tri[j] *= 0.5f;
                        center += tri[j];
                        tri[j] = Conversion.ToDQ8Pos(tri[j]);
                    }
                    center /= tri.Length;

                    m_pce[i].SetHeight(height * 20.0f * 0.5f);

                    m_frm[i].center_offset_for_unity = mesh_bounds.center + center;
                }
                else
                {
                    // Without mesh bounds, a radius 0.5 equilateral triangle with zero height and
                    // no center offset is used, and it is not converted to DQ8 space.
                    tri[0].Set(+0.0f, 0, 1);
                    tri[1].Set(+0.866f, 0, -0.500f);
                    tri[2].Set(-0.866f, 0, -0.500f);
                    tri[0] *= 0.5f;
                    tri[1] *= 0.5f;
                    tri[2] *= 0.5f;

                    m_pce[i].SetHeight(0);
                    m_frm[i].center_offset_for_unity = Vector3.zero;
                }

                m_pce[i].SetTriVertex(tri);
                m_pce[i].SetVertexDist();

                m_pce[i].MovePositionAndRotationAndTriangle(m_frm[i].t, m_frm[i].center_offset_for_unity);

                m_pce[i].m_speed_limit_mode = CBoundTriangle.SPEED_LIMIT_MODE.SYNTHESIS;
                m_pce[i].m_simply = true;
                // Each vertex is checked by a cast from the fragment center, pushed a further r +
                // 0.01 away from the vertex, to the vertex. On a hit, the vertex moves off the
                // surface along the normal and takes the reflected velocity; otherwise it keeps
                // the object's velocity.
                foreach (var j in m_pce[i].GetPoint())
                {
                    pos = j.GetPosition();
                    var r = m_pce[i].GetHeight();
                    var dist = (velo_add - pos).normalized * (r + 0.01f);
                    Vector3 hit_pos;
                    Vector3 hit_normal;
                    if (dq_taru.CheckCollision3(velo_add + dist, pos, out hit_pos, out hit_normal, r))
                    {
                        j.SetPosition(hit_pos + hit_normal * (r + 0.01f));
                        j.SetVelocity(dq_taru.Reflection(vel, hit_normal));
                    }
                    else
                    {
                        j.SetVelocity(vel);
                    }
                    j.SetPositionOld(j.GetPosition() + base_dir);
                }
                m_pce[i].TransformSetting(m_frm[i].t, m_frm[i].center_offset_for_unity);
            }
            m_stat = BRL.BRL_BROKEN;
            // A longer hold than the 1.0 used while holding, so the fragments stay opaque while
            // they scatter.
            m_alpha = 8.0f;
            if (m_taru_piece)
                m_taru_piece.SetObjAlpha(1.0f);
        }
        else if (m_typ == HoldObjType.Joro)
        {
            //	ジョロ使用
            dqCScene scene = mloop.GetMainScene();
            CMap map = scene.GetMainMap();
            if (scene == null || map == null)
            {
                m_stat = BRL.BRL_NULL;
                return;
            }

            CMapPiece piece = dq_taru.GetHoldPiece(m_taru_parts);
            if (!piece) {
                m_stat = BRL.BRL_NULL;
                return;
            }
            piece.Show(false);
            piece.Disable();

            m_taru_parts = map.GetPlaceParts("p_jorocrj");
            if (!m_taru_parts)
            {
                m_stat = BRL.BRL_NULL;
                return;
            }
            m_taru_parts.Enable();
            m_taru_parts.Show(true);

            piece = m_taru_parts.SearchPiece("jorocrj");
            if ((!piece) || piece.unityMapPiece == null)
            {
                Debug.Log("m_taru_parts.SearchPiece(jorocrj) fail");
                m_stat = BRL.BRL_NULL;
                return;
            }
            piece.Enable();
            if (piece)
                piece.SetObjAlpha(1.0f);
            piece.Show(true);
            piece.SetMotion("開く", MTN.NO_LOOP | MTN.NO_INT);

            // Sets a long countdown: with an adjust rate of 1, about 294 steps at full alpha
            // before the fade starts.
            m_alpha = 48.0f;
            m_stat = BRL.BRL_BROKEN;
            snd_mngr.sndSePlay(scene.GetSeBaseID(), 139);
            m_smell_id = dq_main.GetDqFootEffect().CreateEffSpt("ジョロ煙", 0, true, 0);

            m_taru_piece = piece;
            // Runs one step now so the effect is placed on the parts immediately.
            BrokenStepJoro(null, 0);
        }
    }

    /// <summary>
    /// (CCPoly[] poly, int poly_max,float  alpha=1.0f;).たる破壊時アップデート
    /// </summary>
    public void Step(CCPoly[] __poly, int __poly_max, float alpha = 1.0f) { Step(alpha); }

    /// <summary>
    /// (float  alpha=1.0f;).たる破壊時アップデート
    /// </summary>
    public void Step(float alpha = 1.0f)
    {
        if (m_pause)
            return;
        switch (m_stat)
        {
            case BRL.BRL_NULL:
                return;
            case BRL.BRL_HOLD:
                HoldStep();
                break;
            case BRL.BRL_FLY:
                FlyStep();
                break;
            case BRL.BRL_BROKEN:
                if (m_typ != HoldObjType.Joro)
                {
                    BrokenStep();
                }
                else
                {
                    BrokenStepJoro();
                }
                break;
        }

        if (m_alpha > 0)
        {
            m_alpha -= 0.16f * GameDeltaFrame.MOTSPEED_ADJUSTRATE();
        }
        if (m_alpha < 0)
            m_alpha = 0;
        float al;
        // Values above 1 are the hold time, so the applied alpha is capped at full opacity.
        if (m_alpha > 1.0f)
            al = 1.0f;
        else
            al = m_alpha;

        if (m_stat == BRL.BRL_BROKEN)
        {
            if (m_taru_piece)
                m_taru_piece.SetObjAlpha(al);
            if (m_alpha <= 0)
            {
                // At zero the broken or Joro parts are hidden and their piece alpha is reset to 1,
                // so the same placed parts show fully opaque the next time they are used.
                if (m_taru_parts)
                {
                    m_taru_parts.Disable();
                    m_taru_parts.Show(false);
                    m_taru_parts = null;
                }
                if (m_taru_piece)
                    m_taru_piece.SetObjAlpha(1.0f);
                m_taru_piece = null;
                m_stat = BRL.BRL_NULL;

                if (m_taru_parts_old)
                {
                    m_taru_parts_old.Disable();
                    m_taru_parts_old.Show(false);
                    m_taru_parts_old = null;
                }
                if (m_taru_piece_old)
                    m_taru_piece_old.SetObjAlpha(1.0f);
                m_taru_piece_old = null;
                m_hold_transform = null;
            }
        }
        else
        {
            if (m_taru_piece_old)
                m_taru_piece_old.SetObjAlpha(al);
            if (m_alpha <= 0)
            {
                if (m_taru_parts_old)
                {
                    m_taru_parts_old.Disable();
                    m_taru_parts_old.Show(false);
                    m_taru_parts_old = null;
                }
                if (m_taru_piece_old)
                    m_taru_piece_old.SetObjAlpha(1.0f);
                m_taru_piece_old = null;
                // While holding, this makes HoldStep fall back to the parts node once the previous
                // object's fade is over.
                m_hold_transform = null;
            }
        }
    }

    /// <summary>
    /// Keeps m_tri on the held object each frame. It uses the holder's child transform first, then
    /// the parts node, and as a last resort the parts themselves with no offset.
    /// </summary>
    public void HoldStep()
    {
        if (m_hold_transform)
        {
            m_tri.MovePositionAndRotationAndTriangle(m_hold_transform, GetCenterOffsetForUnity());
        }
        else if (m_taru_parts)
        {
            if (m_taru_parts.unityNode)
            {
                m_tri.MovePositionAndRotationAndTriangle(m_taru_parts.unityNode, GetCenterOffsetForUnity());
            }
            else
            {
                m_tri.SetPositionAndTriangle(m_taru_parts, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Vertical segment check with a 0.7 radius scale, sampled at 10 points.
    /// </summary>
    public bool Collide()
    {
        return HitCheck3(0.7f, 10);
    }

    /// <summary>
    /// タルと地形の当たり判定
    /// （HoldObjfPolyCollision()）
    /// </summary>
    /// <returns>true to collision.</returns>
    bool HitCheck1()
    {
        Vector3 displace;
        if (!HitCheck2(1.0f, 1, 4, out displace))
            return false;

        m_taru_parts.unityNode.position += Conversion.DQ8ToUnityPos(displace);
        m_taru_parts.SyncParameterByUnity();

        m_tri.SetPosition(m_tri.GetPosition() + displace);

        return true;
    }

    /// <summary>
    /// 横方向に当たり判定する。
    /// （HoldObjfPolyCollisionB()）
    /// </summary>
    /// <returns><c>true</c>, if check2 was hited, <c>false</c> otherwise.</returns>
    /// <param name="scale">Scale, 当たり判定を行うときに用いる球の半径により大きくなるスケール。</param>
    /// <param name="distance_division_num">Distance division number, 分割する数。実際の判定回数はこの回数の２倍になる。</param>
    /// <param name="radius_division_num">Radius division number, 球を何重で判定に使用するか。</param>
    bool HitCheck2(float scale, int distance_division_num, int radius_division_num, out Vector3 displace)
    {
        var sphere = dq_taru.MakeSphereByBounds(m_taru_parts.unityNode);
        var center = Conversion.ToDQ8Pos(sphere.value.position);
        var radius = sphere.value.radius * 20.0f * scale;

        var distance = m_tri.GetPositionOld() - m_tri.GetPosition();

        Vector3 intersection;
        Vector3 normal;
        if (HitCheck2_sub(center, radius, distance, distance_division_num, radius_division_num, out intersection, out normal))
        {
            displace = intersection + normal * (radius + 0.1f) - center;
            return true;
        }
        displace = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Segment ends are the points at fractions index/num of the way from the old position toward
    /// position, visited from index num-1 down to 0. Each segment starts at the previous end pushed
    /// one radius along distance. With num 1, the single segment runs from the old position plus
    /// one radius to the old position.
    /// </summary>
    bool HitCheck2_sub(Vector3 position, float radius, Vector3 distance, int distance_division_num, int radius_division_num, out Vector3 intersection, out Vector3 normal)
    {
        Vector3 sphere_position;
        Vector3 sphere_radius = distance.normalized * radius;
        Vector3 next_sphere_position = position + distance;

        for (var distance_division_index = distance_division_num - 1; distance_division_index >= 0; --distance_division_index)
        {
            sphere_position = next_sphere_position;
            next_sphere_position = Vector3.Lerp(position + distance, position, (float)distance_division_index / distance_division_num);

            if (HitCheck2_sub2(sphere_position + sphere_radius, next_sphere_position, radius, radius_division_num, out intersection, out normal))
            {
                return true;
            }
        }

        intersection = Vector3.zero;
        normal = Vector3.up;
        return false;
    }

    /// <summary>
    /// Casts with radii radius/num, 2·radius/num and so on up to radius, for example 2, 4, 6 and 8
    /// for radius 8 and num 4. The smallest radius that hits decides intersection and normal.
    /// </summary>
    bool HitCheck2_sub2(Vector3 start_position, Vector3 end_position, float radius, int radius_division_num, out Vector3 intersection, out Vector3 normal)
    {
        for (var radius_division_index = 1; radius_division_index <= radius_division_num; ++radius_division_index)
        {
            var r = Mathf.Lerp(0, radius, (float)radius_division_index / radius_division_num);

            bool result = dq_taru.CheckCollision4(start_position, end_position, out intersection, out normal, r);
            if (result)
            {
                return true;
            }
        }

        intersection = Vector3.zero;
        normal = Vector3.up;
        return false;
    }

    /// <summary>
    /// タルと地形の当たり判定(敢えて入れ替えなし)
    /// （HoldObjPolyCollisionC()）
    /// </summary>
    /// <returns>true to collision.</returns>
    bool HitCheck3(float scale, int division_num)
    {
        var sphere = dq_taru.MakeSphereByBounds(m_taru_parts.unityNode);
        var center = Conversion.ToDQ8Pos(sphere.value.position);
        var top = m_taru_parts.unityNode.up * (sphere.value.radius * 20.0f * scale);

        Vector3 distance = m_tri.GetPositionOld() - m_tri.GetPosition();
        return HitCheck3_sup(center + top, center - top, distance, division_num);
    }
    bool HitCheck3_sup(Vector3 top, Vector3 bottom, Vector3 distance, int division_num)
    {
        Vector3 result_point;
        Vector3 normal;

        // Sample points run evenly from top to bottom, both ends included; 10 samples are ninths
        // apart. Each cast has zero radius and goes from where the point was on the previous step
        // to where it is now.
        for (var i = 0; i < division_num; ++i)
        {
            var start = Vector3.Lerp(top, bottom, (float)i / (division_num - 1));

            //	タルや壺に関しては、垂直方向の進行についてはチェック回数の都合から、本来の意味での横との当たり判定を取らない
            if (dq_taru.CheckCollision4(start + distance, start, out result_point, out normal, 0))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// たる・つぼの飛行中アップデート（HoldObjStartTimer、HoldObjStopTimer）
    /// </summary>
    public void FlyStep()
    {
        //	弾道進行
        m_tri.Step();
        m_tri.TransformSetting(m_taru_parts.unityNode, GetCenterOffsetForUnity());
        m_taru_parts.SyncParameterByUnity();

        //	ポリゴンとの衝突判定
        if (m_typ == HoldObjType.Taru ||
            m_typ == HoldObjType.Kibako ||
            m_typ == HoldObjType.Tsubo)
        {
            if (HitCheck1())
            {
                Broken();
            }
        }
        else if (m_tri.CheckBound())
        {
            Broken();
        }
    }

    /// <summary>
    /// たる、つぼの破壊時アップデート
    /// </summary>
    public void BrokenStep(CCPoly[] poly, int poly_max) { BrokenStep(); }

    /// <summary>
    /// たる、つぼの破壊時アップデート
    /// </summary>
    public void BrokenStep()
    {
        if (m_fnum == 0)
            return;

        Vector3 p;
        mg_calc.mgZeroVectorW(out p);

        for (int i = 0; i < m_fnum; i++)
        {
            mg_calc.mgVu0AddVector(out p, p, m_pce[i].GetPosition());

        }

        mg_calc.mgVu0ScaleVector(out p, p, 1.0f / m_fnum);

        for (int i = 0; i < m_fnum; i++)
        {
            m_pce[i].Step();
            m_pce[i].TransformSetting(m_frm[i].t, m_frm[i].center_offset_for_unity);
        }
        // After the threshold is crossed, this block no longer runs, so the burst happens once per
        // break.
        if (m_hitcnt < m_fnum / TARU_CLASH_START_PARAM)
        {
            for (int i = 0; i < m_fnum; i++)
            {
                if (m_pce[i].GetHitState() == 1)
                    m_hitcnt++;
            }

            if (m_hitcnt >= m_fnum / TARU_CLASH_START_PARAM)
            {

                // The burst center is recomputed from positions after this step's movement.
                p = Vector3.zero;
                for (int i = 0; i < m_fnum; i++)
                {
                    p += m_pce[i].GetPosition();
                }
                p /= m_fnum;

                float max = float.NegativeInfinity;
                float min = float.PositiveInfinity;

                for (int i = 0; i < m_fnum; i++)
                {
                    var d = m_pce[i].GetDist();
                    if (d > max)
                    {
                        max = d;
                    }
                    if (d < min)
                    {
                        min = d;
                    }
                }
                var diff = max - min;

                for (int i = 0; i < m_fnum; i++)
                {
                    Vector3 vel;
                    var t = m_pce[i].GetNormal();
                    vel = t * 2.5f;
                    Vector3 pos;

                    // Speed is 1 for the piece with the smallest GetDist and 0 for the largest. It
                    // is then scaled per type, so the nearest Taru piece gets 4.5 × 2.5 = 11.25
                    // along its normal. If every piece has the same distance, diff is 0, speed is
                    // NaN, and the speed > 0 test skips this push.
                    float speed = 1.0f - (m_pce[i].GetDist() - min) / diff;
                    if (m_typ == HoldObjType.Taru)
                    {
                        speed *= 4.5f;
                    }
                    else if (m_typ == HoldObjType.Kibako)
                    {
                        speed *= 4.0f;
                    }
                    else if (m_typ == HoldObjType.Tsubo)
                    {
                        speed *= 3.0f;
                    }
                    if (speed > 0)
                    {
                        vel *= speed;
                        m_pce[i].AddVelocity(vel);
                    }

                    pos = m_pce[i].GetPosition();

                    // Every piece is also pushed outward from the shared center by rs: 2.5 for
                    // Taru and Tsubo, 1.0 for Kibako.
                    pos -= p;
                    {
                        pos.Normalize();
                        float rs = 2.5f;

                        if (m_typ == HoldObjType.Taru)
                        {
                            rs = 2.5f;
                        }
                        else if (m_typ == HoldObjType.Kibako)
                        {
                            rs = 1.0f;
                        }
                        else if (m_typ == HoldObjType.Tsubo)
                        {
                            rs = 2.5f;
                        }

                        pos *= rs;
                        m_pce[i].AddVelocity(pos);
                    }
                }

                // Maps for which IsYamiWorld is true get no smoke effect; the sound below still
                // plays.
                if (dq_mapinfo.IsYamiWorld(dq_mapjump.GetNowMapNo()))
                {

                }
                else
                {
                    dq_main.GetDqFootEffect().CreateEffSpt("たる煙", 0, false, 0);
                    dq_main.GetDqFootEffect().SetScriptVect1(p, -1, -1);
                }

                switch (m_typ)
                {
                    case HoldObjType.Taru:
                        snd_mngr.sndSePlay(dq_sound.SystemSND_ID, 14);
                        break;
                    case HoldObjType.Kibako:
                        snd_mngr.sndSePlay(dq_sound.SystemSND_ID, 12);
                        break;
                    case HoldObjType.Tsubo:
                        snd_mngr.sndSePlay(dq_sound.SystemSND_ID, 13);
                        break;
                    default:
                        break;
                }
            }
        }

        if (m_alpha < 0)
        {
            m_taru_parts.Disable();
            m_taru_parts.Show(false);

            m_stat = BRL.BRL_NULL;
        }
    }

    /// <summary>
    /// ジョロの破壊時アップデート(HoldObjJoroStartTimer)
    /// </summary>
    public void BrokenStepJoro(CCPoly[] __poly, int __poly_max) { BrokenStepJoro(); }

    /// <summary>
    /// ジョロの破壊時アップデート(HoldObjJoroStartTimer)
    /// </summary>
    public void BrokenStepJoro()
    {
        //	風車の弾道進行
        m_tri.Step();
        m_tri.TransformSetting(m_taru_parts.unityNode, GetCenterOffsetForUnity());
        m_taru_parts.SyncParameterByUnity();

        CEffectScriptMan scrp = dq_main.GetDqFootEffect();
        if (scrp != null)
        {
            Vector3 pos = m_taru_parts.GetPosition();
            dq_main.GetDqFootEffect().SetScriptVect1(pos, 0, m_smell_id);
        }
    }

    /// <summary>
    /// 現在の状態の取得
    /// </summary>
    /// <returns>The status.</returns>
    public BRL GetStatus()
    {
        return m_stat;
    }

    /// <summary>
    /// 持っているtriangleの座標取得。
    /// （dq_red.cpp：HoldObjRedCollision()で使っていたやつ。いったん赤い方に持たせよう）
    /// </summary>
    /// <param name="pos">Position.</param>
    public void GetPosition(out Vector3 pos)
    {
        pos = Vector3.zero;
        if (m_typ != HoldObjType.Joro)
        {
            switch (m_stat)
            {
                case BRL.BRL_NULL:
                    break;
                case BRL.BRL_HOLD:
                case BRL.BRL_FLY:
                    if (m_taru_parts == null)
                        return;
                    Vector3 trans;
                    if (m_hold_transform)
                    {
                        trans = m_hold_transform.position;
                    }
                    else if (m_taru_parts && m_taru_parts.unityNode)
                    {
                        trans = m_taru_parts.unityNode.position;
                    }
                    else
                    {
                        trans = Vector3.zero;
                    }
                    pos = Conversion.ToDQ8Pos(trans);
                    if (pos == Vector3.zero)
                    {
                        Debug.Log("m_taru_parts = zero");
                    }
                    break;
                case BRL.BRL_BROKEN:
                    if (m_fnum == 0)
                        break;
                    pos = m_pce[0].GetPosition();
                    for (int i = 1; i < m_fnum; i++)
                    {
                        mg_calc.mgVu0AddVector(out pos, pos, m_pce[i].GetPosition());
                    }
                    mg_calc.mgVu0ScaleVector(out pos, pos, 1.0f / m_fnum);
                    break;
            }
        }
        else
        {
            Vector3 trans;
            if (m_hold_transform)
            {
                trans = m_hold_transform.position;
            }
            else if (m_taru_parts && m_taru_parts.unityNode)
            {
                trans = m_taru_parts.unityNode.position;
            }
            else
            {
                trans = Vector3.zero;
            }
            pos = Conversion.ToDQ8Pos(trans);
        }
    }

    /// <summary>
    /// 持っているtriangleのvelocity取得（dq_taru.cpp：XXX()で使っていたやつ。いったん赤い方に持たせよう）
    /// </summary>
    /// <param name="vel">Velocity at the crash.</param>
    public void GetCrashVelocity(out Vector3 vel)
    {
        vel = m_crash_velo;
    }

    /// <summary>
    /// Hides the Joro hand and opened pieces, then resets to BRL_NULL. A missing scene, map, parts
    /// or piece stops it early, and then Init is not called.
    /// </summary>
    public void JoroOff()
    {
        dqCScene scene = null;
        CMap map = null;
        if (!(scene = mloop.GetMainScene()))
            return;
        if (!(map = scene.GetMainMap()))
            return;

        CMapParts parts;

        if ((parts = map.GetPlaceParts("p_joro_hand")) == null)
            return;

        CMapPiece piece;
        if ((piece = parts.SearchPiece("joro_hand")) == null)
            return;

        piece.Show(false);

        if ((parts = map.GetPlaceParts("p_jorocrj")) == null)
            return;

        if ((piece = parts.SearchPiece("jorocrj")) == null)
            return;

        piece.Show(false);

        Init();
    }

    /// <summary>
    /// Stops Step entirely until Play is called.
    /// </summary>
    public void Pause()
    {
        m_pause = true;
    }
    public void Play()
    {
        m_pause = false;
    }

    /// <summary>
    /// DQ8-space counterpart of GetCenterOffsetForUnity: the Joro center for Joro and zero for
    /// every other type.
    /// </summary>
    Vector3 GetCenterOffset()
    {
        Vector3 center_offset;
        if (m_typ == HoldObjType.Joro)
        {
            center_offset = JORO_CENTER;
        }
        else
        {
            center_offset = Vector3.zero;
        }
        return center_offset;
    }

    Vector3 GetCenterOffsetForUnity()
    {
        Vector3 center_offset;
        if (m_typ == HoldObjType.Joro)
        {
            center_offset = JORO_CENTER_FOR_UNITY;
        }
        else
        {
            center_offset = Vector3.zero;
        }
        return center_offset;
    }

    /// <summary>
    /// Replaces m_tri's velocity using the row for chara_id. The XZ direction is kept, column 0
    /// sets the horizontal speed and column 1 sets Y. For row 0 with direction (3, 4), the result
    /// is (2.5255, -1.0297534, 3.3674). Ids outside 0 to 3 leave the velocity unchanged, and a zero
    /// XZ velocity stays zero horizontally.
    /// </summary>
    public void SetVelocityByChara(int chara_id)
    {
        float[,] power_list = {
			{ 4.2091947f, -1.0297533f },
			{ 7.2278466f, -1.9676467f },
			{ 4.5598984f, -3.0300534f },
			{ 4.1180143f, -1.2578766f }
		};

        const float FIRE_TARU_SPEED_POWER_RATE = 1.0f;  // 火炎樽の速度倍率
        if (0 <= chara_id && chara_id < power_list.GetLength(0))
        {
            var velocity = m_tri.GetVelocity();
            // Adding the negated velocity clears it, so the next AddVelocity sets the new value
            // rather than adding to the old one.
            m_tri.AddVelocity(-velocity);
            var velocity_xz = new Vector2(velocity.x, velocity.z).normalized;
            velocity_xz = velocity_xz * power_list[chara_id, 0] * FIRE_TARU_SPEED_POWER_RATE;
            velocity.Set(velocity_xz.x, power_list[chara_id, 1], velocity_xz.y);
            m_tri.AddVelocity(velocity);
        }
    }
}
