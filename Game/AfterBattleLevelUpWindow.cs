/*
 * Fills a post-battle level-up window for one party member with a before/after table of six stats.
 * Prepare checks that the window exists and then calls InitParamLabels. InitParamLabels reads the
 * member's current stats from save data, which already include the gains, and rebuilds the earlier
 * values by subtracting every entry of the level-up list. Earlier values go to the first child
 * prefab's labels and current values to the second's, and each label also gets its caption; a
 * current value that differs from its rebuilt earlier value turns green.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfterBattleLevelUpWindow :GUIDelayWindow
{
	/// <summary>
	/// Values repeat because this enum indexes two different arrays: the Text_ entries index the
	/// window's own textList, while Child_Before and Child_After index prefabChildList.
	/// </summary>
	private enum ListIndex
	{
		Text_Name,
		Text_ParamUp,
		Text_MaxHp,
		Text_MaxMp,
		Text_Power,
		Text_Speed,
		Text_Defence,
		Text_Intelli,
		Child_Before = 0,
		Child_After = 1
	}
	
	/// <summary>
	/// Positions in the before child's textList; AfterListIndex uses the same order for the after
	/// child.
	/// </summary>
	private enum BeforeListIndex
	{
		Text_MaxHp,
		Text_MaxMp,
		Text_Power,
		Text_Speed,
		Text_Defence,
		Text_Intelli
	}
	
	private enum AfterListIndex
	{
		Text_MaxHp,
		Text_MaxMp,
		Text_Power,
		Text_Speed,
		Text_Defence,
		Text_Intelli
	}
	
	/// <summary>
	/// Each ID is added to 62000 before use, so the title becomes 62200; before captions use the
	/// even IDs 210 to 220, and each after caption uses the next odd ID.
	/// </summary>
	private const int MSG_ID_TITLE       = 200;
	private const int MSG_ID_BEFORE_HP   = 210;
	private const int MSG_ID_BEFORE_MP   = 212;
	private const int MSG_ID_BEFORE_POWER= 214;
	private const int MSG_ID_BEFORE_SPEED= 216;
	private const int MSG_ID_BEFORE_DEFENCE= 218;
	private const int MSG_ID_BEFORE_INTELLI= 220;
	
	private const int MSG_ID_AFTER_HP   = 211;
	private const int MSG_ID_AFTER_MP   = 213;
	private const int MSG_ID_AFTER_POWER= 215;
	private const int MSG_ID_AFTER_SPEED= 217;
	private const int MSG_ID_AFTER_DEFENCE= 219;
	private const int MSG_ID_AFTER_INTELLI= 221;
	
	public AfterBattleLevelUpWindow()
	{
	}
	
	/// <summary>
	/// Call only once IsCreateWindow is true, which the assert checks.
	/// </summary>
	public void Prepare(int partyOrder, List<CUserData.LEVELUP_INFO> infoList)
	{
		Debug.Assert(this.IsCreateWindow);
		InitParamLabels(partyOrder, infoList);
	}

	private void InitParamLabels(int partyOrder, List<CUserData.LEVELUP_INFO> infoList)
	{
		UILabel[] beforeLabels = windowPrefabTag.prefabChildList[(int)ListIndex.Child_Before].textList;
		UILabel[] afterLabels  = windowPrefabTag.prefabChildList[(int)ListIndex.Child_After].textList;
		// The unit is found from its party order, and these are its current stats, with the
		// level-ups in infoList already applied.
		DQ_PERSON_STATUS_PARAM status = dq_main.SaveData.UserData.GetUnitParamCharaID(GUIUtility.GetUnitIDByOrder(partyOrder));
		
		// キャラクター名
		SetTagString(windowPrefabTag.textList[(int)ListIndex.Text_Name], 0, GUIUtility.GetNameByOrder(partyOrder), false);
		// レベルアップ
		SetLabelText(windowPrefabTag.textList[(int)ListIndex.Text_Name], 62000 + MSG_ID_TITLE);
		
		// それぞれの変化分だけ下げる
		int maxhp = status.GetHpMax();
		int maxmp = status.GetMpMax();
		// st_param slots 0 to 3 are read as power, speed, defence and intelligence, the same order
		// that info.param uses below.
		int power = status.st_param[0];
		int speed = status.st_param[1];
		int defence = status.st_param[2];
		int intelli = status.st_param[3];
		int before_maxhp   = maxhp  ;
		int before_maxmp   = maxmp  ;
		int before_power   = power  ;
		int before_speed   = speed  ;
		int before_defence = defence;
		int before_intelli = intelli;
		
		// Each entry is one level's gains, so subtracting all of them gives the stats from before
		// the battle. Example: max HP 50 with entries of +5 and +3 gives 42. An empty list leaves
		// every before value equal to the current one.
		foreach(CUserData.LEVELUP_INFO info in infoList)
		{
			before_maxhp   -= info.hpmp[0];
			before_maxmp   -= info.hpmp[1];
			before_power   -= info.param[0];
			before_speed   -= info.param[1];
			before_defence -= info.param[2];
			before_intelli -= info.param[3];
		}
		
		// Tag slots interleave across the two children: before values use the even slots 0 to 10
		// and after values the odd slots 1 to 11, matching the even/odd caption IDs.
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_MaxHp]  , 0, before_maxhp, false);
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_MaxMp]  , 2, before_maxmp, false);
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_Power]  , 4, before_power, false);
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_Speed]  , 6, before_speed, false);
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_Defence], 8, before_defence, false);
		SetTagValue(beforeLabels[(int)BeforeListIndex.Text_Intelli], 10, before_intelli, false);
		
		// ステータス戻した時の項目名
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_MaxHp]  , 62000 + MSG_ID_BEFORE_HP);
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_MaxMp]  , 62000 + MSG_ID_BEFORE_MP);
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_Power]  , 62000 + MSG_ID_BEFORE_POWER);
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_Speed]  , 62000 + MSG_ID_BEFORE_SPEED);
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_Defence], 62000 + MSG_ID_BEFORE_DEFENCE);
		SetLabelText(beforeLabels[(int)BeforeListIndex.Text_Intelli], 62000 + MSG_ID_BEFORE_INTELLI);
		
		SetTagValue(afterLabels[(int)AfterListIndex.Text_MaxHp]    , 1, maxhp  , false);
		SetTagValue(afterLabels[(int)AfterListIndex.Text_MaxMp]    , 3, maxmp  , false);
		SetTagValue(afterLabels[(int)AfterListIndex.Text_Power]    , 5, power  , false);
		SetTagValue(afterLabels[(int)AfterListIndex.Text_Speed]    , 7, speed  , false);
		SetTagValue(afterLabels[(int)AfterListIndex.Text_Defence]  , 9, defence, false);
		SetTagValue(afterLabels[(int)AfterListIndex.Text_Intelli]  , 11, intelli, false);
		
		// ステータスの項目名
		SetLabelText(afterLabels[(int)AfterListIndex.Text_MaxHp]  , 62000 + MSG_ID_AFTER_HP);
		SetLabelText(afterLabels[(int)AfterListIndex.Text_MaxMp]  , 62000 + MSG_ID_AFTER_MP);
		SetLabelText(afterLabels[(int)AfterListIndex.Text_Power]  , 62000 + MSG_ID_AFTER_POWER);
		SetLabelText(afterLabels[(int)AfterListIndex.Text_Speed]  , 62000 + MSG_ID_AFTER_SPEED);
		SetLabelText(afterLabels[(int)AfterListIndex.Text_Defence], 62000 + MSG_ID_AFTER_DEFENCE);
		SetLabelText(afterLabels[(int)AfterListIndex.Text_Intelli], 62000 + MSG_ID_AFTER_INTELLI);
		
		// ステータスが上がってるかどうか
		afterLabels[(int)AfterListIndex.Text_MaxHp].color   = (maxhp   == before_maxhp   ? UnityEngine.Color.white : UnityEngine.Color.green);
		// Like the HP line above, each stat stays white when its rebuilt earlier value equals the
		// current one and turns green otherwise, so in the 50/42 example max HP shows green.
		afterLabels[(int)AfterListIndex.Text_MaxMp].color   = (maxmp   == before_maxmp   ? UnityEngine.Color.white : UnityEngine.Color.green);
		afterLabels[(int)AfterListIndex.Text_Power].color   = (power   == before_power   ? UnityEngine.Color.white : UnityEngine.Color.green);
		afterLabels[(int)AfterListIndex.Text_Speed].color   = (speed   == before_speed   ? UnityEngine.Color.white : UnityEngine.Color.green);
		afterLabels[(int)AfterListIndex.Text_Defence].color = (defence == before_defence ? UnityEngine.Color.white : UnityEngine.Color.green);
		afterLabels[(int)AfterListIndex.Text_Intelli].color = (intelli == before_intelli ? UnityEngine.Color.white : UnityEngine.Color.green);
	}
}
