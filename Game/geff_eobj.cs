/*
 * Holds the runtime records for effect objects. CEffectObject keeps an object's fixed settings
 * (control data size, texture block, start, life, rest and dead times, world-position flag) and
 * builds CEffObjInstance records, either directly or from a buffer taken from mgCMemory. Each
 * CEffObjInstance carries its own elapsed time, random generator, base and animation pose values
 * and an extension-data array. Its GetPose builds a matrix from the combined values, and ApplyPose
 * multiplies that matrix onto a parent pose. CEffFrameInstance and CEffPatternInstance extend the
 * instance with emitter tables, status bits, draw-list links and an optional reference frame whose
 * transform is applied on the left of the pose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using MagicaString = System.String;

using int2 = System.Int32;

public static partial class geff
{
    //----------------------------------------------------------------------
    // エフェクト に使う インスタンス

    // インスタンス作る
    // n.
    public class CEffFrameInstance: CEffObjInstance
    {
        // フレームインスタンスとエミッターインスタンス

        public int m_EmitterInstNum;                    // エミッターインスタンスの数
        /// <summary>
        /// Null, with a count of 0, until a table is assigned.
        /// </summary>
        public CEffEmitterInstance[] m_EmitterInstTbl;  // エミッターインスタンスのテーブル

        public CEffPoseInfo m_dinfoWork;                // 作業用の情報

        public CEffFrameInstance()
        {
            m_EmitterInstTbl = null;
            m_EmitterInstNum = 0;
        }
    };

    //----------------------------------------------------------------------
    // エフェクトオブジェクト
    public class CEffectObject : EffListBase
    {
        /// <summary>
        /// Size of the extension array made in CreateInstance(BytePtr). Control data larger than
        /// this does not fit.
        /// </summary>
        public const int INSTANCE_MAX = 100;			// 拡張データの最大数

        protected string m_Name;						// 名前
        /// <summary>
        /// Number of Vector4 cells of control data each instance gets. GetInstanceDataSize returns
        /// this as the instance size, and CreateInstance(BytePtr) reads this many cells from the
        /// buffer.
        /// </summary>
        protected int m_CtrlDataSize;					// 制御データのサイズ
        /// <summary>
        /// Index in an instance's extension data where InitCtrlParam stores the initial local-world
        /// matrix of a world-position object. The constructor sets -1, and with -1 SetInitLWMatrix
        /// stores nothing.
        /// </summary>
        protected int m_LWMatrixAdr;					// 初期ローカルワールド行列の位置
        /// <summary>
        /// Key that the emitter's Draw passes to CEffectDrawList.Add. It is compared with the draw
        /// list's range of texture blocks.
        /// </summary>
        protected int m_TexBlock;						// テクスチャブロック
        protected float m_StartTime;					// 発生時間
        protected float m_LifeTime;						// 寿命
        /// <summary>
        /// Absolute time, derived by SetLifeTime as start plus life. It is never set on its own.
        /// </summary>
        protected float m_DeadTime;						// 死ぬ時間
        /// <summary>
        /// When set, IsDead is always false. GetLifeTimeMax then reports -1, and an emitter that is
        /// dying releases such objects whatever their time.
        /// </summary>
        protected bool m_fEternal;						// 永遠フラグ
        /// <summary>
        /// Length of the pause after each life span. IsRest uses life plus rest as one cycle.
        /// </summary>
        protected float m_RestTime;						// おやすみ時間
        /// <summary>
        /// When set, new instances take the emitter's world pose at spawn time, and the emitter's
        /// Step may split one frame into interpolated sub-steps for them.
        /// </summary>
        protected bool m_fWorldPos;						// ワールド座標フラグ
        protected int m_Bboard;							// ビルボード

        public CEffectObject()
        {
            m_Name = null;
            m_CtrlDataSize = 0;
            m_LifeTime = 0.0f;
            m_StartTime = 0.0f;
            m_DeadTime = 0.0f;
            m_RestTime = 0.0f;
            m_fEternal = false;
            m_fWorldPos = false;
            m_LWMatrixAdr = -1;
            m_Bboard = 0;
            m_TexBlock = 0;
        }

        // テクスチャブロック
        public void SetTexBlock(int tb) { m_TexBlock = tb; }
        /// <summary>
        /// Read by the emitter's Draw for each live instance of this object.
        /// </summary>
        public int GetTexBlock() { return m_TexBlock; }

        public int GetCtrlDataSize() { return m_CtrlDataSize; }

        // インスタンス初期化
        public void InitCtrlParam(CEffObjInstance inst)
        {
            // Only the pose, the animation values and the time are reset. The random generator and
            // the extension data stay as they were.
            inst.ResetData();
        }

        /// <summary>
        /// Used by the emitter for world-position objects, after it has already called ResetData on
        /// the new instance. It reseeds the instance's generator from Conversion.rand, so each
        /// spawned instance draws a different sequence.
        /// </summary>
        public void InitCtrlParam(CEffObjInstance pinst, CEffPoseInfo pinfo)
        {
            pinst.m_Rand.Init((uint)Conversion.rand());
            if (m_fWorldPos)
            {
                // The matrix is the emitter pose with its translation moved to the interpolated
                // spawn point. It is stored so the instance keeps its spawn placement after the
                // emitter moves.
                pinst.SetInitLWMatrix(m_LWMatrixAdr, ref pinfo.Matrix);
            }
        }

        // 寿命
        public void SetLifeStartTime(float t)
        {
            m_StartTime = t;
            SetLifeTime(m_LifeTime, m_RestTime);
        }

        public void SetLifeTime(float t, float rest)
        {
            m_LifeTime = t;
            // The dead time is absolute: start plus life. SetLifeStartTime calls this so that
            // moving the start also moves the dead time.
            m_DeadTime = m_StartTime + m_LifeTime;
            m_RestTime = rest;
        }

        public float GetLifeTime() { return m_LifeTime; }
        public float GetDeadTime() { return m_DeadTime; }

        // 永遠
        public void Eternal() { m_fEternal = true; }
        public bool IsEternal() { return m_fEternal; }

        // 死んでる？
        public bool IsDead(float time)
        {
            // Example: start 10 and life 20 give a dead time of 30. A time of exactly 30 is not
            // dead yet, and 30.5 is.
            if (m_fEternal)
            {
                return false;
            }
            return GetDeadTime() < time;
        }

        // 生まれてる？
        public bool IsBorn(float time)
        {
            // Inclusive, so an object with start 0 is born on the first step.
            return time >= m_StartTime;
        }

        // おやすみ中？
        public bool IsRest(float time)
        {
            // A rest time of 0 turns cycling off entirely. This also avoids dividing by a cycle of
            // 0 when the life is 0 too.
            if (m_RestTime == 0.0f)
            {
                return false;
            }
            time -= m_StartTime;
            if (time < 0.0f)
            {
                return false;
            }
            // Example: start 0, life 10, rest 5 give a cycle of 15. At time 12, cycle_num is 0 and
            // 12 > 10, so the object is resting. At time 16, 16 - 15 = 1, so it is active again. A
            // time of exactly 10 still counts as active.
            float cycle = m_LifeTime + m_RestTime;
            int cycle_num = (int)(time / cycle);
            if (time - cycle_num * cycle > m_LifeTime)
            {
                return true;
            }
            return false;
        }

        // 名前
        public void SetName(string name) { m_Name = name; }
        public string GetName() { return m_Name; }
        /// <summary>
        /// Always false for a real object.
        /// </summary>
        public bool IsNull() { return false; }

        // ワールド座標
        public void SetWorldPosFlag(bool flag) { m_fWorldPos = flag; }
        public bool GetWorldPosFlag() { return m_fWorldPos; }

        public int GetLWMatrixAdr() { return m_LWMatrixAdr; }

        // ビルボード
        public void SetBBoardFlag(int b) { m_Bboard = b; }
        public int GetBBoardFlag() { return m_Bboard; }

        // インスタンスを作る
        protected bool CreateInstance(mgCStack stack, CEffObjInstance inst)
        {
            // Gives the instance a fresh extension array of m_CtrlDataSize cells, all zero. The
            // size is counted in Vector4 cells.
            int size = GetCtrlDataSize();
            Vector4[] data = new Vector4[size];
            inst.AssignData(data, size);
            if (data == null && size > 0)
            {
                return false;
            }
            return true;
        }

        public CEffObjInstance CreateInstanceUseMalloc(mgCMemory memory)
        {
            // The size is the one from GetInstanceDataSize. A failed allocation returns null, and
            // the emitter's Step then drops that spawn. Instances made here are given back with
            // memory.Free when they die.
            BytePtr buff = memory.Malloc(GetInstanceDataSize());
            if (buff == BytePtr.Null)
            {
                return null;
            }
            return CreateInstance(buff);
        }

        // 16バイト境界にそろえる
        private int align_geffD(int size)
        {
            // Rounds up to the next multiple of 16. Example: 20 becomes 32, 32 stays 32, and 0
            // stays 0.
            int ret;
            if (size % 16 != 0)
            {
                ret = (size / 16 + 1) * 16;
            }
            else
            {
                ret = size;
            }
            return ret;
        }

        // インスタンスのサイズ
        public int GetInstanceDataSize()
        {
            int ctrl_size = GetCtrlDataSize();
            // The instance is a managed object made with new (Load reads nothing), so the buffer
            // holds only its control data.
            int inst_size = align_geffD(0);
            // Dividing by 16 turns the byte count into 16-byte Vector4 cells, the same unit as the
            // control data size.
            inst_size /= 16;
            return ctrl_size + inst_size;
        }

        public CEffObjInstance CreateInstance(BytePtr buff)
        {
            int ctrl_size = GetCtrlDataSize();
            int inst_size = align_geffD(0);
            CEffObjInstance inst = new CEffObjInstance();
            inst.Load(buff);
            if (ctrl_size != 0)
            {
                // The array always has INSTANCE_MAX cells. InitData fills its first ctrl_size
                // cells from the buffer, four floats per cell.
                Vector4[] ex_data = new Vector4[INSTANCE_MAX];
                buff.pos = inst_size;
                // Extension data is read from byte inst_size of the buffer, which the instance
                // itself does not take room in.
                inst.InitData(ex_data, ctrl_size, buff);
            }
            else
            {
                // With no control data, nothing is read from the buffer.
                inst.InitData(null, 0, BytePtr.Null);
            }
            return inst;
        }
    }

    //----------------------------------------------------------------------
    //オブジェクトスタック


    // エフェクトオブジェクトのインスタンス
    // public:
    // epv - opv.
    public class CEffObjInstance 
    {
        /// <summary>
        /// Advanced by AddTime on each emitter step, and compared with the owning object's IsDead
        /// to decide release.
        /// </summary>
        public float m_Time;							// 生からの経過時間
        public int m_ExtDataSize;						// 拡張データのサイズ
        /// <summary>
        /// Link in the singly linked list of live instances that the emitter keeps for one
        /// registered object. New instances are pushed at the front.
        /// </summary>
        public CEffObjInstance m_Next;					// 次の人
        /// <summary>
        /// Seeded with 0 here. InitCtrlParam(pinst, pinfo) reseeds it for each world-position
        /// spawn.
        /// </summary>
        public effRand m_Rand = new effRand(0);         // ランダム

        // 基本パラメータ
        public Vector4 m_Pos;							// 位置
        /// <summary>
        /// The base values are combined with the m_Anm values: GetPos, GetRot and GetTexOfs add
        /// them, while GetScale and GetColor multiply. The animation values therefore act as
        /// offsets and factors on these.
        /// </summary>
        public Vector4 m_Rot;							// 回転
        public Vector4 m_Scl;							// 拡縮
        public Vector4 m_Col;							// カラー
        public Vector4 m_Tex;							// ＵＶ座標

        // アニメパラメータ
        public Vector4 m_AnmPos;
        public Vector4 m_AnmRot;
        public Vector4 m_AnmScl;
        public Vector4 m_AnmCol;
        public Vector4 m_AnmTex;

        /// <summary>
        /// -1 means no stored matrix. Any other value is the first of four m_ExtData cells holding
        /// its rows.
        /// </summary>
        public int m_LWMatrixAdr;						// 初期ローカルワールド行列
        /// <summary>
        /// Replaced by InitData, so it never keeps the array passed in there.
        /// </summary>
        public Vector4[] m_ExtData;                     // 拡張データへのポインタ

        public Vector4[] m_Pose = new Vector4[5];		// 作業用ベクトル
        public Vector4[] m_AnmPose = new Vector4[5];		// 作業用ベクトル

        /// <summary>
        /// The two-cell array is passed with size 0, so InitData ends by giving m_ExtData a fresh
        /// single cell.
        /// </summary>
        public CEffObjInstance()
        {
            m_Rand.Init(0);
            Vector4[] a = new Vector4[2];
            InitData(a, 0, BytePtr.Null);
        }
        // n.
        public CEffObjInstance(Vector4[] ex_data, int ex_size, BytePtr data)
        {
            m_Rand.Init(0);
            InitData(ex_data, ex_size, data);
        }

        // n.
        public int EnableInitLWMatrix()
        {
            int ret;
            // Any address of 0 or more means a matrix was stored. -1 means none.
            if (m_LWMatrixAdr >= 0)
            {
                ret = 1;
            }
            else
            { 
                ret = 0;
            }
            return ret;
        }

        // n.
        public bool AnmDataEnable()
        {
            return true;
        }

        // 時間計測系だにゃ
        public float GetTime() { return m_Time; }
        public void AddTime(float add) { m_Time += add; }
        public void SetTime(float t) { m_Time = t; }

        // 拡張データのサイズを返す
        public int GetDataSize() { return m_ExtDataSize; }
        /// <summary>
        /// Keeps the caller's array reference as it is. The size is stored separately and is not
        /// checked against the array length.
        /// </summary>
        public void AssignData(Vector4[] d, int size)
        {
            m_ExtDataSize = size;
            m_ExtData = d;
        }

        // 次の人　
        public void SetNext(CEffObjInstance n) { m_Next = n; }
        public CEffObjInstance GetNext() { return m_Next; }

        // 初期化
        public void InitData(Vector4[] ex_data, int ex_size, BytePtr data)
        {
            m_Time = 0.0f;
            m_Next = null;
            // Clearing this makes EnableInitLWMatrix report no matrix until SetInitLWMatrix runs
            // again.
            m_LWMatrixAdr = -1;

            ResetData();

            // The buffer is read only when one is given. Each cell takes four floats in x, y, z, w
            // order.
            if (data != BytePtr.Null)
            {
                // この辺は st_df.cppのストレージコントロールとの兼ね合いです。
                // 特に追加しなけりゃ ダイジョブだぞ☆
                for (int i = 0; i < ex_size; i++)
                {
                    ex_data[i].x = data.GetFloat();
                    ex_data[i].y = data.GetFloat();
                    ex_data[i].z = data.GetFloat();
                    ex_data[i].w = data.GetFloat();
                }
            }
            AssignData(ex_data, ex_size);
            if (m_ExtDataSize > 0)
            {
                // The array assigned just above is replaced by a new one of the same size, so
                // values read from data are not kept in m_ExtData.
                m_ExtData = new Vector4[m_ExtDataSize];
            }
            else
            {
                // A size of 0 still gets a one-cell array, so m_ExtData is not null after
                // InitData.
                m_ExtData = new Vector4[1];
            }
        }

        // 読み込み
        public void Load(BytePtr p)
        {
        }

        // パラメータを更新
        public virtual void ResetData()
        {
            // Leaves m_Next, m_ExtData, m_LWMatrixAdr and m_Rand as they were. An instance popped
            // from a stack therefore keeps those until the caller sets them.
            m_Time = 0.0f;

            mg_calc.mgZeroVectorW(out m_Pos);
            mg_calc.mgZeroVector(out m_Rot);
            mg_calc.mgUnitVector(out m_Scl);
            mg_calc.mgUnitVectorW(out m_Col);
            mg_calc.mgZeroVector(out m_Tex);

            // Kept as a separate method so the animation values can be cleared without touching
            // the base pose.
            ResetAnmData();
        }

        // ふぇfs
        public void ResetAnmData()
        {
            mg_calc.mgZeroVector(out m_AnmPos);
            mg_calc.mgZeroVector(out m_AnmRot);
            mg_calc.mgUnitVector(out m_AnmScl);
            mg_calc.mgUnitVectorW(out m_AnmCol);
            mg_calc.mgZeroVector(out m_AnmTex);
        }

        // 値を取得する
        // f.
        public void AddInitPos(Vector4 p)
        {
            // Adds to the current position instead of replacing it. The emitter calls this after
            // InitCtrlParam to offset a spawn by an emitter vertex, so two calls add two offsets.
            mg_calc.mgAddVector(out m_Pos, m_Pos, p);
        }

        // 値を取得する
        // f.
        public void GetPos(out Vector4 p)
        {
            mg_calc.mgAddVector(out p, m_Pos, m_AnmPos);
        }

        // 値を取得する
        // f.
        public void GetRot(out Vector4 r)
        {
            mg_calc.mgAddVector(out r, m_Rot, m_AnmRot);
        }

        // 値を取得する
        // f.
        public void GetScale(out Vector4 s)
        {
            mg_calc.mgMulVector(out s, m_Scl, m_AnmScl);
        }

        // 値を取得する
        // f.
        public void GetColor(out Vector4 c)
        {
            mg_calc.mgMulVector(out c, m_Col, m_AnmCol);
        }

        // 値を取得する
        // f.
        public void GetTexOfs(out Vector4 t)
        {
            mg_calc.mgAddVector(out t, m_Tex, m_AnmTex);
        }

        // 値を取得する
        // n.
        public virtual void GetPose(ref Matrix4x4 matrix, ref Vector4 color)
        {
            Debug.Log("GetPose");
            Vector4 wp, wr, ws;
            wp = new Vector4();
            wr = new Vector4();
            ws = new Vector4();

            GetPos(out wp);
            GetRot(out wr);
            GetScale(out ws);
            // The matrix is built from the combined scale, rotation and position, so the animation
            // offsets and factors are part of it.
            mg_calc.mgvu0CreateMatrixSRT(out matrix, ws, wr, wp);
            
            GetColor(out color);
        }

        // スケール無し
        // 値を取得する
        // n.
        public virtual void GetPoseNoScale(ref Matrix4x4 matrix, ref Vector4 color)
        {
            Debug.Log("GetPoseNoScale");
            Vector4 wp, wr, ws;
            wp = new Vector4();
            wr = new Vector4();
            ws = new Vector4();

            GetPos(out wp);
            GetRot(out wr);
            // A unit scale replaces this instance's own scale. Position, rotation and colour are
            // kept, so a child posed on this result does not inherit this instance's scale.
            mg_calc.mgUnitVector(out ws);
            mg_calc.mgvu0CreateMatrixSRT(out matrix, ws, wr, wp);
            
            GetColor(out color);
        }

        // 値を取得する
        // f.
        public virtual void GetPose(CEffPoseInfo dinfo)
        {
            // Writes the matrix and colour straight into dinfo's fields.
            GetPose(ref dinfo.Matrix, ref dinfo.Color);
        }

        // 値を取得する
        // n.
        public virtual void ApplyPose(CEffPoseInfo dinfo0, CEffPoseInfo dinfo1)
        {
            Matrix4x4 tmp_mat;
            tmp_mat = new Matrix4x4();
            Vector4 tmp_color;
            tmp_color = new Vector4();

            // GetPose is virtual, so a subclass's version, such as the reference-frame correction,
            // is the one used here.
            GetPose(ref tmp_mat, ref tmp_color);

            // dinfo0 receives the output and dinfo1 is the parent. The parent matrix is on the
            // left, so this instance's pose is placed in the parent's space, and the colours are
            // multiplied.
            mg_calc.mgMulMatrix(out dinfo0.Matrix, dinfo1.Matrix, tmp_mat);

            mg_calc.mgMulVector(out dinfo0.Color, dinfo1.Color, tmp_color);
        }

        // 値を取得する
        // f.
        public virtual void ApplyPoseNoScale(CEffPoseInfo dinfo0, CEffPoseInfo dinfo1)
        {
            Matrix4x4 tmp_mat;
            tmp_mat = new Matrix4x4();
            Vector4 tmp_color;
            tmp_color = new Vector4();

            // The same composition as ApplyPose, but with this instance's scale left out.
            GetPoseNoScale(ref tmp_mat, ref tmp_color);

            mg_calc.mgMulMatrix(out dinfo0.Matrix, dinfo1.Matrix, tmp_mat);

            mg_calc.mgMulVector(out dinfo0.Color, dinfo1.Color, tmp_color);
        }

        // 最初ならセットする
        // n.
        public void SetInitLWMatrix(int adr, ref Matrix4x4 matrix)
        {
            Debug.Log("SetInitLWMatrix");
            // A matrix takes four Vector4 cells starting at adr. A negative adr leaves both the
            // matrix and m_LWMatrixAdr unchanged.
            if (adr >= 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    // m_ExtData must have at least adr + 4 cells.
                    m_ExtData[adr + i] = matrix.GetRow(i);
                }
                m_LWMatrixAdr = adr;
            }
        }

        // さんきゅう
        // n.
        public Matrix4x4[] rGetInitLWMatrix()
        {
            // Reads the four cells without checking the address. Call it only when
            // EnableInitLWMatrix returns 1, because with -1 the first index would be -1.
            Matrix4x4[] ret = new Matrix4x4[1];
            for (int i = 0; i < 4; i++)
            {
                // ret[0] is an array element of a struct type, so SetRow changes it in place.
                ret[0].SetRow(i, m_ExtData[m_LWMatrixAdr + i]);
            }

            return ret;
        }

        // もらっておう
        // f.
        public void GetInitLWMatrix(ref Matrix4x4 mat)
        {
            Debug.Log("GetInitLWMatrix");
            // Without a stored matrix, the caller gets a unit matrix instead.
            if (EnableInitLWMatrix() != 0)
            {
                mat = rGetInitLWMatrix()[0];
            }
            else
            {
                mg_calc.mgUnitMatrix(out mat);
            }
        }

        // n.
        public void UpdatePosition()
        {

        }
    }

    // epv.
    public class CEffPatternInstance :CEffObjInstance
    {
        public int m_FrameInstNum;              // フレームインスタンスの数
        public CEffFrameInstance[] m_pFrameInstTbl;  // フレームインスタンステーブルへのポインタ
        /// <summary>
        /// Holds STATUS bits. EffectStep reads them once per frame and clears RESET, STOP_EM and
        /// PRE_LP after acting on them.
        /// </summary>
        public int m_Status;                    // ステータスビット
		/// <summary>
		/// Caller-supplied tag. DeleteSelEffect deletes every instance whose key matches it.
		/// </summary>
		public INST_KEY m_InstKey;						// インスタンスキー
        public CEffectPattern m_pEffPtn;                // おおもと
        /// <summary>
        /// Links in the owning pattern's list of instances, whose head is m_InstanceTop. Both are
        /// null for a lone instance.
        /// </summary>
        public CEffPatternInstance m_pDrawPrev;         // 自分前
        public CEffPatternInstance m_pDrawNext;         // 自分後

        /// <summary>
        /// Replaced by CreateEffect with the handle registered for this instance.
        /// </summary>
        public Handle m_Handle;                      // ハンドル
        /// <summary>
        /// When set, GetPose expresses the pose in this frame's space. BeginDrawEffect skips the
        /// instance while bit 0 of the frame's draw attribute is clear.
        /// </summary>
        public mgCFrame m_pRefFrame;                // 親かいそう指定
        /// <summary>
        /// Used only while m_pRefFrame is set. With both flags set, the frame contributes its
        /// translation alone.
        /// </summary>
        public bool m_blRefFrameScaleOff;           // 親かいそうのスケール反映をオフにする
        public bool m_blRefFrameRotOff;             // 親かいそうのローテーション反映をオフにする

        public CEffPatternInstance()
        {
            // Bit values are kept in the int m_Status and used with the int casts of this enum.
            m_Handle = new Handle();
            m_FrameInstNum = 0;
            m_pFrameInstTbl = null;
            m_pDrawNext = null;
            m_pDrawPrev = null;
            m_pEffPtn = null;
            m_Status = 0;
            m_pRefFrame = null;
            m_InstKey = 0;
            m_blRefFrameScaleOff = false;
            m_blRefFrameRotOff = false;
        }

        /// <summary>
        /// Each flag is a single bit, so several can be set at once. For example,
        /// StopAutoDeleteEffect sets AUTO_DEL | STOP_EM, which is 4 | 16 = 20.
        /// </summary>
        public enum STATUS 
        { 
            DRAW_OFF=(1 << 0), 
            PAUSE=(1 << 1), 
            AUTO_DEL=(1 << 2), 
            RESET=(1 << 3), 
            STOP_EM=(1 << 4), 
            PRE_LP=(1 << 5), 
            PAUSE_EM = 1 << 6,
            /// <summary>
            /// M_DISABLE combines DRAW_OFF and PAUSE so one call can hide and freeze an instance.
            /// </summary>
            M_DISABLE = (DRAW_OFF|PAUSE),
            DEAD=(1 << 16), 
        };
        // ステータス　いろいろしたい？
        public int GetStatus() { return m_Status; }
        // fs.
        public void SetRefFrame(mgCFrame frame) { m_pRefFrame = frame; }
        // fs.
        public mgCFrame GetRefFrame() { return m_pRefFrame; }
        // fs.
        public void SetRefFrameScaleOffFlag(bool f) { m_blRefFrameScaleOff = f; }
        // fs.
        public void SetRefFrameRotOffFlag(bool f) { m_blRefFrameRotOff = f; }

        /// <summary>
        /// Example: with m_Status 52 (PRE_LP, STOP_EM, AUTO_DEL), ResetStatusBit(4) leaves 48.
        /// </summary>
        public void SetStatusBit(int st) { m_Status |= st; }
        public void ResetStatusBit(int st) { m_Status &= (~st); }
        
        // n.
        public override void GetPose(ref Matrix4x4 matrix, ref Vector4 color)
        {
            Debug.Log("GetPose");
            // 親のPoseを取得する。
            base.GetPose(ref matrix, ref color);

            // 親のPoseを 親かいそう に登録されたかいその座標 で補正する。
            if ( m_pRefFrame != null )
            {
                Matrix4x4 mRef;
                m_pRefFrame.GetLWMatrix(out mRef);
                // The translation is saved before the rows are changed, and it is put back after
                // the scale or rotation is stripped.
                Vector4 vt = mRef.GetColumn(3);

                // With both flags set, only the reference frame's translation column is kept on
                // an identity built from zero.
                if (m_blRefFrameScaleOff && m_blRefFrameRotOff)
                {
                    // Row 3 stays zero until column 3 is restored below, which also supplies the
                    // [3,3] element from vt.w.
                    mRef = Matrix4x4.zero;
                    mRef[0, 0] = mRef[1, 1] = mRef[2, 2] = 1.0f;
                }
                else
                {

                    Vector4 v0, v1, v2;
                    float l0, l1, l2;

                    // Scale-off normalises each of the first three rows. Rot-off keeps only each
                    // row's length on the diagonal, so rows of length 2, 3, 4 give diag(2, 3, 4).
                    v0 = mRef.GetRow(0);
                    v1 = mRef.GetRow(1);
                    v2 = mRef.GetRow(2);

                    if (m_blRefFrameScaleOff)
                    {
                        mg_calc.mgVu0Normalize(out v0, v0);
                        mg_calc.mgVu0Normalize(out v1, v1);
                        mg_calc.mgVu0Normalize(out v2, v2);
                        mRef.SetRow(0, v0);
                        mRef.SetRow(1, v1);
                        mRef.SetRow(2, v2);
                    }
                    else if (m_blRefFrameRotOff)
                    {
                        l0 = mg_calc.mgDistVector(v0);
                        l1 = mg_calc.mgDistVector(v1);
                        l2 = mg_calc.mgDistVector(v2);
                        mRef = Matrix4x4.zero;
                        mRef[0, 0] = l0;
                        mRef[1, 1] = l1;
                        mRef[2, 2] = l2;
                    }
                }
                // Restores the translation saved before any of the rows were changed.
                mRef.SetColumn(3, vt);

                // The reference frame transform is applied on the left, so the effect's own pose
                // is expressed in the frame's space.
                mg_calc.mgMulMatrix(out matrix, mRef, matrix);
            }
        }

        // n.
        public override void GetPose(CEffPoseInfo dinfo)
        {
            // Goes through this class's GetPose, so the reference-frame correction is included.
            GetPose(ref dinfo.Matrix, ref dinfo.Color);
        }

        // n.
        public override void ApplyPose(CEffPoseInfo dinfo0, CEffPoseInfo dinfo1)
        {
            // Uses this class's GetPose, so the reference-frame correction is part of the matrix
            // that is multiplied onto dinfo1.
            Matrix4x4 tmp_mat;
            tmp_mat = new Matrix4x4();
            Vector4 tmp_color;
            tmp_color = new Vector4();

            GetPose(ref tmp_mat, ref tmp_color);

            mg_calc.mgMulMatrix(out dinfo0.Matrix, dinfo1.Matrix, tmp_mat);

            mg_calc.mgMulVector(out dinfo0.Color, dinfo1.Color, tmp_color);
        }
    };
}
