using System.Collections.Generic;

/// <summary>
/// The menu command's environment: its scene, texture blocks and a work stack. InheriteMem marks
/// the stack's level, BackMem goes back to earlier marks (freeing what was taken since).
/// </summary>
public class DQCMDENV_INFO
{
	public dqCScene m_scene;
	public short texb_sys_no;
	public short texb_load_no;
	public short ext_cmd_texno;

	private mgCStack stack = new mgCStack();
	// InheriteMem で記録したスタックの位置
	private Stack<int> marks = new Stack<int>();

	public dqCScene GetScene()
	{
		return m_scene;
	}

	public mgCStack getStack()
	{
		return stack;
	}

	public void SetBuffer(BytePtr buffer, int size)
	{
		stack.stSetBuffer(buffer, size);
		marks.Clear();
	}

	public BytePtr StkAlloc(int size)
	{
		return stack.stAlloc(size);
	}

	public void StkAlign64()
	{
		stack.stAlign64();
	}

	public void StkClear()
	{
		stack.stClear();
		marks.Clear();
	}

	public BytePtr StkGetAddress(MENV_GETADR mode)
	{
		switch (mode)
		{
		case MENV_GETADR.MENV_GETADR_TOP:
			return stack.stGetTopAddress();
		case MENV_GETADR.MENV_GETADR_BTM:
			return stack.GetPointHeapData(stack.stGetSize());
		}
		return stack.stGetAddress();
	}

	public void InheriteMem()
	{
		marks.Push(stack.stGetUsed());
	}

	/// <summary>
	/// Goes back num marks; with fewer marks the stack is emptied.
	/// </summary>
	public void BackMem(int num)
	{
		int level = -1;
		for (int i = 0; i < num && marks.Count > 0; i++)
		{
			level = marks.Pop();
		}
		if (level < 0 || marks.Count == 0 && level == 0)
		{
			stack.stClearForce();
		}
		else
		{
			stack.sp = level;
		}
	}

	// 追加コマンドのテクスチャを捨てる
	public void DeleteCmdData()
	{
		mglib.mgGetTextureManager().DeleteBlock(ext_cmd_texno);
	}
}
