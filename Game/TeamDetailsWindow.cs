/*
 * Drives a paged window that shows monster teams and lets the player edit one. The host registers
 * the team data with SetTeamInfomation, calls BeginSetting to wire the buttons and the circular
 * page list, and supplies the three button delegates. Each page turn runs SetPageOne, which takes
 * the logical page index as the team id and rewrites that page's labels. The edit-start button
 * copies the current team's three member ids into a working list, PressStockMonsterList and the
 * three mini panels add and remove ids in it, and the edit-end button compacts the list and stores
 * it through CreateMonsterTeam. The show and hide methods pick special tweens by the current page
 * and track the open screen in two flags, which decide when IsMove clears.
 */
using UnityEngine;
using System.Collections.Generic;

///================================================================================
/// <summary>
/// 召喚モンスター一覧ウインドウクラス
/// </summary>
///================================================================================
public class TeamDetailsWindow : ListWindowBase
{
	/// <summary>
	/// The members are plain integers and several groups restart at zero, so one value indexes
	/// different lists. LabelTeamEdit equals TweenTeamName, which is 0, so with GetChild it reads
	/// prefabChildList[0], the ChildMemberDetail01 slot. TweenBG (1) and TweenBtnNextBack (2) used
	/// with GetChild reach the ChildOrganize and ChildTeamInfo slots.
	/// </summary>
	private enum ListIndex
	{
		LabelTeamEdit = TweenTeamName,
		TweenTeamName = 0,
		TweenBG,
		TweenBtnNextBack,
		TweenBGPos,
		
		ButtonTeamEditStart = 0,
		
		ChildMemberDetail01 = 0,
		ChildOrganize,
		ChildTeamInfo,
		ChildMemberDetail02,
		ChildMemberDetail03,
		ChildBG,
		ChildMemberDetail04,
		ChildMemberDetail05,
		ChildMemberDetail06,
		
		CircularList = 0,
		
		SpecialDetail01Start = 0,
		SpecialDetail01ToOrganize,
		SpecialDetail01End,
		SpecialOrganizeEnd,
		SpecialDetail02ToOrganize,
		SpecialDetail02End,
		SpecialDetail02Start
	}
	
	/// <summary>
	/// Label indexes skip values: LabelHp is 5, LabelMp 7 and so on up to LabelSpeed at 13, so the
	/// labels between them are only recolored here. Sprite and tween indexes restart at zero.
	/// </summary>
	private enum MemberDetailIndex
	{
		LabelName = 0,
		LabelPopularName,
		LabelTribeName,
		LabelGroupName,
		
		LabelHp = 5,
		LabelMp = 7,
		LabelAttack = 9,
		LabelDefence = 11,
		LabelSpeed = 13,
		LabelNoMonster = 14,
		
		SpriteFace = 0,
		TweenMonsterExist = 1,
		TweenMonsterNotExist,
	}
	
	private enum TeamInfoIndex
	{
		LabelRank = 0,
		LabelSpecialWeapon,
		LabelNumOfTurn,
		LabelNumOfCall,
	}
	
	/// <summary>
	/// Indexes into the organize child, prefabChildList[1]. Its text, tween, child and button lists
	/// each restart at zero, and the three mini panels are its prefabChildList[0..2].
	/// </summary>
	private enum OrganizeIndex
	{
		LabelTeamName = 0,
		LabelButtonName,
		
		TweenAfterSelection = 0,
		TweenTeamEditEnd,
		TweenTeamMonsterPos,
		
		ChildMiniPanel01 = 0,
		ChildMiniPanel02,
		ChildMiniPanel03,
		
		ButtonTeamEditEnd = 0,
	}
	
	/// <summary>
	/// Monster id 0 marks an empty slot in _teamMember; the working list keeps such slots as
	/// padding so it stays three entries long.
	/// </summary>
	private const int _notExistMember = 0;
	
	//チームの情報
	private TeamInfomation _teamInfo;
	/// <summary>
	/// Team shown and edited; BeginSetting sets it to 0 and every page turn replaces it with the
	/// logical page index.
	/// </summary>
	private int _teamId;
	/// <summary>
	/// Value returned by LoadStockMonsterList; when it is 0 no mini panel frame is highlighted.
	/// </summary>
	private int _stockNum;
	
	//編集後の情報
	private TeamEditStartButtonDelegate _teamEditStartButtonMethod;
	private TeamEditEndButtonDelegate _teamEditEndButtonMethod;
	private TeamMemberButtonDelegate _teamMemberButtonMethod;
	
	//表示中のTween
	private bool isShowDetail = false;
	/// <summary>
	/// When both flags are false neither screen is shown, and only then does MoveFinishCallback
	/// clear IsMove.
	/// </summary>
	private bool isShowOrganize = false;
	
	//編集用のチームメンバー
	private List<int> _teamMember;
	/// <summary>
	/// Slot of the first empty entry in _teamMember, or -1 when all three are filled; that slot's
	/// frame gets the highlighted sprite.
	/// </summary>
	private int _selectTeamFrameIndex;

	//ペットが編集可能かどうか
	private bool enablePageChange { get; set; }
	
	//他のUIButtonをPressStayで反応させなくするための変数
	public bool IsMove { get; private set; }
	
	//画面に表示しているペットの数
	public int SelectMemberNum { get; private set; }
	
	//ミニパネルを押した時のid
	private void PressMiniPanel0 (){PressMiniPanel(0);}
	/// <summary>
	/// BeginSetting binds the mini panels by the name "PressMiniPanel" plus 0 to 2, so these method
	/// names must stay as they are.
	/// </summary>
	private void PressMiniPanel1 (){PressMiniPanel(1);}
	private void PressMiniPanel2 (){PressMiniPanel(2);}
	
	//Childを取るメソッド
	private PrefabChildTag GetChild(ListIndex childIndex)
	{
		// Indexes windowPrefabTag.prefabChildList by the enum's integer value, whatever member
		// name is passed.
		PrefabChildTag list = windowPrefabTag.prefabChildList[(int)childIndex];
		
		return list;
	}
	
	public int teamId
	{
		get{return _teamId;}
		private set{_teamId = value;}
	}
	
	protected override void PostCreate()
	{
		base.PostCreate();
		
		// Only the capacity is set here; the list stays empty until UpdateTeamMember fills its
		// three entries.
		_teamMember = new List<int>(3);		//チーム用にInt型のリストを作る（三つ固定なので種類数は３）
	}
	
	//ウインドウが閉じた時
	public override void Dispose()
	{
		base.Dispose();
		
		_teamInfo = null;
		_teamMember = null;
		
		_teamEditStartButtonMethod = null;
		_teamEditEndButtonMethod = null;
		_teamMemberButtonMethod = null;
	}
	
	//チーム表示用の情報登録
	public void SetTeamInfomation(TeamInfomation teamInfo)
	{
		_teamInfo = teamInfo;
	}
	
	//情報の初期設定
	public void BeginSetting()
	{
		//所持しているモンスター情報が必要
		_stockNum = _teamInfo.LoadStockMonsterList();
		
		//ボタンが押された時に呼ばれるメソッドを登録
		UIButtonInvoke teamEditStart = windowPrefabTag.setInvokeList[(int)ListIndex.ButtonTeamEditStart];
		// Requires SetTeamInfomation first, because the stock list load above dereferences
		// _teamInfo. TweenBG is 1, so the end button comes from the organize child.
		UIButtonInvoke teamEditEnd = GetChild(ListIndex.TweenBG).setInvokeList[(int)OrganizeIndex.ButtonTeamEditEnd];
		// Handlers are bound by method name strings, so renaming PressTeamEditStartButton,
		// PressTeamEditEndButton or PressMiniPanel0..2 breaks the buttons.
		UIButtonInvoke.SetInvokeParameter(teamEditStart, this, "PressTeamEditStartButton");
		UIButtonInvoke.SetInvokeParameter(teamEditEnd, this, "PressTeamEditEndButton");
		
		// Mini panel i is the organize child's prefabChildList[i]. For example, i = 1 binds
		// PressMiniPanel1, which calls PressMiniPanel(1).
		for (int i = 0; i < 3; i ++)
		{	
			UIButtonInvoke miniPanel = GetChild(ListIndex.TweenBG).prefabChildList[i].setInvokeList[(int)TeamEditButtonIndex.Button];
			UIButtonInvoke.SetInvokeParameter(miniPanel, this, "PressMiniPanel" + i.ToString());
		}
		
		//ページ切り替え時の初期化
		circularManager = windowPrefabTag.circularList[(int)ListIndex.CircularList];
		// Both directions rebuild the page entering view through SetPageOne.
		circularManager.SetDelegateWhenMoveForward    (SetPageOne);
		circularManager.SetDelegateWhenMoveBack       (SetPageOne);
		
		_teamId = 0;
	}
	
	///================================================================================
	/// <summary>
	/// 基本情報
	///
	/// チーム名、役職、特技を表示する
	/// </summary>
	///================================================================================
	
	private void SetTeamNameAndTitleLabel()
	{
		// Both tags go into the single team-name label. The message set afterwards depends on
		// whether the title is null or empty.
		UILabel teamName = GetChild(ListIndex.TweenBG).textList[(int)OrganizeIndex.LabelTeamName];
		
		SetTagString(teamName,0,_teamInfo.GetMonsterTeamProfile(_teamId).teamTitle);
		SetTagString(teamName,1,_teamInfo.GetMonsterTeamProfile(_teamId).teamName);
		
		if(_teamInfo.GetMonsterTeamProfile(_teamId).teamTitle == null ||
		   _teamInfo.GetMonsterTeamProfile(_teamId).teamTitle == string.Empty ||
		   _teamInfo.GetMonsterTeamProfile(_teamId).teamTitle == string.Empty )
		{
			SetLabelText(teamName, MessageManager.eCOMMON_IDX.eMSG_COMMON_32_070);
		}else
		{
			SetLabelText(teamName, MessageManager.eCOMMON_IDX.eMSG_COMMON_32_094);
		}
	}
	
	private void SetTeamProfileLabel()
	{
		// TweenBtnNextBack is 2, so these labels come from the ChildTeamInfo slot of
		// prefabChildList.
		UILabel battleLoadRank 		= GetChild(ListIndex.TweenBtnNextBack).textList[(int)TeamInfoIndex.LabelRank];
		UILabel specialWeapon 		= GetChild(ListIndex.TweenBtnNextBack).textList[(int)TeamInfoIndex.LabelSpecialWeapon];
		UILabel numOfBattleTurn 	= GetChild(ListIndex.TweenBtnNextBack).textList[(int)TeamInfoIndex.LabelNumOfTurn];
		UILabel numOfBattleCall 	= GetChild(ListIndex.TweenBtnNextBack).textList[(int)TeamInfoIndex.LabelNumOfCall];
		
		//戦闘ランク
		SetTagString(battleLoadRank,0,_teamInfo.GetMonsterTeamProfile(_teamId).battleLoadRank);
		//特技
		SetTagString(specialWeapon,1,_teamInfo.GetMonsterTeamProfile(_teamId).specialWeapon);
		
		// Turn and call counts are shown only when this save-data check returns 1. Otherwise both
		// labels are blanked so that earlier text does not remain.
		bool hasSpell = dq_main.SaveData.UserData.IsLearningSpell(0, 512) == 1;
		
		if (hasSpell)
		{
			//召喚使用回数
			SetTagValue(numOfBattleTurn,0,_teamInfo.GetMonsterTeamProfile(_teamId).numOfBattleTurn);
			//召喚進化回数
			SetTagValue(numOfBattleCall,1,_teamInfo.GetMonsterTeamProfile(_teamId).numOfBattleCall);
		}
		else
		{
			numOfBattleTurn.text = "";
			numOfBattleCall.text = "";
		}
	}
	
	private void SetTeamMemberLabel()
	{
		//チームのモンスター
		SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(0).firstMonsterId, 	ListIndex.LabelTeamEdit);
		SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(0).secondMonsterId, 	ListIndex.TweenBGPos);
		SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(0).thirdMonsterId, 	ListIndex.ChildMemberDetail03);
		
		//チームがすでに乗せかえ可能
		if(enablePageChange)
		{
			SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(1).firstMonsterId, 	ListIndex.ChildMemberDetail04);
			SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(1).secondMonsterId, 	ListIndex.ChildMemberDetail05);
			SetMonsterProfileLabel(_teamInfo.GetMonsterTeamProfile(1).thirdMonsterId, 	ListIndex.ChildMemberDetail06);
		}
	}
	
	//チーム情報の中にあるモンスターidから対応するモンスター情報を表示
	private void SetMonsterProfileLabel(int monsterId, ListIndex index)
	{
		//モンスターが配置されていなかった場合は、backが表示される
		if (_teamInfo.GetStockMonsterProfileFromId(monsterId) == null)
		{
			// Both tweens snap to the same end: the true end for a missing profile and the false
			// end otherwise. The pair therefore acts as one switch between the exist and not-exist
			// views.
			GetChild(index).tweenList[(int)MemberDetailIndex.TweenMonsterNotExist].PlayImmediate(true);
			GetChild(index).tweenList[(int)MemberDetailIndex.TweenMonsterExist].PlayImmediate(true);
			return;
		}
		
		GetChild(index).tweenList[(int)MemberDetailIndex.TweenMonsterNotExist].PlayImmediate(false);
		GetChild(index).tweenList[(int)MemberDetailIndex.TweenMonsterExist].PlayImmediate(false);
		
		GetChild(index).spriteList[(int)MemberDetailIndex.SpriteFace].spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(monsterId);
		
		// Every label of the child, stats included, takes COLOR_DEAD when the monster's hp is 0.
		foreach(UILabel i in GetChild(index).textList)
		{
			if (_teamInfo.GetStockMonsterProfileFromId(monsterId).hp == 0)		i.color = NGUIGlobalSetting.COLOR_DEAD;
			else																i.color = NGUIGlobalSetting.COLOR_DEFAULT;
		}
		
		//名前表示
		UILabel name 		= GetChild(index).textList[(int)MemberDetailIndex.LabelName];
		// The second argument counts up within each label group: 0 to 3 for the names here and 0
		// to 4 for the stats below.
		UILabel popularName = GetChild(index).textList[(int)MemberDetailIndex.LabelPopularName];
		UILabel tribeName 	= GetChild(index).textList[(int)MemberDetailIndex.LabelTribeName];
		UILabel groupName 	= GetChild(index).textList[(int)MemberDetailIndex.LabelGroupName];
		
		//名前
		SetTagString(name,   	   0, _teamInfo.GetStockMonsterProfileFromId(monsterId).name);
		//通称
		SetTagString(popularName,  1, _teamInfo.GetStockMonsterProfileFromId(monsterId).popularName);
		//種族
		SetTagString(tribeName,    2, _teamInfo.GetStockMonsterProfileFromId(monsterId).tribeName);
		//グループ
		SetTagString(groupName,    3, _teamInfo.GetStockMonsterProfileFromId(monsterId).groupName);
		
		//詳細情報表示
		UILabel hp 		= GetChild(index).textList[(int)MemberDetailIndex.LabelHp];			//体力
		UILabel mp 		= GetChild(index).textList[(int)MemberDetailIndex.LabelMp];			//魔力
		UILabel attack 	= GetChild(index).textList[(int)MemberDetailIndex.LabelAttack];		//攻撃力
		UILabel defence = GetChild(index).textList[(int)MemberDetailIndex.LabelDefence];	//防御力
		UILabel speed 	= GetChild(index).textList[(int)MemberDetailIndex.LabelSpeed];		//素早さ
		
		//体力
		SetTagValue(hp,     0, _teamInfo.GetStockMonsterProfileFromId(monsterId).hp);
		//魔力
		SetTagValue(mp,     1, _teamInfo.GetStockMonsterProfileFromId(monsterId).mp);
		//攻撃力
		SetTagValue(attack, 2, _teamInfo.GetStockMonsterProfileFromId(monsterId).attack);
		//防御力
		SetTagValue(defence,3, _teamInfo.GetStockMonsterProfileFromId(monsterId).defence);
		//素早さ
		SetTagValue(speed,  4, _teamInfo.GetStockMonsterProfileFromId(monsterId).speed);
	}
	
	public void SetTeamEditStartButtonDelegate(TeamEditStartButtonDelegate method)
	{
		_teamEditStartButtonMethod = method;
	}
	
	public void SetTeamEditEndButtonDelegate(TeamEditEndButtonDelegate method)
	{
		_teamEditEndButtonMethod = method;
	}
	
	/// <summary>
	/// Copies the current team into the working list before the delegate runs, so editing starts
	/// from the saved members. The delegate must be set first.
	/// </summary>
	private void PressTeamEditStartButton()
	{
		UpdateTeamMember();
		
		_teamEditStartButtonMethod();
	}
	
	/// <summary>
	/// The compacted list is stored with CreateMonsterTeam before the end delegate runs.
	/// </summary>
	private void PressTeamEditEndButton()
	{
		CommitTeamMember();
		
		_teamEditEndButtonMethod();
	}
	
	public void SetTeamMemberButtonDelegate(TeamMemberButtonDelegate method)
	{
		_teamMemberButtonMethod = method;
	}
	
	private void PressMiniPanel(int index)
	{
		// Returns early before the first UpdateTeamMember (fewer than three entries) and for an empty
		// slot (_notExistMember, which the list keeps as padding): no monster to take out.
		if(_teamMember.Count < index + 1 || _teamMember[index] == _notExistMember) return;	//Listの中に押したidが存在しなかったら処理を止める
		
		//押したモンスターのIdをCallback
		_teamMemberButtonMethod(_teamMember[index]);
		// The callback receives the id before removal. RemoveTeamMember then puts 0 back in the
		// same slot, and the panels are redrawn.
		RemoveTeamMember(_teamMember[index]);

		SetTeamMemberToScreen();
	}
	
	
	///================================================================================
	/// <summary>
	/// 移動系
	///
	/// 一ページ目に移動す
	/// </summary>
	///================================================================================
	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		base.SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
		
		// The logical page index is the team id (the physical one only picks the recycled page
		// object). SetTeamNameAndTitleLabel and SetTeamProfileLabel read from this team id.
		_teamId = currentLogicalPageIndex;
		
		//表示内容用の登録内容を設定
		bool active = circularManager.GetCircularPage(setPhysicalPageIndex).gameObject.activeSelf;
		circularManager.GetCircularPage(setPhysicalPageIndex).gameObject.SetActive(true);
		{
			SetTeamNameAndTitleLabel();
			SetTeamProfileLabel();
			SetTeamMemberLabel();
		}
		circularManager.GetCircularPage(setPhysicalPageIndex).gameObject.SetActive(active);
	}
	
	///================================================================================
	/// <summary>
	/// 表示系
	///
	/// 画面下部にミニウインドウ表示用パネルを移動させるかどうかを決める
	/// </summary>
	///================================================================================
	
	private void PlayTweenDetail(bool isStart, bool reverse = false)
	{
		// Main uses special tween 0 to start or 2 to end, and Second uses 6 or 5; any other page
		// keeps 0. For example, on the second page a call with isStart false plays
		// tweenSpecialPlayList[5] in reverse.
		int number = 0;
		
		if(GetCurrentPageNo() == (int)TeamIndex.Main)
		{
			number = (isStart) ? (int)ListIndex.SpecialDetail01Start : (int)ListIndex.SpecialDetail01End;
		}else if(GetCurrentPageNo() == (int)TeamIndex.Second)
		{
			number = (isStart) ? (int)ListIndex.SpecialDetail02Start : (int)ListIndex.SpecialDetail02End;
		}
		
		PlayTweenSpecial(number, isStart, reverse);
	}
	
	private void PlayTweenOrganize(bool isStart, bool reverse = false)
	{
		// Main starts with 1 and Second with 4; both end with 3, SpecialOrganizeEnd.
		int number = 0;
		
		if(GetCurrentPageNo() == (int)TeamIndex.Main)
		{
			number = (isStart) ? (int)ListIndex.SpecialDetail01ToOrganize : (int)ListIndex.SpecialOrganizeEnd;
		}else if(GetCurrentPageNo() == (int)TeamIndex.Second)
		{
			number = (isStart) ? (int)ListIndex.SpecialDetail02ToOrganize : (int)ListIndex.SpecialOrganizeEnd;
		}
		
		PlayTweenSpecial(number, isStart, reverse);
	}
	
	private void PlayTweenSpecial(int tweenSpecialIndex, bool isStart, bool reverse)
	{
		//ペットが編集可能なら背景を表示
		windowPrefabTag.tweenList[(int)ListIndex.TweenBtnNextBack].gameObject.SetActive(enablePageChange);
		
		// The entry must be a TweenDelayPlay, because the as cast gives null for any other type.
		TweenDelayPlay tween = windowPrefabTag.tweenSpecialPlayList[tweenSpecialIndex] as TweenDelayPlay;

		if(isStart)
		{
			if(reverse)
			{
				// A reversed start, as HideDetailScreen uses, runs the start tween backwards and
				// registers no finish callback.
				tween.PlayReverse();
			}else
			{
				tween.PlayForward();
			}
		}else
		{
			// Only the end path reports completion, by calling MoveFinishCallback by name on this
			// object, so that method name must stay.
			tween.PlayReverse(TweenDelayPlay.DelayIndex.Max, gameObject, "MoveFinishCallback");			
		}	
	}
	
	public void ShowDetailScreen()
	{
		// Reloads the stock list so _stockNum and the profiles are current before the labels are
		// filled.
		_stockNum = _teamInfo.LoadStockMonsterList();
		
		{
			SetTeamNameAndTitleLabel();
			SetTeamProfileLabel();
			SetTeamMemberLabel();
		}
		
		PlayTweenDetail (true);
		
		isShowDetail = true;
		isShowOrganize = false;
	}
	
	public void HideDetailScreen()
	{
		// Plays the detail start tween backwards; isShowOrganize is left as it is.
		PlayTweenDetail (true,true);
		isShowDetail = false;
	}
	
	public void ShowOrganizeScreen()
	{
		PlayTweenOrganize(true);
		isShowDetail = false;
		isShowOrganize = true;
	}
	
	public void HideOrganizeScreen()
	{
		// On this end path MoveFinishCallback runs when the reverse tween finishes.
		PlayTweenOrganize(false);
		isShowOrganize = false;
	}
	
	//移動完了時
	private void MoveFinishCallback()
	{
		// Runs after an end tween. IsMove stays true if a screen was shown again before the tween
		// finished.
		if (isShowDetail == false && isShowOrganize == false)
		{
			IsMove = false;
		}
	}
	
	//全てを隠す(システムから抜ける時)
	public void HideShowingAll()
	{	
		// With nothing open, IsMove is left unchanged.
		if (isShowDetail == false && isShowOrganize == false)
		{
			return;
		}
		
		if (isShowDetail)
		{
			PlayTweenDetail (false);
			isShowDetail = false;
		}
		
		if (isShowOrganize)
		{
			PlayTweenOrganize(false);
			isShowOrganize = false;
		}
		
		// Set after the closing tweens start. Both flags are now false, so MoveFinishCallback
		// clears it when a tween ends.
		IsMove = true;
	}
	
	//Window_playerで、乗せかえ可能かどうかを伝えるメソッド
	public void SetEnablePageChange(bool sw)
	{
		// SetTeamMemberLabel reads this flag for the second team's labels, and PlayTweenSpecial
		// reads it to show or hide the TweenBtnNextBack object.
		enablePageChange = sw;
	}
	
	//召喚したモンスターを表示する謎のコントローラーへのアクセサ
	public Transform GetTeamMonsterTransForm()
	{
		// Tween 2 of the organize child, prefabChildList[1].
		return GetChild(ListIndex.TweenBG).tweenList[(int)OrganizeIndex.TweenTeamMonsterPos].transform;
	}
	
	///================================================================================
	/// <summary>
	/// 配置系
	///
	/// 画面下部のミニウインドウ表示用パネルに配置されているモンスターを記録するリスト
	/// とアクセスするメソッド 
	/// TeamEditEndで、PlayerWindow_MonsterListに送られる
	/// </summary>
	///================================================================================
	
	//すでに指定しているチームのメンバーIdを得る
	private int GetTeamMemberId(int index)
	{
		if(index < 0 || 2 < index) return -1;
		
		int ret = 0;
		
		return ret;
	}
	
	//編集前にメンバーを更新
	private void UpdateTeamMember()
	{
		// Clearing and then refilling keeps exactly three entries in slot order. For example, team
		// ids 12, 0, 7 give SelectMemberNum 2 and _selectTeamFrameIndex 1.
		_teamMember.Clear();
		_teamMember.TrimExcess();
		
		//編集モードを開始したとき、もともとのチームリストをコピー
		_teamMember.Add(_teamInfo.GetMonsterTeamProfile(_teamId).firstMonsterId );
		_teamMember.Add(_teamInfo.GetMonsterTeamProfile(_teamId).secondMonsterId);
		_teamMember.Add(_teamInfo.GetMonsterTeamProfile(_teamId).thirdMonsterId );
		
		//画面に表示するモンスターの数を記録
		SelectMemberNum = 0;
		foreach(int i in _teamMember)
		{
			if(i != _notExistMember)
			{
				SelectMemberNum ++;
			}
		}
		SetSelectTeamFrameIndex();
		SetTeamMemberToScreen();
		SetTeamMemberLabel();
	}
	
	//ミニウインドウにモンスターのアイコンを設定
	private void SetTeamMemberToScreen()
	{
		// Reads _teamMember[0..2], so it needs the three-entry list that UpdateTeamMember builds.
		PrefabChildTag[] miniPanel = new PrefabChildTag[3];
		bool[] isShow = new bool[3];
		
		for(int i = 0; i < 3; i ++)
		{
			miniPanel[i] = GetChild(ListIndex.TweenBG).prefabChildList[i];
			isShow[i] = (_teamMember[i] == _notExistMember) ? false : true;
		}
		
		//チームメンバーに表示している顔がすでに設定されているかどうか
		for(int i = 0; i < 3; i++)
		{
			SetMonsterFaceAndName(i, _teamMember[i], isShow[i], miniPanel[i]);
		}
	}
	
	//表情でのモンスター表示
	private void SetMonsterFaceAndName(int index, int monsterId, bool isShow, PrefabChildTag miniPanel)
	{
		// A missing profile leaves the name empty, and the name is shown only when isShow is true.
		string monsterName = string.Empty;		
		if(_teamInfo.GetStockMonsterProfileFromId(monsterId) != null)
		{
			monsterName = _teamInfo.GetStockMonsterProfileFromId(monsterId).name;
		}
		
		// The default text is a per-slot message: slot 2 uses the message two places after
		// eMSG_COMMON_32_081.
		string defaultname = MessageManager.GetCommonMsgBody(MessageManager.eCOMMON_IDX.eMSG_COMMON_32_081 + index);
	
		string spriteIconName;
		spriteIconName = TeamInfomation.GetMonsterIconNameFromMonsterId(monsterId);
		
		// An empty icon name leaves the previous face sprite in place; FaceTween, played with
		// isShow, decides whether the face shows.
		if(spriteIconName != string.Empty)
		{
			miniPanel.spriteList[(int)TeamEditButtonIndex.FaceSprite].spriteName = spriteIconName;
		}
		
		// Only an empty slot that is the first empty one, while the stock holds monsters, gets the
		// highlighted frame. With ids 12, 0, 0, slot 1 is highlighted and slot 2 is not.
		miniPanel.spriteList[(int)TeamEditButtonIndex.FrameSprite].spriteName = (isShow == false && 
		                                                                         index == _selectTeamFrameIndex && _stockNum > 0) ? 
																				  "_windowMini_a" : "_windowMini";
		
		// The tag number is the slot index.
		SetTagString(miniPanel.textList[(int)TeamEditButtonIndex.NameLabel], index, (isShow == true) ? monsterName : defaultname);
	
		miniPanel.tweenList[(int)TeamEditButtonIndex.FaceTween].Play(isShow);
	}
	
	//チームへモンスターを追加する
	private bool AddTeamMember(int monsterId)
	{
		//再確認
		if (SelectMemberNum >= 3)		return false;
		
		//リストになくて、空いている配置があれば
		if (_teamMember.Contains(monsterId) == false)
		{
			// The new id takes the first empty slot. For example, 12, 0, 7 plus 5 becomes 12, 5,
			// 7, and the frame index turns to -1.
			for (int i = 0; i < 3; i ++)
			{
				if (_teamMember[i] == _notExistMember)
				{
					_teamMember[i] = monsterId;
					break;
				}
			}
		}else
		{
			//すでにリスト内にモンスターがいる
			return false;
		}
		
		// Flags the stock profile as belonging to a team; RemoveTeamMember clears the flag again.
		_teamInfo.GetStockMonsterProfileFromId(monsterId).isBelongTeam = true;
		SetSelectTeamFrameIndex();
		
		SelectMemberNum++;
		return true;
	}
	
	//チームメンバーからモンスターを削除する
	private void RemoveTeamMember(int monsterId)
	{
		if (_teamMember.Contains(monsterId) == false)
			return;
		
		//モンスターを削除
		//指定したモンスターＩｄのリストの場所を記憶　モンスター削除(配置も削除)	そして、Noneを挿入
		//リストには常に３の要素があるように守る事
		int x = _teamMember.IndexOf(monsterId);
		// Example: removing 5 from 12, 5, 7 gives 12, 7, and the insert at index 1 restores 12, 0,
		// 7, so the other members keep their slots.
		_teamMember.Remove(monsterId);
		
		//チームメンバーが三人以下になったら　少ない分のNoneを挿入
		if (_teamMember.Count <= 3)		_teamMember.Insert(x, _notExistMember);
		
		_teamInfo.GetStockMonsterProfileFromId(monsterId).isBelongTeam = false;
		SetSelectTeamFrameIndex();
		
		SelectMemberNum--;
	}
	
	//ストックモンスターリストに登録されているモンスターが押された時
	public bool PressStockMonsterList(int monsterId)
	{
		// Returns true only when a monster was added; a removal and a rejected add both return
		// false. The panels are redrawn in every case.
		bool ret = false;
		
		//すでにチームモンスターリストに登録されていたらリストから登録を抹消
		//もしくは		//チームモンスターリストに登録されていなかったらリストに登録
		if (_teamMember.Contains(monsterId) == true)
		{
			RemoveTeamMember(monsterId);
			ret = false;
		}else
		{
			ret = AddTeamMember(monsterId);
		}
		
		SetTeamMemberToScreen();
		
		return ret;
	}
	
	//内容を反映させる
	private void CommitTeamMember()
	{
		//ミニウインドウに空白のパネルがあったら排除する
		_teamMember.RemoveAll(i => i == _notExistMember);
		
		//配置数が３に満たなかったら、
		//足りない分のNoneで補う
		while(_teamMember.Count < 3)
		{
			_teamMember.Add(_notExistMember);
		}
		
		// Example: 0, 12, 7 is compacted to 12, 7 and padded to 12, 7, 0 before it is stored for
		// _teamId.
		_teamInfo.CreateMonsterTeam(_teamId, _teamMember);
	}
	
	//Miniウインドウの最初のパネルを、配置を自動に決めるときの設定
	private void SetSelectTeamFrameIndex()
	{
		// IndexOf gives -1 when all three slots are filled, which matches no slot index, so no
		// frame is highlighted.
		_selectTeamFrameIndex = _teamMember.IndexOf(_notExistMember);
	}
	
	//Backgroundを取得する用のアトラスを欲しいという欲求を叶える用の
	public UIAtlas GetBGAtlas()
	{
		// ChildBG is 5 in prefabChildList.
		GameObject obj = GetChild(ListIndex.ChildBG).gameObject;
		
		// The object is switched on only while its UISprite is read, then given back its earlier
		// state.
		bool active = obj.activeSelf;
		obj.SetActive(true);
		UISprite sprite;
		sprite = obj.GetComponent<UISprite>();
		obj.SetActive(active);
		
		return sprite.atlas;
	}
	
	//もう一つのBackgroundをスライドさせるための同化装置
	public Transform GetBGSyncTransform()
	{
		// TweenBGPos is 3 in windowPrefabTag.tweenList.
		return windowPrefabTag.tweenList[(int)ListIndex.TweenBGPos].gameObject.transform;
	}
	
	//---------------------------------------
	//Delegate集
	//---------------------------------------
	public delegate void TeamEditStartButtonDelegate();
	public delegate void TeamEditEndButtonDelegate();
	/// <summary>
	/// Receives the id of the monster taken out through a mini panel, called before that id is
	/// removed from the working list.
	/// </summary>
	public delegate void TeamMemberButtonDelegate(int monsterId);	
}
