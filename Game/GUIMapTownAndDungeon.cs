/*
 * Drives the town and dungeon map screen as a per-frame state machine. OnUpdate fades the scene
 * out, loads and creates three windows, and builds the map (title, atlas, icons, player cursor).
 * It then fades back in and idles in a small-map or zoomed big-map state until OnClose starts the
 * fade-out, teardown and fade-in exit. Milestones reach the caller through the GUIMapUpdateRetCmd
 * it returns. The Plus, Minus and icon-switch buttons are bound to this object by method name, and
 * zooming toggles between the two idle states while tweening the map and a slide bar.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class GUIMapTownAndDungeon : GUIMapDetailBase
{
    /// <summary>
    /// Used only to project town positions to screen space; Start replaces any assigned value with
    /// the camera found at /FieldNGUI/ConvMapPosCamera.
    /// </summary>
    public Camera convCamera;

    public GUIMapTownAndDungeonWindow windowControl;

    private GameObject guiMap;
    private GameObject guiMapWindow;
    private GameObject mapTop;

    private GameObject townAndDungeonMap;
    private GameObject map;
    private GameObject mapSprite;
    private GameObject plusButton;
    private GameObject minusButton;

    private GUIMapWindow pMapTopWindow;
    private FieldCloseButtonWindow pCloseBtn;

    private ColorChanger colorChanger = new ColorChanger();

    /// <summary>
    /// Static, so shared by every instance; filled in PostCreate from the controlled character and
    /// later passed by ref to guidmap.SetActiveHosei in SetCursorDungeon.
    /// </summary>
    private static Vector3 playerPos;
    private static Vector3 playerRot;

    /// <summary>
    /// Added to the y of every placed cursor and icon after its other scaling.
    /// </summary>
    private const float MAP_ORIGIN_OFFSET_Y = 38.0f;
    /// <summary>
    /// Extra factor on the slider offset in SlideMap.
    /// </summary>
    private const float MAP_SLIDE_CORRECT = 1.1f;

    /// <summary>
    /// Current step of OnUpdate; it also decides whether OnPlus, OnMinus and IsThereCloseButton
    /// act.
    /// </summary>
    private GUIMapTownAndDungeonStatus currentStatus;
    /// <summary>
    /// Map local position saved when zooming in from the small map and restored by ScaleMap on each
    /// zoom, which drops any slide offset.
    /// </summary>
    private Vector3 mapPosDefault;

    /// <summary>
    /// Static, so shared by every instance; PostCreate appends Atlas to textureName before loading
    /// the atlas.
    /// </summary>
    private static string textureName = string.Empty;
    private static string iconFileName = string.Empty;

    #region // init

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // If the object is missing, Find returns null and reading .gameObject on it throws.
        GameObject convMapPosCamera = GameObject.Find("/FieldNGUI/ConvMapPosCamera").gameObject;
        convCamera = convMapPosCamera.GetComponent<Camera>();

        colorChanger.GetType();
    }

    protected override void OnDestroyInner()
    {
        // Clears references only while the leak-measuring flag is set.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            convCamera = null;
            windowControl = null;
            guiMap = null;
            guiMapWindow = null;
            mapTop = null;
            townAndDungeonMap = null;
            map = null;
            mapSprite = null;
            plusButton = null;
            minusButton = null;
            pMapTopWindow = null;
            pCloseBtn = null;
            colorChanger = null;
        }

        base.OnDestroyInner();
    }

    /// <summary>
    /// Only stores the windows and resets the saved map position; loading happens later, one step
    /// per frame, once OnUpdate starts at OpenFadeOut.
    /// </summary>
    public override void OnInit(GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
    {
        pMapTopWindow = mapTopWindow;
        pCloseBtn = closeBtn;
        mapPosDefault = Vector3.zero;

        currentStatus = GUIMapTownAndDungeonStatus.OpenFadeOut;
    }
    #endregion

    #region // move function

    /// <summary>
    /// Called once per frame by the owner and advances at most one state per call. It returns None
    /// except on the steps that report a milestone (OpenFadeOut, PostOpenFadeOut, CloseFadeOut,
    /// PostCloseFadeOut, End). After End the status is None, which falls to default.
    /// </summary>
    public override GUIMapUpdateRetCmd OnUpdate()
    {
        GUIMapUpdateRetCmd retCmd = GUIMapUpdateRetCmd.None;

        switch (currentStatus)
        {
            // ---- entrance (start) ---- //

            case GUIMapTownAndDungeonStatus.OpenFadeOut:
                {
                    // Starts a fade-out over FADE_FRAME_COUNT (8) frames; the next state polls
                    // FadeCheck until it reports true.
                    mloop.GetMainScene().FadeOut(FADE_FRAME_COUNT, 0.0f, 0.0f, 0.0f, true);
                    retCmd = GUIMapUpdateRetCmd.OpenFadeOut;

                    currentStatus = GUIMapTownAndDungeonStatus.WaitOpenFadeOut;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitOpenFadeOut:
                {
                    if (mloop.GetMainScene().FadeCheck())
                    {
                        currentStatus = GUIMapTownAndDungeonStatus.PostOpenFadeOut;
                    }
                }
                break;
            case GUIMapTownAndDungeonStatus.PostOpenFadeOut:
                {
                    retCmd = GUIMapUpdateRetCmd.PostOpenFadeOut;

                    currentStatus = GUIMapTownAndDungeonStatus.Load;
                }
                break;

            // Starts loading all three windows at once; WaitLoad then holds until each one reports
            // IsLoaded.
            case GUIMapTownAndDungeonStatus.Load:
                {
                    windowControl.Load();
                    pMapTopWindow.Load();
                    pCloseBtn.Load();

                    currentStatus = GUIMapTownAndDungeonStatus.WaitLoad;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitLoad:
                {
                    // AND of the three flags: any window still loading keeps the state here for
                    // another frame.
                    bool isComplete = true;
                    isComplete &= windowControl.IsLoaded;
                    isComplete &= pMapTopWindow.IsLoaded;
                    isComplete &= pCloseBtn.IsLoaded;
                    if (isComplete)
                    {
                        currentStatus = GUIMapTownAndDungeonStatus.PostLoad;
                    }
                }
                break;
            case GUIMapTownAndDungeonStatus.PostLoad:
                {
                    currentStatus = GUIMapTownAndDungeonStatus.Create;
                }
                break;

            case GUIMapTownAndDungeonStatus.Create:
                {
                    // Creation starts only after every window has loaded.
                    windowControl.CreateStart();
                    pMapTopWindow.CreateStart();
                    pCloseBtn.CreateStart();

                    currentStatus = GUIMapTownAndDungeonStatus.WaitCreate;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitCreate:
                {
                    bool isComplete = true;
                    isComplete &= windowControl.IsCreateWindow;
                    isComplete &= pMapTopWindow.IsCreateWindow;
                    isComplete &= pCloseBtn.IsCreateWindow;
                    if (isComplete)
                    {
                        // The close button window is moved only once all three windows exist.
                        pCloseBtn.MoveWindow(true);

                        currentStatus = GUIMapTownAndDungeonStatus.PostCreate;
                    }
                }
                break;
            case GUIMapTownAndDungeonStatus.PostCreate:
                {
                    // Lookups come first because later steps read mapTop, map, mapSprite and the
                    // plus and minus buttons, which InitGameObject fills.
                    InitGameObject();
                    SetButtonInvoke();

                    // Captured before any icon or cursor placement, so both use the position at
                    // map-open time.
                    GetPlayerInfo(out playerPos, out playerRot);

					guidmap.GetLoadFileName(ref textureName, ref iconFileName, ref guidmap.pGuidMapInfo);
					guidmap.InitGuidMapReadBg(iconFileName);
					
                    // Dungeon and town are checked separately; in any other map mode no icons are
                    // placed and FieldOff is not called.
                    if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
                    {
                        string deletedTexture = string.Empty;
                        guidmap.ReadNaviInfo(iconFileName, playerPos, ref textureName, ref deletedTexture);
                        
                        guiMap.GetComponent<GUIMap>().FieldOff();

                        // Runs before SetMapDrawItem, so this lookup sees playerPos before
                        // SetCursorDungeon passes it to SetActiveHosei.
                        SetDungeonIconPos();
                    }
                    if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
                    {
                        guidmap.ReadTownInfo(iconFileName);

                        guiMap.GetComponent<GUIMap>().FieldOff();

                        SetTownIconPos();
                    }

                    guidmap.ReadTitleInfo();
                    ChangeMapTitle();

                    // For example, a loaded name abc becomes abcAtlas, the prefab name ChangeAtlas
                    // instantiates.
                    textureName = textureName + "Atlas";
                    ChangeAtlas(textureName);

                    // Cursor placement comes last, after the title, atlas and icons are set up.
                    SetMapDrawItem();

                    currentStatus = GUIMapTownAndDungeonStatus.OpenFadeIn;
                }
                break;

            case GUIMapTownAndDungeonStatus.OpenFadeIn:
                {
                    // Fades back in over the same frame count; WaitOpenFadeIn moves on once
                    // FadeCheck returns false.
                    mloop.GetMainScene().FadeIn(FADE_FRAME_COUNT);
                    currentStatus = GUIMapTownAndDungeonStatus.WaitOpenFadeIn;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitOpenFadeIn:
                {
                    if (mloop.GetMainScene().FadeCheck() == false)
                    {
                        currentStatus = GUIMapTownAndDungeonStatus.PostOpenFadeIn;
                    }
                }
                break;

            case GUIMapTownAndDungeonStatus.PostOpenFadeIn:
                {
                    currentStatus = GUIMapTownAndDungeonStatus.UpdateSmallMap;
                }
                break;
            // ---- entrance (end) ---- //

            // ---- main (start) ---- //
            case GUIMapTownAndDungeonStatus.UpdateSmallMap:
                {
                    
                }
                break;
            // Zoomed state: each frame repositions the map from the slide bar, while the small-map
            // state does nothing per frame.
            case GUIMapTownAndDungeonStatus.UpdateBigMap:
                {
                    SlideMap();
                }
                break;
            // ---- main (end) ---- //

            // ---- exit (start) ---- //
            case GUIMapTownAndDungeonStatus.CloseFadeOut:
                {
                    // OnClose enters here; the exit runs a fade-out, then teardown while faded
                    // out, then a fade-in.
                    mloop.GetMainScene().FadeOut(FADE_FRAME_COUNT, 0.0f, 0.0f, 0.0f, true);
                    retCmd = GUIMapUpdateRetCmd.CloseFadeOut;

                    currentStatus = GUIMapTownAndDungeonStatus.WaitCloseFadeOut;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitCloseFadeOut:
                {
                    if (mloop.GetMainScene().FadeCheck())
                    {
                        currentStatus = GUIMapTownAndDungeonStatus.PostCloseFadeOut;
                    }
                }
                break;

            case GUIMapTownAndDungeonStatus.PostCloseFadeOut:
                {
                    // 2014/04/01
                    // ※ Close()終了後でないとMapが存在しない状態になるのでここでDestroy
                    ResetMapDrawItem();
                    
                    // The caller is told only after the map objects are destroyed.
                    retCmd = GUIMapUpdateRetCmd.PostCloseFadeOut;


                    currentStatus = GUIMapTownAndDungeonStatus.CloseFadeIn;
                }
                break;

            case GUIMapTownAndDungeonStatus.CloseFadeIn:
                {
                    // Fade-in after teardown; WaitCloseFadeIn advances when FadeCheck returns
                    // true.
                    mloop.GetMainScene().FadeIn(FADE_FRAME_COUNT);

                    currentStatus = GUIMapTownAndDungeonStatus.WaitCloseFadeIn;
                }
                break;
            case GUIMapTownAndDungeonStatus.WaitCloseFadeIn:
                {
                    if (mloop.GetMainScene().FadeCheck())
                    {
                        currentStatus = GUIMapTownAndDungeonStatus.PostCloseFadeIn;
                    }
                }
                break;
            case GUIMapTownAndDungeonStatus.PostCloseFadeIn:
                {
                    // End tells the caller the screen is finished; the status None then leaves
                    // later calls with only the tween cleanup below.
                    retCmd = GUIMapUpdateRetCmd.End;

                    currentStatus = GUIMapTownAndDungeonStatus.None;
                }
                break;
            // ---- exit (end) ---- //

            default: break;
        }

        // Runs on every call, whatever the state, including None.
        FadeTweenColor.CheckNonUsedObject();

        return retCmd;
    }

    /// <summary>
    /// The close button is offered only in the two interactive states, so it is absent during every
    /// fade, load and teardown step.
    /// </summary>
    public override bool IsThereCloseButton()
    {
        bool ret = false;
        if(currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap
           || currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Turns off the colour tween on the player cursor sprite, then starts the exit sequence. Each
    /// FindChild result is dereferenced, so the map objects must still exist. Interior 0 picks
    /// icon_cursor and map_cursor; any other value picks icon_star and map_star.
    /// </summary>
    public override void OnClose()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;
        string iconCursor = guidmap.GetTownMapInfo.Interior == 0 ? "icon_cursor" : "icon_star";
        GameObject cursor = icon.transform.FindChild(iconCursor).gameObject;
        string mapCursor = guidmap.GetTownMapInfo.Interior == 0 ? "map_cursor" : "map_star";
        GameObject sprite = cursor.transform.FindChild(mapCursor).gameObject;

        sprite.GetComponent<TweenColor>().enabled = false;

        currentStatus = GUIMapTownAndDungeonStatus.CloseFadeOut;
    }

    /// <summary>
    /// Bound to btn_02: flips the map icons' active state and swaps the button label between
    /// messages 61100 and 61101. If the label shows 61100's text it becomes 61101; any other text,
    /// including 61101's, becomes 61100.
    /// </summary>
    public override void OnSwitchIconVisible()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;
        icon.SetActive(!icon.activeInHierarchy);

        GameObject btn_02 = mapTop.transform.FindChild("btn_02").gameObject;
        GameObject btn_02_label = btn_02.transform.FindChild("Label").gameObject;
        UILabel btn_02_uiLabel = btn_02_label.GetComponent<UILabel>();

        int nonVisible = 61100;
        int visible = 61101;
        string nonVisibleStr = MessageManager.GetCommonMsgBody(nonVisible, true);
        string visibleStr = MessageManager.GetCommonMsgBody(visible, true);

        if(btn_02_uiLabel.text == nonVisibleStr)
        {
            btn_02_uiLabel.messageId = visible;
            btn_02_uiLabel.text = visibleStr;
            
        }
        else
        {
            btn_02_uiLabel.messageId = nonVisible;
            btn_02_uiLabel.text = nonVisibleStr;
        }
    }

    /// <summary>
    /// Does nothing only in UpdateBigMap; from any other state it calls OnPlusMinus.
    /// </summary>
    public void OnPlus()
    {
        if (currentStatus != GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            OnPlusMinus();
        }
    }

    /// <summary>
    /// Does nothing only in UpdateSmallMap.
    /// </summary>
    public void OnMinus()
    {
        if (currentStatus != GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            OnPlusMinus();
        }
    }

    /// <summary>
    /// ScaleMap and SetSlideBar read currentStatus before it is toggled, so both see the state
    /// being left: from UpdateSmallMap they zoom in, and from UpdateBigMap they zoom out. Any other
    /// state is left unchanged by the toggle.
    /// </summary>
    public override void OnPlusMinus()
    {
        ScaleMap();
        SetSlideBar();

        ToggleCurrentStatus(GUIMapTownAndDungeonStatus.UpdateSmallMap, GUIMapTownAndDungeonStatus.UpdateBigMap);
    }
    #endregion

    #region // SetButtonInvoke

    private void SetButtonInvoke()
    {
        SetButtonInvoke(mapTop, "btn_02", this, "OnSwitchIconVisible");
        SetButtonInvoke(mapTop, "btn_Plus", this, "OnPlus");
        SetButtonInvoke(mapTop, "btn_Minus", this, "OnMinus");
    }

    /// <summary>
    /// Binds a named child's UIButtonInvoke to a method given as a string, so the names in the
    /// overload above must match public methods here.
    /// </summary>
    private void SetButtonInvoke(GameObject obj, string buttonName, MonoBehaviour instance, string funcName)
    {
        GameObject prefab = obj.transform.FindChild(buttonName).gameObject;
        UIButtonInvoke uiInvoke = (UIButtonInvoke)prefab.GetComponent("UIButtonInvoke");
        uiInvoke.scriptWithMethodToInvoke = instance;
        uiInvoke.methodToInvoke = funcName;
    }
    #endregion

    #region // DrawItem init

    /// <summary>
    /// Places the cursor for the current mode, shows the zoom buttons, hides btn_04blue, shows the
    /// logo background with a black fill and sets the close button's local z to -10.
    /// </summary>
    private void SetMapDrawItem()
    {
        if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
        {
            SetCursorDungeon();
        }
        if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
        {
            SetCursorTown();
        }

        plusButton.SetActive(true);
        minusButton.SetActive(true);

        GameObject blue_btn_obj = mapTop.gameObject.transform.FindChild("btn_04blue").gameObject;
		blue_btn_obj.SetActive(false);

        // Logo
        // 2014/03/31
        // ロゴだけを表示する「背景」を表示される
        BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");
		BackGroundUI.Instance.SetSolidColor(Color.black);

        Vector3 prefabPos = pCloseBtn.transform.localPosition;
        prefabPos.z = -10.0f;
        pCloseBtn.transform.localPosition = prefabPos;
    }

    /// <summary>
    /// Ends the background shown by SetMapDrawItem and destroys the map top window and this map
    /// window; PostCloseFadeOut calls it while the scene is faded out.
    /// </summary>
    public void ResetMapDrawItem()
    {
        // Destroy
        BackGroundUI.DispEnd();

        guiMap.GetComponent<GUIMap>().DestroyMapTopWindow();
        windowControl.DestroyImmediateWindow();
    }
    #endregion

    #region // map position set

    /// <summary>
    /// Asserts that the controlled character exists before reading its position and rotation.
    /// </summary>
    private void GetPlayerInfo(out Vector3 pos, out Vector3 rot)
    {
        CCharacter2 player = mloop.GetMainScene().GetControlChara();
        Debug.AssertMsg(player, "player not exist!");

        pos = player.GetPosition();
        rot = player.GetRotation();
    }

    /// <summary>
    /// Sets up the projection camera from the town's map info and projects the player (or
    /// guidmap.InteriorPos when Interior is nonzero) to screen space. It then turns that point into
    /// map-local coordinates. Example on a 1280x1020 screen with point (800, 400): centring gives
    /// (160, -110) and mirroring x gives -160. Scaling by 640/1280 and 510/1020 gives (-80, -55),
    /// and adding 38 gives y = -17.
    /// </summary>
    private void SetCursorTown()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;

        string iconCursor = guidmap.GetTownMapInfo.Interior == 0 ? "icon_cursor" : "icon_star";
        GameObject cursor = icon.transform.FindChild(iconCursor).gameObject;

        Vector3 centerPos;
        mg_calc.mgVu0ScaleVector(out centerPos, guidmap.GetTownMapInfo.TownCamRef, 20.0f);
        Vector3 cameraPos;
        mg_calc.mgVu0ScaleVector(out cameraPos, guidmap.GetTownMapInfo.TownCamPos, 20.0f);

        // The projection depends on these camera settings, so they are applied before
        // WorldToScreenPoint.
        this.convCamera.fieldOfView = guidmap.GetTownMapInfo.TownDebugFov;
        this.convCamera.nearClipPlane = 1.0f;
        this.convCamera.farClipPlane = 5000.0f;
        this.convCamera.aspect = 4/3.0f;
        
        this.convCamera.transform.position = cameraPos;
        this.convCamera.transform.LookAt(centerPos);

        Vector3 playerPosition = guidmap.GetTownMapInfo.Interior == 0 ? playerPos : guidmap.InteriorPos;

        Vector3 screenPos = convCamera.WorldToScreenPoint(playerPosition);

        screenPos.x -= Screen.width * 0.5f;
        screenPos.y -= Screen.height * 0.5f;

        // X is mirrored before both axes are scaled by 640 and 510 over the screen size.
        screenPos.x = -screenPos.x;
        screenPos.x *= (640 / (float)Screen.width);
        screenPos.y *= (510 / (float)Screen.height);
        screenPos.y += MAP_ORIGIN_OFFSET_Y;

        // Keeps the cursor's own depth; only x and y come from the projection.
        screenPos.z = cursor.transform.position.z;

        cursor.transform.position = screenPos;

        // Interior maps leave the cursor unrotated. Otherwise the player rotation y, the map north
        // rotation and the town debug rotation are summed in radians, converted to degrees, and
        // 180 is subtracted.
        float rotDeg = 0.0f;
        if (guidmap.GetTownMapInfo.Interior == 0)
        {
            rotDeg = (playerRot.y + guidmap.GetTownMapInfo.MapNorthRot + guidmap.GetTownMapInfo.TownDbgRot.y) * Mathf.Rad2Deg - 180.0f;
        }

        cursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotDeg);
    }

    /// <summary>
    /// Maps the player's dungeon position into the active map: subtract center_offset, multiply by
    /// scale, rotate by DngCurRotOffset, negate y and add 38, then scale x by 1.25 and y by
    /// 510/512. With no active map it returns early and leaves the cursor as it is. Example with
    /// offset 0: x,z (110, 40), center_offset (100, 50) and scale (2, 2) give (20, -20). Negating y
    /// and adding 38 gives y = 58, and scaling gives about (25, 57.77).
    /// </summary>
    private void SetCursorDungeon()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;

        string iconCursor = "icon_cursor";
        GameObject cursor = icon.transform.FindChild(iconCursor).gameObject;

        DNGMAP_BASEINFO nowDngMap = guidmap.GetNowActiveDngBaseInfo(playerPos);

        if(!nowDngMap)
        {
            return;
        }

        // Receives the shared static playerPos and playerRot by ref, so any change it makes
        // persists for later use.
        guidmap.SetActiveHosei(ref playerPos, ref playerRot);

        Vector3 newPos = Vector3.zero;
        newPos.x = (playerPos.x - nowDngMap.center_offset[0]) * nowDngMap.scale[0];
        newPos.y = (playerPos.z - nowDngMap.center_offset[1]) * nowDngMap.scale[1];

        // rotX holds the rotated x so that the y line below still reads the unrotated x.
        float rotX = newPos.x * Conversion.cosf(guidmap.DngCurRotOffset) - newPos.y * Conversion.sinf(guidmap.DngCurRotOffset);
        newPos.y = newPos.x * Conversion.sinf(guidmap.DngCurRotOffset) + newPos.y * Conversion.cosf(guidmap.DngCurRotOffset);
        newPos.x = rotX;


        newPos.y *= -1.0f;
        newPos.y += MAP_ORIGIN_OFFSET_Y;

        newPos.x *= 1.25f;
        newPos.y *= (510f / 512f);
        
        newPos.z = cursor.transform.position.z;

        cursor.transform.position = newPos;

        // Same degrees-minus-180 rule as the town cursor, with DngCurRotOffset added to the player
        // rotation y.
        float rotDeg = (playerRot.y + guidmap.DngCurRotOffset) * Mathf.Rad2Deg - 180.0f;

        cursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotDeg);
    }
    #endregion

    #region // map update

    /// <summary>
    /// Zooms the map with its TweenScale, blocking input while the tween plays. From the small map
    /// it first saves the current local position and plays forward; from the big map it plays in
    /// reverse. Either way the map is then put back at the saved position, which clears any offset
    /// SlideMap added.
    /// </summary>
    void ScaleMap()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;

        TweenScale tOTweenScale = map.GetComponent<TweenScale>();
        tOTweenScale.blockInputOnPlay = TweenScale.BlockInputOnPlay.All;
        
        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            // pos (before)
            mapPosDefault = map.transform.localPosition;

            // tween anim play
            tOTweenScale.Play(true);
        }
        else if (currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            // tween anim play
            tOTweenScale.Play(false);
        }

        // pos (after)
        map.transform.localPosition = mapPosDefault;
    }

    /// <summary>
    /// Plays the slide bar's TweenPosition forward when leaving the small map and in reverse when
    /// leaving the big map. Zooming in resets the slider first, so each zoom-in starts from its
    /// initial slide.
    /// </summary>
    void SetSlideBar()
    {
        GameObject slideParent = mapTop.transform.FindChild("slide_bar").gameObject;
        TweenPosition tweenPos = slideParent.GetComponent<TweenPosition>();
        
        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            // 初期化：slide translation position
            GUIScaleMapSlider slidePos = slideParent.GetComponent<GUIScaleMapSlider>();
            slidePos.InitSlidePos();

            tweenPos.Play(true);
        }
        else if (currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            tweenPos.Play(false);
        }
    }

    /// <summary>
    /// Each frame in UpdateBigMap, sets map x from the slider scaled by the current zoom and keeps
    /// y and z. Example: slider 50 and map scale 2 give x = -50 * 2 * 1.1 = -110.
    /// </summary>
    void SlideMap()
    {
        GameObject slideParent = mapTop.transform.FindChild("slide_bar").gameObject;
        GUIScaleMapSlider slider = slideParent.GetComponent<GUIScaleMapSlider>();
        
        GameObject dngMapPrefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = dngMapPrefab.gameObject.transform.FindChild("map").gameObject;
        Vector3 newPos = map.transform.localPosition;
        float mapScale = map.transform.localScale.x;
        float x = slider.GetSlidePos();
        Vector3 slidePos = new Vector3(-x * mapScale * MAP_SLIDE_CORRECT, newPos.y, newPos.z);
        map.transform.localPosition = slidePos;
    }
    #endregion

    #region // context

    /// <summary>
    /// Swaps between the two given states; any other state is left unchanged.
    /// </summary>
    void ToggleCurrentStatus(GUIMapTownAndDungeonStatus toggle_a, GUIMapTownAndDungeonStatus toggle_b)
    {
        if (currentStatus == toggle_a)
        {
            currentStatus = toggle_b;
        }
        else if (currentStatus == toggle_b)
        {
            currentStatus = toggle_a;
        }
    }

    /// <summary>
    /// Walks the hierarchy by fixed names, starting from this object's parent, and runs after all
    /// windows report created. Any missing name throws because .gameObject is read on a null
    /// FindChild result.
    /// </summary>
    void InitGameObject()
    {
        // getchild guiMap
        guiMap = this.gameObject.transform.parent.gameObject;

        // getchild guiMapWindow
        guiMapWindow = guiMap.transform.FindChild("GUIMapWindow").gameObject;

        // getchild mapTop
        mapTop = guiMapWindow.transform.FindChild("Map_Top(Clone)").gameObject;
        
        // getchild plusButton, minusButton
        plusButton = mapTop.gameObject.transform.FindChild("btn_Plus").gameObject;
        minusButton = mapTop.gameObject.transform.FindChild("btn_Minus").gameObject;

        // getchild townAndDungeonMap
        townAndDungeonMap = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        
        // getchild map
        map = townAndDungeonMap.transform.FindChild("map").gameObject;

        // getchild mapSprite
        mapSprite = map.transform.FindChild("Sprite_map").gameObject;
    }
    #endregion

    #region // change option

    /// <summary>
    /// Both modes pass DngTitleInfo.DisplayName and differ only in the window method; other modes
    /// set no title.
    /// </summary>
    void ChangeMapTitle()
    {
		if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
        {
            windowControl.SetDungeonMapTitle(guidmap.DngTitleInfo.DisplayName);
        }
		if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
        {
            windowControl.SetTownMapTitle(guidmap.DngTitleInfo.DisplayName);
        }
    }

    /// <summary>
    /// Instantiates the named atlas prefab under map and points Sprite_map's sliced sprite at its
    /// UIAtlas.
    /// </summary>
    void ChangeAtlas(string textureName)
    {
        GameObject tempUI = GUIUtility.CreatePrefabUI(map, textureName, null, true);

        UIAtlas atlas = tempUI.GetComponent<UIAtlas>();
        mapSprite.GetComponent<UISlicedSprite>().atlas = atlas;
    }
    #endregion

    #region // draw icon set

    /// <summary>
    /// Clones one icon template per town mark, found by the navi mark name, and places the copy at
    /// the mark's xy plus half of tex[2] and tex[3]. Example: xy (100, 50) with tex sizes 16 and 20
    /// gives x = 108 * 1.25 = 135 and y = -60 * 1.13 + 38 = -29.8. The copy is scaled 1.2 times,
    /// and the template itself is not moved.
    /// </summary>
    void SetTownIconPos()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;

        // 宿屋・道具屋・武器屋
        for (int i = 0; i < guidmap.GetTownMarkNum; i++)
        {
            TOWN_MARK_INFO markInfo = guidmap.GetTownMarkInfo(i);
            TOWN_NAVI_MARKINFO naviInfo = guidmap.GetTownNaviMarkInfo(markInfo.id);

            GameObject markPrefab = icon.transform.FindChild(naviInfo.name).gameObject;
            GameObject newMarkPrefab = NGUITools.AddChild(icon, markPrefab);

            Vector3 newPos = markPrefab.transform.localPosition;
            newPos.x = markInfo.xy[0] + 0.5f * naviInfo.tex[2];
            newPos.x *= 1.25f; 
            newPos.y = -(markInfo.xy[1] + 0.5f * naviInfo.tex[3]);
            newPos.y *= 1.13f;
            newPos.y += MAP_ORIGIN_OFFSET_Y;

            newMarkPrefab.transform.localPosition = newPos;

            Vector3 newMarkScale = newMarkPrefab.transform.localScale;
            newMarkScale.x *= 1.2f;
            newMarkScale.y *= 1.2f;

            newMarkPrefab.transform.localScale = newMarkScale;
        }
    }

    /// <summary>
    /// Clones icon templates only for map jumps whose tex_name matches the active dungeon map, and
    /// returns early when no map is active for playerPos. Example: pos (300, 200) with cursor
    /// entries 4 and 5 of 16 and 12 gives x = (44 + 8) * 1.25 = 65 and y = -(-24 + 6) + 38 = 56.
    /// </summary>
    void SetDungeonIconPos()
    {
        GameObject prefab = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject map = prefab.transform.FindChild("map").gameObject;
        GameObject icon = map.transform.FindChild("icon").gameObject;
        
        DNGMAP_BASEINFO tmpDngMapForMapjump = guidmap.GetNowActiveDngBaseInfo(playerPos);
        DNGMAP_BASEINFO dngMapForMapjump = tmpDngMapForMapjump;

        if (!dngMapForMapjump)
        {
            return;
        }

        for (int i = 0; i < guidmap.DngMapjumpInfoNum; i++)
        {
            DNG_MAPJUMP_INFO info = guidmap.GetDngMapjumpInfo(i);

            if (info.tex_name != dngMapForMapjump.tex_name)
            {
                continue;
            }

            // Entries 4 and 5 are read below, so this length must be at least 6.
            int dngMapjumpLength = guidmap.GetLengthToDngMapjumpCursor(1);
            short[] dngMapjumpXY = new short[dngMapjumpLength];
            for (int x = 0; x < dngMapjumpXY.Length; x++)
            {
                dngMapjumpXY[x] = guidmap.GetDngMapjumpCursor(info.id, x);
            }

            string dngMapjumpSpriteStr = guidmap.GetDngMapjumpCurStr(info.id);

            GameObject markPrefab = icon.transform.FindChild(dngMapjumpSpriteStr).gameObject;
            GameObject newMarkPrefab = NGUITools.AddChild(icon, markPrefab);

            Vector3 newPos = markPrefab.transform.localPosition;
            newPos.x = info.pos[0] - 256 + 0.5f * (dngMapjumpXY[4] / 1.0f);
            newPos.x *= 1.25f;
            newPos.y = -((info.pos[1] - 224) + 0.5f * (dngMapjumpXY[5] / 1.0f)); 
            newPos.y *= 1.0f;
            newPos.y += MAP_ORIGIN_OFFSET_Y;

            newMarkPrefab.transform.localPosition = newPos;

            Vector3 newMarkScale = newMarkPrefab.transform.localScale;
            newMarkScale.x *= 1.0f;
            newMarkScale.y *= 1.0f;

            newMarkPrefab.transform.localScale = newMarkScale;
        }
    }
    #endregion // draw icon set
}
