/*
 * Runs an event's script: SetupScript loads the bytecode and the external function, RunScript
 * queues a program number, and Step either starts the queued program or resumes the one already
 * running.
 */
using UnityEngine;

public class CEvent
{
	protected RunScript mScript;
	protected int mProg_no;
	protected CScene mScene;

	public CEvent()
	{
		mScript = new RunScript();
		Initialize();
	}
	public virtual void Initialize()
	{
		mScene = null;
		mProg_no = -1;
	}
	public virtual bool Step()
	{
		return Step(null);
	}

	/// <summary>
	/// Returns true when idle or finished; a newly started program counts as finished unless Run
	/// returns 1, and clearing mProg_no makes later Steps resume it instead of restarting it.
	/// </summary>
	public virtual bool Step(object obj)
	{
		bool retval = true;
		
		if( DebugDefs.SCRIPT_VILL_SCRIPT_DISABLE )
		{
			return retval;
		}
		
		if( mProg_no < 0 && mScript.IsEnd() )
		{
			return true;
		}
		if( mProg_no >= 0 )
		{
			int s = mScript.Run(mProg_no, obj, false);
			retval = !(s == 1);
			mProg_no = -1;
		}
		else
		{
			mScript.Resume(obj);
			retval = mScript.IsEnd();
		}
		return retval;
	}

	public virtual void FinishScript()
	{
	}

	public virtual void Draw()
	{
	}

	public void SetScene(CScene scene)
	{
		mScene = scene;
	}

	public virtual void SetupScript(byte[] data, int stack_num, int call_num, ScriptFunction func)
	{
		mScript.Load(data, stack_num, call_num);
		mScript.SetExtFunc(func);
	}

	public virtual bool RunScript(int pno)
	{
		return RunScript(pno, true);
	}

	public virtual bool RunScript(int pno, bool coercion)
	{
		if( mProg_no >= 0 && !coercion )
		{
			return true;
		}
		mProg_no = pno;
		return false;
	}
}
