using UnityEngine;

public class AlchemyPot : AlchemyWindowBase
{
	public enum AnimId
	{
		/// <summary>
		/// Start and Default share value 0, the idle clip.
		/// </summary>
		Start = 0,
		Default = 0,
		Rap = 1,
		FastRap = 2,
		Open = 3,
		Close = 4,
		Rattle = 5,
		FastRattle = 6,
		Panic = 7,
		OpenWithItem = 8,
		Num = 9
	}

	/// <summary>
	/// Index i holds the clip name for AnimId value i, so this order must match the enum and Num (9
	/// entries).
	/// </summary>
	private string[] ANIM_NAME = new string[]
	{
		"静止",
		"コトコト",
		"コトコト(速)",
		"ふた開け",
		"ふた閉じ",
		"ガタガタ",
		"ガタガタ(速)",
		"パニック",
		"ふた開け(アイテム出)"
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
		this.IgnoreRootTrs = false;
	}

	public override void Init()
	{
		base.Init();
		// The first prefab child must carry the Animation.
		this.animPlayer.Anim = base.windowPrefabTag.prefabChildList[0].GetComponent<Animation>();
		this.animPlayer.AnimationName = this.ANIM_NAME;
	}

	public void GetIconPos(ref Vector3 pos)
	{
		GameObject gameObject = base.windowPrefabTag.positionList[0].gameObject;
		pos = gameObject.transform.position;
	}

	public override void Dispose()
	{
		// Only with this flag set is the player released and base.Dispose called.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.animPlayer = null;
			base.Dispose();
		}
	}

	/// <summary>
	/// Called after windowPrefabFilename is changed for the pot's version. The name is read anew
	/// by GetRealWindowPrefabFilename at every Load, so no cached name needs refreshing here.
	/// </summary>
	public void UpdateRealWindowPrefabFilename()
	{
	}
}
