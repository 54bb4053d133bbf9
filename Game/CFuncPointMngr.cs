/*
 * Keeps function points in thirteen linked lists indexed by FP_TYPE value and allocated lazily,
 * with slot 0 acting as a pool that Reserve fills and AddFromReserve draws from. Add builds a
 * point of the class its type selects and appends it to that slot; Copy rebuilds another manager's
 * lists element by element. Two independent cursors walk a slot: GetStart/Get/GetEnd share the
 * field now and accept only types below 11, while GetStart2/Get2/GetEnd2 use now2 and accept all
 * thirteen. UpdateFlag, UpdateStatus and Search walk with the first cursor, so starting another
 * first-cursor walk inside one of them resets the outer walk.
 */
using UnityEngine;

public class CFuncPointMngr : CppClass {
  /// <summary>
  /// Bits are only ORed in by UpdateStatus; neither the constructor nor Initialize clears them, and
  /// Copy carries them to the destination.
  /// </summary>
  private FUNC_ST status;
  /// <summary>
  /// One list head per type value, 13 entries, or null until CreateFpTable runs; Initialize drops
  /// it again.
  /// </summary>
  private CList<CFuncPointBase>[] FpList;
  private CList<CFuncPointBase> now;
  private CList<CFuncPointBase> now2;

  public CFuncPointMngr()
  {
    Initialize();
  }
	/// <summary>
	/// Appends an already built element to its type's slot and stamps the type on its data; it
	/// returns null without linking anything when the table is missing, the element is null or the
	/// type lies outside 0..12.
	/// </summary>
	CFuncPointBase Add(FP_TYPE type, CList<CFuncPointBase> add)
	{
	  if (this.FpList == null)
	    {
	        return null;
	    }
	  if (add == null)
	    {
	        return null;
	    }
	  if (((int)type < 0) || ((int)type >= 13))
	    {
	        return null;
	    }
	  if (this.FpList[(int)type] == null)
	    {
	        this.FpList[(int)type] = add;
	    }
	  else
	    {
	        this.FpList[(int)type].AddLast(add);
	    }
	  CFuncPointBase data = add.GetData();
	  data.type = type;
	  return data;
	}
	/// <summary>
	/// Pops the head of slot 0, the reserve pool, and makes the value returned by Remove the new
	/// head; it returns null when the pool is empty.
	/// </summary>
	CList<CFuncPointBase> GetReserve()
  {
    if (FpList == null)
      {
        return null;
      }
    CList<CFuncPointBase> result;
    result = FpList[0];
    if (result == null)
      {
        return null;
      }
    FpList[0] = FpList[0].Remove();
    return result;
  }
  /// <summary>
  /// A failed allocation leaves FpList null, so later Add calls return null instead of linking.
  /// </summary>
  void CreateFpTable()
  {
    FpList = mg_memory.NEW_TABLE<CList<CFuncPointBase>>(null, 13);
    if (FpList == null)
      {
        return ;
      }
    for (int i = 0; i < 13; i++)
      {
        FpList[i] = null;
      }
  }
  /// <summary>
  /// Types below 11 get a CFuncPoint and EXTEND and RND_PLACE get a CFpPlace; any other type leaves
  /// new_fp null and the call returns null with nothing linked.
  /// </summary>
  public CFuncPointBase Add(FP_TYPE type)
  {
    CList<CFuncPointBase> list_el = mg_memory.NEW<CList<CFuncPointBase>>(null);
    CFuncPointBase new_fp = null;
    if ((int)type < 11)
      {
        new_fp = mg_memory.NEW<CFuncPoint>(null);
      }
    else
      {
        switch (type)
          {
            case FP_TYPE.EXTEND:
            case FP_TYPE.RND_PLACE:
                new_fp = mg_memory.NEW<CFpPlace>(null);
                break;
          }
      }
    if ((new_fp == null) || (list_el == null))
      {
        return null;
      }
    new_fp.Initialize();
    list_el.SetData(new_fp);
    // The table is created only on first use, after the element and its point exist.
    if (FpList == null)
      {
        CreateFpTable();
      }
    return this.Add(type, list_el);
  }
  /// <summary>
  /// Allocates num elements and num points in two tables, pairs them by index and parks every pair
  /// in slot 0 under FP_TYPE.NOT; a num of 0 or less only ensures the table exists.
  /// </summary>
  public void Reserve(int num)
  {
    if (FpList == null)
      {
        CreateFpTable();
      }
    if (num <= 0)
      {
        return ;
      }
    CList<CFuncPointBase>[] list = mg_memory.NEW_TABLE<CList<CFuncPointBase>>(null, num);
    CFuncPoint[] fp = mg_memory.NEW_TABLE<CFuncPoint>(null, num);
    if ((list == null) || (fp == null))
      {
        return ;
      }
    int i = 0;
    while (i < num)
      {
        list[i].SetData(fp[i]);
        this.Add(FP_TYPE.NOT, list[i]);
    i++;
      }
  }
  /// <summary>
  /// Only types below 11 are accepted, because the pool holds CFuncPoint objects. The popped point
  /// is re-initialized before it moves to its type slot. If the Interface check fails, the element
  /// stays linked but null is returned.
  /// </summary>
  public CFuncPoint AddFromReserve(FP_TYPE type)
  {
    if ((int)type >= 11)
      {
        return null;
      }
    CList<CFuncPointBase> list_el = this.GetReserve();
    if (list_el == null)
      {
        return null;
      }
    list_el.GetData().Initialize();
    CFuncPointBase fp = this.Add(type, list_el);
    if (fp.Interface(10011))
      {
        return (CFuncPoint)fp;
      }
  return null;
  }
  public int GetNum(FP_TYPE type)
  {
    if (FpList == null)
      {
        return 0;
      }
    if (((int)type < 0) || ((int)type >= 13))
      {
        return 0;
      }
    if (FpList[(int)type] == null)
      {
        return 0;
      }
  return FpList[(int)type].GetNum();
  }
  public int Step(FP_TYPE type, CFuncPointCheck chk)
  {
  return UpdateFlag(type, chk);
  }
  /// <summary>
  /// Re-evaluates the work_flag of every point in the slot against chk and returns how many passed;
  /// types 11 and 12 are rejected by GetStart and give 0.
  /// </summary>
  public int UpdateFlag(FP_TYPE type, CFuncPointCheck chk)
  {
    this.GetStart(type);
    int k = 0;
    CFuncPoint fp;
    for (; (fp = this.Get()) != null; )
      {
        fp.work_flag = fp.Check(chk);
        if (fp.work_flag)
          {
            k++;
          }
      }
    this.GetEnd();
    return k;
  }
  /// <summary>
  /// Counts points whose work_flag the last UpdateFlag set, walking the list directly, so types up
  /// to 12 are counted and no cursor is disturbed.
  /// </summary>
  public int EnableFuncNum(FP_TYPE type)
  {
    if (FpList == null)
      {
        return 0;
      }
    if (((int)type < 0) || ((int)type >= 13))
      {
        return 0;
      }
    CList<CFuncPointBase> list;
    list = FpList[(int)type];
    int num = 0;
    for (; list != null; list = list.GetNext())
      {
        CFuncPointBase fp = list.GetData();
        if (fp.work_flag)
          {
            num++;
          }
      }
  return num;
  }
  /// <summary>
  /// Loops over types 1 to 12, but GetStart yields nothing from 11 on. Every point found sets
  /// ENABLE plus its type's bits; for example, one FIRE point with nonzero plight adds FIRE,
  /// FIRE_EFF, SOUND and P_LIGHT.
  /// </summary>
  public void UpdateStatus()
  {
    int l = 1;
    while (l < 13)
      {
        this.GetStart((FP_TYPE) l);
        FUNC_ST type = FUNC_ST.DISABLE;
        CFuncPoint fp;
        for (; (fp = this.Get()) != null; )
          {
            this.status |= FUNC_ST.ENABLE;
            switch ((FP_TYPE) l)
              {
                case FP_TYPE.START:
                    type |= FUNC_ST.EFFECT;
                    break;
                case FP_TYPE.FLARE:
                    type |= FUNC_ST.FLARE;
                    type |= FUNC_ST.FIRE_EFF;
                    if (fp.fire_data.plight != 0)
                      {
                        type |= FUNC_ST.P_LIGHT;
                      }
                    break;
                case FP_TYPE.FIRE:
                    type |= FUNC_ST.FIRE;
                    type |= FUNC_ST.FIRE_EFF;
                    type |= FUNC_ST.SOUND;
                    if (fp.fire_data.plight != 0)
                      {
                        type |= FUNC_ST.P_LIGHT;
                      }
                    break;
                case FP_TYPE.LIGHT:
                    type |= FUNC_ST.LIGHT;
                    if (fp.light_data.type == FP_LTYPE.POINT)
                      {
                        type |= FUNC_ST.P_LIGHT;
                      }
                    break;
                case FP_TYPE.SOUND:
                    type |= FUNC_ST.SOUND;
                    break;
                case FP_TYPE.EVENT:
                    type |= FUNC_ST.EVENT;
                    break;
                default:
                    break;
              }
            this.status |= type;
          }
        this.GetEnd();
    l++;
      }
  }
  public FUNC_ST GetFuncStatus()
  {
  return this.status;
  }
  public void GetStart(FP_TYPE type)
  {
    now = null;
    if (FpList == null)
      {
        return ;
      }
    if (((int)type < 0) || ((int)type >= 11))
      {
        return ;
      }
    now = FpList[(int)type];
  }
  /// <summary>
  /// Returns the current element and advances the cursor; data that is not a CFuncPoint comes back
  /// as null through the as cast, which ends the caller's loop at that element.
  /// </summary>
  public CFuncPoint Get()
  {
    CList<CFuncPointBase> owner;
    if (now == null)
      {
        return null;
      }
    owner = now;
    now = now.GetNext();
  return owner.GetData() as CFuncPoint;
  }
  public void GetEnd()
  {
    now = null;
  }
  /// <summary>
  /// Returns the first point whose name matches under Conversion.strcmpi, scanning types in
  /// ascending order and each list from its head; the inner break still reaches GetEnd, which
  /// resets the cursor.
  /// </summary>
  public CFuncPoint Search(string name)
  {
    CFuncPoint fp;
    fp = null;
    for (int i = 1; i < 13; i++)
      {
        this.GetStart((FP_TYPE) i);
        CFuncPoint fpt;
        for (; (fpt = this.Get()) != null; )
          {
            if (Conversion.strcmpi(fpt.name, name) == 0)
              {
                fp = fpt;
                break;
              }
          }
        this.GetEnd();
        if (fp != null)
          {
            break;
          }
      }
  return fp;
  }
  /// <summary>
  /// Only the head element's interface is tested: if it fails, the whole walk is empty, and if it
  /// passes, later elements are returned unchecked.
  /// </summary>
  public void GetStart2(FP_TYPE type, int _interface)
  {
    now2 = null;
    if (FpList == null)
      {
        return ;
      }
    if (((int)type < 0) || ((int)type >= 13))
      {
        return ;
      }
    now2 = FpList[(int)type];
    if (now2 != null)
      {
        CFuncPointBase fp = now2.GetData();
        if ((fp != null) && (!fp.Interface(_interface)))
          {
            now2 = null;
          }
      }
  }
  public CFuncPointBase Get2()
  {
    CFuncPointBase fp;
    if (now2 == null)
      {
        return null;
      }
    fp = now2.GetData();
    now2 = now2.GetNext();
  return fp;
  }
  public void GetEnd2()
  {
    now2 = null;
  }
  /// <summary>
  /// Clears dest's table, then for each source element lets dest.Add build a fresh point of the
  /// class its type selects. Fields are copied only when both points report the same Iam. A failed
  /// Add stops that slot, and the method returns true in every case.
  /// </summary>
  public bool Copy(CFuncPointMngr dest)
  {
    dest.Initialize();
    if (FpList == null)
    {
        dest.FpList = null;
    }
    else
    {
    for (int i = 0; i < 13; i++)
      {
        for (CList<CFuncPointBase> list = FpList[i]; list != null; list = list.GetNext())
          {
            CFuncPointBase fp = dest.Add((FP_TYPE)i);
            if (fp == null)
              {
                break;
              }
            CFuncPointBase src_fp = list.GetData();
            if (src_fp.Iam() == fp.Iam())
              {
                switch ((GCID) src_fp.Iam())
                  {
                    case GCID.GCID_CFuncPoint:
                        ((CFuncPoint)fp).CopyFrom((CFuncPoint)src_fp);
                        break;
                    case GCID.GCID_CFuncPointBase:
                        fp.CopyFrom(src_fp);
                        break;
                    case GCID.GCID_CFpPlace:
                        ((CFpPlace)fp).CopyFrom((CFpPlace)src_fp);
                        break;
                  }
              }
          }
      }
    }
    dest.status = this.status;
    return true;
  }
  public void CopyFrom(CFuncPointMngr src)
  {
    src.Copy(this);
  }
  /// <summary>
  /// Drops only the table; status and both cursors keep their values.
  /// </summary>
  public void Initialize()
  {
      FpList = null;
  }
  //uses Utility.ForRenderQueue
  public void AttachTransform(UnityEngine.Transform parent) {
  // Attaches the points of slots 2, 1 and 3, in that order, using the render-queue offset of the
  // Effect category; nothing happens before the table exists.
  if (FpList == null)
  {
      return;
  }
  
  int t_render_queue_offset = Utility.ForRenderQueue.RenderQueueOffsetOf(Utility.ForRenderQueue.RenderQueueOffset.Effect);

  AttachTransform(FpList[2], parent, t_render_queue_offset);
  AttachTransform(FpList[1], parent, t_render_queue_offset);
  AttachTransform(FpList[3], parent, t_render_queue_offset);

  }
  /// <summary>
  /// For each named point, binds the child of parent found by that name and shifts the render queue
  /// of every material under it. A missing child is only logged, and only when map logging is
  /// enabled.
  /// </summary>
  void AttachTransform(CList<CFuncPointBase> list, Transform parent, int render_queue_offset)
  {
  if (list == null)
  {
      return ;
  }
  if (parent == null)
  {
      return ;
  }

  for (CList<CFuncPointBase> it = list; it != null; it = it.GetNext())
  {
    CFuncPointBase obj_data = it.GetData();
    if (obj_data != null)
      {
      string obj_name = obj_data.name;
      Transform found_node = parent.FindChild(obj_name);
      if (found_node != null)
      {
        obj_data.UnityAttachNode(found_node);

        Utility.ForRenderQueue.EnumerateRenderQueue(found_node, delegate(Utility.ForRenderQueue.Param param) {
          // Adds the offset to the shader's own queue rather than to the material's current value,
          // so repeated attaches do not accumulate; for example, shader queue 3000 with offset 10
          // gives 3010.
          param.material.renderQueue = param.material.shader.renderQueue + render_queue_offset;
        });
      }
      else if(DebugDefs.MapLogEnable){
      string parent_name = parent.name;
      // Prepends each ancestor's name on its own line, so the log lists the path from the root
      // down to parent.
      for(Transform it2 = parent.parent; it2; it2 = it2.parent)
      {
      parent_name = it2.name + "\n" + parent_name;
      }
     string tmp_new_line = parent_name;

      DebugDefs.MapLog(
              obj_name
              + (found_node ? " is found" : " is not found")
              + "\n" + tmp_new_line
              );
      }
    }
    }
    }
    }
