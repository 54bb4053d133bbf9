/*
 * Window that plays one steam animation clip on its first prefab child. PreCreate turns
 * IgnoreRootTrs off, and Init binds the Animation component to the player and leaves the window
 * inactive until shown. The player is exposed through AnimPlayer.
 */
using UnityEngine;

public class AlchemyPotEffectOpenSteam : AlchemyWindowBase
{

	private string[] ANIM_NAME = new string[]
	{
		"ふた開け２"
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
		base.IgnoreRootTrs = false;
	}

	public override void Init()
	{
		base.Init();
		this.animPlayer.Anim = this.windowPrefabTag.prefabChildList[0].GetComponent<Animation>();
		this.animPlayer.AnimationName = this.ANIM_NAME;
		base.SetActivity(false);
	}

	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.animPlayer = null;
			base.Dispose();
		}
	}

	public enum AnimId
	{
		Open,
		Num
	}
}
