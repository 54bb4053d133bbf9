/*
 * Runs the alchemy pot top menu in three calls made in order: InitCommand opens the top window and
 * slides in the back/close button, UpdateCommand is polled and turns this frame's button presses
 * into a status for the caller, and TermCommand unlocks input and hides both windows again.
 * UpdateCommand checks the flow's shared back/close press before the top window's own buttons.
 * Only when the pot was entered from the field top menu does it also record where to exit to.
 */
using UnityEngine;
using nsAlchemyPot;

public class CtrlAlchemyPotTop
{
	private AlchemyPotTopWindow 			pTopWindow;
	private FieldBackCloseButtonWindow		pBackCloseBtn;

	public CtrlAlchemyPotTop(AlchemyPotTopWindow topWindow, FieldBackCloseButtonWindow backCloseBtn)
	{
		pTopWindow		= topWindow;
		pBackCloseBtn	= backCloseBtn;
		
	}


	public void InitCommand( )
	{
		pTopWindow.Open();
		pBackCloseBtn.MoveWindow( true );
	}

	public eAlchemyPotUIStatus UpdateCommand( )
	{
		eAlchemyPotUIStatus retType = eAlchemyPotUIStatus.None;

		// The back/close press is read from the flow singleton and takes priority, so a frame
		// holding both that and a top window press reports Close.
		if( StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Close ) {
			if( AlchemyPotUI.GetAlchemyPotUIEntrance() == AlchemyPotUIEntrance.FieldTopMenu ) {
				// Close leaves to the field, while Back below returns to the field top menu, yet
				// both report the same Close status to the caller.
				AlchemyPotUI.SetAlchemyPotUIExit( AlchemyPotUIExit.Field );
			}
			retType = eAlchemyPotUIStatus.Close;
		}
		else if( StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Back ) {
			if( AlchemyPotUI.GetAlchemyPotUIEntrance() == AlchemyPotUIEntrance.FieldTopMenu ) {
				AlchemyPotUI.SetAlchemyPotUIExit( AlchemyPotUIExit.FieldTopMenu );
			}
			retType = eAlchemyPotUIStatus.Close;
		}
		else {
			// With nothing pressed, None is returned and the caller keeps polling.
			if( pTopWindow.PressBtn == TopMenuPressBtnc.Free ) {
				retType = eAlchemyPotUIStatus.LoadFreeAlchemy;
			}
			else if( pTopWindow.PressBtn == TopMenuPressBtnc.Recipe ) {
				retType = eAlchemyPotUIStatus.LoadRecipeAlchemy;
			}
			else  {
				retType = eAlchemyPotUIStatus.None;
			}
		}


		return retType;
	}

	public void TermCommand( )
	{
		// The lock key is the full type name of the flow whose back/close press locked input.
		UICamera.UnlockInput( typeof(FieldAlchemyPot).FullName );
		pTopWindow.Close();
		pBackCloseBtn.MoveWindow( false );
	}
}
