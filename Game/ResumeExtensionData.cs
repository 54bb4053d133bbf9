/*
 * Records runtime changes to map objects and function points so a suspended game can restore them,
 * and moves that record into and out of a CSuspendData. Changes live in static lists keyed by an
 * id plus two name strings, and the SetEoh* methods mark which of position, rotation, scale and
 * enable were touched with bits 1, 2, 4 and 8 in mType. SetSaveData first refreshes every recorded
 * entry from the live scene through UpdateResumeData, then copies the lists into arrays on the
 * suspend data. Resume walks those arrays, applies each marked value to the matching scene object
 * and records it again, then calls ResumeForMapJump for the scalar settings. InitResumeData
 * empties the record, and many entry points call it first when the lists were never allocated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResumeExtensionData
{
      /// <summary>
      /// Fixed 32-slot table that lets callers name an object identity by a small slot number
      /// instead of repeating id and names. It is allocated by InitResumeData together with the
      /// three lists, so a null here means none of the four collections exist yet.
      /// </summary>
      private static MAP_PARTS_ID[] mEohList = null;
      /// <summary>
      /// One entry per distinct id, name0 and name1. Entries are only appended, and only
      /// InitResumeData removes them, which keeps the indexes returned by GetEohHistoryIdx valid.
      /// </summary>
      private static List<MAP_PARTS_MOD_DATA> mEohHistory;
      /// <summary>
      /// Keyed by id, name0, name1 and the field flag, so one identity can appear twice, once for
      /// each field value.
      /// </summary>
      private static List<FUNC_POINT_ENABLE> mFuncHistory;
      /// <summary>
      /// Each id is stored at most once; SetDestroyTaru drops repeats.
      /// </summary>
      private static List<string> mTaruDestroy;
      /// <summary>
      /// Copied unchanged into the suspend data; InitResumeData does not reset it.
      /// </summary>
      private static string mPttFname;
      /// <summary>
      /// Holds 0 when never set, 1 for false and 2 for true. SetSaveData writes ResumeEncountFlag
      /// only when this is non-zero. InitResumeData does not reset it.
      /// </summary>
      private static int mEncountFlag;

      /// <summary>
      /// Allocation happens only on the first call. Later calls reuse the same 32 slot objects and
      /// lists and only reset their contents.
      /// </summary>
      public static void InitResumeData()
      {
            if (mEohList == null)
            {
                  mEohList = new MAP_PARTS_ID[32];
                  for (int lp = 0; lp < mEohList.Length; lp++) mEohList[lp] = new MAP_PARTS_ID();
                  mEohHistory = new List<MAP_PARTS_MOD_DATA>();
                  mFuncHistory = new List<FUNC_POINT_ENABLE>();
                  mTaruDestroy = new List<string>();
            }
            for (int lp = 0; lp < mEohList.Length; lp++) mEohList[lp].Init();
            mEohHistory.Clear();
            mFuncHistory.Clear();
            mTaruDestroy.Clear();
      }

      /// <summary>
      /// obj_no indexes the fixed 32-slot table, so it must be in the range 0 to 31. The slot only
      /// names an object. No history entry is made until a SetEoh* call or RegistMapObj uses the
      /// slot.
      /// </summary>
      public static void SetEoh(int obj_no, int id, string name0, string name1)
      {
            if (mEohList == null) InitResumeData();
            // Init runs first so nothing left in the slot from an earlier object survives; only
            // the id and the two names are then set.
            mEohList[obj_no].Init();
            mEohList[obj_no].mID = id;
            mEohList[obj_no].mName0 = name0;
            mEohList[obj_no].mName1 = name1;
      }

      /// <summary>
      /// Creates the history entry for an identity with no type bits set, or reuses the existing
      /// one. UpdateResumeData refreshes every history entry, so a registered object's live state
      /// is captured at save time even if no SetEoh* call was made for it.
      /// </summary>
      public static void RegistMapObj(int id, string name0, string name1)
      {
            GetEohHistoryIdx(id, name0, name1);
      }

      /// <summary>
      /// The slot-based overloads read the identity stored in the slot by SetEoh and forward to the
      /// identity overload. The slot therefore has to be filled first for the change to land on the
      /// intended entry.
      /// </summary>
      public static void SetEohPos(int obj_no, Vector3 pos)
      {
            if (mEohList == null) InitResumeData();
            SetEohPos(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, pos.x, pos.y, pos.z);
      }

      public static void SetEohPos(int obj_no, float x, float y, float z)
      {
            if (mEohList == null) InitResumeData();
            SetEohPos(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, x, y, z);
      }

      public static void SetEohPos(int id, string name0, string name1, Vector3 pos)
      {
            SetEohPos(id, name0, name1, pos.x, pos.y, pos.z);
      }

      /// <summary>
      /// Finds or creates the entry, sets bit 1 so SetSaveData and Resume treat the position as
      /// recorded, then stores the components. Example: a first call for id 5 on an empty history
      /// appends entry 0 with mType 1. A later SetEohRot for id 5 reuses entry 0 and makes mType 3.
      /// </summary>
      public static void SetEohPos(int id, string name0, string name1, float x, float y, float z)
      {
            int hop = GetEohHistoryIdx(id, name0, name1);
            mEohHistory[hop].mType |= 1;
            mEohHistory[hop].mPos.x = x;
            mEohHistory[hop].mPos.y = y;
            mEohHistory[hop].mPos.z = z;
      }

      public static void SetEohRot(int obj_no, Vector3 rot)
      {
            if (mEohList == null) InitResumeData();
            SetEohRot(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, rot.x, rot.y, rot.z);
      }

      public static void SetEohRot(int obj_no, float x, float y, float z)
      {
            if (mEohList == null) InitResumeData();
            SetEohRot(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, x, y, z);
      }

      public static void SetEohRot(int id, string name0, string name1, Vector3 rot)
      {
            SetEohRot(id, name0, name1, rot.x, rot.y, rot.z);
      }
	
      /// <summary>
      /// Same pattern as SetEohPos, using bit 2 for rotation.
      /// </summary>
      public static void SetEohRot(int id, string name0, string name1, float x, float y, float z)
      {
            int hop = GetEohHistoryIdx(id, name0, name1);
            mEohHistory[hop].mType |= 2;
            mEohHistory[hop].mRot.x = x;
            mEohHistory[hop].mRot.y = y;
            mEohHistory[hop].mRot.z = z;
      }

      public static void SetEohScale(int obj_no, Vector3 scale)
      {
            if (mEohList == null) InitResumeData();
            SetEohScale(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, scale.x, scale.y, scale.z);
      }

      public static void SetEohScale(int obj_no, float x, float y, float z)
      {
            if (mEohList == null) InitResumeData();
            SetEohScale(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, x, y, z);
      }
      
      public static void SetEohScale(int id, string name0, string name1, Vector3 scale)
      {
            SetEohScale(id, name0, name1, scale.x, scale.y, scale.z);
      }
      
      /// <summary>
      /// Same pattern, using bit 4 for scale.
      /// </summary>
      public static void SetEohScale(int id, string name0, string name1, float x, float y, float z)
      {
            int hop = GetEohHistoryIdx(id, name0, name1);
            mEohHistory[hop].mType |= 4;
            mEohHistory[hop].mScale.x = x;
            mEohHistory[hop].mScale.y = y;
            mEohHistory[hop].mScale.z = z;
      }

      public static void SetEohEnable(int obj_no, bool enable)
      {
            if (mEohList == null) InitResumeData();
            SetEohEnable(mEohList[obj_no].mID, mEohList[obj_no].mName0, mEohList[obj_no].mName1, enable);
      }

      /// <summary>
      /// Bit 8 marks that mFlag holds a recorded enabled state.
      /// </summary>
      public static void SetEohEnable(int id, string name0, string name1, bool enable)
      {
            int hop = GetEohHistoryIdx(id, name0, name1);
            mEohHistory[hop].mType |= 8;
            mEohHistory[hop].mFlag = enable;
      }

      /// <summary>
      /// Does a linear search on the full key, including field. When nothing matches, the loop
      /// leaves lp equal to Count, so the appended entry lands at index lp and the final assignment
      /// writes to the right entry in both cases.
      /// </summary>
      public static void SetFuncPointShow(int id, string name0, string name1, bool field, bool enable)
      {
            int lp;
            FUNC_POINT_ENABLE data;
            
            // Checking one list is enough because InitResumeData allocates all of them together.
            if (mFuncHistory == null) InitResumeData();
            for (lp = 0; lp < mFuncHistory.Count; lp++) {
                if (id == mFuncHistory[lp].mID.mID &&
                    name0 == mFuncHistory[lp].mID.mName0 &&
                    name1 == mFuncHistory[lp].mID.mName1 &&
                    field == mFuncHistory[lp].mField) break;
            }
            if (lp == mFuncHistory.Count) {
                data = new FUNC_POINT_ENABLE();
                data.Init();
                data.mID.mID = id;
                data.mID.mName0 = name0;
                data.mID.mName1 = name1;
                data.mField = field;
                mFuncHistory.Add(data);
            }
            mFuncHistory[lp].mEnable = enable;
      }

      /// <summary>
      /// Compares with the stored string's Equals and returns on the first match, so ids keep the
      /// order in which they were first recorded.
      /// </summary>
      public static void SetDestroyTaru(string id)
      {
            int lp;
            
            if (mTaruDestroy == null) InitResumeData();
            for (lp = 0; lp < mTaruDestroy.Count; lp++)
                if (mTaruDestroy[lp].Equals(id)) return;
            mTaruDestroy.Add(id);
      }

      public static void SetPttFname(string fname)
      {
            mPttFname = fname;
      }

      public static void SetEncountFlag(bool flag)
      {
            // Maps true to 2 and false to 1, which keeps 0 free to mean the flag was never set.
            mEncountFlag = flag ? 2 : 1;
      }

      /// <summary>
      /// Reads the current transform and enabled state of each recorded map object in the active
      /// maps and writes them back into its entry. Every object that is found ends up with all four
      /// type bits set. Objects missing from every active map keep their last recorded values. Each
      /// SetEoh* call here finds the entry by its existing key, so the list does not grow while it
      /// is being iterated.
      /// </summary>
      public static void UpdateResumeData()
      {
            if (mFuncHistory == null) InitResumeData();
            dqCScene scene = (dqCScene)App.mainEvent.mScriptData.mEventScene;
            if (0 < mEohHistory.Count) {
                  // GetActiveMap fills the table and returns how many maps are active. A count of
                  // zero skips the whole map-object pass.
                  CMap[] table = new CMap[xscene.SCN_MAP_NUM];
                  int map_num = scene.GetActiveMap(table, xscene.SCN_MAP_NUM);
                  if (0 < map_num) {
                        for (int lp = 0; lp < mEohHistory.Count; lp++) {
                              CObjectFrame target = GetResumeMapObj(table, map_num, mEohHistory[lp].mID.mID, mEohHistory[lp].mID.mName0, mEohHistory[lp].mID.mName1);
                              if (target) {
                                    Vector3 vec;
                                    vec = target.GetPosition();
                                    SetEohPos(mEohHistory[lp].mID.mID, mEohHistory[lp].mID.mName0, mEohHistory[lp].mID.mName1, vec);
                                    vec = target.GetRotation();
                                    SetEohRot(mEohHistory[lp].mID.mID, mEohHistory[lp].mID.mName0, mEohHistory[lp].mID.mName1, vec);
                                    vec = target.GetScale();
                                    SetEohScale(mEohHistory[lp].mID.mID, mEohHistory[lp].mID.mName0, mEohHistory[lp].mID.mName1, vec);
                                    SetEohEnable(mEohHistory[lp].mID.mID, mEohHistory[lp].mID.mName0, mEohHistory[lp].mID.mName1, target.IsEnable());
                              }
                        }
                  }
            }
            if (0 < mFuncHistory.Count) {
                  for (int lp = 0; lp < mFuncHistory.Count; lp++) {
                        // If the lookup by full identity fails, the point is searched in the scene
                        // by name1 alone with the argument 6. Either way, the point's current
                        // on_flg is what gets recorded.
                        CFuncPoint target = GetResumeFuncPoint(scene, mFuncHistory[lp].mID.mID, mFuncHistory[lp].mID.mName0, mFuncHistory[lp].mID.mName1, mFuncHistory[lp].mField);
                        if (target != null) {
                              SetFuncPointShow(mFuncHistory[lp].mID.mID, mFuncHistory[lp].mID.mName0, mFuncHistory[lp].mID.mName1, mFuncHistory[lp].mField, target.on_flg);
                        }
                        else {
                              target = scene.SearchFuncPoint(mFuncHistory[lp].mID.mName1, 6);
                              if (target != null) {
                                    SetFuncPointShow(mFuncHistory[lp].mID.mID, mFuncHistory[lp].mID.mName0, mFuncHistory[lp].mID.mName1, mFuncHistory[lp].mField, target.on_flg);
                              }
                        }
                  }
            }
      }
      
      /// <summary>
      /// Fills data with the full resume record. UpdateResumeData runs first so the saved values
      /// reflect the scene at the moment of saving, not only the last explicit Set call.
      /// </summary>
      public static void SetSaveData(CSuspendData data)
      {
            int lp;
            CSuspendMapObject[] eoh = null;
            CSuspendFuncPoint[] func = null;
            string[] taru = null;
            CSuspendPttInterruptCode pttint = null;
            CPartyTalkMesManager manager;

            if (mFuncHistory == null) InitResumeData();
            UpdateResumeData();
            // Empty lists leave the arrays null rather than zero-length. Resume and the Get
            // helpers check for null before reading them.
            if (0 < mEohHistory.Count) {
                  eoh = new CSuspendMapObject[mEohHistory.Count];
                  for (lp = 0; lp < mEohHistory.Count; lp++) {
                        eoh[lp] = new CSuspendMapObject();
                        eoh[lp].Init();
                        eoh[lp].m_id = mEohHistory[lp].mID.mID;
                        eoh[lp].m_name0 = mEohHistory[lp].mID.mName0;
                        eoh[lp].m_name1 = mEohHistory[lp].mID.mName1;
                        // mType is copied so Resume applies only the fields that were recorded for
                        // this object.
                        eoh[lp].m_type = mEohHistory[lp].mType;
                        eoh[lp].m_flag = mEohHistory[lp].mFlag;
                        eoh[lp].SetPos(mEohHistory[lp].mPos);
                        eoh[lp].SetRot(mEohHistory[lp].mRot);
                        eoh[lp].SetScale(mEohHistory[lp].mScale);
                  }
            }
            if (0 < mFuncHistory.Count) {
                  func = new CSuspendFuncPoint[mFuncHistory.Count];
                  for (lp = 0; lp < mFuncHistory.Count; lp++) {
                        func[lp] = new CSuspendFuncPoint();
                        func[lp].Init();
                        func[lp].m_id = mFuncHistory[lp].mID.mID;
                        func[lp].m_name0 = mFuncHistory[lp].mID.mName0;
                        func[lp].m_name1 = mFuncHistory[lp].mID.mName1;
                        func[lp].m_field = mFuncHistory[lp].mField;
                        func[lp].m_enable = mFuncHistory[lp].mEnable;
                  }
            }
            if (0 < mTaruDestroy.Count) {
                  taru = new string[mTaruDestroy.Count];
                  for (lp = 0; lp < mTaruDestroy.Count; lp++) taru[lp] = mTaruDestroy[lp];
            }
            data.ResumeMapObj = eoh;
            data.ResumeFuncPoint = func;
            data.ResumeTaruDestroy = taru;
            data.ResumePttFname = mPttFname;
            // With the flag never set, ResumeEncountFlag keeps whatever value data already had.
            if (mEncountFlag != 0) {
                  data.ResumeEncountFlag = mEncountFlag == 2;
            }
            // The encounter distance and the RULA_FLAG value are written on every save. RULA_FLAG
            // is called with 1 here, and ResumeForMapJump calls it with 0 and the saved value.
            data.ResumeEncountLength = dq_battle.EncountMonsters.NextEncountDistance;
            data.ResumeRulaFlag = ScriptFunc.RULA_FLAG(1, false);
            // Cleared first so no earlier code survives when there is no manager or GetInterInfo
            // returns false. The out arguments write straight into the fields of pttint.
            data.ResumePttInterruptCode = null;
            manager = ScriptFunc.GetPartyTalkMesMan();
            if (manager != null) {
                  pttint = new CSuspendPttInterruptCode();
                  pttint.Init();
                  if (manager.GetInterInfo(out pttint.m_code, out pttint.m_mode, out pttint.m_x, out pttint.m_y, out pttint.m_z, out pttint.m_dist)) {
                        data.ResumePttInterruptCode = pttint;
                  }
            }
      }

      /// <summary>
      /// Applies a saved record to the current scene. For each map object, only fields whose bit is
      /// set in m_type are applied. The ResumeSet* helpers also record each applied value in the
      /// history, so a later SetSaveData carries it forward. Saved entries whose object is not
      /// found are applied to nothing and not recorded again. Destroyed ids and the PTT file name
      /// are not copied back into the static fields; IsResumeDestroyTaru reads ids straight from
      /// data.
      /// </summary>
      public static void Resume(CSuspendData data)
      {
            int lp;
            if (mFuncHistory == null) InitResumeData();
            CSuspendMapObject[] eoh = data.ResumeMapObj;
            CSuspendFuncPoint[] func = data.ResumeFuncPoint;
            dqCScene scene = (dqCScene)App.mainEvent.mScriptData.mEventScene;

            if (eoh != null) {
                  CMap[] table = new CMap[xscene.SCN_MAP_NUM];
                  int map_num = scene.GetActiveMap(table, xscene.SCN_MAP_NUM);
                  // When the scene reports no active map, every saved map-object entry is skipped.
                  if (0 < map_num) {
                        for (lp = 0; lp < eoh.Length; lp++) {
                              CObjectFrame target = GetResumeMapObj(table, map_num, eoh[lp].m_id, eoh[lp].m_name0, eoh[lp].m_name1);
                              if (target) {
                                    if ((eoh[lp].m_type & 1) != 0)
                                          ResumeSetMapPos(target, eoh[lp].m_id, eoh[lp].m_name0, eoh[lp].m_name1, eoh[lp].m_posx, eoh[lp].m_posy, eoh[lp].m_posz);
                                    if ((eoh[lp].m_type & 2) != 0)
                                          ResumeSetMapRot(target, eoh[lp].m_id, eoh[lp].m_name0, eoh[lp].m_name1, eoh[lp].m_rotx, eoh[lp].m_roty, eoh[lp].m_rotz);
                                    if ((eoh[lp].m_type & 4) != 0)
                                          ResumeSetMapScale(target, eoh[lp].m_id, eoh[lp].m_name0, eoh[lp].m_name1, eoh[lp].m_scalex, eoh[lp].m_scaley, eoh[lp].m_scalez);
                                    if ((eoh[lp].m_type & 8) != 0)
                                          ResumeSetMapEnable(target, eoh[lp].m_id, eoh[lp].m_name0, eoh[lp].m_name1, eoh[lp].m_flag);
                              }
                        }
                  }
            }
            if (func != null) {
                  for (lp = 0; lp < func.Length; lp++) {
                        CFuncPoint target = GetResumeFuncPoint(scene, func[lp].m_id, func[lp].m_name0, func[lp].m_name1, func[lp].m_field);
                        if (target != null) {
                              ResumeSetFuncPointEnable(target, func[lp].m_id, func[lp].m_name0, func[lp].m_name1, func[lp].m_field, func[lp].m_enable);
                        }
                        else {
                              // Uses the same fallback as UpdateResumeData: a scene-wide search by
                              // name1 with the argument 6.
                              target = scene.SearchFuncPoint(func[lp].m_name1, 6);
                              if (target != null) {
                                    ResumeSetFuncPointEnable(target, func[lp].m_id, func[lp].m_name0, func[lp].m_name1, func[lp].m_field, func[lp].m_enable);
                              }
                        }
                  }
            }
            // The scalar settings are applied even when both arrays are null.
            ResumeForMapJump(data);
      }

      /// <summary>
      /// Applies only the scalar settings, each one only when it is present or reported as enabled
      /// by data. Resume ends with this call, and it can also be called on its own to apply these
      /// settings without touching map objects.
      /// </summary>
      public static void ResumeForMapJump(CSuspendData data)
      {
            if (data.ResumePttFname != null) ScriptFunc.PTT_ACTIVE_FNAME(data.ResumePttFname);
            if (data.IsEnableResumeEncountFlag()) ScriptFunc.ENCOUNT_FLAG(data.ResumeEncountFlag);
            if (data.IsEnableResumeEncountLength()) dq_battle.EncountMonsters.NextEncountDistance = data.ResumeEncountLength;
            if (data.IsEnableResumeRulaFlag()) ScriptFunc.RULA_FLAG(0, data.ResumeRulaFlag);
            if (data.ResumePttInterruptCode != null) {
                  ScriptFunc.PTT_INTERRUPT_CODE(data.ResumePttInterruptCode.m_code, data.ResumePttInterruptCode.m_mode, data.ResumePttInterruptCode.m_x,
                                                data.ResumePttInterruptCode.m_y, data.ResumePttInterruptCode.m_z, data.ResumePttInterruptCode.m_dist);
            }
      }
      
      /// <summary>
      /// Answers from the saved data, not from mTaruDestroy. Null data, a null array and null
      /// entries all count as not destroyed.
      /// </summary>
      public static bool IsResumeDestroyTaru(CSuspendData data, string id)
      {
            int lp;

            if (data == null) return false;
            if (data.ResumeTaruDestroy == null) return false;
            for (lp = 0; lp < data.ResumeTaruDestroy.Length; lp++) {
                  if (data.ResumeTaruDestroy[lp] != null && data.ResumeTaruDestroy[lp].Equals(id)) return true;
            }
            return false;
      }

      /// <summary>
      /// Looks up a saved position by exact id and names. pos is zeroed before the search, so a
      /// false return leaves it zero. The exception is null data, which returns before pos is
      /// touched. The search runs only when the scene reports at least one active map, and the
      /// m_type bits are not consulted.
      /// </summary>
      public static bool GetResumeEohPos(CSuspendData data, int id, string name0, string name1, ref Vector3 pos)
      {
            int lp;
            
            if (data == null) return false;
            dqCScene scene = (dqCScene)App.mainEvent.mScriptData.mEventScene;
            CSuspendMapObject[] eoh = data.ResumeMapObj;
            pos = Vector3.zero;
            if (eoh != null) {
				  CMap[] table = new CMap[xscene.SCN_MAP_NUM];
                  int map_num = scene.GetActiveMap(table, xscene.SCN_MAP_NUM);
                  if (0 < map_num) {
                        for (lp = 0; lp < eoh.Length; lp++) {
                              if (eoh[lp].m_id == id && eoh[lp].m_name0 == name0 && eoh[lp].m_name1 == name1) {
                                    pos.x = eoh[lp].m_posx;
                                    pos.y = eoh[lp].m_posy;
                                    pos.z = eoh[lp].m_posz;
                                    return true;
                              }
                        }
                  }
            }
            return false;
      }

      /// <summary>
      /// Matches the full key, including field. enable is cleared before the search, so a false
      /// return leaves it false, except for null data, which returns before enable is touched.
      /// </summary>
      public static bool GetResumeFuncPoint(CSuspendData data, int id, string name0, string name1, bool field, ref bool enable)
      {
            int lp;
            
            if (data == null) return false;
            CSuspendFuncPoint[] func = data.ResumeFuncPoint;
            enable = false;
            if (func != null) {
                  for (lp = 0; lp < func.Length; lp++) {
                        if (func[lp].m_id == id && func[lp].m_name0 == name0 && func[lp].m_name1 == name1 && func[lp].m_field == field) {
                              enable = func[lp].m_enable;
                              return true;
                        }
                  }
            }
            return false;
      }

      /// <summary>
      /// Returns the index of the entry for the identity, appending a freshly initialised entry
      /// when there is none. Example: with three entries and no match, the loop ends with lp at 3,
      /// the append puts the new entry at index 3, and 3 is returned. The names are string ==
      /// comparisons, which compare contents.
      /// </summary>
      private static int GetEohHistoryIdx(int id, string name0, string name1)
      {
            int lp;

            if (mEohList == null) InitResumeData();
            for (lp = 0; lp < mEohHistory.Count; lp++) {
                  if (id == mEohHistory[lp].mID.mID &&
                      name0 == mEohHistory[lp].mID.mName0 &&
                      name1 == mEohHistory[lp].mID.mName1) break;
            }
            if (lp == mEohHistory.Count) {
                  MAP_PARTS_MOD_DATA data = new MAP_PARTS_MOD_DATA();
                  data.Init();
                  data.mID.mID = id;
                  data.mID.mName0 = name0;
                  data.mID.mName1 = name1;
                  mEohHistory.Add(data);
            }
             return lp;
      }

      /// <summary>
      /// An id of -1 selects lookup by name0; any other id is looked up by number. The first active
      /// map that has the part wins. An empty name1 returns the part itself, otherwise the piece
      /// named name1 inside it. A missing part or piece gives null.
      /// </summary>
      private static CObjectFrame GetResumeMapObj(CMap[] table, int map_num, int id, string name0, string name1)
      {
            CMapParts parts = null;
            CMapPiece piece = null;
            CObjectFrame target = null;

            if (0 < map_num) {
                  if (id != -1) {
                        for (int lp = 0; lp < map_num; lp++) {
                              parts = table[lp].GetPlaceParts(id);
                              if (parts) break;
                        }
                  }
                  else {
                        for (int lp = 0; lp < map_num; lp++) {
                              parts = table[lp].GetPlaceParts(name0);
                              if (parts) break;
                        }
                  }
                  if (parts) {
                        if (name1 == string.Empty) {
                              target = parts;
                        }
                        else {
                              piece = parts.SearchPiece(name1);
                              if (piece) target = piece;
                        }
                  }
            }
            return target;
      }

      /// <summary>
      /// When field is true, the map is the first entry of field_sub.FldLightMap; otherwise it is
      /// the scene's main map. With id -1, a non-empty name0 picks the part by name, and an empty
      /// name0 searches the map's own function points. Otherwise the part is found by id. In every
      /// case name1 names the point, and null comes back when the map, part or point is missing.
      /// </summary>
      private static CFuncPoint GetResumeFuncPoint(dqCScene scene, int id, string name0, string name1, bool field)
      {
            CMap map;
            CMapParts parts = null;
            CFuncPoint point = null;
            
            if (field) {
                  map = field_sub.FldLightMap[0].pMap;
            }
            else {
                  map = scene.GetMainMap();
            }
            if (map != null) {
                  if (id == -1) {
                        if (name0.Length > 0) {
                              parts = map.GetPlaceParts(name0);
                              if (parts != null) point = parts.FuncPointMngr.Search(name1);
                        }
                        else {
                              point = map.FuncPointMngr.Search(name1);
                        }
                  }
                  else {
                        parts = map.GetPlaceParts(id);
                        if (parts != null) point = parts.FuncPointMngr.Search(name1);
                  }
            }
            return point;
      }

      /// <summary>
      /// Each ResumeSet* helper applies the value to the live object and then records the same
      /// value, so the history matches what was restored.
      /// </summary>
      private static void ResumeSetMapPos(CObjectFrame target, int id, string name0, string name1, float x, float y, float z)
      {
            target.SetPosition(x, y, z);
            SetEohPos(id, name0, name1, x, y, z);
      }

      private static void ResumeSetMapRot(CObjectFrame target, int id, string name0, string name1, float x, float y, float z)
      {
            target.SetRotation(x, y, z);
            SetEohRot(id, name0, name1, x, y, z);
      }

      private static void ResumeSetMapScale(CObjectFrame target, int id, string name0, string name1, float x, float y, float z)
      {
            target.SetScale(x, y, z);
            SetEohScale(id, name0, name1, x, y, z);
      }

      private static void ResumeSetMapEnable(CObjectFrame target, int id, string name0, string name1, bool enable)
      {
            target.Show(enable);
            SetEohEnable(id, name0, name1, enable);
      }

      private static void ResumeSetFuncPointEnable(CFuncPoint target, int id, string name0, string name1, bool field, bool enable)
      {
            // Sets the live flag and then records it under the full key, including field.
            target.on_flg = enable;
            SetFuncPointShow(id, name0, name1, field, enable);
      }
}
