/*
 * A window whose prefab is loaded and unloaded explicitly and then built on demand. Load registers
 * the prefab with NGUIResource, CreateStart builds the window once it is loaded, and the move
 * tween shows or hides it. Before each move, SetPrefabTagTweenWhinished sets which object and
 * method the tween calls when it finishes. When a tween finishes, TweenFinished destroys the
 * window after a short delay and fires the configured finishedInvoke targets. OnDestroyInner calls
 * Unload, so a prefab loaded by this window is released along with it.
 */
using System.Collections;
using UnityEngine;

public class GUIDelayWindow : GUIWindow
{
	// 通常はフレーム数リミットで別処理に引き渡す
	private const float DelayNextFrame = 1f / 60f ;	// とりあえず別処理に引き渡す遅延時間
	
	/// <summary>
	/// The move tween sits at index 0 of the prefab tag's tweenList.
	/// </summary>
	protected const int ListIndexMoveTween = 0;
	
	public StateFlowBase stateFlowBase;
	
	private bool isCallLoad = false;
	
	public InvokeParam[] finishedInvoke = new InvokeParam[0];

	protected override void Awake()
	{
		base.Awake();
	}

	protected override IEnumerator Start()
	{
		LoadType = NGUIResidentResource.LoadType;
		// Returning null means no coroutine work is done. The only effect is copying the shared
		// resident load type.
		return null;
	}

	protected override void OnDestroyInner()
	{
		Unload();
		base.OnDestroyInner();
	}

	/// <summary>
	/// ロード。ウインドウ生成はしない
	/// </summary>
	public void Load()
	{
		if(!Application.isPlaying)
		{
			return;
		}
		// isCallLoad makes Load idempotent. It is set only when this window actually requested the
		// load, so Unload releases nothing that another owner loaded.
		if(isCallLoad)
		{
			return;
		}

		string windowPrefabFilename = GetRealWindowPrefabFilename();
		if(string.IsNullOrEmpty(windowPrefabFilename))
		{
			return;
		}
		if(NGUIResource.Instance.IsLoaded(windowPrefabFilename))
		{
			return;
		}

		NGUIResource.Instance.Load(LoadType, windowPrefabFilename);
		isCallLoad = true;
	}
	/// <summary>
	/// アンロード
	/// </summary>
	public void Unload()
	{
		if(!Application.isPlaying)
		{
			return;
		}
		if(!isCallLoad)
		{
			return;
		}

		string windowPrefabFilename = GetRealWindowPrefabFilename();
		if(string.IsNullOrEmpty(windowPrefabFilename))
			return;

		NGUIResource.Instance.Unload(windowPrefabFilename);
		isCallLoad = false;
	}

	/// <summary>
	/// ウインドウ生成開始
	/// ウインドウ動く必要ない時はここで直接生成する
	/// </summary>
	public void CreateStart()
	{
		string windowPrefabFilename = GetRealWindowPrefabFilename();
		// A prefab file must already be loaded by this point. An empty file name instead means the
		// window is built from its properties in the branch below.
		Debug.Assert(string.IsNullOrEmpty(windowPrefabFilename) || IsLoaded);
		Debug.Assert(!IsCreateWindow);
		if(DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME)			UIDebug.StartTimeMeasure();
		PreCreate();
		if(string.IsNullOrEmpty(windowPrefabFilename))
		{
			CreateByWindowPrefabProperty();
		}
		else
		{
			GameObject windowPrefab = NGUIResource.Instance.GetPrefabResource(windowPrefabFilename);
			CreateFormPrefab(linkParentPoint, windowPrefab);
		}
		
		PostWindowCreate();
		if(DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME)			UIDebug.EndTimeMeasure("GUIDelayWindow.CreateStart() " + name);
	}
	/// <summary>
	/// 削除まで遅延あり
	/// </summary>
	public virtual void DestroyWindow(float delay=0f)
	{
		// Any nonzero delay defers destruction, and 0 destroys the window now. Either way
		// IsCreateWindow is cleared at once, so CreateStart can run again.
		if(delay != 0f)
		{
			DestroyInstanceDelay(delay);
		}
		else
		{
			DestroyInstanceImmediate();
		}
		IsCreateWindow = false;
	}
	/// <summary>
	///即時削除
	/// </summary>
	public void DestroyImmediateWindow()
	{
		DestroyInstanceImmediate();
		IsCreateWindow = false;
	}

	/// <summary>
	/// ウインドウの移動
	/// </summary>
	public override void MoveWindow(bool sw)
	{
		// Passing null and an empty name replaces any earlier finish target, so a plain move calls
		// nobody when it ends.
		SetPrefabTagTweenWhinished(ListIndexMoveTween, null, string.Empty);
		windowPrefabTag.tweenList[ListIndexMoveTween].Play(sw);
	}

	/// <summary>
	/// ウインドウの移動を指定したものに渡す
	/// </summary>
	public virtual void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod)
	{
		SetPrefabTagTweenWhinished(ListIndexMoveTween, callTarget, callMethod);
		windowPrefabTag.tweenList[ListIndexMoveTween].Play(sw);
	}

	public virtual void MoveWindowImmediate(bool sw)
	{
		SetPrefabTagTweenWhinished(ListIndexMoveTween, null, string.Empty);
		windowPrefabTag.tweenList[ListIndexMoveTween].PlayImmediate(sw);
	}
	public virtual void MoveWindowAndDestroy()
	{
		// When the parent panel is inactive the tween would not advance to call TweenFinished, so
		// the window is destroyed immediately instead.
		if(IsActiveParentUIPanel())
		{
			SetPrefabTagTweenWhinished(ListIndexMoveTween, this.gameObject, "TweenFinished");
			windowPrefabTag.tweenList[ListIndexMoveTween].Play(false);
		}
		else
		{
			DestroyImmediateWindow();
		}
	}

	/// <summary>
	/// ウインドウの移動の終了を知る
	/// </summary>
	public override void TweenFinished()
	{
		UIDebug.Log("TweenFinished:"+name);
		// The delay is 1/60 s, roughly one frame at 60 fps, which lets the tween's finishing frame
		// complete before the object goes away.
		DestroyInstanceDelay(DelayNextFrame);
		IsCreateWindow = false;
		FinishedInvoke();
	}

	public bool IsActiveParentUIPanel()
	{
		bool r = false;

		// This assumes the window has a parent transform. Only the direct parent's own active flag
		// is checked, not its ancestors.
		UIPanel panel = transform.parent.gameObject.GetComponent<UIPanel>();
		if(panel!=null && panel.gameObject.activeSelf){
			r = true;
		}
		return r;
	}

	/// <summary>
	/// 終了時に関数呼び出し.
	/// </summary>
	protected void FinishedInvoke()
	{
		if(finishedInvoke.Length > 0)
		{
			for(int ii=0; ii < finishedInvoke.Length; ii++)
			{
				if(finishedInvoke[ii] != null)
				{
					// A delay of exactly 0 sends the message synchronously. Any other value
					// schedules it through Invoke for that many seconds. Null entries are skipped.
					if(finishedInvoke[ii].delay == 0f)
						finishedInvoke[ii].activeScript.SendMessage(finishedInvoke[ii].methodToInvoke);
					else
						finishedInvoke[ii].activeScript.Invoke(finishedInvoke[ii].methodToInvoke, finishedInvoke[ii].delay);					
				}
			}
		}
	}

	public virtual float GetMoveWindowFactor()
	{
		return windowPrefabTag.tweenList[ListIndexMoveTween].tweenFactor;
	}

	public virtual void MoveWindowAndDisablePanel(bool sw)
	{
		SetPrefabTagTweenWhinished(ListIndexMoveTween, gameObject, "TweenMoveBackFinished");
		windowPrefabTag.tweenList[ListIndexMoveTween].Play(sw);
	}
	public virtual void TweenMoveBackFinished()
	{
		if(stateFlowBase!=null)
		{
			// The state flow receives MoveWindowAndDisablePanelFinish only after the move tween
			// ends, and nothing is sent when stateFlowBase is unset.
			stateFlowBase.SendMessage("MoveWindowAndDisablePanelFinish");
		}
	}
}
