/*
 * Keeps effect patterns and their running instances in two levels of intrusive doubly linked
 * lists. The manager's draw list holds patterns that have instances, and each pattern holds its
 * own list of instances. CEffectMngr.CreateEffect builds an instance from a registered pattern in
 * instance memory, links it into both lists and tags it with status bits. EffectStep acts on those
 * bits each frame, steps the instances, deletes finished auto-delete ones and then unregisters
 * auto-delete patterns left empty. BeginDrawEffect and EndDrawEffect bracket one frame's draw
 * list, while patterns are found by name or handle through m_EffPtnMan and instances by handle
 * through m_EffInstMan.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static partial class geff
{
    // エフェクトファイル最大カウンタ
    public const int max_counter = 1073741823;

    // エフェクトパターン
    public class CEffectPattern : CEffectObject
    {
        /// <summary>
        /// Set only by DisguiseChrAsEfp; DeleteEffectPattern(CEffectPattern) calls DeleteChara on
        /// it and clears the field when the pattern is removed.
        /// </summary>
        public CCharacter m_Chr;                    // エミッタ発生に使われるキャラクター(自動削除)
        public Handle m_Handle;                     // ハンドル
        public BytePtr m_memory_adr;                // 構築元アドレス
        /// <summary>
        /// Starts at -1; DeleteEffectPatternAtLevel removes patterns whose level equals its
        /// argument, so patterns built by DisguiseChrAsEfp match level -1.
        /// </summary>
        public int m_level;                         // ロードレベル
        /// <summary>
        /// Set by AutoDeleteEffect and never cleared here; while it is set, CreateEffect refuses
        /// new instances and EffectStep unregisters the pattern once its instance list is empty.
        /// </summary>
        public bool m_auto_delete;                  // 自動削除フラグ
        public bool m_pause;                        // ポーズフラグ
        public bool m_drawoff;                      // 描画抑止フラグ

        /// <summary>
        /// Links in CEffectMngr's pattern draw list; both null while the pattern is not the list
        /// head means it is unlinked, which AddEffectDrawList and DelEffectDrawList test.
        /// </summary>
        public CEffectPattern m_pDrawPrev;          // ひとつ前のこの型(描画の都合)
        public CEffectPattern m_pDrawNext;          // ひとつ後のこの型(描画の都合)
        /// <summary>
        /// Head of this pattern's instance list, chained through each instance's m_pDrawPrev and
        /// m_pDrawNext; null means no live instance, which is what HaveInstance reports.
        /// </summary>
        public CEffPatternInstance m_InstanceTop;   // インスタンスの頭へのポインタ
        /// <summary>
        /// Extra Step calls run on an instance's first step after creation or reset: with 30, that
        /// step runs Step 31 times.
        /// </summary>
        public int m_PreLoopNum;                    // プリロード（1未満ならプリロードなし）
        public Hierarchy m_TopHierarchy;            // かいそうのトップへのポインタ
        /// <summary>
        /// Cursor shared by BeginGetHierarchy, GetHierarchy and EndGetHierarchy; GetHierarchyNum
        /// and CreateInstance move it to the top and then clear it, so an outer walk loses its
        /// position.
        /// </summary>
        public Hierarchy m_CurrentHierarchy;        // 現在見ているかいそう用のワーク
        public int m_HierarchyNum;                  // かいそうの数
        public Hierarchy[] m_pHierarchyTbl;         // かいそうのテーブル

        /// <summary>
        /// Node of the pattern's hierarchy tree: child points to the first child, brother to the
        /// next sibling and parent back up, and GetHierarchy walks these three links.
        /// </summary>
        public class Hierarchy 
        {
            public string name = string.Empty;			// かいそうの名前
            public Hierarchy parent, child, brother;	// かいそうへのポインタ
            public int tbl_idx;							// m_pHierarchyTbl内部のIDX
            // かいそうのコンストラクタ
            public Hierarchy()
            {
                child = parent = null;
                brother = null;
            }
        };

        public CEffectPattern()
        {
            m_Handle = null;
            m_TopHierarchy = null;
            m_CurrentHierarchy = null;
            m_memory_adr = BytePtr.Null;
            m_pDrawPrev = null;
            m_pDrawNext = null;
            m_InstanceTop = null;
            m_level = -1;
            m_PreLoopNum = 0;
            m_auto_delete = false;
            m_pause = false;
            m_drawoff = false;
            m_Chr = null;

        }

        /// <summary>
        /// Reads the instance pose and returns a count that EffectStep treats as alive or finished;
        /// zero, returned when the instance has no frame table, ends the step loop for that
        /// instance and deletes it if AUTO_DEL is set.
        /// </summary>
        public int Step(float step, CEffPatternInstance pinst)
        {
            int push_num = 0;
            CEffPoseInfo pi = new CEffPoseInfo();
            pinst.GetPose(pi);
            if (pinst.m_pFrameInstTbl == null)
            {
                return 0;
            }

            return push_num;
        }

        public void AutoDelete()
        {
            m_auto_delete = true;
        }

        public bool isAutoDelete()
        {
            return m_auto_delete;
        }

        /// <summary>
        /// Resets the instance data, then runs the base initialisation; CreateEffect calls this at
        /// creation and EffectStep calls it again on a RESET request.
        /// </summary>
        public void InitCtrlParam(CEffPatternInstance pinst)
        {
            pinst.ResetData();
            base.InitCtrlParam(pinst);

            if (pinst.m_pFrameInstTbl == null)
            {
                return;
            }
        }

        public bool HaveInstance()
        {
            return (!(m_InstanceTop == null));
        }

        /// <summary>
        /// Base patterns report 0; CEffectEmitter overrides this and returns a negative value for
        /// effects that never end, which AutoDeleteEffect uses to choose between stopping instances
        /// and letting them expire.
        /// </summary>
        public virtual float GetLifeTimeMax()
        {
            float Life_max = 0.0f;
            return Life_max;
        }

        public void Pause(bool b)
        {
            m_pause = b;
        }

        public void DrawOff(bool b)
        {
            m_drawoff = b;
        }

        public bool GetPauseFlag()
        {
            return m_pause;
        }

        public bool GetDrawOffFlag()
        {
            return m_drawoff;
        }

        public void SetPreLoopNum(int loop)
        {
            m_PreLoopNum = loop;
        }

        public int GetPreLoopNum()
        {
            return m_PreLoopNum;
        }

        /// <summary>
        /// Builds the pose for the instance and returns 0 when the instance has no frame table;
        /// BeginDrawEffect calls this once per visible instance with the frame's draw list.
        /// </summary>
        public virtual int Draw(CEffectDrawList dlist, CEffPatternInstance pinst)
        {
            // ポーズ情報生成
            CEffPoseInfo pi = new CEffPoseInfo();
            pinst.GetPose(pi);

            int draw_num = 0;

            // フレーム単位で描画
            if (pinst.m_pFrameInstTbl == null)
            {
                return 0;
            }

            return draw_num;
        }

        // f.
        public void AddDrawInstance(CEffPatternInstance add)
        {
            // Pushes the instance on the front of the list, so the newest instance is stepped and
            // drawn first.
            add.m_pDrawNext = m_InstanceTop;
            if (m_InstanceTop != null)
            {
                m_InstanceTop.m_pDrawPrev = add;
            }
            m_InstanceTop = add;
        }

        // f.
        public void DelDrawInstance(CEffPatternInstance del)
        {
            // Unlinks the instance by patching its neighbours; its own m_pDrawPrev and m_pDrawNext
            // are left as they were, which the loops in CEffectMngr rely on when they read
            // m_pDrawNext after deleting the current node.
            if (del.m_pDrawPrev == null)
            {
                if (del.m_pDrawNext != null)
                {
                    del.m_pDrawNext.m_pDrawPrev = null;
                }
                m_InstanceTop = del.m_pDrawNext;
            }
            else
            {
                del.m_pDrawPrev.m_pDrawNext = del.m_pDrawNext;
                if (del.m_pDrawNext != null)
                {
                    del.m_pDrawNext.m_pDrawPrev = del.m_pDrawPrev;
                }
            }
        }
        public void BeginGetHierarchy() { m_CurrentHierarchy = m_TopHierarchy; }// かいそう取得開始
        public void EndGetHierarchy() { m_CurrentHierarchy = null; }// かいそう取得終了
        // かいそう数をもらうやつ
        public int GetHierarchyNum()
        {
            // Counts nodes with one full GetHierarchy walk, so a top node with two children gives
            // 3; the shared cursor is reset, so this must not be called inside another walk.
            BeginGetHierarchy();
            int ret = 0;
            while (GetHierarchy() != null)
            {
                ret++;
            }
            EndGetHierarchy();
            return ret;
        }
        // インスタンスを作る
        public bool CreateInstance(mgCStack stack, CEffPatternInstance inst)
        {
            // Runs the base setup, then sizes the instance's frame table to one entry per
            // hierarchy node; returns false when there is no hierarchy or the allocation yields
            // null, and sets m_FrameInstNum only on success.
            base.CreateInstance(stack, inst);

            // かいそう数を確認して、インスタンスを作る
            int f_num = GetHierarchyNum();
            if (f_num == 0)
            {
                return false;
            }
            inst.m_pFrameInstTbl = mg_memory.NEW_TABLE<CEffFrameInstance>(null, f_num);
            if (inst.m_pFrameInstTbl == null)
            {
                return false;
            }
            inst.m_FrameInstNum = f_num;

            // かいそう順に、インスタンスをつっこんでいく
            BeginGetHierarchy();

            bool rslt = true;
            EndGetHierarchy();

            return rslt;
        }

        // n.
        public CEffPatternInstance CreateInstanceEffectPattern(mgCStack stack)
        {
            // Returns a new instance, or null when CreateInstance fails, for example for a pattern
            // with no hierarchy.
            CEffPatternInstance pinst = new CEffPatternInstance();
            if (pinst == null)
            {
                return null;
            }

            if (!CreateInstance(stack, pinst))
            {
                return null;
            }

            return pinst;
        }

        /// <summary>
        /// Returns the node under the cursor and moves the cursor on in depth-first pre-order:
        /// first child, else next sibling, else the sibling of the nearest ancestor that has one,
        /// else null. Example: top A whose child B has brother C and child D gives A, B, D, C, then
        /// null.
        /// </summary>
        public Hierarchy GetHierarchy()
        {
            // 順番
            // 子供を　さきに　兄弟を　　　後に
            // 子供がいない場合　兄弟を
            // 兄弟がいない場合　親の兄弟を
            // 　　　　　　　　　孫の兄弟を
            // 兄弟も　親も　子供もいなくなったら　終了なのだ

            // ここは　ちょっとごちゃごちゃしてるなー

            Hierarchy ret = m_CurrentHierarchy;
            if (ret == null)
            {
                return null;
            }
            // 子供がいる場合
            if (ret.child != null)
            {
                m_CurrentHierarchy = ret.child;
            }
            else
            // 兄弟がいる場合
            if (ret.brother != null)
            {
                m_CurrentHierarchy = ret.brother;
            }
            else
            // 親がいる場合
            if (ret.parent != null)
            {
                // Climbs from the parent until an ancestor has a sibling; if the climb passes the
                // root without finding one, the loop leaves the cursor null and the walk ends.
                m_CurrentHierarchy = ret.parent;
                while (m_CurrentHierarchy != null)
                {
                    if (m_CurrentHierarchy.brother != null)
                    {
                        m_CurrentHierarchy = m_CurrentHierarchy.brother;
                        break;
                    }
                    m_CurrentHierarchy = m_CurrentHierarchy.parent;
                }
            }
            // もう終わり
            else
            {
                m_CurrentHierarchy = null;
            }

            return ret;
        }
    }

    // エフェクト管理諸々
    public class CEffectMngr :CppClass
    {
        public Handle m_handle;
        /// <summary>
        /// Build memory given to Create, which registers itself as a user of it.
        /// </summary>
        public mgCMemory m_PtnMemory;
        /// <summary>
        /// Memory that CreateEffect builds instances in while in stack mode; it is the build memory
        /// when CREATE_INFO.inst_mem is null, and DeleteInstMemory drops the user registration.
        /// </summary>
        public mgCMemory m_InstMemory;
        private const string EFFECT_PATH_NAME = "effect/";
        /// <summary>
        /// Both counters go up by one per EffectStep or BeginDrawEffect call and wrap to 0 after
        /// reaching max_counter.
        /// </summary>
        public int	m_step_cnt;
        public int	m_draw_cnt;

        /// <summary>
        /// Static, so every manager draws keys from one sequence, starting at 0.
        /// </summary>
        public static INST_KEY sm_GenInstKey;

        public CEffectDataMan<CEffectPattern> m_EffPtnMan;
        public CEffectInstMan<CEffPatternInstance> m_EffInstMan;
        /// <summary>
        /// Head of the list of patterns that currently have instances; EffectStep and
        /// BeginDrawEffect walk only this list.
        /// </summary>
        public CEffectPattern m_pDrawEffectTop;

        /// <summary>
        /// Valid only between BeginDrawEffect and EndDrawEffect.
        /// </summary>
        public CEffectDrawList m_pDrawList;

        /// <summary>
        /// Texture block range handed to each frame's draw list through CEffectDrawList.Create.
        /// </summary>
        public int m_TexbTblNum;
        public int m_TexbTop;

        /// <summary>
        /// Arguments for Create; Create does nothing beyond its initial clear when build_mem is
        /// null.
        /// </summary>
        public class CREATE_INFO 
        {
            public mgCMemory build_mem;			// この辺はアドレス格納用なので、アドレスを与える
            public mgCMemory inst_mem;			// なかったら、buildと一緒
            public int use_texb_top;
            public int use_texb_num;			// これをスキップすると、補正が入らない
        }

        public CEffectMngr()
        {
            m_PtnMemory = null;
            m_InstMemory = null;
            m_pDrawEffectTop = null;
            m_step_cnt = 0;
            m_draw_cnt = 0;
            m_TexbTblNum = 0;
            m_TexbTop = 0;
            m_pDrawList = null;
        }

        public class DRAW_INFO : CppClass
        {
        }

        //	追加描画マネージャ作成
        public void Create(CREATE_INFO info)
        {
            // Calls Delete first, so a second Create releases the patterns of the first. When
            // inst_mem is null the build memory gets two user registrations, one for each role.
            Delete();

            mgCMemory buildMem = info.build_mem;
            mgCMemory instMem = info.inst_mem;
            if (buildMem == null)
            {
                return;
            }
            if (instMem == null)
            {
                instMem = buildMem;
            }

            m_PtnMemory = buildMem;
            m_PtnMemory.RegisterUser();
            SetInstMemory(instMem);

            m_EffPtnMan = new CEffectDataMan<CEffectPattern>(Handle.HANDLE_TYPE.PATTERN);
            m_EffInstMan = new CEffectInstMan<CEffPatternInstance>(Handle.HANDLE_TYPE.EFFECT);
            CreateTexbTbl(info.use_texb_top, info.use_texb_num);
        }

        //	メモリ登録
        private void SetInstMemory(mgCMemory memory)
        {
            // Ignores null and keeps the current instance memory.
            if (memory == null)
            {
                return;
            }
            m_InstMemory = memory;
            m_InstMemory.RegisterUser();
        }

        //	追加描画マネージャ破棄
        public void Delete()
        {
            // Deletes every registered pattern, and with them every instance, and clears the
            // texture block range; the memory user registrations are left to DeleteInstMemory.
            DeleteAllEffectPattern();
            DeleteTexbTbl();
        }

        //	キャラクタをエフェクト化させる！
        //	天才現る！
        public Handle DisguiseChrAsEfp(string asset_name, mgCStack stack )
        {
            // Wraps a character model as an effect pattern registered under asset_name; a second
            // call with the same name returns the existing handle without loading. The character
            // is read from "effect/" + asset_name + ".chr" with model and motion on the given
            // stack, disabled, parked at (0, -2000, 0) and stepped once before the pattern takes
            // it over.
            Handle efp_hdl = GetEffectPatternHandle(asset_name);
            if (!efp_hdl.IsNull())
            {
                return efp_hdl;	// もう出来てました
            }

            CEffectPattern efp = new CEffectPattern();

            // キャラクタを読む
            CCharacter chr = new CCharacter();
            chr.InitChara(true);
            chr.Name = asset_name;

                LoadChrInfo info = new LoadChrInfo();
                info.model_stack = stack;
                info.motion_stack = stack;
                info.pack.filepath = EFFECT_PATH_NAME + asset_name + ".chr";
                chr.ConstructChrModel(info, asset_name);
                chr.ConstructChrMotion(info, 0, asset_name, 0);
                chr.UnityAttachCharacter(chr.unityCharacter);
                chr.Disable();

                chr.SetPosition(0, -2000, 0);

                // feフレーム単位で更新とる
                chr.DrawStep(1);

            efp.m_Chr = chr;

            // 名前に使われた
            efp_hdl = m_EffPtnMan.RegistData(asset_name, efp);
            // The pattern keeps its own handle so EffectStep can remove it through
            // DeleteEffectPattern(ep.m_Handle).
            efp.m_Handle = efp_hdl;

            return efp_hdl;
        }

        // ハンドル
        public Handle GetEffectPatternHandle(string name)
        {
            return m_EffPtnMan.GetHandle(name);
        }

        // エフェクトのパターンを削除する
        public void DeleteEffectPattern(Handle hdl)
        {
            // Order matters: DeleteEffect with the pattern handle removes all its instances and
            // unlinks it from the draw list, the overload below releases its character, and only
            // then is the handle dropped from the pattern manager. An unknown handle is ignored.
            CEffectPattern ptn = GetEffectPattern(hdl);
            if (ptn == null)
            {
                return;
            }
            DeleteEffect(hdl);
            DeleteEffectPattern(ptn);
            m_EffPtnMan.DeleteData(hdl);
        }

        // パターンの寿命を得る
        public float GetLifeTimeMax(Handle hdl)
        {
            CEffectPattern ptn = GetEffectPattern(hdl);
            return ptn.GetLifeTimeMax();
        }

        // インスタンスキー
        public INST_KEY GenInstKey()
        {
            // Post-increment on the static key returns the current value and then advances it, so
            // three calls from a fresh start give 0, 1 and 2.
            return sm_GenInstKey++;
        }

        // エフェクト発生
        public Handle CreateEffect(Handle ep_hdl, INST_KEY key)
        {
            // Returns a null handle when the pattern is unknown or marked for auto-delete.
            Handle eff_hdl = null;
            CEffectPattern ep = GetEffectPattern(ep_hdl);
            if (ep == null)
            {
                return eff_hdl;
            }

            if (ep.isAutoDelete())
            {
                return eff_hdl;	// ワンショットなので、発生させません
            }

            mgCMemory mem = GetInstMemory();
            // The instance is built while instance memory is in stack mode; each failure after
            // this point frees push_buff so the space is given back.
            BytePtr push_buff = mem.StartStackMode(2, 0, 64);
            if (push_buff == BytePtr.Null)
            {
                return eff_hdl;
            }
            CEffPatternInstance pinst = ep.CreateInstanceEffectPattern((mgCStack)(object)mem);
            if (pinst == null)
            {
                mem.EndStackMode();
                mem.Free(push_buff);
                return eff_hdl;
            }
            mem.EndStackMode();

            eff_hdl = m_EffInstMan.RegistData(pinst);
            if (eff_hdl.IsNull())
            {
                mem.Free(push_buff);
                return eff_hdl;
            }

            // Handle and owning pattern are set before linking because DeleteEffectInstance
            // unlinks through m_pEffPtn; the instance goes on the pattern's list and the pattern
            // on the draw list, which is a no-op if it is already there, before control parameters
            // are initialised.
            pinst.m_Handle = eff_hdl;
            pinst.m_pEffPtn = ep;
            ep.AddDrawInstance(pinst);
            AddEffectDrawList(ep);
            ep.InitCtrlParam(pinst);

            pinst.m_InstKey = key;

            // プリロード分回しておく
            if (ep.GetPreLoopNum() > 0)
            {
                // PRE_LP makes the next EffectStep run the preload steps on top of the normal one.
                pinst.SetStatusBit((int)CEffPatternInstance.STATUS.PRE_LP);
            }

            return eff_hdl;
        }

        // n.
        public Handle CreateEffect(string effect_name, INST_KEY key)
        {
            // Name-based form of the overload above.
            return CreateEffect(GetEffectPatternHandle(effect_name), key);
        }

        // 自動消し技
        public void AutoDeleteEffect(Handle heff)
        {
            // heff is a pattern handle. Nothing happens when the pattern has no instances;
            // otherwise the pattern is flagged so no new instances start, and every live instance
            // is marked AUTO_DEL so EffectStep deletes it when its Step returns 0. Patterns whose
            // GetLifeTimeMax is negative never end on their own, so their instances also get
            // STOP_EM.
            CEffectPattern ep = GetEffectPattern(heff);
            if (ep.HaveInstance())
            {
                ep.AutoDelete();

                // エミッタが死なないパターンは、ここで止める
                if (ep.GetLifeTimeMax() < 0 )
                {
                    CEffPatternInstance pinst;
                    for (pinst = ep.m_InstanceTop; pinst != null; pinst = pinst.m_pDrawNext)
                    {
                        StopAutoDeleteEffect(pinst.m_Handle);
                    }
                }
                // 死ぬやつは、ここで消す
                else
                {
                    CEffPatternInstance pinst;
                    for (pinst = ep.m_InstanceTop; pinst != null; pinst = pinst.m_pDrawNext)
                    {
                        SetEffectStatus(pinst.m_Handle, (int)CEffPatternInstance.STATUS.AUTO_DEL);
                    }
                }
            }
        }

        // 自動消し技を止める
        public void StopAutoDeleteEffect(Handle heff)
        {
            // Sets both bits in one call: AUTO_DEL, so the instance is deleted when its stepping
            // ends, and STOP_EM, which EffectStep clears on the next step.
            SetEffectStatus(heff, (int)(CEffPatternInstance.STATUS.AUTO_DEL | CEffPatternInstance.STATUS.STOP_EM));
        }

        // エフェクト作業開始
        public CEffPatternInstance LockEffect(Handle ehdl)
        {
            // Lock is a plain handle lookup and Unlock does nothing, so the pair only brackets
            // access and holds nothing.
            return GetEffectInstance(ehdl);
        }

        // エフェクト作業終了
        public void UnlockEffect(Handle ehdl)
        {
        }

        public void ResetEffect(Handle ehdl)
        {
            // Handled on the next EffectStep, which re-initialises the instance, skips stepping it
            // that frame and requests the preload again.
            SetEffectStatus(ehdl, (int)CEffPatternInstance.STATUS.RESET);
        }

        /// <summary>
        /// Unknown or deleted handles are ignored.
        /// </summary>
        public void SetEffectStatus(Handle ehdl, int bit)
        {
            CEffPatternInstance pinst;
            pinst = LockEffect(ehdl);
            if (pinst == null)
            {
                return;
            }
            pinst.SetStatusBit(bit);
            UnlockEffect(ehdl);
        }

        public void ResetEffectStatus(Handle ehdl, int bit)
        {
            CEffPatternInstance pinst;
            pinst = LockEffect(ehdl);
            if (pinst == null)
            {
                return;
            }
            pinst.ResetStatusBit(bit);
            UnlockEffect(ehdl);
        }

        //	エフェクト削除
        public void DeleteEffect(Handle hdl)
        {
            // Dispatches on the handle type, and other types do nothing. A pattern handle deletes
            // every instance of the pattern and unlinks it from the draw list but leaves it
            // registered; an instance handle unlinks the instance from its pattern and drops it
            // from the instance manager.
            switch (hdl.m_Type)
            {
                case Handle.HANDLE_TYPE.PATTERN:
                    {
                        CEffectPattern pattern = GetEffectPattern(hdl);
                        if (pattern == null)
                        {
                            Debug.Assert(false);
                            return;
                        }
                        CEffPatternInstance pinst;
                        // Reads pinst.m_pDrawNext after the instance was deleted, which works
                        // because DelDrawInstance keeps the removed node's links.
                        for (pinst = pattern.m_InstanceTop; pinst != null; pinst = pinst.m_pDrawNext)
                        {
                            DeleteEffect(pinst.m_Handle);
                        }
                        DelEffectDrawList(pattern);
                    }
                    break;
                case Handle.HANDLE_TYPE.EFFECT:
                    {
                        CEffPatternInstance pinst = GetEffectInstance(hdl);
                        if (pinst == null)
                        {
                            Debug.Assert(false);
                            return;
                        }
                        DeleteEffectInstance(pinst);
                        m_EffInstMan.DeleteData(hdl);
                    }
                    break;
            }
        }

        // いんすたんすキー指定でえふぇくとを消す
        public void DeleteSelEffect(Handle heptn, INST_KEY key)
        {
            // Deletes every instance of the pattern whose key equals key, since several may share
            // one, then takes the pattern off the draw list if none remain; the pattern stays
            // registered. The == below compares through INST_KEY's implicit int conversion.
            CEffectPattern ep = GetEffectPattern(heptn);

            if (ep == null)
            {
                return;
            }

            CEffPatternInstance pinst;

            for (pinst = ep.m_InstanceTop; pinst != null; pinst = pinst.m_pDrawNext)
            {
                if (pinst.m_InstKey == key)
                {
                    DeleteEffect(pinst.m_Handle);
                }
            }

            if ( ! ep.HaveInstance() )
            {
                DelEffectDrawList(ep);
            }
        }

        //	エフェクトを動かす
        public void EffectStep(float step = 1.0f)
        {
            // Steps every instance of every unpaused pattern in the draw list, then removes
            // emptied auto-delete patterns; the counter wraps, so after max_counter the next value
            // is 0.
            m_step_cnt = (m_step_cnt < max_counter) ? (m_step_cnt + 1) : 0;//インクリメント

            for (CEffectPattern ep = m_pDrawEffectTop; ep != null; ep = ep.m_pDrawNext)
            {
                if (ep.GetPauseFlag())
                {
                    continue;
                }

                for (CEffPatternInstance pinst = ep.m_InstanceTop, next_pinst; pinst != null; pinst = next_pinst)
                {
                    // The next pointer is taken first because stepping can lead to this instance
                    // being deleted.
                    next_pinst = pinst.m_pDrawNext;

                    // status is a snapshot, so bits set below, such as PRE_LP after a RESET, take
                    // effect on the next call and a reset instance runs its preload one frame
                    // later.
                    int status = pinst.GetStatus();
                    int loop_num = 1;
                    bool cont = true;
                    if (status != 0)
                    {
                        if ((status & (int)CEffPatternInstance.STATUS.RESET) != 0)
                        {
                            ep.InitCtrlParam(pinst);
                            pinst.ResetStatusBit((int)CEffPatternInstance.STATUS.RESET);

                            cont = false;

                            // プリロード指定
                            if (ep.GetPreLoopNum() > 0)
                            {
                                pinst.SetStatusBit((int)CEffPatternInstance.STATUS.PRE_LP);
                            }
                        }
                        // PAUSE only stops stepping; the STOP_EM and PRE_LP bits below are still
                        // cleared while paused.
                        if ((status & (int)CEffPatternInstance.STATUS.PAUSE) != 0)
                        {
                            cont = false;
                        }

                        if ((status & (int)CEffPatternInstance.STATUS.STOP_EM) != 0)
                        {
                            pinst.ResetStatusBit((int)CEffPatternInstance.STATUS.STOP_EM);
                        }

                        if ((status & (int)CEffPatternInstance.STATUS.PRE_LP) != 0)
                        {
                            // With a preload of 30 and no other bits, loop_num becomes 31 for this
                            // call only.
                            loop_num += ep.GetPreLoopNum();
                            pinst.ResetStatusBit((int)CEffPatternInstance.STATUS.PRE_LP);
                        }
                    }

                    if (cont)
                    {
                        for (int i = 0; i < loop_num; i++)
                        {
                            // A zero result ends this instance's steps for this call, and with
                            // AUTO_DEL the instance is deleted.
                            if (ep.Step(step, pinst) == 0)
                            {
                                // 自動削除属性がある
                                if ((pinst.GetStatus() & (int)CEffPatternInstance.STATUS.AUTO_DEL) != 0)
                                {
                                    DeleteEffect(pinst.m_Handle);
                                }
                                break;		// 中断
                            }
                        }
                    }
                }
            }

            // パターンをここで削除する（ディスプレイリストつくってにゃくてもよくなる）
            while (true)
            {
                CEffectPattern ep;
                // Each deletion unlinks the pattern from the draw list, so the scan restarts from
                // the head after one; the loop ends once a full pass finds nothing and ep is null.
                for (ep = m_pDrawEffectTop; ep != null; ep = ep.m_pDrawNext)
                {
                    if (ep.isAutoDelete() && 
                        !ep.HaveInstance())
                    {
                        DeleteEffectPattern(ep.m_Handle);
                        break;
                    }
                }
                if (ep == null)
                {
                    break;
                }
            }
        }

        //	エフェクトの描画開始
        public void BeginDrawEffect(DRAW_INFO info)
        {
            // Creates a fresh draw list on each call and EndDrawEffect must follow to delete it.
            // Patterns with DrawOff set, instances with DRAW_OFF, and instances whose reference
            // frame has bit 0 of its draw attribute clear are skipped, while instances with no
            // reference frame are drawn.
            m_pDrawList = new CEffectDrawList();
            Debug.Assert(!(m_pDrawList == null));

            if (m_pDrawList == null)
            {
                return;
            }

            m_pDrawList.Create(m_TexbTblNum, m_TexbTop);

            m_draw_cnt = (m_draw_cnt < max_counter) ? (m_draw_cnt + 1) : 0;//インクリメント

            if (m_pDrawList == null)
            {
                return;
            }

            for (CEffectPattern ep = m_pDrawEffectTop; ep != null; ep = ep.m_pDrawNext)
            {
                if (ep.GetDrawOffFlag())
                {
                    continue;
                }

                for (CEffPatternInstance pinst = ep.m_InstanceTop; pinst != null; pinst = pinst.m_pDrawNext)
                {
                    if ((pinst.GetStatus() & (int)CEffPatternInstance.STATUS.DRAW_OFF) != 0)
                    {
                        continue;
                    }

                    mgCFrame refframe = pinst.GetRefFrame();
                    if (refframe != null)
                    {
                        if ((refframe.GetDrawAttr() & 1) == 0)
                        {
                            continue;
                        }
                    }

                    ep.Draw(m_pDrawList, pinst);
                }
            }
        }

        //	エフェクトの描画終了
        public void EndDrawEffect()
        {
            if (m_pDrawList != null)
            {
                m_pDrawList.Delete();
            }

            m_pDrawList = null;
        }

        // すべてのエフェクトパターンをぶっころす
        public void DeleteAllEffectPattern()
        {
            // Does nothing before Create has built the pattern manager.
            if (m_EffPtnMan == null)
            {
                return;
            }

            for (int i = m_EffPtnMan.GetListSize() - 1; i >= 0; i--)
            {
                Handle hdl = m_EffPtnMan.GetHandleIndex(i);
                
                DeleteEffectPattern(hdl);
            }
        }

        // ECベースの削除
        public int DeleteEffectPatternAtLevel(int level)
        {
            // Returns how many patterns were removed; level -1 matches the patterns
            // DisguiseChrAsEfp creates.
            int deleate_cnt = 0;
            for (int i = m_EffPtnMan.GetListSize() - 1; i >= 0; i--)
            {
                Handle hdl = m_EffPtnMan.GetHandleIndex(i);
                CEffectPattern ptn = GetEffectPattern(hdl);
                if (ptn != null && ptn.m_level == level)
                {
                    DeleteEffectPattern(hdl);
                    deleate_cnt++;
                }
            }
            return deleate_cnt;
        }

        public void DeleteAllEffect()
        {
        }
        
        ~CEffectMngr()
        {
            // Runs Delete when the garbage collector finalises the manager.
            Delete();
        } 

        // メモリ取得	// すめません。になります
        public mgCMemory GetPtnMemory()
        {
            return m_PtnMemory;
        }

        public mgCMemory GetInstMemory()
        {
            return m_InstMemory;
        }

        //	ハンドルからエフェクトパターン取得
        public CEffectPattern GetEffectPattern(Handle hdl)
        {
            return m_EffPtnMan.GetData(hdl);
        }

        //	エフェクトパターンを削除する
        public void DeleteEffectPattern(CEffectPattern ptn)
        {
            // Only releases the pattern's emitter character; unlinking and unregistering are done
            // by the handle overload that calls this.
            if (ptn == null)
            {
                return;
            }

            // エミッタ用キャラクター破棄
            if (ptn.m_Chr != null)
            {
                ptn.m_Chr.DeleteChara();
                ptn.m_Chr = null;
            }
        }

        //	ハンドルからエフェクトインスタンス取得
        public CEffPatternInstance GetEffectInstance(Handle hdl)
        {
            Handle ep_hdl;
            ep_hdl = hdl;
            object obj = m_EffInstMan.GetData(ep_hdl);
            if (obj == null)
            {
                return null;
            }
            return (CEffPatternInstance)obj;
        }

        //	エフェクトインスタンスを削除する
        public void DeleteEffectInstance(CEffPatternInstance inst)
        {
            if (inst == null)
            {
                return;
            }
            // Unlinks the instance from its owning pattern only; DeleteEffect removes the handle
            // from the instance manager afterwards.
            CEffectPattern ep = inst.m_pEffPtn;
            ep.DelDrawInstance(inst);
        }

        //	インスタンス内部メモリ破棄
        public void DeleteInstMemory()
        {
            // インスタンス削除 全部
            DeleteAllEffect();

            // Drops the user registration on the instance memory and clears the field.
            if (m_InstMemory != null)
            {
                m_InstMemory.DeleteUser();
            }
            m_InstMemory = null;
        }

        //	エフェクトリストを繋げる
        public void AddEffectDrawList(CEffectPattern add)
        {
            // A pattern with a neighbour, or at the head, is already linked; returning keeps it
            // from being inserted twice, so CreateEffect can call this for every new instance.
            if (add.m_pDrawNext != null || add.m_pDrawPrev != null ||
                add == m_pDrawEffectTop)
            {
                return;
            }
            add.m_pDrawNext = m_pDrawEffectTop;
            if (m_pDrawEffectTop != null)
            {
                m_pDrawEffectTop.m_pDrawPrev = add;
            }
            m_pDrawEffectTop = add;
        }

        //	エフェクトリストから外す
        public void DelEffectDrawList(CEffectPattern del)
        {
            // Unlinked patterns are ignored. After unlinking, both links are cleared, which lets
            // AddEffectDrawList treat the pattern as free again.
            if (m_pDrawEffectTop != del && del.m_pDrawNext == null && del.m_pDrawPrev == null)
            {
                return;
            }

            if (del.m_pDrawPrev == null)
            {
                if (del.m_pDrawNext != null)
                {
                    del.m_pDrawNext.m_pDrawPrev = null;
                }
                m_pDrawEffectTop = del.m_pDrawNext;
            }
            else
            {
                del.m_pDrawPrev.m_pDrawNext = del.m_pDrawNext;
                if (del.m_pDrawNext != null)
                {
                    del.m_pDrawNext.m_pDrawPrev = del.m_pDrawPrev;
                }
            }

            del.m_pDrawNext = null;
            del.m_pDrawPrev = null;
        }

        // テクスチャブロックテーブル
        public void CreateTexbTbl(int texb_top, int texb_num)
        {
            // The top is only taken when num is positive: (8, 4) sets top 8 and count 4, while (8,
            // 0) sets count 0 and keeps the earlier top.
            m_TexbTblNum = texb_num;
            if (m_TexbTblNum > 0)
            {
                m_TexbTop = texb_top;
            }
        }

        public void DeleteTexbTbl()
        {
            m_TexbTblNum = m_TexbTop = 0;
        }

    }
}
