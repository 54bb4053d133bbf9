/*
 * Provides sound-side helpers: static IOP service and heap functions, and sndCSoundMemory, an
 * allocator that hands out uint addresses from one heap range. The allocator keeps its blocks in a
 * doubly linked list headed by TopBlock and takes new entries from a caller-supplied pool of
 * MEMORY_BLOCK objects. Each entry owns an allocation starting at alloc, plus the free gap
 * [free_top, free_end) after it, so allocating means finding a gap that is large enough and
 * splitting it. SetMemoryBlock and SetHeapMemory must both be called before allocating. Until
 * then, or when no gap or pool slot is free, the allocation methods return 0.
 */
using UnityEngine;

/*
	snd_utl
    サウンドユーティリティ
*/
public static class snd_utl
{
    public static int InitIopService()
    {
        return 0;
    }

    public static int ExitIopService()
    {
        return 0;
    }

    public static BytePtr AllocIopHeap(uint size)
    {
        return BytePtr.Null;
    }

    public static int FreeIopHeap(BytePtr adr)
    {
        return 0;
    }

    public static int TransToIOP(BytePtr buff, uint sendAddr, uint size)
    {
        return 0;
    }
    public static void StartIopService() { }
    public static void EndIopService() { }
}

/*
    sndCSoundMemory
    サウンド用メモリアロケータ
*/
public class sndCSoundMemory
{
    //=========================================================================
    //				メモリブロック
    //=========================================================================
    public class MEMORY_BLOCK
    {
        public uint			alloc; /* 割り当てられたアドレス */
        public uint			free_top; /* エンド・サイズブロックの先頭アドレス */
        public uint			free_end; /* 終端アドレス（次のブロックの先頭、この値は含まれない)*/

        public MEMORY_BLOCK	next;
        public MEMORY_BLOCK	prev;

        public MEMORY_BLOCK()
        {
        }

        //=========================================================================
        //				終端ブロックは空いているか
        //=========================================================================
        public bool IsEmpty()
        {
            // A pool slot is free while alloc is 0, and GetEmptyBlock relies on this test to find
            // unused entries. TopBlock also has alloc 0 but is private, so it is never part of the
            // pool.
            return alloc == 0;
        }

        //=========================================================================
	    //				ブロック初期化
	    //=========================================================================
        public void Init()
        {
	        next = prev = null;
	        alloc = 0;
	        free_top = free_end = 0;
        }

        //=========================================================================
        //				ブロック解除
        //=========================================================================
        public void Del()
        {
	        // Resetting alloc to 0 is what returns this slot to the pool for GetEmptyBlock.
	        Init();
        }
    };

    //=========================================================================
    //				メモリブロック（一番後ろのサイズから取得する）
    //=========================================================================
    private int					MemBlockNum;
    private MEMORY_BLOCK[]			MemoryBlock;
    private uint				HeapMem;		/* ヒープ */
    private int					HeapSize;

    private MEMORY_BLOCK		MemoryLink;
    private MEMORY_BLOCK		TopBlock = new MEMORY_BLOCK();
    //=========================================================================
    //				コンストラクタ
    //=========================================================================
    public sndCSoundMemory()
    {
        Init();
    }

    //=========================================================================
    //				空いているブロックを取得する
    //=========================================================================
    private MEMORY_BLOCK GetEmptyBlock()
    {
        // Scans the pool in order and returns the first free entry, or null if there is no pool or
        // no free entry.
        if(MemoryBlock==null) return null;
        for(int i = 0; i < MemBlockNum; i++)
            if(MemoryBlock[i].IsEmpty()) return MemoryBlock[i];
        return null;
    }

    //=========================================================================
    //				ブロックを追加する
    //=========================================================================
    private MEMORY_BLOCK AddBlock(uint size, uint align)
    {
        var t_mem = MemoryLink;				/* 領域先に追加する */
        uint	n_size = size;

        if(t_mem==null) return null;

        // The pool entry is taken and cleared before the search. If no gap fits, its alloc stays
        // 0, so the entry remains free for the next request.
        var block = GetEmptyBlock();
        if(block==null) return null;

        block.Init();
        // First fit, walking forward from TopBlock: the first gap that can hold size bytes after
        // alignment is used.
        for(t_mem=MemoryLink; t_mem!=null; t_mem=t_mem.next){
            // The gap start is rounded up to a multiple of align. align must be non-zero, because
            // % by 0 throws DivideByZeroException. Example: free_top 0x1003 with align 16 gives
            // adr 0x1010.
            var adr = t_mem.free_top;
            var a_free =0u;

            /* アドレスをalign align alignment.*/
            if((adr % align)!=0)
                adr = adr + align - adr % align;
        
            /* 領域不足 */
            if(t_mem.free_end < adr) continue;

            // The free_end < adr test just above keeps this uint subtraction from wrapping round.
            a_free = t_mem.free_end - adr;
            if (a_free >= (size))
            {
                // Example: with adr 0x1010, size 100 and free_end 0x1100, the new block gets alloc
                // 0x1010 and the gap [0x1074, 0x1100). The previous block's gap shrinks to end at
                // 0x1010, so the 13 padding bytes from 0x1003 stay in that gap. The new block is
                // then linked directly after t_mem.
                block.alloc = adr;						/* アドレス */
                block.free_top = (block.alloc + n_size);		/* サイズ分だけ加算 */
                block.free_end = t_mem.free_end;		/* 終了地点 */
                t_mem.free_end = block.alloc;				/* 終了をずらす */
                block.next = t_mem.next;				/* 一つ後ろしていして終了 */
                if (block.next!=null) block.next.prev = block;
                t_mem.next = block;
                block.prev = t_mem;
                return block;
            }
        }

        return null;
    }

    private MEMORY_BLOCK AddBlockEndAlign(uint size, uint e_align)
    {
        var  t_mem = MemoryLink;				/* 現在の一番終端まで進める */

        if (t_mem == null) return null;

        // Moves to the last block, so the search below runs backwards from the end of the heap.
        for (; t_mem.next!=null; t_mem = t_mem.next) { }

        var block = GetEmptyBlock();
        if (block == null) return null;

        block.Init();
        //========= 終端から先頭に向かってメモリを取る =========
        for(; t_mem!=null; t_mem = t_mem.prev){
            // The gap end is rounded down to a multiple of e_align, so it is the end of the
            // allocation, not its start, that gets aligned. e_align must be non-zero.
            var adr = t_mem.free_end;
            var n_size = size;
        
            /* ブロックの後ろ側からアドレスをalign alignment.*/
            if((adr % e_align)!=0){
                adr = adr - adr % e_align;
            }
        
            /* 領域不足 */
            if(adr < t_mem.free_top) continue;
        
            var a_free = adr - t_mem.free_top;
            if (a_free >= n_size)
            {
                // Example: free_top 0x2000, free_end 0x2F05, e_align 0x100 and size 0x80 give adr
                // 0x2F00, alloc 0x2E80 and a block gap of [0x2F00, 0x2F05). The previous block's
                // gap now ends at 0x2E80.
                block.alloc = adr - n_size;					/* アドレス */
                block.free_top = adr;					/* サイズ分だけ加算 */
                block.free_end = t_mem.free_end;		/* 終了地点 */
                t_mem.free_end = block.alloc;				/* 終了をずらす */
                block.next = t_mem.next;				/* 一つ後ろしていして終了 */
                if (block.next!=null) block.next.prev = block;
                t_mem.next = block;						/* 前のリンクを変更 */
                block.prev = t_mem;						/* 現在のリンクを変更 */
                return block;
            }
        }
    
        return null;
    }

    //=========================================================================
    //				全体メモリブロックをセット
    //=========================================================================
    public void SetMemoryBlock(MEMORY_BLOCK[] mem, uint size)
    {
        // mem and every element must be non-null, since Length and each element's Init are used
        // directly. Every entry is reset to a free slot.
        MemoryBlock = mem;
        MemBlockNum = mem.Length;
        for(int i = 0; i < MemBlockNum; i++) MemoryBlock[i].Init();
    }

    //=========================================================================
    //				ヒープメモリをセット
    //=========================================================================
    public void SetHeapMemory(uint adr, uint size)
    {
        HeapMem = adr;
        HeapSize = (int)size;

        // The whole heap becomes a single gap [adr, adr + size) after TopBlock. MemoryLink is
        // pointed at it, which is what allows the Add methods to run.
        TopBlock.Init();
        TopBlock.alloc = 0;
        TopBlock.free_top = adr;
        TopBlock.free_end = adr + size;

        MemoryLink = TopBlock;
    }

    //=========================================================================
    //				メモリを取り出す
    //=========================================================================
    public uint Malloc(uint size)
    {
        var t = AddBlock(size, 1);
        if (t == null) return 0;
        return t.alloc;
    }
  
    //=========================================================================
    //				メモリをalign分アラインして取り出す
    //=========================================================================
    public uint Malign(uint size, uint align)
    {
        MEMORY_BLOCK t = AddBlock(size, align);
        if (t == null) return 0;
        return t.alloc;
    }

    //=========================================================================
    //				後ろからメモリをアラインして割り当てる
    //=========================================================================
    public uint MendAlign(uint size, uint e_align)
    {
        MEMORY_BLOCK t = AddBlockEndAlign(size, e_align);
        if (t == null) return 0;
        return t.alloc;
    }

    //=========================================================================
    //				初期化
    //=========================================================================
    public void Init()
    {
	    // Clearing MemoryLink and MemoryBlock makes every later allocation return 0 until
	    // SetMemoryBlock and SetHeapMemory are called again.
	    MemoryLink		= null;
	    MemBlockNum		= 0;
	    MemoryBlock		= null;
	    HeapMem			= 0;
	    HeapSize		= 0;
    }
}
