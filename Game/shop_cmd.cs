/// <summary>
/// Runs the shop screen as events on the shared menu driver. DQShopInit2 registers the event table
/// and drives LOAD. LOAD sets up the shop mode and GUI, then drives MAIN. MAIN holds until the shop
/// UI state flow is gone. DQShopKey2 steps the driver each call and reports 1 once a step returns
/// nonzero. END is a staged fade-out, reset and fade-in kept in a static counter.
/// shop_common_check_step switches the shop character and the talk indicator by the talk frame's
/// message state.
/// </summary>
public static class shop_cmd
{

    /// <summary>
    /// Maps each eSHOPMENU_EVID value to its handler; the last entry pairs 0 with a null handler.
    /// </summary>
    private static MEVENT_DRIVEN_TBL[] _menu_shop_event = new MEVENT_DRIVEN_TBL[]
    {
	    new MEVENT_DRIVEN_TBL((int)eSHOPMENU_EVID.SHOPEVID_MAIN, _EVM_SHOP_MAIN_DRIVE),
	    new MEVENT_DRIVEN_TBL((int)eSHOPMENU_EVID.SHOPEVID_LOAD, _EVM_SHOP_LOAD_DRIVE),
	    new MEVENT_DRIVEN_TBL((int)eSHOPMENU_EVID.SHOPEVID_END,  _EVM_SHOP_END),
        new MEVENT_DRIVEN_TBL(0, null),
    };

    /// <summary>
    /// The table is registered before Drive is called so that the LOAD id can be matched to
    /// _EVM_SHOP_LOAD_DRIVE.
    /// </summary>
    public static void DQShopInit2()
    {
        dq_menu.GetMenuDriver().EntryEvent(_menu_shop_event);
        dq_menu.GetMenuDriver().Drive((int)eSHOPMENU_EVID.SHOPEVID_LOAD, true);
    }
    /// <summary>
    /// selkey and pushkey are not read; one driver Step is made per call, and any nonzero result
    /// becomes 1.
    /// </summary>
    public static int DQShopKey2(int selkey, int pushkey)
    {
        CMenuEventDriven driver = dq_menu.GetMenuDriver();

        int step_result = driver.Step();
        if (step_result != 0) //ドライバー終了
        {
            return 1;
        }

        return 0;
    }

    private static int _EVM_SHOP_LOAD_DRIVE_prog;
    /// <summary>
    /// Runs in one call: mode init, shop GUI open, then MAIN is driven; env and fast are not used.
    /// </summary>
    public static int _EVM_SHOP_LOAD_DRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        /*モード、画面初期化 */
        shop_cmd_func.ShopSettingModeInit();

        FieldGUIManager.Get().OpenShop();

        dq_menu.GetMenuDriver().Drive((int)eSHOPMENU_EVID.SHOPEVID_MAIN, false);

        return 0;
    }

    /// <summary>
    /// Returns 1 once Get yields null for the shop UI state flow, and 0 while that instance still
    /// exists.
    /// </summary>
    public static int _EVM_SHOP_MAIN_DRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        if(StateFlowBaseTemplate<iShopUI, eShopUIStatus>.Get() == null)
        {
            return 1;
        }

        return 0;

    }
    
    /// <summary>
    /// Step counter for _EVM_SHOP_END. It is static, so it persists between calls, and only a call
    /// with fast set puts it back to 0.
    /// </summary>
    static int _EVM_SHOP_END_prog = 0;
    public static int _EVM_SHOP_END(MEVENT_DRIVEN_ARG env, bool fast)
    {
        DQCMDENV_INFO cmdenv = dq_menu.GetCmdEnvInfo();

        dqCScene scene = cmdenv.GetScene();
        CMenuPartsGroupManager pPlow = menu_base.GetMenuPartsMan();
        CMenuPartsCtrlIF pLow = dq_menu.GetMenuCtrlIF();
        if (fast)
        {
            _EVM_SHOP_END_prog = 0;//fast で0に初期化
        }
        switch (_EVM_SHOP_END_prog)
        {
            case 0:
                {
                    // Until the message state is 3, the handler returns 0 and retries this step on
                    // the next call.
                    if (dq_shop.shop_menu_info.pMiseMes.State() != 3)//ここで会話が残っていると、ゲーム画面に戻った時にメッセージ送りで会話が進む→次の会話OPで会話窓が開く
                    {
                        break;
                    }
                    scene.FadeOut(20, 0f, 0f, 0f, true);
                    _EVM_SHOP_END_prog++;
                }
                break;
            case 1:
                {
                    // While FadeCheck(1) returns 0, the handler returns 0 and stays on step 1.
                    if (scene.FadeCheck(1) == 0)
                    {
                        break;
                    }

                    // Frame rate, menu draw info, active key, layers and draw bits are all reset
                    // between BeginLoadingThread and EndLoadingThread, while the screen is faded
                    // out.
                    dq_main.BeginLoadingThread(270);

                    mglib.mgGetDrawManager().SetFrameRate60(App.FrameRate60, false);

                    menu_draw_info.ChangeDefalutMenuDrawInfo();


                    pLow.SetActiveKey(null, false);

                    pPlow.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_EXT, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);

                    dq_main.GetMainDrawInfo().SetBit(4, false);
                    dq_main.GetMainDrawInfo().SetBit(0x100, false);

                    pPlow.Disable();
                    // The fade-in starts only after all resets and after the menu parts manager is
                    // disabled.
                    scene.FadeIn(20);
                    dq_main.EndLoadingThread();
                    _EVM_SHOP_END_prog++;
                }
                break;
            case 2:
                {
                    if (scene.FadeCheck(1) == 0)
                    {
                        break;
                    }


                }
                // Returns 1 once the fade-in check passes. The counter stays at 2, so a later call
                // without fast returns 1 again at the same check.
                return 1;
        }//switch( _EVM_SHOP_END_prog )
        return 0;
    }

    public enum eSHOPMENU_EVID
    {
	    /// <summary>
	    /// Values run MAIN=1, LOAD=2, END=3, so none of them equals the 0 in the table's last
	    /// entry.
	    /// </summary>
	    SHOPEVID_MAIN = 1,
	    SHOPEVID_LOAD,
	    SHOPEVID_END,
    }

    public static void CasinoCoinExchngInit2()
    {
    }
    /// <summary>
    /// Delegates to DQShopKey2, so casino input steps the same menu driver as the shop.
    /// </summary>
    public static int CasinoCoinExchngKey2(int selkey, int pushkey)
    {
        return DQShopKey2(selkey, pushkey);
    }

    public static int _EVM_CASINO_LOAD_DRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        return 0;
    }

    public static int _EVM_CASINO_MAIN_DRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        return 0;
    }

    public static int _EVM_CASINO_END(MEVENT_DRIVEN_ARG env, bool fast)
    {
        return 0;
    }


    public enum eCASINOMENU_EVID
    {
	    CASINOEVID_MAIN = 1,
	    CASINOEVID_LOAD,
	    CASINOEVID_END,
    }

    /// <summary>
    /// The shop character is shown only while the talk frame is drawn, and hidden otherwise.
    /// </summary>
    public static void shop_common_check_step()
    {
        CMenuPartsGroupManager pPman = menu_base.GetMenuPartsMan();

        if (pPman.IsDraw(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM) == true)
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_SHOP_CHARACTER_MASTER, true, -1);

            bool talk = false;

            CMessage pMes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
            if (pMes != null)
            {
                int mes_stat = pMes.State();
                // A missing message, or a state of 3 or 5, leaves talk false. Otherwise talk is
                // true only if CheckInName on MakeMesNo is nonzero.
                if (mes_stat != 3 && mes_stat != 5)
                {
                    if (pMes.CheckInName(pMes.MakeMesNo) != 0)
                    {
                        talk = true;
                    }
                }

            }

            if (talk == true)
            {
                //会話あり ブイ戻し
                menu_mes.MenuCtrlMesTalk(true);
            }
            else
            {
                //会話なし ブイ表示
                menu_mes.MenuCtrlMesTalk(false);
            }
        }
        else
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_SHOP_CHARACTER_MASTER, false, -1);
        }
    }
}
