/*
 * Holds the roulette prefab's PrefabTag and the index enums used to reach its child lists, and
 * shows the localized sign matching the current language. The getters return fixed entries of the
 * prefab child list, so the enum values must match the order of that list in the prefab.
 */
using UnityEngine;

public class Roulette : MonoBehaviour
{
	/// PrefabというかGameObjectのPrefabTag
	public PrefabTag	_prefabTag;

	/// PrefabChildTagのChildListでのGameObjectのIndex
	public enum ListIndex
	{
		
		Text_Reset		= 0,
		Text_Bet		= 1,
		Text_Ex			= 2,
		Text_Enter		= 3,
		Text_Total		= 4,
		Text_Rate		= 5,
		Text_Coin		= 6,
		
		Tween_Roulette	= 0,
		Tween_ChoiceBlue01,
		Tween_ChoiceBlue02,
		Tween_ChoiceBlue03,
		Tween_ChoiceBlue04,
		Tween_ChoiceBlue05,
		Tween_StartKingSlime01,
		Tween_StartKingSlime02,
		Tween_ChoicePink01,
		Tween_ChoicePink02,
		Tween_ChoicePink03,
		Tween_ChoicePink04,
		Tween_ChoicePink05,
		Tween_ChoiceBlue06,
		Tween_ChoicePink06,

		Invoke_Reset	= 0,
		Invoke_Bet,
		
		GameObject_ChoiceBlue 	= 0,
		GameObject_ChoicePink,
		
		ChildTag_LabelSet		= 0,
		ChildTag_LocalizeSet,
		ChildTag_BetWindow,
		ChildTag_MessageWindowS,
		ChildTag_BtnStart,
		ChildTag_StartKingSlime,
		
		TweenSP_StartKingSlime	= 0,
	}
	
	/// PrefabChildTagの中(LocalizeSet)のChildListでのGameObjectのIndex
	public enum eLocalizeSetListIndex
	{
		/// <summary>
		/// These values must follow the order of otherGameObjectList inside the LocalizeSet child.
		/// </summary>
		GameObject_FRA	= 0,	//フランス
		GameObject_GER,			//ドイツ
		GameObject_ITA,			//イタリア
		GameObject_JPN,			//日本
		GameObject_SPN,			//スペイン
		GameObject_USA,			//アメリカ
	}
	
	/// PrefabChildTagの中(BetWindow)のOtherGameObjectのIndex
	public enum BetWindowListIndex
 	{
		OtherGameObject_BtnArrowBack 	= 0,
		OtherGameObject_BtnArrowForward	,
	}

	/// PrefabChildTagの中(StartKingSlime)のSpriteのIndex
	public enum eStartKingSlimeListIndex
	{
		Sprite_Start	= 0,
	}

	
	//定数的な変数
	private LabelMsgDictionary _labelMsgDic = new LabelMsgDictionary();
	
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{

		this.PrepareLabelMsg();
	}
	
	private void PrepareLabelMsg()
	{
		
		
	}

	public void SetLocalizeSet()
	{
		eDQ_LANG_CODE lang_code = lang_func.GetLanguageCode();
		GameObject[] nowObjectlist = GetTagLocalizeSet().otherGameObjectList;

		// Exactly one object is active when the code matches a case; a code that matches none
		// leaves all six hidden.
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_FRA].SetActive( lang_code == eDQ_LANG_CODE.LANG_FRA );
		// The GER object is shown for LANG_EUROPE.
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_GER].SetActive( lang_code == eDQ_LANG_CODE.LANG_EUROPE);
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_ITA].SetActive( lang_code == eDQ_LANG_CODE.LANG_ITA );
		// Four codes share the JPN object: LANG_NIPPON, LANG_KAN, LANG_HAN and LANG_KOR.
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_JPN].SetActive( lang_code == eDQ_LANG_CODE.LANG_NIPPON || lang_code == eDQ_LANG_CODE.LANG_KAN
		 																			 || lang_code == eDQ_LANG_CODE.LANG_HAN || lang_code == eDQ_LANG_CODE.LANG_KOR );
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_SPN].SetActive( lang_code == eDQ_LANG_CODE.LANG_SPN );
		nowObjectlist[(int)Roulette.eLocalizeSetListIndex.GameObject_USA].SetActive( lang_code == eDQ_LANG_CODE.LANG_USA );
	}

	//LocalizeSetのPrefabChildTagの取得
	public PrefabChildTag GetTagLocalizeSet()
	{
		// Reads child-list entry 1; the two getters below read entries 4 and 5 the same way.
		return _prefabTag.prefabChildList[(int)Roulette.ListIndex.ChildTag_LocalizeSet];
	}
	
	//BtnStartのPrefabChildTagの取得
	public PrefabChildTag GetTagBtnStart()
	{
		return _prefabTag.prefabChildList[(int)Roulette.ListIndex.ChildTag_BtnStart];
	}


	//StartKingSlimeのPrefabChildTagの取得
	public PrefabChildTag GetTagKingSlime()
	{
		return _prefabTag.prefabChildList[(int)Roulette.ListIndex.ChildTag_StartKingSlime];
	}
}
