/*
 * Supplies the data side of particle-style effects. CEffectEmitter owns a list of registered
 * effect objects, and each emitter instance keeps one singly linked list of live object instances
 * per object, fed from a fixed-size instance stack. Its Step spawns instances at a rate drawn from
 * GenRandValue, can spread them along the path the emitter moved since its earlier positions,
 * seeds them from emitter vertices, ages them and releases the dead ones, and Draw then adds every
 * live instance to the draw list. GenRandValue and GenRandVector produce fixed, uniform or
 * sum-of-twelve random values from the effRand linear congruential generator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using MagicaString = System.String;

public static partial class geff
{
    //----------------------------------------------------------------------
    // パターンや姿勢で使うやつたち

    // epv.
    public enum EFFECT_TYPE		
    {
        ETYPE_EffectData,				// 親で使う奴
        ETYPE_CEffect=1,				// 2でもOK
        ETYPE_CEffectModel,
        ETYPE_CEffect3DSprite,
        ETYPE_CEffTexture
    };

    /// <summary>
    /// Int wrapper that converts implicitly both ways; with no == operator of its own, comparisons
    /// go through the int conversion. The ++ and -- operators return a changed copy, so postfix use
    /// hands the caller the old value.
    /// </summary>
    public struct INST_KEY 
	{
        private int val;

        public INST_KEY(int val)
		{
			this.val = val;
		}
		public override bool Equals(object obj)
		{
            if (obj is INST_KEY) return this.val == ((INST_KEY)obj).val;
			else             return false;
		}

		public override int GetHashCode()
		{
			return val.GetHashCode();
		}

        public override string ToString()
		{
			return val.ToString();
		}

        public static implicit operator int(INST_KEY v)
		{
			return v.val;
		}

        public static implicit operator INST_KEY(int v)
		{
			return new INST_KEY(v);
		}

        public static INST_KEY operator +(INST_KEY v, int n)
		{
			v.val += n;
			return v;
		}

        public static INST_KEY operator -(INST_KEY v, int n)
		{
			v.val -= n;
			return v;
		}

        public static INST_KEY operator ++(INST_KEY v)
		{
			v.val++;
			return v;
		}

        public static INST_KEY operator --(INST_KEY v)
		{
			v.val--;
			return v;
		}
	} // UNITY_CLR_WRAPPER_INST_KEY

    // 追加データ
    public class EffectData
    {
        public EffectData()
        {
        }

        // o.
        public virtual EFFECT_TYPE GetEffectType() { return EFFECT_TYPE.ETYPE_EffectData; }
    }

    // かほかほ？
    public class CEffectBasic : EffectData
    {
        public int m_TexBlock;			// テクスチャブロック

        public CEffectBasic()
        {
            m_TexBlock = 0;
        }

        // o.
        public override EFFECT_TYPE GetEffectType() { return EFFECT_TYPE.ETYPE_CEffect; }
        public virtual void Delete() { }
    }


    //----------------------------------------------------------------------
    // エフェクトオブジェクト　が使う　いろいろ
    public class CEffectEmitter : CEffectPattern
    {
        public enum EMVERT_TYPE
        {
            EMVERT_NONE,
            EMVERT_SEQ,
            EMVERT_RND,
            EMVERT_ALL
        }; // エミッターの頂点生成タイプ

        public enum IT
        {
            HOLD = OPTION.IT_HOLD,		// リテラル
            LINEAR = OPTION.IT_LINEAR,			// リテラル
            SPLINE = OPTION.IT_SPLINE,			// リテラル
        }

        protected CEmitterVertex m_pEmVert;				// 頂点テーブル
        /// <summary>
        /// EMVERT_NONE turns vertex emission off even when m_pEmVert is set.
        /// </summary>
        protected EMVERT_TYPE m_EmitVertType;				// 割当方法

        /// <summary>
        /// 0 means no interpolation, 1 linear and 2 spline, as Step reads it; m_IntpDist is the
        /// distance per extra emission and m_MaxIntpNum caps their count.
        /// </summary>
        protected int m_IntpType;							// 補間タイプ
        protected float m_IntpDist;							// 補間間隔
        protected int m_MaxIntpNum;							// 補間回数最高値

        /// <summary>
        /// Emissions per frame, stored as a per-frame center and range by SetEmittParam; defaults
        /// to uniform with center 1 and range 1.
        /// </summary>
        protected GenRandValue m_EmittPerFrame;				// １フレームあたりの発生数
        /// <summary>
        /// The order of registration is the index into each instance's m_pObjInstTbl and
        /// m_pObjStackTble.
        /// </summary>
        protected sList<CEffectObject> m_RegistObj;			// 登録情報
        /// <summary>
        /// When set, the emitter pose is applied without scale and the removed scale is reapplied
        /// to vertex offsets only.
        /// </summary>
        protected bool m_blScaleOff;                        // スケールオフ

        public CEffectEmitter()
        {
            m_EmittPerFrame = new GenRandValue(RND.UNI, 1.0f, 1.0f);
            m_pEmVert = null;
            m_EmitVertType = EMVERT_TYPE.EMVERT_NONE;
            m_blScaleOff = false;
            m_IntpType = 0;
            m_MaxIntpNum = 0;
            m_RegistObj = null;
        }

        public int Step(float step, mgCMemory memory, CEffEmitterInstance einst, CEffPoseInfo parent_dinfo)
        {
            // Returns a count of one per object while emitting, one per instance created and one
            // per instance kept alive; nothing happens before the emitter's birth time.
            int push_num = 0;
            float time = einst.GetTime();
            if ( !IsBorn( time ) )
            {
                return push_num;
            }

            // 発生
            sList<CEffectObject> pobj_list = m_RegistObj;
            int o_cnt = 0;
            CEffPoseInfo pi = new CEffPoseInfo();
            if (m_blScaleOff)
            {
                einst.ApplyPoseNoScale(pi, parent_dinfo);
            }
            else
            {
                einst.ApplyPose(pi, parent_dinfo);
            }

            // 頂点持ちか？
            CEffPoseInfo emitter_dinfo = null;
            bool emitter_flag = false;
            Vector4 scale = Vector4.zero;
            // Vertex emission needs a type other than NONE and a vertex table with at least one
            // vertex; the scale of the full pose is kept for the scale-off case.
            if( m_EmitVertType != EMVERT_TYPE.EMVERT_NONE && 
                m_pEmVert != null && 
                m_pEmVert.GetVertexNum() > 0 )
            {
                emitter_flag = true;
                CEffPoseInfo e_di = new CEffPoseInfo();
                einst.ApplyPose(e_di, parent_dinfo);
                emitter_dinfo = e_di;
                e_di.GetScale(out scale);
            }

            // 補間準備
            float intp_num = 0;
            Vector4[] intp_pt = new Vector4[]{new Vector4(0,0,0,0),new Vector4(0,0,0,0),new Vector4(0,0,0,0),new Vector4(0,0,0,0),}; // 補間ベクトル
            Matrix4x4 l_mat = new Matrix4x4();
            // intp_pt holds offsets from the current position back to earlier positions, with
            // intp_pt[0] left at zero. For linear, intp_num is moved distance divided by
            // m_IntpDist, so 3 units at 0.5 give 6, then the count is capped at m_MaxIntpNum.
            if( m_IntpType != 0 )
            {
                Vector4 pos = pi.Matrix.GetColumn(3);
                if( m_IntpType == 1 )
                {
                    if( einst.m_OldPosCnt > 0 )
                    {
                        mg_calc.mgSubVector(out intp_pt[1], einst.m_OldPos[0], pos);
                        float dist = mg_calc.mgDistVector(intp_pt[1]);
                        intp_num = dist / m_IntpDist;
                    }
                }
                else if( m_IntpType == 2 )
                {
                    if( einst.m_OldPosCnt > 0 )
                    {
                        mg_calc.mgSubVector(out intp_pt[1], einst.m_OldPos[0], pos);

                        mg_calc.mgSubVector(out intp_pt[2], einst.m_OldPos[1], pos);
                        mg_calc.mgSubVector(out intp_pt[3], einst.m_OldPos[2], pos);


                        // With fewer history entries than HISTORY_NUM, the missing points repeat
                        // the last valid one so the spline still gets four points.
                        if( einst.m_OldPosCnt < CEffEmitterInstance.HISTORY_NUM )
                        {
                            for( int l_cnt = einst.m_OldPosCnt + 1; l_cnt < CEffEmitterInstance.HISTORY_NUM; l_cnt++ )
                            {
                                intp_pt[ l_cnt ] = intp_pt[ einst.m_OldPosCnt ];
                            }
                        }

                        eff_obj.create_intp_matrix( ref l_mat, intp_pt[ 0 ], intp_pt[ 1 ], intp_pt[ 2 ], intp_pt[ 3 ]);

                        float dist = mg_calc.mgDistVector(intp_pt[1]);
                        intp_num = dist / m_IntpDist;
                    }
                }
                if (intp_num > m_MaxIntpNum)
                {
                    intp_num = m_MaxIntpNum;
                }
            }
            // Each object starts from the same accumulated count, so all objects spawn at the same
            // rate; the value left by the last object is what carries to the next frame.
            var emit_cnt_base = einst.m_EmitCnt;
            while (pobj_list != null)
            {
                if(o_cnt >= einst.m_ObjInstNum)
                {
                    break;
                }

                CEffectObject pobj = pobj_list.GetData();

                einst.m_EmitCnt = emit_cnt_base;
                CEffObjInstance pi_next = einst.m_pObjInstTbl[ o_cnt ];

                // 補間間隔
                float intp_out_num = 1.0f;
                // Only world-position objects are spread along the path: with intp_num 4 the loop
                // below runs at 0, 0.25, 0.5 and 0.75, and otherwise it runs once at 0.
                if( pobj.GetWorldPosFlag() && (intp_num > 0.0001f) )
                {
                    intp_out_num = 1.0f / intp_num;
                }

                // 登録情報に従って発生
                if (!IsDead(time) &&		// 偶像終了
                    !einst.m_fDeath &&		// エミッタが死んでいるとき
                    !IsRest(time)      // おやすみ
                    )
                {
                    push_num++;
                    CEffPoseInfo dinfo_p = pi;
                    for (float intp_cnt = 0; intp_cnt < 0.999f; intp_cnt += intp_out_num)
                    {
                        Vector4 intp;
                        // いんたぽとる（どこにインスタンスを作るのか決定する）
                        if( m_IntpType != 0 && intp_out_num < 1.0f )
                        {
                            switch( m_IntpType )
                            {
                                case (int)IT.SPLINE:
                                    eff_obj.intp_spline( intp_cnt, ref l_mat, out intp );

                                    break;
                                case (int)IT.LINEAR:
                                    // The linear offset is that fraction of the way back to the
                                    // previous position.
                                    mg_calc.mgVu0ScaleVector(out intp, intp_pt[1], intp_cnt);
                                    break;
                                default:
                                    mg_calc.mgZeroVector(out intp);
                                    break;
                            }
                        }
                        else
                        {
                            mg_calc.mgZeroVector(out intp);
                    }

                        // Fractional emissions accumulate: at 0.4 per frame the count goes 0.4,
                        // 0.8, 1.2, so one instance spawns on the third frame and 0.2 carries
                        // over. Negative rates count as zero.
                        float emit_num = step * m_EmittPerFrame.GetValue(einst.m_Rand);
                        if (emit_num < 0)emit_num = 0;
                        einst.m_EmitCnt += emit_num;
                        while (einst.m_EmitCnt >= 1.0f)
                        {
                            // Instances come from the object's stack when the emitter instance has
                            // stack tables, else from memory; Pop returns null once the stack is
                            // used up, and the count is still consumed below, so spawns beyond
                            // capacity are dropped.
                            CEffObjInstance p_new = null;
                            if ( einst.m_pObjStackTble != null )
                            {
                                CObjInstanceStack<CEffObjInstance> pstack = einst.m_pObjStackTble[ o_cnt ];
                                p_new = pstack.Pop();
                            }
                            else
                            {
                                p_new = pobj.CreateInstanceUseMalloc( memory );
                            }

                            // The new instance becomes the head of this object's list.
                            if ( p_new != null )
                            {
                                if ( pi_next != null )
                                {
                                    p_new.SetNext( pi_next );
                                    pi_next = p_new;
                                }
                                else
                                {
                                    pi_next = p_new;
                                    p_new.SetNext( null );
                                }
                            
                                p_new.ResetData();

                                // World-position objects get a copy of the emitter pose moved by
                                // the interpolation offset; the others are initialised without a
                                // pose and are posed through the emitter in Draw.
                                if (pobj.GetWorldPosFlag())
                                {
                                    Vector4 pos;
                                    mg_calc.mgAddVector(out pos, pi.Matrix.GetColumn(3), intp);
                                    dinfo_p = pi.Clone();
                                    dinfo_p.Matrix.SetColumn(3, pos);

                                    pobj.InitCtrlParam( p_new, dinfo_p);
                                }
                                else
                                {
                                    pobj.InitCtrlParam( p_new );
                                }

                                // でみったー頂点からデータもらう
                                if( emitter_flag )
                                {
                                    int vert_num = m_pEmVert.GetVertexNum();
                                    int vert_pos = 0;

                                    // SEQ cycles through the vertices, so three vertices give 0,
                                    // 1, 2, 0; RND picks from 0 to vert_num - 1, and any other
                                    // type uses vertex 0.
                                    switch( m_EmitVertType )
                                    {
                                        case EMVERT_TYPE.EMVERT_SEQ:
                                            einst.m_EmVertCnt %= vert_num;
                                            vert_pos = einst.m_EmVertCnt;
                                            einst.m_EmVertCnt++;
                                            break;
                                        case EMVERT_TYPE.EMVERT_RND:
                                            vert_pos = (int)(einst.m_Rand.iGetN( vert_num - 1 ));
                                            break;
                                    }

                                    Vector4 emt_vert;
                                    emt_vert = new Vector4();
                                    m_pEmVert.GetVertex( vert_pos, ref emt_vert );

                                    // ゼロ治す
                                    emt_vert.w = 0.0f;

                                    // 行列持ちかさんきゅ
                                    if( p_new.EnableInitLWMatrix() != 0 )
                                    {
                                        Matrix4x4[] l_mat_tbl = p_new.rGetInitLWMatrix();
                                    }
                                    else
                                    {
                                        // The pose had its scale removed, so the vertex offset is
                                        // scaled here by the emitter's scale instead.
                                        if(m_blScaleOff)
                                        {
                                            Vector4 s0;
                                            s0 = new Vector4();
                                            mg_calc.mgMulVector(out s0, emt_vert, scale);
                                            p_new.AddInitPos( s0 );
                                        }
                                        else
                                        {
                                            p_new.AddInitPos( emt_vert );
                                        }
                                    }
                                }

                                push_num++;
                            }

                            einst.m_EmitCnt -= 1.0f;
                        }
                    }
                }

                // 寿命チェック
                CEffObjInstance r_obj = pi_next;
                CEffObjInstance r = null;			// リリースできる？
                // Ages every instance by step and unlinks those the object reports dead; instances
                // of eternal objects are also released once the emitter is dead. r trails as the
                // last kept instance, so the list can be relinked around removed ones.
                while (r_obj != null)
                {
                    CEffObjInstance next_r_obj = r_obj.GetNext();
                    r_obj.AddTime(step);
                    bool release_flag = pobj.IsDead(r_obj.GetTime());
                    if (einst.m_fDeath && pobj.IsEternal())
                    {
                        release_flag = true;	// 死ぬとき、寿命かかわらず死ぬ
                    }

                    if (release_flag)
                    {
                        // 消すよー
                        if (r != null)
                        {
                            r.SetNext(r_obj.GetNext());
                        }
                        else
                        {
                            pi_next = r_obj.GetNext();
                        }

                        // Released instances go back to the stack they came from, or back to
                        // memory.
                        if (einst.m_pObjStackTble != null)
                        {
                            einst.m_pObjStackTble[o_cnt].Push(r_obj);	// アロケーションスタック
                        }
                        else
                        {
                            memory.Free(r_obj);	// 普通のmalloc
                        }

                    }
                    else
                    {
                        r = r_obj;		// さんこーにするよー
                        push_num++;
                    }
                    r_obj = next_r_obj;
                }

                // Writes the possibly changed head back.
                einst.m_pObjInstTbl[ o_cnt ] = pi_next;

                pobj_list = pobj_list.GetNext();
                o_cnt++;
            }

            return push_num;
        }


        // 削除する
        public void DeleteStep(mgCMemory memory, CEffEmitterInstance einst)
        {
            // Returns every live object instance to its stack, or frees it when the instance has
            // no stack tables.
            if ( einst.m_pObjStackTble != null )
            {
                for ( int obj_cnt = 0; obj_cnt < einst.m_ObjInstNum; obj_cnt++ )
                {
                    CEffObjInstance r_obj = einst.m_pObjInstTbl[ obj_cnt ];
                    while ( r_obj != null )
                    {
                        CEffObjInstance next_r_obj = r_obj.GetNext();

                        CObjInstanceStack<CEffObjInstance> pstack = einst.m_pObjStackTble[ obj_cnt ];
                        pstack.Push( r_obj );	// アロケーションスタック

                        r_obj = next_r_obj;
                    }
                }
            }
            else
            {
                for ( int obj_cnt = 0; obj_cnt < einst.m_ObjInstNum; obj_cnt++ )
                {
                    CEffObjInstance r_obj = einst.m_pObjInstTbl[ obj_cnt ];
                    while ( r_obj != null )
                    {
                        CEffObjInstance next_r_obj = r_obj.GetNext();

                        memory.Free( r_obj );	// 普通のfree

                        r_obj = next_r_obj;
                    }
                }
            }
        }

        // インスタンス初期化
        public void InitCtrlParam(CEffEmitterInstance einst)
        {
            einst.ResetData();
        }

        // 描画
        // n.
        public virtual int Draw(CEffectDrawList dlist, CEffEmitterInstance einst, CEffPoseInfo parent_dinfo)
        {
            // Adds one draw entry per live object instance and returns how many the draw list
            // accepted. Object poses combine the instance's own pose with the emitter pose and
            // color, except for world-position objects, whose instances are posed from the
            // color-only record.
            int draw_num = 0;

            sList<CEffectObject> pobj_list = m_RegistObj;
            int o_cnt = 0;

            // 情報下ごしらえ
            Vector4 ecolor = new Vector4();
            einst.GetColor(out ecolor);

            while ( pobj_list != null )
            {
                // 登録されている数だけ
                if(o_cnt >= einst.m_ObjInstNum)
                {
                    break;
                }
                // o_cnt is advanced before use, hence the o_cnt - 1 index below.
                o_cnt++;

                CEffectObject pobj = pobj_list.GetData();

                CEffPoseInfo dinfo = new CEffPoseInfo();
                dinfo.Color = ecolor;

                CEffObjInstance pi_next = einst;

                // オブジェクトの中に姿勢があるかどうか(座標指定があるか)
                if ( pi_next != null && !pobj.GetWorldPosFlag() )
                {
                    // 姿勢取得
                    if(m_blScaleOff)
                    {
                        pi_next.ApplyPoseNoScale(dinfo, parent_dinfo);
                    }
                    else
                    {
                        pi_next.ApplyPose(dinfo, parent_dinfo);
                    }
                }

                // blub-dlistに挿し込む
                // Each live instance of the object is posed on the emitter's pose and gets its own
                // entry.
                CEffObjInstance r_obj = einst.m_pObjInstTbl[ o_cnt - 1 ];
                while ( r_obj != null )
                {
                    CEffPoseInfo idinfo = new CEffPoseInfo();
                    r_obj.ApplyPose(idinfo, dinfo);
                    CEffectDrawList.List l = dlist.Add(pobj.GetTexBlock(), idinfo);
                    if (l != null)
                    {
                        draw_num++;
                    }
                    r_obj = r_obj.GetNext();
                }

                pobj_list = pobj_list.GetNext();
            }

            return draw_num;
        }

        // インスタンステーブルを生成する
        public CEffEmitterInstance[] CreateInstanceTable(mgCStack stack, int num)
        {
            // Allocates num emitter instances and prepares each one with CreateInstance.
            CEffEmitterInstance[] einsttbl = mg_memory.NEW_TABLE<CEffEmitterInstance>(null, num);
            if (einsttbl == null)
            {
                return null;
            }
            for (int i = 0; i < num; i++)
            {
                CreateInstance(stack, einsttbl[i]);
            }
            return einsttbl;
        }

        // :SURI: インスタンスを作る
        protected bool CreateInstance(mgCStack stack, CEffEmitterInstance inst)
        {
            // リストのありとなしでNG
            if (m_RegistObj == null)
            {
                return false;
            }

            // Sizes both per-object tables from the registered object count, so an emitter with no
            // objects cannot have instances.
            int cnt = m_RegistObj.GetNum();
            if (cnt == 0)
            {
                return false;
            }

            inst.m_pObjInstTbl = mg_memory.NEW_TABLE<CEffObjInstance>(null, cnt);
            if (inst.m_pObjInstTbl == null)
            {
                return false;
            }
            inst.m_ObjInstNum = cnt;
            for (int i = 0; i < cnt; i++)
            {
                inst.m_pObjInstTbl[i] = null;
            }

            // インスタンススタック
            inst.m_pObjStackTble = mg_memory.NEW_TABLE<CObjInstanceStack<CEffObjInstance>>(null, cnt);
            if (inst.m_pObjStackTble == null)
            {
                return false;
            }
            sList<CEffectObject> pobj_list = m_RegistObj;
            int o_cnt = 0;
            while (pobj_list != null)
            {
                CEffectObject pobj = pobj_list.GetData();
                // Each object's stack holds GetEmitObjMaxNum instances backed by inst_size * num
                // bytes from the stack allocator; a failed allocation returns false with the
                // earlier tables already set.
                int inst_size = pobj.GetInstanceDataSize();
                int num = GetEmitObjMaxNum(pobj);
                object[] tbl = mg_memory.NEW_TABLE<object>(null, num);
                BytePtr buff = stack.Alloc(inst_size * num);
                if (buff != BytePtr.Null)
                {
                    inst.m_pObjStackTble[o_cnt].SetTable(num, buff, tbl, inst_size * 16);
                }
                else
                {
                    return false;
                }
                pobj_list = pobj_list.GetNext();
                o_cnt++;
            }

            return true;
        }

        // 発生パラメータをセットする
        public void SetEmittParam(float num, float time, string rand_type, float range)
        {
            // Stores per-frame values: 30 emissions over 60 frames with range 6 give center 0.5
            // and range 0.1.
            m_EmittPerFrame.Set(rand_type, num / time, range / time);
        }

        // 頂点型
        public void SetEmitterVertexObject(CEmitterVertex pev)
        {
            m_pEmVert = pev;
        }

        public void SetEmitVertType(EMVERT_TYPE t)
        {
            m_EmitVertType = t;
        }

        public void SetEmitVertType(string type_str)
        {
            // "rnd" and "all" select their types, and any other string selects SEQ.
            EMVERT_TYPE t = EMVERT_TYPE.EMVERT_SEQ;
            if( Conversion.strcmp( type_str, "rnd" ) == 0 )
            {
                t = EMVERT_TYPE.EMVERT_RND;
            }
            else if( Conversion.strcmp( type_str, "all" ) == 0 ) 
            {
                t = EMVERT_TYPE.EMVERT_ALL;
            }
            SetEmitVertType( t );
        }

        public EMVERT_TYPE GetEmitVertType()
        {
            return m_EmitVertType;
        }

        // 補間情報書き込むよ
        public void SetIntpInfo(int type, float dist, int max_num)
        {
            // Step divides the moved distance by dist, and only types 1 and 2 have an effect
            // there.
            m_IntpType = type;
            m_IntpDist = dist;
            m_MaxIntpNum = max_num;
        }

        // 登録する
        public void RegistObject(CEffectObject obj)
        {
            if(obj == null)
            {
                return;
            }

            sList<CEffectObject> plist = new sList<CEffectObject>();
            if(plist == null)
            {
                return;
            }

            plist.SetData(obj);

            // Appends to the end of the list; instance tables are sized from the count at
            // CreateInstance time, so objects registered later are not stepped or drawn by
            // existing instances.
            if(m_RegistObj != null)
            {
                m_RegistObj.AddLast(plist);
            }
            else
            {
                m_RegistObj = plist;
            }
        }

        /// スケールオフ
        public void ScaleOff(bool flag)
        {
            m_blScaleOff = flag;
        }

        public bool GetScaleOffFlag()
        {
            return m_blScaleOff;
        }

        public int GetEmitObjMaxNum(CEffectObject eobj)
        {
            // Capacity estimate of (per-frame rate + max interpolation count) * dead time + 2,
            // truncated; a rate of 0.5, a max of 2 and a dead time of 10 give 27.
            return (int)((m_EmittPerFrame.m_Center + m_MaxIntpNum) * eobj.GetDeadTime() + 2);
        }

        public override float GetLifeTimeMax()
        {
            // Returns -1 when the emitter or any object is eternal; otherwise the emitter's dead
            // time plus the longest object dead time, for example 60 + max(30, 45) = 105.
            if (IsEternal())
            {
                return -1;
            }

            float life_max = 0.0f;

            // 登録しているオブジェクトの中で最大のものをもらいます
            sList<CEffectObject> pobjlist = m_RegistObj;
            while (pobjlist != null)
            {
                CEffectObject obj = pobjlist.GetData();

                if (obj.IsEternal())
                {
                    return -1;
                }

                float deletime;
                deletime = obj.GetDeadTime();

                if (deletime > life_max)
                {
                    life_max = deletime;
                }

                pobjlist = pobjlist.GetNext();
            }

            return GetDeadTime() + life_max;
        }

    }

    //----------------------------------------------------------------------
    // BB テーブルのrnd.htｍによるランダム発生器

    // epv.
    public class GenRandValue
    {
        public RND m_Type;		// 型
        public float m_Center;	// 中心
        public float m_Range;	// 幅

        public GenRandValue()
        {
            m_Type = RND.NONE;
            m_Center = m_Range = 0;
        }
        public GenRandValue(RND t, float c, float r = 0.0f) { Set(t, c, r); }
        public void Set(RND t, float center, float range)
        {
            m_Type = t;
            m_Center = center;
            m_Range = range;
        }

        // 値を生成する
        public float GetValue(effRand rnd)
        {
            // 固定値だよ
            if (m_Type <= RND.NONE)
            {
                // A type at or below NONE, like any unknown type at the end, returns the center
                // unchanged.
                return m_Center;
            }
            else
            // 登録どおりやるよ
            if (m_Type == RND.UNI)
            {
                // Example: a draw of 0.75 with center 10 and range 4 gives 10 + 2 * 0.25 * 4 = 12.
                return (m_Center + (2.0f * (rnd.fGet() - 0.5f)* m_Range));
            }
            else
            // まぁそんなとこだよ
            if (m_Type == RND.NORM)
            {
                // The sum-of-twelve value from fNGet is scaled by a third of m_Range.
                return (m_Center + rnd.fNGet() * m_Range * 0.333333f);
            }

            return m_Center;
        }
        public void Set(string type, float center, float range)
        {
            Set(eff_ctrl.GetRandType(type), center, range);
        }
    }

    // epv.
    public class GenRandVector
    {
        public RND m_Type;					// 型
        public RND m_SyncType;				// 同調型
        public Vector4 m_Center;				// 中心
        public Vector4 m_Range;				// 幅

        public GenRandVector()
        {
            Reset();
        }

        // セットする
        public void Set(RND t, RND s, Vector4 center, Vector4 range)
        { 
            m_Type = t; 
            m_SyncType = s;
            m_Center = center; 
            m_Range = range;
        }
        public void Set(string type, string sync, Vector4 center, Vector4 range)
        {
            Set(eff_ctrl.GetRandType(type), eff_ctrl.GetSyncType(sync), center, range);
        }

        public void GetValueN(out Vector4 v, effRand rnd, int N)
        {
            // Randomises only the first N components, so N must be at most 4, the Vector4 size.
            // The sync type then copies one random offset to other axes, so SYNC_XYZ copies x into
            // y and z and gives the same offset on all three.
            if (m_Type <= RND.NONE)
            {
                v = m_Center;
                return;
            }

            Vector4 add;    
            mg_calc.mgZeroVector(out add);

            if (m_Type == RND.UNI)
            {
                for (int i = 0; i < N; i++)
                    add[i] = 2.0f * (rnd.fGet() - 0.5f) * m_Range[i];
            }
            else if (m_Type == RND.NORM)
            {
                for (int i = 0; i< N; i++)
                    add[i] = 0.333333f * rnd.fNGet() * m_Range[i];
            }

            if (m_SyncType != RND.SYNC_OFF)
            {
                switch (m_SyncType)
                {
                    case RND.SYNC_XYZ:
                        int set_pos = 2;
                        float get_x = add.x;
                        add.y = get_x;
                        add[set_pos] = get_x;
                        break;
                    case RND.SYNC_XY:
                        add.y = add.x;
                        break;
                    case RND.SYNC_XZ:
                        add.z = add.x;
                        break;
                    case RND.SYNC_YZ:
                        add.z = add.y;
                        break;
                    default:
                        break;
                }
            }
            mg_calc.mgAddVector(out v, m_Center, add);
            
        }

        // 一個ポイント
        public float GetValue(int idx, effRand rnd)
        {
            // The component index wraps with idx % 4, and no sync is applied.
            int N = idx % 4;
            if (m_Type <= RND.NONE)
            {
                return m_Center[N];
            }
            else
            if (m_Type == RND.UNI)
            {
                return m_Center[N] + 2.0f * (rnd.fGet() - 0.5f) * m_Range[N];
            }
            else
            if (m_Type == RND.NORM)
            {
                return m_Center[N] + 0.333333f * rnd.fNGet() * m_Range[N];
            }

            return m_Center[N];
        }

        public void Reset()
        {
            m_SyncType = RND.NONE;
            m_Type = RND.NONE;
            mg_calc.mgZeroVector(out m_Center);
            mg_calc.mgZeroVector(out m_Range);
        }
    }

    //----------------------------------------------------------------------
    // 線形合同法 乱数

    // epv.
    public class effRand
    {
        private uint seed;			// シード
        public ulong MAX = 0xFFFFFFFF;

        public effRand(uint s = 0)
        {
            seed = s;
        }

        public uint iGet()
        {
            // Linear congruential step; the uint arithmetic wraps on overflow in C#'s default
            // unchecked context.
            seed = (seed * 1566083941) + 1;
            return seed;
        }
        // n以下（0～n）
        public uint iGetN(int n)
        {
            float n1 = fGet();
            // Scales a draw by n + 1 and clamps to n: with n of 4 and a draw of 0.5 the result is
            // 2, from 2.5 truncated.
            n1 *= (n + 1);
            if (n1 >= n)
            {
                return (uint)n;
            }
            else
            {
                return (uint)n1;
            }
        }

        public float fGet()
        {
            return 2.3283064E-10f * iGet();
        }

        //　正規化乱数
        public float fNGet()
        {
            // Twelve draws summed minus 6, which gives a bell-shaped spread.
            return fGet() + fGet() + fGet() +
                   fGet() + fGet() + fGet() +
                   fGet() + fGet() + fGet() +
                   fGet() + fGet() + fGet() - 6.0f;
        }

        // epv.
        public float fGet(RND type)
        {
            if (type == RND.UNI)
            {
                return fGet();
            }
            else if (type == RND.NORM)
            {
                return fNGet();
            }
            // Types other than UNI and NORM give 1.
            return 1.0f;
        }

        // 初期化だにゃー
        public void Init(uint s)
        {
            seed = s;
        }
    }
}
