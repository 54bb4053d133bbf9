/*
 * Runs the recipe part of the alchemy pot screen as a per-frame state machine. UpdateCommand
 * dispatches on recipeStatus to Init, Update and Term handlers. The main path is: opening message,
 * category choice, recipe choice (with an optional sort prompt), quantity choice, confirmation,
 * pot animation, result messages, camera return and a continue prompt, which either loops back or
 * ends. Each Update handler names the following step in nextStatus, and the matching Term handler
 * copies it into recipeStatus. SetEntrance must be called before InitCommand, because
 * recipeEntrance selects which windows open and which flow object GetPressFlowCtrlBtn reads.
 * Material counts come from save data, and the inventory changes only in TermAlchemyAnimationFunc.
 */
using Debug = cpp.Debug;
using nsAlchemyPot;
using System;

public class CtrlAlchemyPotRecipe
{
/// <summary>
	/// 錢金レシピウィンドウ
	/// </summary>
	private AlchemyPotRecipeWindow pRecipeWindow;

	/// <summary>
	/// フリーウィンドウ
	/// </summary>
	private AlchemyPotFreeWindow pFreeWindow;

	private AlchemyPot pAlchemyPot;
	
	private AlchemyPotItem pAlchemyPotItem;
	
	private AlchemyPotEffectOpenSteam pOpenSteam;

	private AlchemyPotEffectRapSteam pRapSteam;

	private FieldBackCloseButtonWindow pBackCloseBtn;

	private AlchemyPot3dCamera pAlchemyPot3dCamera;

	private FieldCharacterTabWindow pCharTab;

	private FieldPartyBagWindow pBagTab;

	/// <summary>
	/// Current step of the state machine, read by the switch in UpdateCommand on every frame.
	/// </summary>
	private eAlchemyPotRecipeStatus recipeStatus;

	/// <summary>
	/// Step that the next Term handler copies into recipeStatus, so a Term step runs for exactly
	/// one frame before the new step begins.
	/// </summary>
	private eAlchemyPotRecipeStatus nextStatus;

	/// <summary>
	/// Value that Term returns to the caller; it is set wherever recipeStatus is moved to Term.
	/// </summary>
	private eAlchemyPotUIStatus termStatus;

	/// <summary>
	/// 選択した錬金数
	/// </summary>
	private int alchemyNum;

	/// <summary>
	/// Number of times the selected recipe can be made from bag contents, computed by
	/// GetAlchemyNumMax; 0 means it cannot be made at all.
	/// </summary>
	private int alchemyNumMax;
	
	/// <summary>
	/// Per-slot bag counts of the selected recipe's materials, refilled in InitAlchemyNumSelectFunc
	/// and passed to the quantity window.
	/// </summary>
	private int[] materialNumInBag;

	/// <summary>
	/// Per-slot material counts summed over four character indexes; the summing adds to existing
	/// values, so ResetMaterialNum must clear this array before each fill.
	/// </summary>
	private int[] materialNumInChar;

	private string alchemyItemName;

	private UnityEngine.Color alchemyItemColor;

	private string[] materialName;

	private UnityEngine.Color[] materialColor;

	/// <summary>
	/// True when the recipe's third material slot holds a real item; it decides whether the
	/// Free-mode telop gets a third " + " term.
	/// </summary>
	private bool usedThreeMaterial;

	/// <summary>
	/// True when the recipe can be made (alchemyNumMax is not 0 and the version check passes).
	/// SetDescription and GetCantCreateReason rely on this value.
	/// </summary>
	private bool alchemyBtnEnable;
	
	/// <summary>
	/// Index of the current animation step in UpdateAlchemyAnimationFunc, running from 0 to 10. It
	/// only advances through StepNextAnim.
	/// </summary>
	private int alchemyAnimStep;

	/// <summary>
	/// Chosen by DecideMessage before the save data marks the recipe as made; it selects which
	/// message sequence MessageAfterAlchemy plays.
	/// </summary>
	private AlchemyAfterMessageType alchemyAfterMsgType;

	private RecipeEntrance recipeEntrance;

	private bool isEndRecipeFromFree;

	/// <summary>
	/// Position within the current after-alchemy message sequence; each sequence resets it to 0
	/// when it ends.
	/// </summary>
	private int msgCnt;

	/// <summary>
	/// When true, the next message-sequence call opens the window for msgCnt; it starts true so
	/// that the first call opens the first window.
	/// </summary>
	private bool msgChanged;

	/// <summary>
	/// Real time at which the current animation step began, stamped by StepNextAnim and
	/// ResetAnimStep.
	/// </summary>
	private float timeSecBeg;

	private float timeSecCur;

	/// <summary>
	/// Seconds the current animation step waits before it may advance, measured as timeSecCur minus
	/// timeSecBeg.
	/// </summary>
	private float timeSec;

	private const int ALCHEMY_NUM_MIN = 1;

	/// <summary>
	/// Equals the msgCnt value at which MessageFirstGetAndFirstMake finishes, after its four
	/// windows.
	/// </summary>
	private const int FIRST_GET_AND_MAKE_MSG_NUM = 4;

	/// <summary>
	/// Equals the msgCnt value at which MessageFirstGet finishes.
	/// </summary>
	private const int FIRST_GET_MSG_NUM = 2;

	/// <summary>
	/// Equals the msgCnt value at which MessageFirstMake finishes.
	/// </summary>
	private const int FIRST_MAKE_MSG_NUM = 2;

	/// <summary>
	/// Equals the msgCnt value at which MessageDefaultMake finishes.
	/// </summary>
	private const int DEFAULT_MAKE_MSG_NUM = 1;

	/// <summary>
	/// Added to 61000 and to the category index to form the subtitle message ID; for example,
	/// category 3 gives 61000 + 940 + 3 = 61943.
	/// </summary>
	private const int MSG_ID_ITEM_CATEGORY_HEAD = 940;

	/// <param name="recipeWindow">レシピウィンドウ</param>
	/// <param name="freeWindow">フリーウィンドウ</param>
	/// <param name="alchemyPot">錬金床</param>
	/// <param name="backGround">背景</param>
	public CtrlAlchemyPotRecipe(AlchemyPotRecipeWindow recipeWindow, AlchemyPotFreeWindow freeWindow,
						 AlchemyPot alchemyPot, AlchemyPotBackGround backGround, AlchemyPotItem alchemyPotItem,
						 AlchemyPotEffectOpenSteam openSteam, AlchemyPotEffectRapSteam rapSteam, AlchemyPot3dCamera alchemy3dCamera,
						 FieldBackCloseButtonWindow backCloseBtn, FieldCharacterTab ctrlCharTab,
						 FieldCharacterTabWindow charTab, FieldPartyBagWindow bagTab)
	{
		this.pRecipeWindow = recipeWindow;
		this.pFreeWindow = freeWindow;
		this.pAlchemyPot = alchemyPot;
		this.pAlchemyPotItem = alchemyPotItem;
		this.pOpenSteam = openSteam;
		this.pRapSteam = rapSteam;
		this.pBackCloseBtn = backCloseBtn;
		this.pAlchemyPot3dCamera = alchemy3dCamera;
		this.pCharTab = charTab;
		this.pBagTab = bagTab;

		// These four arrays are indexed by eMaterialKind slot, and GetMaterialNum, the recipe
		// formula and the quantity window all share that layout.
		this.materialNumInBag = new int[(int)eMaterialKind.MATERIAL_KIND_MAX];
		this.materialNumInChar = new int[(int)eMaterialKind.MATERIAL_KIND_MAX];
		this.materialName = new string[(int)eMaterialKind.MATERIAL_KIND_MAX];
		this.materialColor = new UnityEngine.Color[(int)eMaterialKind.MATERIAL_KIND_MAX];

		alchemyBtnEnable = false;
		msgCnt = 0;
		msgChanged = true;

		// Sets the animation step to 0 and stamps the start time, so the first timed comparison
		// has a valid base.
		ResetAnimStep();
	}

	public void	InitCommand()
	{
		// For the battle-record entrance, background sync is deferred to InitAlchemyAnimationFunc;
		// every other entrance starts it here.
		if( recipeEntrance != RecipeEntrance.RecordOfBattle ){
			StartSyncBG();
		}

		item_collection.RecipeCmd.Initialize();

		pCharTab.MoveWindow( false );
		pBagTab.MoveWindow( false );

		// The Free entrance leaves the recipe window closed here; InitCategorySelectFunc opens it
		// on the first update.
		if( recipeEntrance != RecipeEntrance.Free )
		{
			pRecipeWindow.Open();
		}

		pBackCloseBtn.MoveWindow( true );

		// Default and battle-record entrances begin with the opening message, while Free skips
		// straight to category selection in display mode.
		if( recipeEntrance == RecipeEntrance.Default || recipeEntrance == RecipeEntrance.RecordOfBattle )
		{
			pRecipeWindow.SetDisplayMode(false);
			recipeStatus = eAlchemyPotRecipeStatus.InitFirstMessage;
		}
		else if( recipeEntrance == RecipeEntrance.Free )
		{
			pRecipeWindow.SetDisplayMode(true);
			isEndRecipeFromFree = false;
			recipeStatus = eAlchemyPotRecipeStatus.InitCategorySelect;
		}
		nextStatus = eAlchemyPotRecipeStatus.None;

		// Input stays locked under this object's ToString() key until InitFirstMessageFunc unlocks
		// it. Because the class does not override ToString, that key is the type's full name, the
		// same key used by the other unlock calls.
		if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
			UICamera.LockInput( ToString() );
		}
	}

	/// <summary>
	/// Called once per frame. It returns eAlchemyPotUIStatus.None except on frames that run the
	/// Term step, when it returns termStatus.
	/// </summary>
	public eAlchemyPotUIStatus UpdateCommand()
	{
		eAlchemyPotUIStatus enumStatus = eAlchemyPotUIStatus.None;

		// Checked before dispatch, so a Close press in any state switches to Term and is handled
		// by Term() in this same frame.
		if( GetPressFlowCtrlBtn() == PressCommonButton.Close )
		{
			AlchemyPotUI.SetAlchemyPotUIExit( AlchemyPotUIExit.Field );
			recipeStatus = eAlchemyPotRecipeStatus.Term;
			termStatus = eAlchemyPotUIStatus.Close;
		}

		// Init handlers set up windows and move to their Update step; Update handlers poll input
		// or timers; Term handlers apply nextStatus.
		switch(recipeStatus)
		{
		case eAlchemyPotRecipeStatus.InitFirstMessage:
			InitFirstMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateFirstMessage:
			UpdateFirstMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.TermFirstMessage:
			TermFirstMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.InitCategorySelect:
			InitCategorySelectFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateCategorySelect:
			UpdateCategorySelectFunc();
			break;

		case eAlchemyPotRecipeStatus.TermCategorySelect:
			TermCategorySelectFunc();
			break;

		case eAlchemyPotRecipeStatus.InitRecipeSelect:
			InitRecipeSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateRecipeSelect:
			UpdateRecipeSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.TermRecipeSelect:
			TermRecipeSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.InitSort:
			InitSortFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateSort:
			UpdateSortFunc();
			break;

		case eAlchemyPotRecipeStatus.TermSort:
			TermSortFunc();
			break;

		case eAlchemyPotRecipeStatus.InitAlchemyNumSelect:
			InitAlchemyNumSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateAlchemyNumSelect:
			UpdateAlchemyNumSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.TermAlchemyNumSelect:
			TermAlchemyNumSelectFunc();
			break;

		case eAlchemyPotRecipeStatus.InitCheckAlchemy:
			InitCheckAlchemyFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateCheckAlchemy:
			UpadateCheckAlchemyFunc();
			break;

		case eAlchemyPotRecipeStatus.TermCheckAlchemy:
			TermCheckAlchemyFunc();
			break;

		case eAlchemyPotRecipeStatus.InitAlchemyAnimation:
			InitAlchemyAnimationFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateAlchemyAnimation:
			UpdateAlchemyAnimationFunc();
			break;

		case eAlchemyPotRecipeStatus.TermAlchemyAnimation:
			TermAlchemyAnimationFunc();
			break;

		case eAlchemyPotRecipeStatus.InitAfterMessage:
			InitAfterMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateAfterMessage:
			UpdateAfterMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.TermAfterMessage:
			TermAfterMessageFunc();
			break;

		case eAlchemyPotRecipeStatus.InitAlchemyCameraReverse:
			InitAlchemyCameraReverseFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateAlchemyCameraReverse:
			UpdateAlchemyCameraReverseFunc();
			break;

		case eAlchemyPotRecipeStatus.TermAlchemyCameraReverse:
			TermAlchemyCameraReverseFunc();
			break;

		case eAlchemyPotRecipeStatus.InitCheckContinue:
			InitCheckContinueFunc();
			break;

		case eAlchemyPotRecipeStatus.UpdateCheckContinue:
			UpdateCheckContinueFunc();
			break;

		case eAlchemyPotRecipeStatus.TermCheckContinue:
			TermCheckContinueFunc();
			break;

		case eAlchemyPotRecipeStatus.Term:
			enumStatus = Term();
			break;
		}

		// The item sprite follows the pot's icon position on every frame, whatever the current
		// step.
		UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
		pAlchemyPot.GetIconPos( ref pos );
		pAlchemyPotItem.UpdatePosition( pos );

		return enumStatus;
	}

	/// <summary>
	/// Can run on several consecutive frames while recipeStatus stays at Term; for the
	/// battle-record entrance it also clears that flow's pressed button and stops background sync.
	/// </summary>
	public eAlchemyPotUIStatus Term()
	{
		if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
			var mode = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
			mode.PressBtn = PressCommonButton.None;
			StopSyncBG();
		}

		return termStatus;
	}

	private void	InitFirstMessageFunc()
	{
		pRecipeWindow.Open();

		// The recipe window stays visible behind the message, but it is disabled, its list and
		// description are closed and the back/close button is hidden.
		pBackCloseBtn.MoveWindow(false);
		pRecipeWindow.CloseRecipeList();
		pRecipeWindow.CloseDescriptWindow(false);
		pRecipeWindow.SetEnable(false);
		pRecipeWindow.SetTitleColor( UnityEngine.Color.black );

		MessageWindowUtility.Open( 859,
				 MessageWindow.Style.MessageClick,
				 MessageWindow.Position.Upper,
				 false, true
				 );

		if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
			UICamera.UnlockInput( ToString() );
		}

		recipeStatus = eAlchemyPotRecipeStatus.UpdateFirstMessage;
	}

	private void UpdateFirstMessageFunc()
	{
		MessageWindowUtility.InputResult result = MessageWindowUtility.GetInputResult();
		// A click on the message goes directly to category selection.
		if( result == MessageWindowUtility.InputResult.Window ){
					recipeStatus = eAlchemyPotRecipeStatus.InitCategorySelect;
			nextStatus = eAlchemyPotRecipeStatus.TermFirstMessage;
		}
	}

	private void TermFirstMessageFunc()
	{
		recipeStatus = nextStatus;
	}
	
	private void	InitCategorySelectFunc()
	{
		pRecipeWindow.SetEnable(true);
		pRecipeWindow.Open();
		pBackCloseBtn.MoveWindow( true );
		pRecipeWindow.CloseRecipeList();
		pRecipeWindow.CloseDescriptWindow(false);
		recipeStatus = eAlchemyPotRecipeStatus.UpdateCategorySelect;
	}

	/// <summary>
	/// Back returns to the pot's top menu (InitTop), while Close leaves to the field.
	/// </summary>
	private void	UpdateCategorySelectFunc()
	{
		if( GetPressFlowCtrlBtn() == PressCommonButton.Close )
		{
			AlchemyPotUI.SetAlchemyPotUIExit( AlchemyPotUIExit.Field );
			recipeStatus = eAlchemyPotRecipeStatus.Term;
			termStatus = eAlchemyPotUIStatus.Close;
			return;
		}else if( GetPressFlowCtrlBtn() == PressCommonButton.Back )
		{
			recipeStatus = eAlchemyPotRecipeStatus.Term;
			termStatus = eAlchemyPotUIStatus.InitTop;
			return;
		}

		// The Free entrance does not wait for a category button and proceeds on its first frame.
		if( pRecipeWindow.PressBtn != RecipePressBtn.None || recipeEntrance == RecipeEntrance.Free )
		{
			int category = 0;
			if( recipeEntrance == RecipeEntrance.Default || recipeEntrance == RecipeEntrance.RecordOfBattle )
			{
				// Button values 0 to 7 map directly to recipe categories.
				Debug.AssertMsg( ((int)pRecipeWindow.PressBtn >= 0 && (int)pRecipeWindow.PressBtn <= 7 ),
							  "no category of the recipe specified by the button!" );

				category = (int)pRecipeWindow.PressBtn;

				if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
					// The battle-record entrance shifts the displayed category by 9; for example,
					// button 2 shows as SelectedCategory 11.
					const int RENKIN_OF_BATTLE_MSG_OFFSET = 10 - 1;
					pRecipeWindow.SelectedCategory = (category + RENKIN_OF_BATTLE_MSG_OFFSET);

					AlchemyPotUI.SetAlchemyEnableVersion();
				}else{
					pRecipeWindow.SelectedCategory = category;
				}
			}
			else if( recipeEntrance == RecipeEntrance.Free )
			{
				// Free mode always loads category 1 and displays it as SelectedCategory 8.
				category = 1;
				pRecipeWindow.SelectedCategory = 8;
			}

			// Loads the category's recipe list, which OpenRecipeList then shows.
			item_collection.RecipeCmd._get_recipe_list( category );

			int msgId = 61000 + MSG_ID_ITEM_CATEGORY_HEAD + category;
			string comment = MessageManager.GetCommonMsgBody(msgId, true);
			pRecipeWindow.SetSubTitleWindow(comment, msgId);

			pRecipeWindow.OpenRecipeList( (recipeEntrance == RecipeEntrance.Free) );
			pRecipeWindow.CloseNumSelectWindow();
			recipeStatus = eAlchemyPotRecipeStatus.TermCategorySelect;
			nextStatus = eAlchemyPotRecipeStatus.InitRecipeSelect;
		}
	}

	private void TermCategorySelectFunc()
	{
		// Calls UnlockInput repeatedly until it returns zero or less, so every lock held under
		// this type's name is released, however many were taken.
		while( UICamera.UnlockInput( GetType().FullName ) > 0 ){}
		// Clears the previous selection. The alchemy button then stays disabled until a recipe is
		// picked.
		ResetSelectedRecipe();
		alchemyBtnEnable = false;

		recipeStatus = nextStatus;
	}

	private void InitRecipeSelectFunc()
	{
		// OpenAlchemyBtn gets true only for the Free entrance.
		if( recipeEntrance == RecipeEntrance.Default || recipeEntrance == RecipeEntrance.RecordOfBattle )
		{
			pRecipeWindow.OpenAlchemyBtn(false);
		}
		else
		{
			pRecipeWindow.OpenAlchemyBtn(true);
		}

		pRecipeWindow.SetAlchemyBtnEnable( alchemyBtnEnable );
		pRecipeWindow.ResetListTouch();
		pRecipeWindow.ResetListDecision();

		// Every return to recipe selection resets the quantity to the minimum of 1.
		alchemyNum = ALCHEMY_NUM_MIN;
		recipeStatus = eAlchemyPotRecipeStatus.UpdateRecipeSelect; 
	}

	/// <summary>
	/// レシピ選択ウィンドウのクリックチェック
	/// </summary>
	private void UpdateRecipeSelectFunc()
	{
		// Back in Free mode closes every window and sets isEndRecipeFromFree, but leaves
		// recipeStatus unchanged; in other entrances it returns to category selection.
		if( GetPressFlowCtrlBtn() == PressCommonButton.Back)
		{
			UICamera.UnlockInput( GetType().FullName );

			if( recipeEntrance == RecipeEntrance.Free )
			{
				pRecipeWindow.ResetListTouch();
				pRecipeWindow.Close();
				pBackCloseBtn.MoveWindow(false);

				pRecipeWindow.CloseAlchemyBtn();
				pRecipeWindow.CloseDescriptWindow(false);
				pRecipeWindow.CloseRecipeList();
				isEndRecipeFromFree = true;
			}else{
				pRecipeWindow.ResetListTouch();
				pRecipeWindow.CloseAlchemyBtn();
				if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
					var mode = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
					mode.PressBtn = PressCommonButton.None;
				}
				recipeStatus = eAlchemyPotRecipeStatus.InitCategorySelect;
			}
			return;
		}

		// Selecting a recipe computes alchemyNumMax first. alchemyBtnEnable and, through
		// SetDescription, the shown reason both depend on it.
		if( pRecipeWindow.PressBtn == RecipePressBtn.ActivateRadioBtn )
		{
			DQ_RECIPE_INFO recipeInfo = pRecipeWindow.SelectedRecipeInfo;
			alchemyNumMax = GetAlchemyNumMax( recipeInfo );

			alchemyBtnEnable = (alchemyNumMax != 0);

			bool boolTmp = AlchemyPotUI.GetAlchemyEnableBelowVersion1( recipeInfo );
			alchemyBtnEnable &= boolTmp;

			// Free mode always enables the window button, because there it builds a telop rather
			// than starting alchemy.
			if( recipeEntrance == RecipeEntrance.Free  )
			{
				pRecipeWindow.SetAlchemyBtnEnable( true );
			}else{
				pRecipeWindow.SetAlchemyBtnEnable( alchemyBtnEnable );
			}

			usedThreeMaterial = CheckUsedThreeMaterial();

			AlchemyPotUI.GetRecipeResultName( ref alchemyItemName, recipeInfo );
			AlchemyPotUI.GetRecipeResultColor( ref alchemyItemColor, recipeInfo );
			AlchemyPotUI.GetRecipeMaterialName( materialName, recipeInfo );
			AlchemyPotUI.GetRecipeMaterialColor( materialColor, recipeInfo );

			// Must follow the alchemyBtnEnable and alchemyNumMax updates above, because
			// SetDescription and GetCantCreateReason read both.
			SetDescription( recipeInfo, pRecipeWindow.GetDescriptionLabel() );
			
			pRecipeWindow.SetRecipeFormula( alchemyItemName, alchemyItemColor, materialName, materialColor );

			pAlchemyPotItem.ChangeSprite( recipeInfo.item );
		}

		if( pRecipeWindow.PressBtn == RecipePressBtn.Alchemy )
		{
			// Clears the press so that this branch does not run again on the next frame.
			pRecipeWindow.PressBtn = RecipePressBtn.None;
			pRecipeWindow.ResetListTouch();
			pRecipeWindow.ResetListDecision();

			// When alchemy is disabled (unless the debug flag forces entry), a notice is shown and
			// the state remains recipe selection.
			if(!DebugDefs.UI_DEBUG_ALCHEMY_ENTER_CERTAINLY && normal_cmd.IsDisableRenkin()){
				DisplayDisabledAlchemyMessage();
				UICamera.UnlockInput( GetType().FullName );
				pRecipeWindow.SetAlchemyBtnEnable( alchemyBtnEnable );
				return;
			}
			// Leads through TermRecipeSelect to quantity selection.
			recipeStatus = eAlchemyPotRecipeStatus.None;
			nextStatus = eAlchemyPotRecipeStatus.InitAlchemyNumSelect;
			recipeStatus = eAlchemyPotRecipeStatus.TermRecipeSelect;
		}

		if( pRecipeWindow.PressBtn == RecipePressBtn.Sort )
		{
			recipeStatus = eAlchemyPotRecipeStatus.None;
			recipeStatus = eAlchemyPotRecipeStatus.TermRecipeSelect;
			nextStatus = eAlchemyPotRecipeStatus.InitSort;
		}

		// In Free mode the Display button writes the recipe formula to the free window's telop and
		// ends the recipe flow.
		if( recipeEntrance == RecipeEntrance.Free && pRecipeWindow.PressBtn == RecipePressBtn.Display)
		{
			UICamera.UnlockInput( GetType().FullName );

			recipeStatus = eAlchemyPotRecipeStatus.None;
     		pRecipeWindow.ResetListTouch();
			pRecipeWindow.ResetListDecision();
			const string equal = " = ";
			const string plus = " + ";
			
			// Builds "result = material1 + material2", adding " + material3" when a third material
			// is used; for example, names X, Y and Z give "X = Y + Z".
			string resultText = string.Empty;
			resultText += alchemyItemName;
			resultText += equal;
			resultText += materialName[(int)eMaterialKind.MATERIAL_KIND_1];
			resultText += plus;
			resultText += materialName[(int)eMaterialKind.MATERIAL_KIND_2];
			
			if(usedThreeMaterial)
			{
				resultText += plus;
				resultText += materialName[(int)eMaterialKind.MATERIAL_KIND_3];
			}
			
			pFreeWindow.SetTelop(resultText);
			
			ResetSelectedRecipe();
			pRecipeWindow.CloseAlchemyBtn();
			pRecipeWindow.CloseRecipeList();
			pRecipeWindow.Close();
			pBackCloseBtn.MoveWindow(false);
			isEndRecipeFromFree = true;
			return;
		}
	}

	private void TermRecipeSelectFunc()
	{
		UICamera.UnlockInput( GetType().FullName );
		pRecipeWindow.CloseAlchemyBtn();

		recipeStatus = nextStatus;
	}

	private void InitSortFunc()
	{
		// Message IDs for the labels of the three-choice window.
		int[] button = new int[]
		{
			60404,
			60405,
			60402,
		};

		// While the sort prompt is open, the cursor, the back button, the recipe window and list
		// flicking are all disabled.
		pRecipeWindow.LightCursor( false, -1 );
		pBackCloseBtn.MoveWindow( false );
		pRecipeWindow.SetEnable(false);
		pRecipeWindow.SetTitleColor( UnityEngine.Color.black );
		pRecipeWindow.SetListFlickAreaEnable(false);

		MessageWindowUtility.Open( 1272,
								   MessageWindow.Style.MessageWithSelect3,
								   MessageWindow.Position.Upper,
								   false, true
								 );

		MessageWindowUtility.SetButtonString( MessageWindow.Style.MessageWithSelect3 , button );

		recipeStatus = eAlchemyPotRecipeStatus.UpdateSort;
	}

	private void UpdateSortFunc()
	{
		// Left and Center open a confirmation message and sort, then return; the click that closes
		// that message later arrives as Window and falls through. Right counts as Window at once,
		// so it finishes without sorting.
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();

		if( inputResult == MessageWindowUtility.InputResult.LeftOfSelect3 ){

			MessageWindowUtility.Open( 1277,
									   MessageWindow.Style.MessageClick,
									   MessageWindow.Position.Upper,
									   false, true
									 );

			item_collection.RecipeCmd.AlchemySortWithId();
		}else if( inputResult == MessageWindowUtility.InputResult.CenterOfSelect3)
        {
			MessageWindowUtility.Open( 1278,
									   MessageWindow.Style.MessageClick,
									   MessageWindow.Position.Upper,
									   false, true
									 );

			item_collection.RecipeCmd.AlchemySortWithRead();
		}else if( inputResult == MessageWindowUtility.InputResult.RightOfSelect3 ){
			inputResult = MessageWindowUtility.InputResult.Window;
		}else if( inputResult == MessageWindowUtility.InputResult.None ){
			return;
		}

		if( inputResult != MessageWindowUtility.InputResult.Window ){
			return;
		}

		// Refreshes the list to show the new order and re-enables the window through ReflectSort.
		pRecipeWindow.SortedItem();
		ReflectSort();
		pRecipeWindow.SetTitleColor( UnityEngine.Color.black );
		recipeStatus = eAlchemyPotRecipeStatus.TermSort;
		nextStatus = eAlchemyPotRecipeStatus.InitRecipeSelect;
		
	}

	private void TermSortFunc()
	{
		// Undoes what InitSortFunc disabled.
		pRecipeWindow.LightCursor( true, -1 );
		pBackCloseBtn.MoveWindow( true );
		pRecipeWindow.SetListFlickAreaEnable(true);
		pRecipeWindow.ActiveRecipeBtn();

		recipeStatus = nextStatus;
	}

	private void InitAlchemyNumSelectFunc()
	{
		pBackCloseBtn.MoveWindow( true );

		// Clearing first is needed because GetMaterialNumInChar adds to the existing array values.
		ResetMaterialNum();
		GetMaterialNumInBag( materialNumInBag, pRecipeWindow.SelectedRecipeInfo );
		GetMaterialNumInChar( materialNumInChar, pRecipeWindow.SelectedRecipeInfo );

		pRecipeWindow.OpenNumSelectWindow();
		pRecipeWindow.ClearNumSelectWindow();
		SetNumSelectWindow();

		recipeStatus = eAlchemyPotRecipeStatus.UpdateAlchemyNumSelect;
	}

	private void UpdateAlchemyNumSelectFunc()
	{
		// Increment is enabled below the maximum and decrement above 1, and both are disabled once
		// Decide is pressed; for example, with max 3 and a quantity of 3, only decrement is
		// enabled.
		pRecipeWindow.SetIncBtnEnable(
				alchemyNum != alchemyNumMax
			&&	pRecipeWindow.PressBtn != RecipePressBtn.DecideNum
		);

		pRecipeWindow.SetDecBtnEnable(
				alchemyNum != ALCHEMY_NUM_MIN
			&&	pRecipeWindow.PressBtn != RecipePressBtn.DecideNum
		);

		// Back closes the quantity window and returns to recipe selection, which resets the
		// quantity to 1.
		if( GetPressFlowCtrlBtn() == PressCommonButton.Back )
		{
			pRecipeWindow.CloseNumSelectWindow();
			nextStatus = eAlchemyPotRecipeStatus.InitRecipeSelect;
			recipeStatus = eAlchemyPotRecipeStatus.TermAlchemyNumSelect;
			pRecipeWindow.ActiveRecipeBtn();
			if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
				var mode = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
				mode.PressBtn = PressCommonButton.None;
			}
			return;
		}

		// AddAlchemyNum clamps the quantity, and SetNumSelectWindow redraws the counts each time
		// it changes.
		if( pRecipeWindow.PressBtn ==  RecipePressBtn.IncNum )
		{
			AddAlchemyNum(1);
			SetNumSelectWindow();
		}

		if( pRecipeWindow.PressBtn == RecipePressBtn.DecNum )
		{
			AddAlchemyNum(-1);
			SetNumSelectWindow();
		}

		if( pRecipeWindow.PressBtn == RecipePressBtn.DecideNum )
		{
			recipeStatus = eAlchemyPotRecipeStatus.TermAlchemyNumSelect;
			nextStatus = eAlchemyPotRecipeStatus.InitCheckAlchemy;
		}
	}

	private void TermAlchemyNumSelectFunc()
	{
		while( UICamera.UnlockInput( GetType().FullName ) > 0 ){}

		// The back button is hidden only when going on to the confirmation; going back to recipe
		// selection keeps it visible.
		if( nextStatus == eAlchemyPotRecipeStatus.InitCheckAlchemy )
		{
			pBackCloseBtn.MoveWindow( false );
		}

		recipeStatus = nextStatus;
	}

	private void InitCheckAlchemyFunc()
	{
		pRecipeWindow.SetNumSelectWindowEnable( false );

		pRecipeWindow.SetTitleColor( UnityEngine.Color.black );

		// Tag 0 carries both the item name and the chosen quantity for the confirmation text.
		MessageWindowUtility.SetTagString( 0, alchemyItemName );
		MessageWindowUtility.SetTagValue( 0, alchemyNum );

		MessageWindowUtility.Open( 860,
								   MessageWindow.Style.MessageWithSelect2,
								   MessageWindow.Position.Upper,
								   false, true
								 );

		recipeStatus = eAlchemyPotRecipeStatus.UpdateCheckAlchemy;
	}

	private void UpadateCheckAlchemyFunc()
	{
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		
		if( inputResult == MessageWindowUtility.InputResult.Yes ){
			pRecipeWindow.SetNumSelectWindowEnable( true );
			recipeStatus = eAlchemyPotRecipeStatus.TermCheckAlchemy;
			nextStatus = eAlchemyPotRecipeStatus.InitAlchemyAnimation;
		}
		else if( inputResult == MessageWindowUtility.InputResult.No ){
			// No returns to InitAlchemyNumSelect, which recounts the materials but keeps the
			// chosen alchemyNum.
			pRecipeWindow.SetNumSelectWindowEnable( true );
			recipeStatus = eAlchemyPotRecipeStatus.InitAlchemyNumSelect;
		}
	}

	private void TermCheckAlchemyFunc()
	{
		recipeStatus = nextStatus;
	}

	private void InitAlchemyAnimationFunc()
	{
		// The battle-record entrance starts background sync here, because InitCommand skipped it.
		if( recipeEntrance == RecipeEntrance.RecordOfBattle ){
			StartSyncBG();
		}

		pRecipeWindow.Close();

		// Resets the step to 0 and stamps the start time for the first timed wait.
		ResetAnimStep();

		recipeStatus = eAlchemyPotRecipeStatus.UpdateAlchemyAnimation;
	}

	/// <summary>
	/// Runs one animation step per frame. Each timed step waits until the real time elapsed since
	/// StepNextAnim passes timeSec, then starts its effects, sets the next wait and advances.
	/// </summary>
	private void UpdateAlchemyAnimationFunc()
	{
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.InputResult.None;		
		DQ_RECIPE_INFO recipeInfo = pRecipeWindow.SelectedRecipeInfo;
		timeSecCur = UnityEngine.Time.realtimeSinceStartup;

		switch (alchemyAnimStep)
		{
			// Starts the camera move and shows the recipe's item sprite, then waits about 0.667
			// seconds.
			case 0:
			pAlchemyPot3dCamera.AnimPlayer.Play( (int)eAlchemyPot3dCameraAnim.MODEL_COMING, false );
			pAlchemyPotItem.ChangeSprite( recipeInfo.item );
			timeSec = 0.6666666f;
			StepNextAnim();
			break;

			case 1:
			// This short step only sets a 0.167-second wait before the steam opens.
			if( timeSecCur - timeSecBeg > timeSec ){
				timeSec = 0.1666666f;
				StepNextAnim();
			}
			break;

			case 2:
			if( timeSecCur - timeSecBeg < timeSec ){
				break;
			}
			pAlchemyPot.AnimPlayer.Play((int)eAlchemyPotModelAnim.STEAM_OPEN, false);
			snd_mngr.sndSePlay( AlchemyPotUI.SndId, (int)eAlchemyPotSE.STEAM_OPEN, 0 );
			timeSec = 0.6666666f;
			StepNextAnim();
			break;

			// After the steam-open wait, the steam loops with its sound for 3 seconds.
			case 3:
			if( timeSecCur - timeSecBeg < timeSec ){
				break;
			}

			pAlchemyPot.AnimPlayer.Play((int)eAlchemyPotModelAnim.STEAM_RUN, true);

			pRapSteam.SetActivity(true);
			pRapSteam.AnimPlayer.Play((int)eAlchemyPotRapSteamAnim.STEAM_RUN, true);
			snd_mngr.sndSePlay( AlchemyPotUI.SndId, (int)eAlchemyPotSE.STEAM_RUN, 0 );
			timeSec = 3.0f;
			StepNextAnim();
			break;

			case 4:
			if( timeSecCur - timeSecBeg < timeSec ){
				break;
			}

			pAlchemyPot.AnimPlayer.Play((int)eAlchemyPotModelAnim.STEAM_NORMAL, true);
			timeSec = 1.0f;
			StepNextAnim();
			break;

			// The message differs by whether the recipe was already made. It is read here before
			// step 9 records the completion.
			case 5:
			if( timeSecCur - timeSecBeg < timeSec ){
				break;
			}

			// クリアSE
			dq_sound.SystemSePlay(30);

			bool bMaked = (dq_main.SaveData.RenkinData.IsMaked(recipeInfo.no) == true);
			if(! bMaked )
			{
				MessageWindowUtility.Open( 831,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   false, true
										 );
			}
			else
			{
				MessageWindowUtility.Open( 830,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   false, true
										 );
			}

			StepNextAnim();
			break;

			case 6:
			// Waits for a click on that message, then stops the looping steam effect.
			inputResult = MessageWindowUtility.GetInputResult();
			if( inputResult == MessageWindowUtility.InputResult.Window )
			{
				pRapSteam.AnimPlayer.Stop((int)eAlchemyPotRapSteamAnim.STEAM_RUN);
				pRapSteam.SetActivity(false);
				StepNextAnim();
			}
			break;

			case 7:
				// Cuts off any pending background read, then opens the streaming sound. It plays
				// the second steam burst, shows the item, and fades stream handle 5 out over 0.5
				// seconds.
				if( @file.ReadBGSync()) {
					@file.BreakReadBG();
				}
				dq_sound.OpenStreamingMe(56, false);

				snd_mngr.sndSeStop(AlchemyPotUI.SndId, (int)eAlchemyPotSE.STEAM_RUN, 0);
				snd_mngr.sndSePlay(AlchemyPotUI.SndId, (int)eAlchemyPotSE.STEAM_OPEN_2, 0);
				pAlchemyPot.AnimPlayer.Play((int)eAlchemyPotModelAnim.STEAM_OPEN_2, false);
				pOpenSteam.SetActivity(true);
				pOpenSteam.AnimPlayer.Play((int)eAlchemyPotOpenSteamAnim.STEAM_OPEN,false);
				pAlchemyPotItem.SetActivity(true);

				pAlchemyPot.AnimPlayer.Stop((int)eAlchemyPotModelAnim.STEAM_NORMAL);
				snd_strm.VolFadeOut(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5), 0.5f, 0, 0, -1);
				mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.1f);

				timeSec = 1.0f;
				StepNextAnim();
				break;

			// Advances only when the streaming sound is open and the stream buffer is at most 15%
			// free; otherwise it checks again on each later frame without resetting the timer.
			case 8:
				if( timeSecCur - timeSecBeg < timeSec ){
					break;
				}
				bool PlayingFlg = false;

				pOpenSteam.SetActivity(true);

				if (dq_sound.IsOpenStreamingMe())
				{
					PlayingFlg = true;
				}
				STRM_CHKINFO streamInfo = new STRM_CHKINFO();
				mloop.GetStrmManager().GetStreamInfo( eSTRMHDL_ID.STRM_HDL_ID_5, ref streamInfo );
				// Fraction of the buffer that is free; for example, 300 free of 1000 gives 0.3,
				// which is above 0.15, so the step keeps waiting.
				float remainingBuffer = (float)streamInfo.m_strm_info.free_size / (float)streamInfo.m_strm_info.buff_size;
				if (0.15f < remainingBuffer)
				{ // BGMのバッファがちゃんとたまっていない
				    PlayingFlg = false;
				}

				if (PlayingFlg) {
					snd_mngr.sndSeAllStop(SND_PORT.SP);
					mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, (float)0.5);
					mloop.GetStrmManager().StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
					dq_sound.PlayStreamingMe(true);

					// The item tag uses the item ID plus 10000, as in the other SetTagItem calls
					// in this class.
					MessageWindowUtility.SetTagItem(0, 10000 + pRecipeWindow.SelectedRecipeInfo.item);

					MessageWindowUtility.Open(832,
											MessageWindow.Style.MessageClick,
											MessageWindow.Position.Upper,
											false, true
											);
					timeSec = 2.6666665f;
					StepNextAnim();
				}
				break;

				// After about 2.667 seconds, the original stream is restored and the result is
				// written to save data.
				case 9:
				if (timeSecCur - timeSecBeg < timeSec)
				{
				}
				else
				{

					dq_sound.CloseStreamingMe();
					snd_strm.VolFadeReset(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5));
					mloop.GetStrmManager().PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1.0f, -1);
					mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, (float)0.6);
					StepNextAnim();

					// Must run before CompleteRenkin and KnowRecipe, because DecideMessage reads
					// IsMaked to choose the message sequence.
					DecideMessage();

					dq_main.SaveData.RenkinData.CompleteRenkin(recipeInfo.no, true);
					dq_main.SaveData.RenkinData.KnowRecipe(recipeInfo.no, true);
					CScenario scenario = dq_main.SaveData.Scenario;
					scenario.SetBitFlag(237, true);

					recipeStatus = eAlchemyPotRecipeStatus.TermAlchemyAnimation;
					nextStatus = eAlchemyPotRecipeStatus.InitAfterMessage;
				}
				break;
		}
	}

	private void TermAlchemyAnimationFunc()
	{
		// The inventory changes only here, after the animation and save-data updates, using the
		// confirmed alchemyNum.
		IncDecItemByAlchemy( pRecipeWindow.SelectedRecipeInfo, alchemyNum );

		recipeStatus = nextStatus;
	}
	
	private void InitAfterMessageFunc()
	{
		recipeStatus = eAlchemyPotRecipeStatus.UpdateAfterMessage;
	}

	private void UpdateAfterMessageFunc()
	{
		// Called on every frame until the chosen message sequence reports its end, after which the
		// item sprite is hidden.
		bool isEndMsg = MessageAfterAlchemy();

		if( isEndMsg == true ){
			pAlchemyPotItem.SetActivity( false );

			recipeStatus = eAlchemyPotRecipeStatus.TermAfterMessage;
			nextStatus = eAlchemyPotRecipeStatus.InitAlchemyCameraReverse;
		}
	}

	private void TermAfterMessageFunc()
	{
		recipeStatus = nextStatus;
	}

	private void InitAlchemyCameraReverseFunc()
	{
		pAlchemyPot3dCamera.AnimPlayer.Play( (int)eAlchemyPot3dCameraAnim.MODEL_OUTING, false );

		recipeStatus = eAlchemyPotRecipeStatus.UpdateAlchemyCameraReverse;
	}

	private void UpdateAlchemyCameraReverseFunc()
	{
		// Polls the camera's return animation and moves on only when it has stopped.
		bool isPlaying = pAlchemyPot3dCamera.AnimPlayer.IsPlay( (int)eAlchemyPot3dCameraAnim.MODEL_OUTING );

		if( isPlaying == false ){
			nextStatus = eAlchemyPotRecipeStatus.InitCheckContinue;
			recipeStatus = eAlchemyPotRecipeStatus.TermAlchemyCameraReverse;
		}
	}
	
	private void TermAlchemyCameraReverseFunc()
	{
		ResetSelectedRecipe();
		recipeStatus = nextStatus;
	}

	private void InitCheckContinueFunc()
	{
		MessageWindowUtility.Open( 861,
								   MessageWindow.Style.MessageWithSelect2,
								   MessageWindow.Position.Upper,
								   false, true
								 );

		recipeStatus = eAlchemyPotRecipeStatus.UpdateCheckContinue;
	}

	private void UpdateCheckContinueFunc()
	{
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();

		// Yes starts the whole loop again from the opening message; No exits to the field with
		// Close.
		if( inputResult == MessageWindowUtility.InputResult.Yes ){
			nextStatus = eAlchemyPotRecipeStatus.InitFirstMessage;
			recipeStatus = eAlchemyPotRecipeStatus.TermCheckContinue;
		}else if( inputResult == MessageWindowUtility.InputResult.No ){
			AlchemyPotUI.SetAlchemyPotUIExit( AlchemyPotUIExit.Field );
			nextStatus = eAlchemyPotRecipeStatus.Term;
			recipeStatus = eAlchemyPotRecipeStatus.TermCheckContinue;
			termStatus = eAlchemyPotUIStatus.Close;
		}
	}
	
	private void TermCheckContinueFunc()
	{
		recipeStatus = nextStatus;
	}

	private bool CheckUsedThreeMaterial()
	{
		// The third slot holds the no-material ID for two-material recipes.
		int materialIdThree = pRecipeWindow.SelectedRecipeInfo.material[(int)eMaterialKind.MATERIAL_KIND_3];

		bool result = (materialIdThree != (int)eMaterialItemID.ID_NO_MATERIAL);

		return result;
	}

	private void SetNumSelectWindow()
	{
		// The merged counts are used here only for materialNumInRecipe; the bag counts shown come
		// from materialNumInBag, which InitAlchemyNumSelectFunc filled.
		DQ_RECIPE_INFO recipeInfo = pRecipeWindow.SelectedRecipeInfo;
		int[] materialNumInRecipe;

		int[] materialNumInBagEachKind = new int[(int)eMaterialKind.MATERIAL_KIND_MAX];
		GetMaterialNumInBag( materialNumInBagEachKind, recipeInfo );
		GetMaterialNumEachKind( out materialNumInRecipe, ref materialNumInBagEachKind, recipeInfo );

		pRecipeWindow.SetNumSelectWindow( alchemyNum, materialNumInBag, materialNumInRecipe, materialName );
	}

	/// <summary>
	/// Merges duplicate materials, then takes the minimum of bag count divided by needed count over
	/// the slots that need something. For example, materials A, A and B with 5 A and 3 B become
	/// needs 2 and 1, giving min(5/2, 3/1) = 2.
	/// </summary>
	private int GetAlchemyNumMax(DQ_RECIPE_INFO recipe_info)
	{
		int[] materialNumInRecipe;
		int[] materialNumInBagEachKind = new int[(int)eMaterialKind.MATERIAL_KIND_MAX];
		GetMaterialNumInBag(materialNumInBagEachKind, recipe_info);
		GetMaterialNumEachKind(out materialNumInRecipe, ref materialNumInBagEachKind, recipe_info);

		int result = 0;
		for (int materialKind = (int)eMaterialKind.MATERIAL_KIND_1; materialKind < (int)eMaterialKind.MATERIAL_KIND_MAX; materialKind++)
		{
			// Slots emptied by the merge or holding no material are skipped. A material whose
			// knowledge is not Full counts 0 in the bag, so it forces the result to 0.
			if (materialNumInRecipe[materialKind] <= 0)
			{
				continue;
			}
			int count = materialNumInBagEachKind[materialKind] / materialNumInRecipe[materialKind];
			// The first slot sets the starting value, and later slots can only lower it.
			if (materialKind == (int)eMaterialKind.MATERIAL_KIND_1 || result > count)
			{
				result = count;
			}
		}
		return result;
	}

	/// <summary>
	/// Starts with a need of 1 per slot and merges each later slot into an earlier slot with the
	/// same item ID, zeroing the later slot's need and bag count. Slots with no material get 0 for
	/// both.
	/// </summary>
	private void GetMaterialNumEachKind(out int[] material_num_in_recipe, ref int[] material_num_in_bag, DQ_RECIPE_INFO recipe_info)
	{
		material_num_in_recipe = new int[]{1, 1, 1};
		// Scans pairs from the back. A, B, A gives needs 2, 1, 0; A, A, A merges twice, giving 3,
		// 0, 0, because the break stops after each slot merges into its nearest earlier match.
		for (int materialKindHead = 2; 1 <= materialKindHead; materialKindHead--)
		{
			for (int materialKindTail = materialKindHead - 1; 0 <= materialKindTail; materialKindTail--)
			{
				int materialIdHead = recipe_info.material[materialKindHead];
				int materialIdTail = recipe_info.material[materialKindTail];
				if (materialIdHead == (int)eMaterialItemID.ID_NO_MATERIAL)
				{
					material_num_in_bag[materialKindHead] = 0;
					material_num_in_recipe[materialKindHead] = 0;
				}
				else if (materialIdTail == (int)eMaterialItemID.ID_NO_MATERIAL)
				{
					material_num_in_bag[materialKindTail] = 0;
					material_num_in_recipe[materialKindTail] = 0;
				}
				else if (materialIdHead == materialIdTail)
				{
					// Both slots hold the same item, so the bag count is the same and is simply
					// moved to the earlier slot.
					material_num_in_bag[materialKindTail] = material_num_in_bag[materialKindHead];
					material_num_in_bag[materialKindHead] = 0;
					material_num_in_recipe[materialKindTail] += material_num_in_recipe[materialKindHead];
					material_num_in_recipe[materialKindHead] = 0;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds each character's per-slot counts into material_num, so the caller must zero the array
	/// beforehand.
	/// </summary>
	private void GetMaterialNumInChar(int[] material_num,
									   DQ_RECIPE_INFO recipe_info)
	{
		int[] num_of_each_char = new int[(int)eMaterialKind.MATERIAL_KIND_MAX];
		for (int charindex = 0; charindex < 4; charindex++)
		{
			GetMaterialNum( num_of_each_char, charindex, recipe_info );

			for (int count = 0; count < (int)eMaterialKind.MATERIAL_KIND_MAX; count++)
			{
				material_num[count] += num_of_each_char[count];
			}
		}
	}

	private void GetMaterialNumInBag(int[] material_num, DQ_RECIPE_INFO recipe_info)
	{
		GetMaterialNum( material_num, (int)eCharaNameID.INVENTORY, recipe_info );
	}

	/// <summary>
	/// Writes one value per slot: -1 if the slot has no material, 0 if the player's knowledge of
	/// that material is not Full, and otherwise the count held by charId.
	/// </summary>
	private void GetMaterialNum(int[] material_num, int charId, DQ_RECIPE_INFO recipe_info)
	{
		for (int materialKind = 0; materialKind < (int)eMaterialKind.MATERIAL_KIND_MAX; materialKind++)
		{
			int count = 0;
			int materialId = recipe_info.material[materialKind];

			if (materialId != (int)eMaterialItemID.ID_NO_MATERIAL)
			{
				// Knowledge index 0 refers to the result item (see IsKnownTargetItem), so material
				// slots use materialKind + 1.
				RecipeKnowledge knowledge = AlchemyPotUI.IsKnowRecipeInfo( recipe_info, (materialKind+1) );

				if (knowledge == RecipeKnowledge.Full)
				{
				count = dq_main.SaveData.UserData.CountNumItemNo(charId, materialId);
				}
			}
			else
			{
				count = -1;
			}
			material_num[materialKind] = count;
		}
	}

	private void ResetSelectedRecipe()
	{
		// Clears the cached result and material names and colours, along with the window's
		// description and formula.
		alchemyItemName = string.Empty;
		alchemyItemColor = UnityEngine.Color.white;

		const int MATERIAL_KIND_NUM = 3;
		for( int count = 0; count < MATERIAL_KIND_NUM; count++ )
		{
			materialName[count] = string.Empty;
			materialColor[count] = UnityEngine.Color.white;
		}

		pRecipeWindow.ResetDescriprionMessage();
		pRecipeWindow.ResetRecipeFormula();
		pRecipeWindow.LightCursor( true, 0 );
	}

	private void ResetMaterialNum()
	{
		for( int i = 0; i < (int)eMaterialKind.MATERIAL_KIND_MAX; i++ )
		{
			materialNumInBag[i] = 0;
			materialNumInChar[i] = 0;
		}
	}

	private void AddAlchemyNum( int num )
	{
		// Clamps only in the direction of the change. For example, a quantity of 3 with a maximum
		// of 3 plus 1 gives 4, which is clamped back to 3.
		alchemyNum += num;

		if( num < 0 && alchemyNum < ALCHEMY_NUM_MIN ){
			alchemyNum = ALCHEMY_NUM_MIN;
		}

		if( num > 0 && alchemyNum > alchemyNumMax ){
			alchemyNum = alchemyNumMax;
		}
	}

	private void IncDecItemByAlchemy( DQ_RECIPE_INFO recipe_info, int alchemy_num )
	{
		// Removes alchemy_num from each of the three slots; a material listed twice is removed
		// twice, which matches the doubled need from GetMaterialNumEachKind.
		for( int i = 0; i < 3; i++ )
		{
			dq_main.SaveData.UserData.PartyItemData.DeleteItem( (int)eCharaNameID.INVENTORY, recipe_info.material[i], (short)alchemy_num );
		}

		dq_main.SaveData.UserData.GetItem( (int)eCharaNameID.INVENTORY, recipe_info.item, alchemy_num );
	}

	private void StepNextAnim()
	{
		// Also restamps the start time, so each step's wait is measured from the moment it began.
		alchemyAnimStep++;
		timeSecBeg = UnityEngine.Time.realtimeSinceStartup;
	}

	private void ResetAnimStep()
	{
		alchemyAnimStep = 0;
		timeSecBeg = UnityEngine.Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Dispatches to the sequence DecideMessage chose; an unmatched type returns false, so the
	/// caller keeps waiting.
	/// </summary>
	private bool MessageAfterAlchemy()
	{
		bool isEndMsg = false;

		switch( alchemyAfterMsgType )
		{
		case AlchemyAfterMessageType.FirstGetAndMake:
			isEndMsg = MessageFirstGetAndFirstMake();
			break;

		case AlchemyAfterMessageType.FirstGet:
			isEndMsg = MessageFirstGet();
			break;

		case AlchemyAfterMessageType.FirstMake:
			isEndMsg = MessageFirstMake();
			break;

		case AlchemyAfterMessageType.Else:
			isEndMsg = MessageDefaultMake();
			break;

		default:
			break;
		}

		return isEndMsg;
	}
	
	/// <summary>
	/// Opens the window for msgCnt once, then counts window clicks; after the fourth click, the
	/// next call resets msgCnt and msgChanged for the next run and returns true.
	/// </summary>
	private bool MessageFirstGetAndFirstMake()
	{
		if( msgChanged == true ){
			msgChanged = false;

			switch( msgCnt )
			{
			case 0:
				MessageWindowUtility.SetTagItem( 0, 10000 + pRecipeWindow.SelectedRecipeInfo.item );
				MessageWindowUtility.Open( 834,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 1:
				MessageWindowUtility.Open( 835,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 2:
				MessageWindowUtility.Open( 836,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 3:
				string playerName = dq_main.SaveData.UserData.PlayerName;
				MessageWindowUtility.SetTagString( 0, playerName );
				MessageWindowUtility.SetTagItem( 1, 10000 + pRecipeWindow.SelectedRecipeInfo.item );
				MessageWindowUtility.Open( 858,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 4:
				msgCnt = 0;
				msgChanged = true;
				return true;
			}
		}

		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){
			msgCnt++;
			msgChanged = true;
		}

		return false;
	}

	/// <summary>
	/// Same click-counting pattern with two windows, ending at msgCnt 2.
	/// </summary>
	private bool MessageFirstGet()
	{
		if( msgChanged == true ){
			msgChanged = false;

			switch( msgCnt )
			{
			case 0:
				MessageWindowUtility.Open( 837,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;
				
			case 1:
				string playerName = dq_main.SaveData.UserData.PlayerName;
				MessageWindowUtility.SetTagString( 0, playerName );
				MessageWindowUtility.SetTagItem( 1, 10000 + pRecipeWindow.SelectedRecipeInfo.item );
				MessageWindowUtility.Open( 858,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 2:
				msgCnt = 0;
				msgChanged = true;
				return true;
			}
		}

		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){
			msgCnt++;
			msgChanged = true;
		}

		return false;
	}

	/// <summary>
	/// Same pattern as MessageFirstGet; only the first window's message and tag differ.
	/// </summary>
	private bool MessageFirstMake()
	{
		if( msgChanged == true ){
			msgChanged = false;

			switch( msgCnt )
			{
			case 0:
				MessageWindowUtility.SetTagItem( 0, 10000 + pRecipeWindow.SelectedRecipeInfo.item );
				MessageWindowUtility.Open( 838,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 1:
				string playerName = dq_main.SaveData.UserData.PlayerName;
				MessageWindowUtility.SetTagString( 0, playerName );
				MessageWindowUtility.SetTagItem( 1, 10000 + pRecipeWindow.SelectedRecipeInfo.item );
				MessageWindowUtility.Open( 858,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true
										 );
				break;

			case 2:
				msgCnt = 0;
				msgChanged = true;
				return true;
			}
		}

		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){
			msgCnt++;
			msgChanged = true;
		}

		return false;
	}

	/// <summary>
	/// Shows only the final result message and ends after one click.
	/// </summary>
	private bool MessageDefaultMake()
	{
		if( msgChanged == true ){
			msgChanged = false;

			switch( msgCnt )
			{
			case 0:
				string playerName = dq_main.SaveData.UserData.PlayerName;
				MessageWindowUtility.SetTagString( 0, playerName );
				MessageWindowUtility.SetTagItem( 1, 10000 + pRecipeWindow.SelectedRecipeInfo.item );

				MessageWindowUtility.Open( 858,
										   MessageWindow.Style.MessageClick,
										   MessageWindow.Position.Upper,
										   true, true );
				break;

			case 1:
				msgCnt = 0;
				msgChanged = true;
				return true;
			}
		}

		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){
			msgCnt++;
			msgChanged = true;
		}

		return false;
	}
	
	/// <summary>
	/// Chooses FirstGetAndMake when flag 68 is unset and the item was never obtained or made, and
	/// then sets flag 68. With the flag set it chooses FirstGet; an obtained but unmade item gives
	/// FirstMake; anything else gives Else.
	/// </summary>
	private void DecideMessage()
	{
		bool isHaveGetItem = (dq_main.SaveData.UserData.CheckBitGotItem(
			pRecipeWindow.SelectedRecipeInfo.item ) == (int)eGET_ITEM.GETED );
		bool isMaked = (dq_main.SaveData.RenkinData.IsMaked(pRecipeWindow.SelectedRecipeInfo.no) == true);
		bool isFirstAlchemyPot = false;
		if (dq_main.SaveData != null)
		{
			isFirstAlchemyPot = dq_main.SaveData.GetBitFlag(68);
		}

		if(    !isFirstAlchemyPot
			&& !isHaveGetItem
			&& !isMaked )
		{
			alchemyAfterMsgType = AlchemyAfterMessageType.FirstGetAndMake;
			if (dq_main.SaveData)
			{
				dq_main.SaveData.SetBitFlag(68, true);
			}
		}
		else if(  isFirstAlchemyPot
			   && !isHaveGetItem
			   && !isMaked )
		{
			alchemyAfterMsgType = AlchemyAfterMessageType.FirstGet;
		}
		else if(  isHaveGetItem
			   && !isMaked )
		{
			alchemyAfterMsgType = AlchemyAfterMessageType.FirstMake;
		}
		else
		{
			alchemyAfterMsgType = AlchemyAfterMessageType.Else;
		}
	}

	/// <summary>
	/// Reopens the recipe list after a sort; Free mode passes true, as in UpdateCategorySelectFunc.
	/// </summary>
	private void ReflectSort()
	{
		pRecipeWindow.SetEnable(true);
		pRecipeWindow.OpenRecipeList((recipeEntrance == RecipeEntrance.Free));
	}

	/// <summary>
	/// Must be called before InitCommand, which branches on the entrance.
	/// </summary>
	public void SetEntrance( RecipeEntrance entrance )
	{
		recipeEntrance = entrance;
	}

	/// <summary>
	/// Polled by the owner to learn that Free mode closed the recipe windows; it is reset only in
	/// InitCommand.
	/// </summary>
	public bool IsEndRecipeFromFree()
	{
		return isEndRecipeFromFree;
	}

	/// <summary>
	/// Reads the shared back/close press from the alchemy pot flow for Default and Free, and from
	/// the battle-record flow otherwise.
	/// </summary>
	public PressCommonButton GetPressFlowCtrlBtn()
	{
		if(recipeEntrance == RecipeEntrance.Default || recipeEntrance == RecipeEntrance.Free) {
			var mode = StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get();
			return mode.PressBtn;
		}else{
			var mode = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
			return mode.PressBtn;
		}
	}

	private void StartSyncBG()
	{
		// Makes the background follow the recipe window's transform and shows the outside-screen
		// texture.
		BackGroundUI.BackGroundUITransformSync = pRecipeWindow.windowPrefabTag.gameObject.transform;
		BackGroundUI.MoveSyncFlg = true;
		BackGroundUI.MoveSync();
		BackGroundUI.DispStart( true, "NGUI/Texture/BackGround/outside_screen" );
	}

	private void StopSyncBG()
	{
		// Only stops the transform sync; the background display itself is left as it is.
		BackGroundUI.MoveSyncFlg = false;
	}

	/// <summary>
	/// Hides the back button and fades the background while the notice is open; the close delegate
	/// restores both when the message closes.
	/// </summary>
	private void DisplayDisabledAlchemyMessage()
	{
		MessageWindowUtility.Open( 1009,
			MessageWindow.Style.MessageClick,
			MessageWindow.Position.Upper,
			false, true );

		MessageWindowUtility.FadeBgWithRevert( false, null );
		pBackCloseBtn.MoveWindow(false);

		MessageWindowUtility.SetCloseDelegate(() => {
			MessageWindowUtility.FadeBgWithRevert( true, null );
			pBackCloseBtn.MoveWindow(true);
		} );
	}

	/// <summary>
	/// When alchemy is possible, the text depends on whether the target item is known and whether
	/// it can be equipped (IsEnableEquipItem returning 0 selects the precious text). Otherwise it
	/// shows the reason from GetCantCreateReason.
	/// </summary>
	private void SetDescription( DQ_RECIPE_INFO recipe_info, UILabel label )
	{
		CMessage message = DescriptionMsg.AddLabel( label ); 
	        short itemID = recipe_info.item;

		if( alchemyBtnEnable ){
			if( IsKnownTargetItem( recipe_info ) )
			{
				if( itemdata.IsEnableEquipItem( itemID ) == 0 )
				{
					DescriptionMsg.ItemPreciousAlchemyPot( message, itemID );
				}else{
					DescriptionMsg.ItemInAlchemyPot( message, itemID );
				}
			}else{
				DescriptionMsg.AlchemyPot( message, itemID );
			}
		} else {
			if( IsKnownTargetItem( recipe_info ) )
			{
				DescriptionMsg.AlchemyPot( message, itemID, GetCantCreateReason( recipe_info ) );
			}else{
				DescriptionMsg.AlchemyPot( message, GetCantCreateReason( recipe_info ) );
			}
		}
	}

	/// <summary>
	/// Reasons are checked in priority order: version mismatch first, then any present material
	/// whose knowledge is not Full, then alchemyNumMax being 0. From SetDescription the final
	/// branch is not reached, because alchemyBtnEnable is false only when the version check fails
	/// or alchemyNumMax is 0.
	/// </summary>
	private DescriptionMsg.AlchemyPot_CantCreateReason GetCantCreateReason( DQ_RECIPE_INFO recipe_info )
	{
		bool result = true;

		for( int materialKind = 0; materialKind < (int)eMaterialKind.MATERIAL_KIND_MAX; materialKind++ )
		{
			if( recipe_info.material[materialKind] != (int)eMaterialItemID.ID_NO_MATERIAL ){
				RecipeKnowledge knowledge = AlchemyPotUI.IsKnowRecipeInfo( recipe_info, materialKind + 1 );
				result &= (knowledge == RecipeKnowledge.Full);
			}
		}

		DescriptionMsg.AlchemyPot_CantCreateReason reason = DescriptionMsg.AlchemyPot_CantCreateReason.MissingMaterial;

		bool boolTmp = AlchemyPotUI.GetAlchemyEnableBelowVersion1( recipe_info );
		if( boolTmp == false ){
			reason = DescriptionMsg.AlchemyPot_CantCreateReason.DontFit;
		}else if( result == false ){
			reason = DescriptionMsg.AlchemyPot_CantCreateReason.UnknownMaterial;
		}else if( alchemyNumMax == 0 ){
			reason = DescriptionMsg.AlchemyPot_CantCreateReason.MissingMaterial;
		}else{
			Debug.Assert(false);
		}

		return reason;
	}

	/// <summary>
	/// The target item counts as known only when its recipe-result knowledge is Full and the
	/// obtained-item check returns 1.
	/// </summary>
	private bool IsKnownTargetItem( DQ_RECIPE_INFO recipe_info )
	{
		bool isKnown1 = AlchemyPotUI.IsKnowRecipeInfo( recipe_info, 0 ) == RecipeKnowledge.Full;
		bool isKnown2 = dq_main.SaveData.UserData.CheckBitGotItem( recipe_info.item ) == 1;
		return isKnown1 && isKnown2;
	}
}
