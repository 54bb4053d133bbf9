/*
 * Shows status cards for a monster joining the team and for one leaving it, using a join child
 * prefab and a farewell child prefab inside one window. SetTeamInfomation must be called first,
 * because both Set methods read name, tribe, group and five stats from the stored team info.
 * SetFareWellMonster also records the monster ID, which callers read back through
 * FareWellMonsterId. The Show and Move methods only play tweens or toggle the farewell child, and
 * Dispose drops the team info after the base cleanup.
 */
using UnityEngine;


public class SingleStatusWindow :GUIDelayWindow
{
	/// <summary>
	/// Values repeat because these entries index three separate lists on the join child: tweens 0
	/// to 3, the single face sprite at 0, and text labels 0 to 7.
	/// </summary>
	private enum JoinIndex
	{
		TweenToCenterUpper = 0,
		TweenToTopUpper,
		TweenToCenter,
		TweenToTop,
		
		SpriteFace = 0,
		LabelName = 0,
		LabelMonsterName,
		LabelSystem,
		LabelHp,
		LabelMp,
		LabelAttack,
		LabelDefense,
		LabelNimbleness,
	}
	
	/// <summary>
	/// Same layout as JoinIndex, applied to the farewell child; MoveFareWellMonsterToCenter takes a
	/// raw tween index instead of these names.
	/// </summary>
	private enum FareWellIndex
	{
		Tween1 = 0,
		Tween2,
		Tween3,
		Tween4,
		
		SpriteFace = 0,
		LabelName = 0,
		LabelMonsterName,
		LabelSystem,
		LabelHp,
		LabelMp,
		LabelAttack,
		LabelDefense,
		LabelNimbleness,
	}
	
	/// <summary>
	/// ChildJoin and ChildFareWell index prefabChildList, while TweenFareWellBar indexes the
	/// window's own tweenList.
	/// </summary>
	private enum ListIndex
	{
		ChildJoin = 0,
		ChildFareWell = 1,
		
		TweenFareWellBar = 0,
	}
	
	/// <summary>
	/// Set by SetTeamInfomation and cleared by Dispose; both Set methods dereference it, so it must
	/// be non-null when either runs.
	/// </summary>
	private TeamInfomation _teamInfo = null;
	/// <summary>
	/// Stays zero until SetFareWellMonster stores an ID; Dispose does not reset it.
	/// </summary>
	private int            _fareWellMonsterId = 0;
	
	public SingleStatusWindow()
	{
	}
	
	public void SetTeamInfomation(TeamInfomation teamInfo)
	{
		_teamInfo = teamInfo;
	}
	
	public int FareWellMonsterId
	{
		get{return this._fareWellMonsterId;}
		private set{this._fareWellMonsterId = value;}
	}
	
	public override void Dispose ()
	{
		base.Dispose ();
		_teamInfo = null;
	}
	
	/// <summary>
	/// Fills the join card. The icon sprite comes from the monster ID, then three string tags
	/// (name, tribe and group in slots 0 to 2) and five value tags (HP, MP, attack, defence and
	/// speed in slots 0 to 4), each slot on its own label. The profile is fetched again for every
	/// field with the same arguments.
	/// </summary>
	public void SetJoinMonster(int monsterId)
	{
		UISprite moSprite = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].spriteList[(int)JoinIndex.SpriteFace];
		moSprite.spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(monsterId);
		UILabel textName = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelName];
		UILabel textMonsterName = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelMonsterName];
		UILabel textSystem = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelSystem];
		SetTagString(textName      , 0, _teamInfo.GetMonsterProfile(monsterId, true).name, true);
		SetTagString(textMonsterName , 1, _teamInfo.GetMonsterProfile(monsterId, true).tribeName, true);
		SetTagString(textSystem , 2, _teamInfo.GetMonsterProfile(monsterId, true).groupName, true);
		
		UILabel textHp         = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelHp];
		UILabel textMp         = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelMp];
		UILabel textAttack     = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelAttack];
		UILabel textDefense    = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelDefense];
		UILabel textNimbleness = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin].textList[(int)JoinIndex.LabelNimbleness];
		SetTagValue(textHp        , 0, _teamInfo.GetMonsterProfile(monsterId, true).hp, true);
		SetTagValue(textMp        , 1, _teamInfo.GetMonsterProfile(monsterId, true).mp, true);
		SetTagValue(textAttack    , 2, _teamInfo.GetMonsterProfile(monsterId, true).attack, true);
		SetTagValue(textDefense   , 3, _teamInfo.GetMonsterProfile(monsterId, true).defence, true);
		SetTagValue(textNimbleness, 4, _teamInfo.GetMonsterProfile(monsterId, true).speed, true);
	}
	
	/// <summary>
	/// Mirrors SetJoinMonster on the farewell child, but first records monsterId for later reads
	/// through FareWellMonsterId.
	/// </summary>
	public void SetFareWellMonster(int monsterId)
	{
		FareWellMonsterId = monsterId;
		
		UISprite moSprite = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].spriteList[(int)FareWellIndex.SpriteFace];
		moSprite.spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(monsterId);
		UILabel textName = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelName];
		UILabel textMonsterName = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelMonsterName];
		UILabel textSystem = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelSystem];
		SetTagString(textName      , 0, _teamInfo.GetMonsterProfile(monsterId, true).name, true);
		SetTagString(textMonsterName , 1, _teamInfo.GetMonsterProfile(monsterId, true).tribeName, true);
		SetTagString(textSystem , 2, _teamInfo.GetMonsterProfile(monsterId, true).groupName, true);
		
		UILabel textHp         = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelHp];
		UILabel textMp         = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelMp];
		UILabel textAttack     = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelAttack];
		UILabel textDefense    = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelDefense];
		UILabel textNimbleness = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell].textList[(int)FareWellIndex.LabelNimbleness];
		SetTagValue(textHp        , 0, _teamInfo.GetMonsterProfile(monsterId, true).hp, true);
		SetTagValue(textMp        , 1, _teamInfo.GetMonsterProfile(monsterId, true).mp, true);
		SetTagValue(textAttack    , 2, _teamInfo.GetMonsterProfile(monsterId, true).attack, true);
		SetTagValue(textDefense   , 3, _teamInfo.GetMonsterProfile(monsterId, true).defence, true);
		SetTagValue(textNimbleness, 4, _teamInfo.GetMonsterProfile(monsterId, true).speed, true);
	}
	
	/// <summary>
	/// Plays only the join child's TweenToCenter slot, passing sw straight to Play;
	/// MoveJoinMonsterToTop does the same with TweenToTop.
	/// </summary>
	public void ShowJoinMonster(bool sw)
	{
		PrefabChildTag joinMoTag      = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin];
		joinMoTag.tweenList[(int)JoinIndex.TweenToCenter].Play(sw);
	}
	
	public void MoveJoinMonsterToTop(bool sw)
	{
		PrefabChildTag joinMoTag      = windowPrefabTag.prefabChildList[(int)ListIndex.ChildJoin];
		joinMoTag.tweenList[(int)JoinIndex.TweenToTop].Play(sw);
	}
	
	/// <summary>
	/// Toggles the farewell child's active state with sw, then plays the farewell bar tween, which
	/// belongs to the window rather than to the child.
	/// </summary>
	public void ShowFareWellMonster(bool sw)
	{
		PrefabChildTag fareWellMoTag  = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell];
		fareWellMoTag.gameObject.SetActive(sw);
		
		windowPrefabTag.tweenList[(int)ListIndex.TweenFareWellBar].Play(sw);
	}
	
	/// <summary>
	/// The index goes unchecked into the farewell child's tweenList. Unlike the other Show and Move
	/// methods, this one resets the tween before playing it.
	/// </summary>
	public void MoveFareWellMonsterToCenter(int index, bool sw)
	{
		PrefabChildTag fareWellMoTag  = windowPrefabTag.prefabChildList[(int)ListIndex.ChildFareWell];
		fareWellMoTag.tweenList[index].Reset();
		fareWellMoTag.tweenList[index].Play(sw);
	}
}
