/*
 * Emulates a linear stack allocator over managed byte buffers. A stack holds a buffer start
 * (stack_top), a capacity and a pointer sp, both counted in 16-byte units; each allocation returns
 * the address at sp and advances it, and Clear resets sp. InheritMemory lets a child stack borrow
 * the unused tail of a parent's buffer and locks the parent until InheritClear. The mg_memory
 * helpers create managed objects directly without using their stack argument and convert byte
 * sizes to 16-byte units. Heap and block status methods are empty or report zeros.
 */
using System;
using UnityEngine;

public static class mg_memory
{
    /// <summary>
    /// One stack unit is this many bytes; every size and offset conversion divides or multiplies by
    /// it.
    /// </summary>
    public const int MG_STACK_SIZE = 16;


    /// <summary>
    /// Incremented by each mgCMemory constructor and not decremented here.
    /// </summary>
    public static int DebugGetMemoryCount = 0;


    /// <summary>
    /// The stack argument is not used; the table is filled with num new instances.
    /// </summary>
    static public T[] NEW_TABLE<T>(mgCStack stack, int num)where T : class,new()
    {
        T[] ret = new T[num];
        for (int i = 0; i < num; i++)
        {
            ret[i] = new T();
        }
        return (ret);
    }

    public static T[] NEW_sTABLE<T>(mgCStack stack, int num) where T : struct
    {
        // Elements keep default values.
        T[] ret = new T[num];

        return (ret);
    }

    static public T NEW<T>(mgCStack stack) where T :new()
    {
        T ret = new T();
        return ret;
    }

    static public T mgNEW<T>(mgCStack stack) where T : new()
    {
        return (NEW<T>(stack));
    }

    static public T mg_new<T>(mgCStack stack) where T: new()
    {
        return (NEW<T>(stack));
    }

    public static ClassList<T> mg_new<T>(mgCStack stack, int num) where T : new()
    {
        ClassList<T> ret = new ClassList<T>(num, true);
        return (ret);
    }

    /// <summary>
    /// Rounds size up to a multiple of algn, which must not be zero. Example: (20,16) gives 32 and
    /// (32,16) gives 32.
    /// </summary>
    public static int algn_size(int size, int algn)
    {
        if ((size % algn) != 0)
        {
            return (((size / algn) * algn) + algn);
        }
        else
        {
            return ((size / algn) * algn);
        }
    }

    public static int algn16_size(int size)
    {
        return (algn_size(size, MG_STACK_SIZE));
    }

    public static int algn64_size(int size)
    {
        return (algn_size(size, 64));
    }

    public static int algn128_size(int size)
    {
        return (algn_size(size, 128));
    }

    /// <summary>
    /// Converts bytes to units rounding up. Example: 20 bytes gives 2 units.
    /// </summary>
    public static int byte_to_stack_size(int size)
    {
        if (size % MG_STACK_SIZE != 0)
        {
            return (size / MG_STACK_SIZE + 1);
        }
        else
        {
            return (size / MG_STACK_SIZE);
        }
    }

    public static BytePtr MALLOC(mgCStack stack, int size)
    {
        // Example: 20 bytes round to 32, which is 2 units.
        return stack.stAlloc(algn16_size(size) / MG_STACK_SIZE);
    }
    public static BytePtr mgMALLOC(mgCStack stack, int size)
    {
        return (MALLOC(stack, size));
    }
    public static int GetConvertSize(int size1_16)
    {
        // Units to bytes; GetReverseSize goes back the other way, truncating any remainder.
        return size1_16 * MG_STACK_SIZE;
    }
    public static int GetReverseSize(int size)
    {
        return (size / MG_STACK_SIZE);
    }

};

public struct DELETE_KEY
{
    /// <summary>
    /// Equality and hashing use only this value.
    /// </summary>
    uint val;

    public DELETE_KEY(uint val)
    {
        this.val = val;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is DELETE_KEY)) return false;

        return (val == ((DELETE_KEY)obj).val);
    }

    public override int GetHashCode()
    {
        return val.GetHashCode();
    }

    public override string ToString()
    {
        return val.ToString();
    }

    public static implicit operator uint(DELETE_KEY dk)
    {
        return dk.val;
    }

    public static implicit operator DELETE_KEY(uint v)
    {
        return new DELETE_KEY(v);
    }

    public static implicit operator DELETE_KEY(CppClass c)
    {
        // Keyed by the object's hash code cast to uint.
        return new DELETE_KEY((uint)c.GetHashCode());
    }
}

public class mgCStack : mgCMemory
{
    public mgCStack()
    { }
}

public class mgCMemory : CppClass
{
    private const int MEM_LINK_SIZE = 1;

    public class MEM_LINK
    {
        public MEM_LINK next;
        public MEM_LINK prev;
        public uint used_size;
        public uint link_ofs;

        public MEM_LINK()
        {
            used_size = 0;
            link_ofs = 0;
        }
    }


    /// <summary>
    /// Marks InheritSp as having no saved pointer and is the default sizeFlag of InheritMemory.
    /// </summary>
    public const int INHERIT_ALL = (-1);

    public enum FLDMEM_ALC
    {
        NORMAL,
        REVERSE
    }

    public MEM_LINK UsedBlock = new MEM_LINK();
    public MEM_LINK EndBlock = new MEM_LINK();


    public enum STACK_ALLOC
    {
        STACK_ALLOC_TOP = 1,
        STACK_ALLOC_LARGE,
        STACK_ALLOC_LARGE_THAN,
    }

    public string name;

    public int heap_size;
    public BytePtr heap;
    public MEM_LINK stack_link = new MEM_LINK();
    public bool lock_;
    public int UserCount;
    public BytePtr stack_top;
    /// <summary>
    /// sp and stack_size count 16-byte units; InheritSp holds the sp saved when a child inherits.
    /// </summary>
    public int sp;
    public int InheritSp;
    public int stack_size;
    public int InheritFlag = 0;
    public FLDMEM_ALC search_type;
    public mgCStack parent;
    public mgCStack sister;
    public mgCStack brother;
    public mgCStack child;

    public BytePtr inherit_old_stack;
    public int inherit_old_stack_size;

    private static int mem_id;

    public mgCMemory()
    {
        mg_memory.DebugGetMemoryCount++;

        mem_id = 0;
        // Init sets stack_link to null after the field initializer created it.
        Init();
    }

    public void Init()
    {
        name = string.Empty;
        heap_size = 0;
        heap = BytePtr.Null;
        lock_ = false;
        UserCount = 0;
        stack_top = BytePtr.Null;
        sp = 0;
        stack_size = 0;
        stack_link = null;
        parent = null;
        sister = null;
        brother = null;
        child = null;
        InheritSp = INHERIT_ALL;//-1
        InheritFlag = 0;
    }

    public void SetName(string n)
    {
        name = n;
    }

    public void SetHeapMem(BytePtr hp_adr, int size)
    {
        heap = hp_adr;
        heap_size = size;
    }

    public BytePtr GetHeapMem(out int size)
    {
        size = heap_size;
        return heap;
    }

    public BytePtr Malloc(int size1_16)
    {
        // A missing heap is only logged; the allocation goes on.
        if (heap.isNull)
        {
            Debug.LogError("null です");
        }

        // Size is in 16-byte units. Unlike stAlloc, neither lock_ nor capacity is checked, and sp
        // advances even when no buffer is set and the result is null.
        BytePtr ret = GetPointHeapData(sp);
        sp += size1_16;
        UserCount++;

        return ret;
    }

    public BytePtr Malloc64(int size)
    {
        // Example: 100 bytes round to 128 bytes, which is 8 units.
        return Malloc(mg_memory.GetReverseSize(mg_memory.algn64_size(size)));
    }

    public T Malloc<T>()where T :new()
    {
        return new T();
    }

    public T[] Malloc<T>(int count)where T : new()
    {
        T[] ret = new T[count];

        if (typeof(T).IsClass)
        {
            // Class elements are instantiated; value-type elements keep defaults.
            for (int i = 0; i< count; i++)
            {
                ret[i] = new T();
            }
        }

        return ret;
    }

    public BytePtr MallocR(int size)
    {
        return BytePtr.Null;
    }
    public void Free(BytePtr adr)
    {
    }

    public void Free(byte[] adr)
    {
    }
    public void Free(object adr)
    {
    }

    public BytePtr StartStackMode(int mode = (int)STACK_ALLOC.STACK_ALLOC_LARGE, int size = 0, int align = 64)
    {
        Debug.Assert(!IsStackMode());

        // Returns the existing buffer start when SetBuffer or InheritMemory has already set one.
        if (GetTopAddress() != BytePtr.Null)
        {
            return GetTopAddress();
        }

        // init stack
        stack_top = GetAddress();
        if ((stack_top != BytePtr.Null) && (stack_top.remain < 0))
        {
            Debug.Log("Stack Wrong name=" + name + " : sp=" + sp +
                   " : stack_size=" + stack_size + " : remain=" + stack_top.remain);
        }

        return stack_top;
    }
    public void EndStackMode()
    {
        // Drops the buffer; sp and UserCount are left as they are.
        stack_size = 0;
        stack_link = null;
        stack_top = BytePtr.Null;
    }

    public bool IsStackMode()
    {
        return (stack_top.isNull == false);
    }

    public BytePtr GetPointHeapData(int currentPoint)
    {
        BytePtr newPoint = BytePtr.Null;
        if (stack_top == BytePtr.Null)
        {
            return BytePtr.Null;
        }
        // Example: currentPoint 3 gives stack_top plus 48 bytes.
        newPoint = stack_top + (mg_memory.GetConvertSize(currentPoint));
        return newPoint;
    }

    public BytePtr stAlloc(int size = 1)
    {
        // A parent locked by InheritMemory returns null and leaves sp unchanged.
        if (lock_)
        {
            return BytePtr.Null;
        }
        BytePtr ret = GetPointHeapData(sp);
        sp += size;
        UserCount++;
        // Overflow is only logged; sp stays past capacity. Example: with stack_size 4 and sp 3,
        // stAlloc(2) returns the address at 48 bytes and leaves sp at 5.
        if (sp > stack_size)
        {
            Debug.Log("Stack Over name=" + name + " : sp=" + sp +
                   " : stack_size=" + stack_size);
        }
        return ret;
    }

    public BytePtr stAlloc64(int size = 1)
    {
        if (lock_)
        {
            return BytePtr.Null;
        }

        BytePtr ret = GetPointHeapData(sp);
        // The unit count itself is rounded to 64, so stAlloc64(1) advances sp by 64 units.
        sp += mg_memory.algn64_size(size);
        UserCount++;

        if (sp > stack_size)
        {
            // Unlike stAlloc this throws, with sp already advanced.
            throw new Exception("Stack Over name=" + name + " : sp=" + sp +
                   " : stack_size=" + stack_size);
        }

        return ret;
    }

    public BytePtr stAllocTest(int size = 1)
    {
        // Only checks room; neither sp nor UserCount changes.
        if (sp + size > stack_size) return BytePtr.Null;
        BytePtr ret = GetPointHeapData(sp);
        return ret;
    }

    public void stAlign64()
    {
        // Rounds sp up to a multiple of 64 units.
        sp = mg_memory.algn_size(sp, 64);
    }

    public BytePtr stGetAddress()
    {
        return GetPointHeapData(sp);
    }

    public BytePtr stGetTopAddress()
    {
        return stack_top;
    }

    public int stGetRemain()
    {
        return stack_size - sp;
    }

    public int stGetUsed()
    {
        return sp;
    }

    public int stGetSize()
    {
        return stack_size;
    }

    public void stClear()
    {
        // Returns early when nothing was allocated since the last clear; stClearForce resets
        // regardless.
        if (UserCount == 0)
        {
            return;
        }
        UserCount = 0;
        sp = 0;
        InheritSp = INHERIT_ALL;//-1
    }

    public void stClearForce()
    {
        UserCount = 0;
        sp = 0;
        InheritSp = INHERIT_ALL;//-1
    }

    public void stSetBuffer(object buff, int s)
    {
        if (buff == null)
        {
            stack_top = BytePtr.Null;
            sp = 0;
            InheritSp = INHERIT_ALL;//-1
            stack_size = 0;
        }
        else
        {
            // A non-null object is not used as memory; a fresh buffer of s units is allocated
            // instead.
            stSetBuffer(BytePtr.Null, s);
        }
    }

    public void stSetBuffer(BytePtr buff, int size)
    {
        BytePtr mem;
        // Size is in units. Example: 4 units give a 64-byte buffer.
        int s = mg_memory.GetConvertSize(size);

        if (buff == BytePtr.Null)
        {
            // With no buffer given, a new zeroed byte array is allocated.
            mem = new BytePtr(new byte[s]);
            sp = 0;
        }
        else
        {
            mem = buff;
            sp = 0;
        }

        stack_size = size;
        stack_top = mem;

        if (stack_top.remain < 0)
        {
            throw new Exception("Stack Wrong name=" + name + " : sp=" + sp +
                " : stack_size=" + stack_size + " : remain=" + stack_top.remain);
        }
    }

    protected void Lock()
    {
        lock_ = true;
    }

    protected void UnLock()
    {
        lock_ = false;
    }

    public void RegisterUser()
    {
    }
    public void DeleteUser()
    {
    }
    public int GetUserNum()
    {
        return UserCount;
    }

    public int InheritMemory(mgCStack parent, int sizeFlag = INHERIT_ALL)
    {
        // Returns 0 without change when the parent already has a child stack; only one child can
        // inherit at a time.
        if (parent.child != null)
        {
            return 0;
        }

        SetParent(parent);

        parent.InheritSp = parent.sp;
        InheritFlag = sizeFlag;

        // inherit
        stack_top = parent.GetPointHeapData(parent.sp);
        stack_size = parent.stack_size - parent.sp;
        sp = 0;

        if (stack_top.remain < 0)
        {
            throw new Exception("Stack Wrong pname=" + parent.name + " : p.sp=" + parent.sp +
                " : p.stack_size=" + parent.stack_size + " : remain=" + stack_top.remain);

        }

        // lock
        parent.Lock();

        return 1;
    }

    public void InheritClear()
    {
        // A stack inherited with sizeFlag 0 makes this a no-op.
        if (InheritFlag == 0)
        { return; }

        parent.UnLock();
        parent.child = null;
        // sp is restored from this stack's own InheritSp when one was saved.
        if (InheritSp >= 0)
        {
            sp = InheritSp;
        }
        ResetInherit();
    }

    public mgCStack GetParent()
    {
        return parent;
    }


    public void SetParent(mgCStack p)
    {
        parent = p;

        for (mgCStack s = p; s.child != null; s = s.child) ;
        // Records p as parent and makes this stack p's only child.
        parent.child = (mgCStack)this;
    }
    public void AddBrother(mgCStack b)
    {
        // Single links; an earlier brother or child is overwritten.
        brother = b;
        b.sister = (mgCStack)this;
    }
    public void AddChild(mgCStack c)
    {
        child = c;
        c.parent = (mgCStack)this;
    }
    public void DeleteParent()
    {
        parent = null;
    }
    public void DeleteChild()
    {
        if (child != null)
        {
            // Clears the whole child chain below, deepest first.
            child.DeleteChild();
        }
        child = null;
    }

    public BytePtr Alloc(int size1_16 = 1)
    {
        return stAlloc(size1_16);
    }
    public BytePtr Alloc64(int size1_16 = 1)
    {
        return stAlloc64(size1_16);
    }
    public BytePtr AllocTest(int size1_16 = 1)
    {
        return stAllocTest(size1_16);
    }

    public void Align64()
    {
        mg_memory.algn64_size(sp);
    }

    public BytePtr GetAddress()
    {
        return stGetAddress();
    }

    public BytePtr GetTopAddress()
    {
        return stGetTopAddress();
    }

    public int GetRemain()
    {
        return stGetRemain();
    }

    public int GetUsed()
    {
        return stGetUsed();
    }

    public int GetSize()
    {
        return stGetSize();
    }

    public void Clear()
    {
        stClear();
    }

    public void ClearForce()
    {
        stClearForce();
    }

    public void ResetInherit()
    {
        InheritSp = INHERIT_ALL;//-1
        InheritFlag = 0;
    }

    /// <summary>
    /// size1_16 counts 16-byte units.
    /// </summary>
    public void SetBuffer(object buff, int size1_16)
    {
        stSetBuffer(buff, size1_16);
    }

    public void SetBuffer(BytePtr buff, int size1_16)
    {
        stSetBuffer(buff, size1_16);
    }

    public void ClearHeapMem()
    {
    }

    public void PrintLink()
    {
    }

    public void GetHeapStatus(out int free_size, out int used_size, out int used_block, out int free_block)
    {
        // Status is always reported as zero.
        free_size = used_size=used_block=free_block = 0;
    }

    public void GetBlockStart()
    {
    }

    public int GetBlockStatus(out uint start, out uint used, out uint next)
    {
        start = (used = next = 0);
        return (0);
    }

    public void GetBlockEnd()
    {
    }


}
