/*
 * Wraps the pot's camera prefab. Init passes the Camera to the camera manager's black-belt
 * viewport setup and hands the Animation component and the two clip names to the animation player.
 * Callers then drive zoom clips through AnimPlayer and adjust depth or visibility.
 */
using UnityEngine;

public class AlchemyPot3dCamera : AlchemyWindowBase
{
	public enum AnimId
	{
		/// <summary>
		/// Start and ZoomIn are both 0, and Num is 2, the count of names in ANIM_NAME.
		/// </summary>
		Start = 0,
		ZoomIn = 0,
		ZoomOut = 1,
		Num = 2
	}

	private string[] ANIM_NAME = new string[]
	{
		"Renkin_Camera",
		"Renkin_Camera_reverse"
	};

	private AlchemyPotAnimationPlayer animPlayer = new AlchemyPotAnimationPlayer();

	public AlchemyPotAnimationPlayer AnimPlayer
	{
		get
		{
			return this.animPlayer;
		}
	}

	protected override void PreCreate()
	{
		base.PreCreate();
		// Set after base.PreCreate so this value overrides whatever the base assigned.
		this.IgnoreRootTrs = false;
	}

	public override void Init()
	{
		base.Init();
		Camera component = base.windowPrefabTag.GetComponent<Camera>();
		App.cameraManager.SetViewportForBlackBelt(component);
		this.animPlayer.Anim = base.windowPrefabTag.GetComponent<Animation>();
		this.animPlayer.AnimationName = this.ANIM_NAME;
	}

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public void SetCameraDepth(float depth)
	{
		Camera component = base.windowPrefabTag.GetComponent<Camera>();
		component.depth = depth;
	}

	public float GetCameraDepth()
	{
		Camera component = base.windowPrefabTag.GetComponent<Camera>();
		return component.depth;
	}

	public override void Dispose()
	{
		// Only while memory-leak measuring is on does this drop the player and run the base
		// Dispose; otherwise nothing is released.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.animPlayer = null;
			base.Dispose();
		}
	}
}
