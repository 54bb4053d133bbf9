/*
 * Runs the ending save as a polled step machine. Init opens the UI, Update waits for the
 * EndingSaveUI instance to go away, then END is returned.
 */
using UnityEngine;

public class EndingSave : MonoBehaviour
{
	enum EndingSaveStep
	{
		Init,
		Update,
		Term,
	}
	/// <summary>
	/// The step is static, so it persists across the repeated polling calls.
	/// </summary>
	private static EndingSaveStep step = EndingSaveStep.Init;
	
    /// <summary>
    /// セーブ処理を開始し、成功した場合に返される番号を返します。
    /// </summary>
    /// <returns>
    /// DQ_CMDLOOP_END 返答の受け取りが正常に終端された
    /// DQ_CMDLOOP_CONTINUE 応答継続
    /// </returns>
	public static int EndingSaveKey(int skey, int pkey)
	{
		DQ_CMDLOOP ret = DQ_CMDLOOP.DQ_CMDLOOP_CONTINUE;
		
		switch (step)
		{
		  case EndingSaveStep.Init:
			FieldGUIManager.Get().OpenEndingSave();
			step = EndingSaveStep.Update;
			break;
		  
		  case EndingSaveStep.Update:
			if (StateFlowBaseTemplate<EndingSaveUI, eEndingSaveUIStatus>.Get() == null)
			{
				step = EndingSaveStep.Term;
			}
			break;
			
		  default:
			// Term falls here, and resetting to Init lets a later save start over.
			step = EndingSaveStep.Init;
			ret = DQ_CMDLOOP.DQ_CMDLOOP_END;
			break;
		}
		
		return (int)ret;
	}
}
