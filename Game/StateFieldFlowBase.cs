/*
 * Serves as the field-side flow base. Begin turns off the menu background camera's UICamera and
 * the balloon camera, and End turns them back on. EnableUIPanel switches the listed field panels.
 * Screen dimming is counted in brightnessCount: the first DownScreenBrightness fades the
 * background, locks input and darkens the character tab and party select. Nested calls only raise
 * the count, and the ResetScreenBrightness call that brings the count from 1 to 0 undoes the
 * dimming. ForceResetScreenBrightness undoes it at any count.
 */
using UnityEngine;

/// <summary>
/// デフォルトのStateMenu。
/// Update関数からStartMenuに移行する際に追加で処理を入れる
/// </summary>
/// <typeparam name="TClass"></typeparam>
/// <typeparam name="TStatus"></typeparam>
public class StateFieldFlowBase <TClass, TStatus> : StateFlowBaseTemplate<TClass, TStatus> {
	/// <summary>
	/// A count of 0 means the screen is not dimmed; each DownScreenBrightness call adds one dimming
	/// level.
	/// </summary>
	protected int brightnessCount = 0;
	public FieldUIPanelManager.FieldPanelIndex[] targetPanelIndex = new FieldUIPanelManager.FieldPanelIndex[]{};
	/// <summary>
	/// The same instance is passed to FadeBg and PartySelect.SetColorFromOutside, and is reverted
	/// in ResetScreenBrightnessProcess.
	/// </summary>
	protected ColorChanger	colorChanger = new ColorChanger();
	#region virtual method
	public override void Begin()
	{
		base.Begin ();
		App.cameraManager.menuBgCamera.GetComponent<UICamera>().enabled = false;
		if ( App.GUIRoot != null ) {
			(App.GUIRoot as FieldNGUI).SetBalloonCameraEnabled( false );
		}
	}

	public override void End()
	{
		base.End ();
		App.cameraManager.menuBgCamera.GetComponent<UICamera>().enabled = true;
		if ( App.GUIRoot != null ) {
			(App.GUIRoot as FieldNGUI).SetBalloonCameraEnabled( true );
		}
	}

	protected override void OnDestroyInner()
	{
		UIDebug.Log(name + ":OnDestroyInner()_StateFieldFlowBase");
		if ( UIDebug.IsMeasuresMemoryLeak ) {
			PartySelect.UnsetColorFromOutside();
		}
	}

	/// <summary>
	/// Panelの有効化、無効化
	/// </summary>
	/// <param name="sw"></param>
	protected override void EnableUIPanel(bool sw)
	{
		if ( FieldUIPanelManager.Get() != null ) {
			for( int i = 0 ; i < targetPanelIndex.Length ; i++ ) {
				FieldUIPanelManager.Get().EnableFieldPanel( targetPanelIndex[i], sw );
			}
			UIDebug.LogWarning(targetPanelIndex.Length <= 1, gameObject.name + ":Panelが2つ以上あるときは、パネルを無効にするタイミングに注意せよ" ); 
		}
	}

	/// <summary>
	/// お金、使用限界の画面を暗くする
	/// </summary>
	public override void DownScreenBrightness()
	{
		// Example: two Down calls give a count of 2 with the effects applied once. A Reset then
		// leaves 1 and changes nothing. A second Reset sees 1, restores the screen and leaves 0.
		if ( brightnessCount < 1 ) {
			MessageWindowUtility.FadeBg( false, colorChanger ); 
			NoColliderInput.LockInput();

			if ( StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get() != null && StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab != null ) {
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetColorFromOutside( true, ColorChangerSettings.DEFAULT_DARKNESS_RATE );
			}

			PartySelect.SetColorFromOutside( true, ColorChangerSettings.DEFAULT_DARKNESS_RATE, colorChanger );
		}
		brightnessCount++;
	}

	/// <summary>
	/// 戦闘中移行のときには、暗い色かける
	/// </summary>
	public override void AddDownScreenBrightness()
	{
		// The fade is reapplied only while the screen is already dimmed, and the count is not
		// changed.
		if ( brightnessCount >= 1 ) {
			MessageWindowUtility.FadeBg( false, colorChanger ); 
		}
	}

	/// <summary>
	/// お金、使用限界の画面を明るくする
	/// </summary>
	public override void ResetScreenBrightness()
	{
		if ( brightnessCount == 1 ) {
			ResetScreenBrightnessProcess();
		}

		// The count never drops below zero, so extra Reset calls are harmless.
		if ( brightnessCount > 0 ) {
			brightnessCount--;
		}
	}

	/// <summary>
	/// 強制的に明るさをリセットする
	/// 画面推移などで不整合が発生した際に使用する
	/// </summary>
	public override void ForceResetScreenBrightness()
	{
		if ( brightnessCount >= 1 ) {
			ResetScreenBrightnessProcess();
		}
		// The count is always 0 afterwards, whatever nesting came before.
		brightnessCount = 0;
	}

	private void ResetScreenBrightnessProcess()
	{
		colorChanger.Revert();

		NoColliderInput.UnlockInput();
		if ( StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get() != null && StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab != null ) {
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetColorFromOutside( false, 0.0f );
		}

		PartySelect.SetColorFromOutside( false, 0.0f, colorChanger );

		if ( DrawTriggerManager.Get() != null ) {
			// After the colours are restored, the character status draw event is fired
			// immediately.
			DrawTriggerManager.Get().CallEventImmediate(DrawTrg.Type.CharStatus, 0, 0);
		}
	}

	protected virtual void LockInputFieldFlow()
	{
		// The input-block log flag is forced on for the lock call and then put back to its
		// previous value.
		bool bTmp = UICamera.isBlockInputLog;
		UICamera.isBlockInputLog = true;
		UICamera.LockInput(name);
		UICamera.isBlockInputLog = bTmp;
	}

	protected virtual void UnlockInputFieldFlow()
	{
		bool bTmp = UICamera.isBlockInputLog;
		UICamera.isBlockInputLog = true;
		// For a component, name and gameObject.name are the same string, so the lock and unlock
		// use the same key.
		UICamera.UnlockInput(gameObject.name);
		UICamera.isBlockInputLog = bTmp;
	}

	/// <summary>
	/// 子クラスでオーバーライドして、自身のworld backstateを返す
	/// </summary>
	/// <returns></returns>
	protected virtual string GetTargetActiveKey()
	{
		return string.Empty;
	}

	protected virtual bool WaitFlowSync( string keyname)
	{
		bool ret = false;
		// The result is true only when the active menu control definition's name equals keyname. A
		// missing controller or definition is logged and gives false.
		CMenuPartsCtrlIF controller = dq_menu.GetMenuCtrlIF();
		if( controller != null ) {
			MKEY_CTRL_DEF activeKey = controller.GetDef();
			if ( activeKey != null ) {
				UIDebug.Log("activekey is " + activeKey.name );
				if ( activeKey.name == keyname ) {
					ret= true;
				}
			} else {
				UIDebug.Log("MKEY_CTRL_DEF is null" );
			}
		} else {
			UIDebug.Log("MenuCtrlIF is null" );
		}
		return ret;
	}

	/// <summary>
	/// 子クラスでオーバーライドして、遷移先に応じて分岐させる。
	/// </summary>
	protected virtual void BranchFlow()
	{
	}
	#endregion
}
