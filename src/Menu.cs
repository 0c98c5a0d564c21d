/*
 * Draws and drives an in-game pause menu with IMGUI, laid out in a 1920x1080 reference space and
 * scaled each frame to the real screen. Update refreshes the scale factor and mouse position and
 * toggles the menu, then OnGUI reads the shared showMenuSelection flags to pick which page to
 * draw. Button clicks go through ProcessMenuSelectionChange or ProcessMenuButtonClick, which
 * switch pages, load scenes, teleport the avatar, change resolution or open links. Opening the
 * menu slows Time.timeScale to near zero and closing it restores 1, so every path out of the menu
 * ends in toggleMenu(false). The image popup is animated by a coroutine on unscaled time, so it
 * still runs while the menu has time slowed.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{
    #region Beta Launcher Fields
    /// <summary>
    /// Set at the start of each OnGUI pass while the menu is open: one quarter of the scaled
    /// content width, less 10 pixels of spacing.
    /// </summary>
    float avatar_ButtonSize;
    public Texture2D menuTexture_Map;
    public Texture2D menuTexture_Avatars;
    public Texture2D menuTexture_Video;
    public Texture2D menuTexture_Audio;
    public Texture2D menuTexture_Save;
    public Texture2D menuTexture_Load;
    public Texture2D menuTexture_Keys;
    public Texture2D menuTexture_Links;
    public Texture2D menuTexture_Help;
    public Texture2D menuTexture_ErrorPopup;
    public Texture2D menuTexture_SacredGeometry;
    public Texture2D avatarUnavailableOverlay;
    public Texture2D sacredGeometry_BackButton;
    public Texture2D sacredGeometry_ForwardButton;
    /// <summary>
    /// Browsed by the popup's previous and next buttons; sacredGeometry_CurrentImage is kept
    /// between 0 and Length - 1 by those buttons.
    /// </summary>
    public Texture2D[] sacredGeometryImages;
    int sacredGeometry_CurrentImage = 0;
    /// <summary>
    /// Added to the target's y when the current avatar is tagged Player_Aircraft, so an aircraft
    /// arrives above the teleport point.
    /// </summary>
    public float aircraftHeightModifier = 100f;
    /// <summary>
    /// The world y the camera is moved to after a teleport; its x and z are kept.
    /// </summary>
    public float cameraTeleport_Height = 10000f;
    public float menuButton_Height = 60f;
    bool menuIsOpen;
    /// <summary>
    /// Name of the Input Manager button read in Update; it must be defined there for GetButtonUp to
    /// work.
    /// </summary>
    string menuButton = "Menu Button";
    /// <summary>
    /// One flag per menu page, indexed by casting a MenuPage value to int. toggleMenu leaves only
    /// the Map flag set, and getMenuBackground uses the lowest set index.
    /// </summary>
    bool[] showMenuSelection = new bool[14];
    /// <summary>
    /// Same order as the six sizes in checkAvailableResolutions and the indices passed to
    /// switchResolution; a false entry makes that button open the error popup.
    /// </summary>
    bool[] availableResolutions = new bool[6];
    public AvatarSelectionObject[] avatarSelection;
    public MenuButton[] menuButtons;
    public MenuButton[] mapButtons;
    public MenuButton[] linkButtons;
    bool videoErrorPopupIsOpen;
    /// <summary>
    /// Public, but overwritten every Update by setResolutionFactor, so inspector values do not
    /// persist at runtime.
    /// </summary>
    public UnityEngine.Vector2 curResolutionFactor = new UnityEngine.Vector2(1.0F, 1.0F);
    public int defaultErrorPopupFontSize = 18;
    /// <summary>
    /// Shared by the avatar page and the links page, so the scroll offset carries over between
    /// them.
    /// </summary>
    UnityEngine.Vector2 linksScrollView = new UnityEngine.Vector2();
    /// <summary>
    /// Reference layout size; every Rect field in this class is in these units and is multiplied by
    /// curResolutionFactor before drawing.
    /// </summary>
    UnityEngine.Vector2 targetResolution = new UnityEngine.Vector2(1920F, 1080F);
    /// <summary>
    /// Mouse position in GUI space, with y measured from the top of the screen.
    /// </summary>
    UnityEngine.Vector2 mousePosition = new UnityEngine.Vector2();
    public UILabel sceneLabel;
    public UILabel[] otherSceneLabels;
    public UnityEngine.Rect sacredGeometry_ImageRect = new UnityEngine.Rect(0.0F, 275.0F, 1920.0F, 600.0F);
    /// <summary>
    /// Animated by DoSacredGeometryPopUp between a zero-size rect at the centre of the reference
    /// screen and sacredGeometry_ImageRect.
    /// </summary>
    public UnityEngine.Rect sacredGeometry_ImageRectCurrent;
    public UnityEngine.Rect sacredGeometry_PreviousRect = new UnityEngine.Rect(775.0F, 875.0F, 225.0F, 75.0F);
    public UnityEngine.Rect sacredGeometry_NextRect = new UnityEngine.Rect(1300.0F, 875.0F, 225.0F, 75.0F);
    /// <summary>
    /// Duration in unscaled seconds of both the grow and shrink animations; zero or less makes them
    /// snap at once.
    /// </summary>
    public float sacredGeometry_PopUpDelay = 0.25F;
    /// <summary>
    /// True only once the grow animation has finished, and set false at the start of each
    /// animation, so navigation is hidden while the image moves.
    /// </summary>
    bool showPopUpNavButtons;
    /// <summary>
    /// Despite its name, a full rect for the left column of page buttons, not just a width.
    /// </summary>
    public UnityEngine.Rect buttonBoxWidth = new UnityEngine.Rect(200.0F, 170.0F, 250.0F, 790.0F);
    public UnityEngine.Rect menuBackgroundRect = new UnityEngine.Rect(150.0F, 135.0F, 1620.0F, 850.0F);
    public UnityEngine.Rect errorPopupRect = new UnityEngine.Rect(750.0F, 450.0F, 425.0F, 200.0F);
    public UnityEngine.Rect errorButtonRect = new UnityEngine.Rect(890, 575, 150, 50);
    public UnityEngine.Rect content_BorderBox = new UnityEngine.Rect(450.0F, 275.0F, 1265.0F, 670.0F);
    /// <summary>
    /// content_BorderBox scaled to the current screen; rebuilt at the start of each OnGUI pass
    /// while the menu is open.
    /// </summary>
    UnityEngine.Rect content_BorderBoxAdjusted;
    public int avatarsPerRow = 4;

    /// <summary>
    /// Added to the aircraft's position when dropping in; the default lowers the new avatar by one
    /// unit.
    /// </summary>
    public UnityEngine.Vector3 dropInPositionModifier = new UnityEngine.Vector3(0.0F, -1.0F, 0.0F);
    public UnityEngine.Vector3 dropInRotationModifier = new UnityEngine.Vector3(0.0F, 0.0F, 0.0F);

    /// <summary>
    /// Assigned in Start, so Instance returns null until this component's Start has run.
    /// </summary>
    static Menu instance = null;
    public static Menu Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    //Standard functions
    void Start()
    {
        // Set first so other objects that read Menu.Instance from here on find this component.
        instance = this;
        // Both checks only log or fill flags; they change no visible state.
        checkAvatarTags();
        checkAvailableResolutions();
        
        #region Beta Launcher Testing
        // Makes sure a scene starts unpaused even if it was loaded while the menu had time slowed,
        // for example from a Scene button.
        UnityEngine.Time.timeScale = 1;

        this.sceneLabel.text = Application.loadedLevelName;
        // Finds the map button whose scene matches this level; on no match GetMenuButton logs an
        // error and returns null, and the labels keep their colours.
        MenuButton mb = this.GetMenuButton(Application.loadedLevelName);
        if (mb != null)
        {
            this.sceneLabel.color = mb.scene_LabelColor;
            this.sceneLabel.effectColor = mb.scene_LabelEffectColor;
            for (int i = 0; i < this.otherSceneLabels.Length; ++i)
            {
                this.otherSceneLabels[i].color = mb.scene_LabelColor;
                this.otherSceneLabels[i].effectColor = mb.scene_LabelEffectColor;
            }
        }
        #endregion
    }

    void OnClick()
    {
        // Same toggle as the menu button in Update, but fired by a click message instead of input
        // polling.
        toggleMenu(!menuIsOpen);
    }

    void OpenAvatarMenu()
    {
        // When the menu is open, this closes it the way toggleMenu does. Opening only sets the
        // flag and shows the avatar page.
        if (menuIsOpen == false)
        {
            // Opening this way does not change Time.timeScale or activate the avatar selection
            // objects, unlike toggleMenu(true).
            menuIsOpen = true;
            ProcessMenuSelectionChange(MenuPage.Avatars);
        }
        else
        {
            toggleMenu(false);
        }
    }

    void ToggleSacredGeometryMenu()
    {
        // Goes straight to the page change, so the popup can open or close whether or not the menu
        // itself is open.
        ProcessMenuSelectionChange(MenuPage.SacredGeometry);
    }

    #region Resolutions

    void checkAvailableResolutions()
    {
        try
        {
            // Fixed list of the six sizes the video page offers; index j here is the index used by
            // availableResolutions and switchResolution.
            Resolution[] resolutions = new Resolution[]{new Resolution{width = 640, height = 480}, 
                                                        new Resolution{width = 800, height = 600}, 
                                                        new Resolution{width = 1024, height = 768}, 
                                                        new Resolution{width = 1280, height = 1024}, 
                                                        new Resolution{width = 1600, height = 1200}, 
                                                        new Resolution{width = 1920, height = 1200}};

            for (int i = 0; i < Screen.resolutions.Length; ++i)
            {
                for (int j = 0; j < resolutions.Length; ++j)
                {
                    // Only width and height are compared, so a match at any refresh rate marks the
                    // size available.
                    if (Screen.resolutions[i].width == resolutions[j].width && Screen.resolutions[i].height == resolutions[j].height)
                    {
                        availableResolutions[j] = true;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // On failure the flags found so far stay set and the rest stay false, so those sizes
            // later show the error popup instead of switching.
            Debug.LogError("Error checking available resolutions: " + ex);
        }
    }

    #endregion

    void checkAvatarTags()
    {
        try
        {
            if (selection.Instance.avatars != null && selection.Instance.avatars.Count > 0)
            {
                for (int i = 0; i < selection.Instance.avatars.Count; ++i)
                {
                    // These three tags are the ones teleport and drop-in branch on; an avatar with
                    // any other tag still loads but is logged.
                    if (selection.Instance.avatars[i].tag != "Player_Skier" && selection.Instance.avatars[i].tag != "Player_Bobsled" && selection.Instance.avatars[i].tag != "Player_Aircraft")
                    {
                        Debug.LogError("The Avatar " + selection.Instance.avatars[i].name + " does not have a proper tag!");
                    }
                }
            }
            else
            {
                Debug.LogError("There are no avatars to load!");
            }
        }
        catch
        {
        }
    }

    void Update()
    {
        // Input.mousePosition counts y from the bottom of the screen and GUI rects count from the
        // top, so y is flipped to match the rects tested in OnGUI.
        this.mousePosition = new UnityEngine.Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
        // Recomputed every frame so a window or resolution change takes effect on the next OnGUI
        // pass.
        setResolutionFactor();

        // GetButtonUp is true only on the frame the button is released, so holding it does not
        // toggle repeatedly.
        if (Input.GetButtonUp(menuButton))
        {
            if (menuIsOpen == true)
                toggleMenu(false);
            else
                toggleMenu(true);
        }
    }

    public void toggleMenu(bool open)
    {
        if (open)
        {
            this.menuIsOpen = true;
            // A near-zero time scale keeps the game almost frozen behind the menu; animations that
            // must still run use unscaled time.
            UnityEngine.Time.timeScale = 0.00001F;
        }
        else
        {
            this.menuIsOpen = false;
            UnityEngine.Time.timeScale = 1;
        }

        // Runs on both open and close: every page flag, including the popup's, is cleared and Map
        // becomes the default page for the next opening.
        for (int i = 0; i < showMenuSelection.Length; ++i)
            showMenuSelection[i] = false;
        showMenuSelection[(int)MenuPage.Map] = true;

        // The avatar selection objects exist only while the menu is open.
        toggleAvatarSelectionState(open);
    }

    private void toggleAvatarSelectionState(bool isActive)
    {
        foreach (AvatarSelectionObject aso in avatarSelection)
        {
            aso.gameObject.SetActive(isActive);
        }
    }

    void setResolutionFactor()
    {
        // Example: a 1280x720 screen gives (0.667, 0.667), so content_BorderBox (450, 275, 1265,
        // 670) becomes about (300, 183, 843, 447).
        this.curResolutionFactor = new UnityEngine.Vector2(UnityEngine.Screen.width / this.targetResolution.x, UnityEngine.Screen.height / this.targetResolution.y);
    }

    public UnityEngine.Vector2 ResolutionFactor
    {
        get { return this.curResolutionFactor; }
    }

    void OnGUI()
    {
        // The main menu and the error popup are exclusive: the popup is drawn only when the menu
        // is closed.
        if (this.menuIsOpen == true)
        {
            this.content_BorderBoxAdjusted = new UnityEngine.Rect(this.content_BorderBox.xMin * this.curResolutionFactor.x,
                                                                    this.content_BorderBox.yMin * this.curResolutionFactor.y,
                                                                    this.content_BorderBox.width * this.curResolutionFactor.x,
                                                                    this.content_BorderBox.height * this.curResolutionFactor.y);
            // With the 1280x720 example, 843.3 / 4 - 10 gives buttons about 201 pixels square.
            avatar_ButtonSize = content_BorderBoxAdjusted.width / avatarsPerRow - 10f;
            GUI.DrawTexture(new UnityEngine.Rect(this.menuBackgroundRect.x * this.curResolutionFactor.x, this.menuBackgroundRect.y * this.curResolutionFactor.y, this.menuBackgroundRect.width * curResolutionFactor.x, this.menuBackgroundRect.height * curResolutionFactor.y), this.getMenuBackground());

            UnityEngine.Rect mb_box = new UnityEngine.Rect(this.buttonBoxWidth.xMin * this.curResolutionFactor.x,
                                                            this.buttonBoxWidth.yMin * this.curResolutionFactor.y,
                                                            this.buttonBoxWidth.width * this.curResolutionFactor.x,
                                                            this.buttonBoxWidth.height * this.curResolutionFactor.y);
            GUILayout.BeginArea(mb_box);
            GUILayout.BeginVertical();
            foreach (MenuButton button in this.menuButtons)
            {
                // Exit and quit buttons are found by a case-insensitive substring of the button's
                // name and hidden in the web player.
                if (Application.isWebPlayer == true &&
                    (button.name.ToLower().Contains("exit") == true ||
                    button.name.ToLower().Contains("quit") == true))
                {
                    continue;
                }

                GUILayout.BeginHorizontal();
                // The button has an empty style, so it is only a click area; its look comes from
                // the texture drawn over its rect right after.
                if (GUILayout.Button("", new GUIStyle(), GUILayout.Width(mb_box.width), GUILayout.Height(this.menuButton_Height * this.curResolutionFactor.y)) == true)
                {
                    this.ProcessMenuSelectionChange(button.menuSelection);
                }
                // Layout rects are relative to the BeginArea, so the area origin is added before
                // testing against the screen-space mouse position.
                UnityEngine.Rect lastRect = GUILayoutUtility.GetLastRect();
                UnityEngine.Rect absRect = new UnityEngine.Rect(mb_box.xMin + lastRect.xMin,
                                                    mb_box.yMin + lastRect.yMin,
                                                    lastRect.width,
                                                    lastRect.height);
                if (absRect.Contains(this.mousePosition) == true)
                {
                    GUI.DrawTexture(lastRect, button.icon_Hover);
                }
                else
                {
                    GUI.DrawTexture(lastRect, button.icon_Normal);
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
            #region Map Menu Selection
            if (this.showMenuSelection[(int)MenuPage.Map] == true)
            {
                foreach (MenuButton button in this.mapButtons)
                {
                    // Only Teleport, URL and other action buttons are drawn on the map page; Scene
                    // buttons are still used by GetMenuButton to match the scene label.
                    if (button.buttonType == MenuButtonType.Scene || button.buttonType == MenuButtonType.MenuSelection)
                        continue;

                    UnityEngine.Rect curRect = new UnityEngine.Rect(button.position.x * this.curResolutionFactor.x,
                                                                                    button.position.y * this.curResolutionFactor.y,
                                                                                    button.position.width * this.curResolutionFactor.x,
                                                                                    button.position.height * this.curResolutionFactor.y);
                    // GUI.Button rects are in screen GUI space, so the scaled rect can be tested
                    // against mousePosition directly.
                    if (curRect.Contains(this.mousePosition) == true)
                    {
                        GUI.DrawTexture(curRect, button.icon_Hover);
                    }
                    else
                    {
                        GUI.DrawTexture(curRect, button.icon_Normal);
                    }
                    if (GUI.Button(curRect, "", new GUIStyle()) == true)
                    {
                        this.ProcessMenuButtonClick(button);
                    }
                } // END FOREACH BUTTON
            }
            #endregion
            #region Avatar Menu Selection
            else if (this.showMenuSelection[(int)MenuPage.Avatars] == true)
            {
                GUILayout.BeginArea(content_BorderBoxAdjusted);
                linksScrollView = GUILayout.BeginScrollView(linksScrollView);
                int avatarIndex = 0;
                for (int i = 0; i < avatarSelection.Length; i++)
                {
                    GUILayout.BeginVertical();
                    GUILayout.BeginHorizontal();
                    UnityEngine.Rect lastRect = new UnityEngine.Rect();

                    // Each pass of the outer loop lays out one row of up to avatarsPerRow buttons,
                    // starting at index i.
                    for (int j = 0; j < avatarsPerRow; j++)
                    {
                        avatarIndex = i + j;
                        // Skips the empty slots of the last row when the count is not a multiple
                        // of avatarsPerRow.
                        if (avatarIndex < avatarSelection.Length)
                        {
                            if (GUILayout.Button("", new GUIStyle(), GUILayout.Width(avatar_ButtonSize), GUILayout.Height(avatar_ButtonSize)))
                            {
                                // Clicking an unavailable avatar does nothing; it is still drawn,
                                // with the overlay on top.
                                if (avatarSelection[avatarIndex].isAvailable)
                                {
                                    //Changing Avatar
                                    selection.Instance.selectAvatar(avatarSelection[avatarIndex].avatar.name);
                                    toggleMenu(false);
                                }
                            }
                            lastRect = GUILayoutUtility.GetLastRect();

                            GUI.DrawTexture(lastRect, avatarSelection[avatarIndex].renderTexture);
                            if (!avatarSelection[avatarIndex].isAvailable)
                            {
                                GUI.DrawTexture(lastRect, avatarUnavailableOverlay);
                            }
                        }
                    }
                    // Moves i to the row's last index so the loop's i++ starts the next row. With
                    // 6 avatars and 4 per row: row one ends with avatarIndex 3, i becomes 3, then
                    // 4; row two draws 4 and 5, i becomes 7, then 8 ends the loop.
                    i = avatarIndex++;
                    GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                }

                GUILayout.EndScrollView();
                GUILayout.EndArea();
            }
            #endregion
            #region Resolution Menu Selection
            else if (this.showMenuSelection[(int)MenuPage.Video] == true)
            {
                #region Button 1 (640x480)
                // Six invisible buttons in two columns of three; the labels they sit on come from
                // the video page background texture.
                UnityEngine.Rect resolutionButton = new UnityEngine.Rect(625, 275, 450, 40);
                UnityEngine.Rect res1_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);

                if (GUI.Button(res1_resRect, string.Empty, new GUIStyle()) == true)
                {
                    // The index passed to switchResolution matches the position of that size in
                    // the list built by checkAvailableResolutions.
                    switchResolution(0);
                }
                #endregion
                #region Button 2 (800x600)
                resolutionButton = new UnityEngine.Rect(625, 335, 450, 40);
                UnityEngine.Rect res2_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);

                if (GUI.Button(res2_resRect, string.Empty, new GUIStyle()) == true)
                {
                    switchResolution(1);
                }
                #endregion
                #region Button 3 (1024x768)
                resolutionButton = new UnityEngine.Rect(625, 390, 450, 40);
                UnityEngine.Rect res3_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);

                if (GUI.Button(res3_resRect, string.Empty, new GUIStyle()) == true)
                {
                    switchResolution(2);
                }
                #endregion
                #region Button 4 (1280x1024)
                resolutionButton = new UnityEngine.Rect(1195, 275, 450, 40);
                UnityEngine.Rect res4_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);

                if (GUI.Button(res4_resRect, string.Empty, new GUIStyle()) == true)
                {
                    switchResolution(3);
                }
                #endregion
                #region Button 5 (1600x1200)
                resolutionButton = new UnityEngine.Rect(1195, 335, 450, 40);
                UnityEngine.Rect res5_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);
                if (GUI.Button(res5_resRect, string.Empty, new GUIStyle()) == true)
                {
                    switchResolution(4);
                }
                #endregion
                #region Button 6 (1920x1200)
                resolutionButton = new UnityEngine.Rect(1195, 390, 450, 40);
                UnityEngine.Rect res6_resRect = new UnityEngine.Rect(resolutionButton.x * curResolutionFactor.x,
                                                            resolutionButton.y * curResolutionFactor.y,
                                                            resolutionButton.width * curResolutionFactor.x,
                                                            resolutionButton.height * curResolutionFactor.y);
                if (GUI.Button(res6_resRect, string.Empty, new GUIStyle()) == true)
                {
                    switchResolution(5);
                }
                #endregion
            }
            #endregion
            #region Links menu Selection
            else if (this.showMenuSelection[(int)MenuPage.Links] == true)
            {
                GUILayout.BeginArea(this.content_BorderBoxAdjusted);
                this.linksScrollView = GUILayout.BeginScrollView(this.linksScrollView);
                // Converts the mouse into the scroll view's content space: subtract the area's
                // origin, then add the vertical scroll offset, since layout rects inside the
                // scroll view are relative to its content.
                UnityEngine.Vector2 curMousePos = this.mousePosition;
                curMousePos.x -= this.content_BorderBoxAdjusted.xMin;
                curMousePos.y -= this.content_BorderBoxAdjusted.yMin;
                curMousePos.y += this.linksScrollView.y;
                foreach (MenuButton link in this.linkButtons)
                {
                    GUILayout.BeginVertical();
                    GUILayout.BeginHorizontal();
                    // The flexible space on both sides centres each link horizontally in the
                    // content box.
                    GUILayout.FlexibleSpace();
                    if (GUILayout.Button("", new GUIStyle(), GUILayout.Width(link.position.width * curResolutionFactor.x), GUILayout.Height(link.position.height * curResolutionFactor.y)) == true)
                    {
                        this.ProcessLinkClick(link.url);
                    }
                    UnityEngine.Rect lastRect = GUILayoutUtility.GetLastRect();

                    if (lastRect.Contains(curMousePos) == true)
                    {
                        GUI.DrawTexture(lastRect, link.icon_Hover);
                    }
                    else
                    {
                        GUI.DrawTexture(lastRect, link.icon_Normal);
                    }
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                }
                GUILayout.EndScrollView();
                GUILayout.EndArea();
            }   // END IF showMenuSelection[(int)MenuPage.Links]
            #endregion

        }   // END IF menuIsOpen
        else if (this.videoErrorPopupIsOpen == true)
        {
            // Reached after switchResolution picked an unavailable size; the menu flag is already
            // off but time is still slowed until Return is pressed.
            GUI.DrawTexture(new UnityEngine.Rect(this.errorPopupRect.x * this.curResolutionFactor.x, this.errorPopupRect.y * this.curResolutionFactor.y, this.errorPopupRect.width * this.curResolutionFactor.x, this.errorPopupRect.height * this.curResolutionFactor.y), this.menuTexture_ErrorPopup);
            if (GUI.Button(new UnityEngine.Rect(this.errorButtonRect.x * this.curResolutionFactor.x, this.errorButtonRect.y * this.curResolutionFactor.y, this.errorButtonRect.width * this.curResolutionFactor.x, this.errorButtonRect.height * this.curResolutionFactor.y), "Return") == true)
            {
                this.videoErrorPopupIsOpen = false;
                // Restores normal time and resets the page flags left from the closed menu.
                this.toggleMenu(false);
            }
        }   // END IF videoErrorPopupIsOpen

        // Drawn outside the menu-open block, so the popup appears over whatever else is shown.
        if (this.showMenuSelection[(int)MenuPage.SacredGeometry] == true)
        {
            GUI.DrawTexture(new UnityEngine.Rect(this.sacredGeometry_ImageRectCurrent.xMin * this.curResolutionFactor.x, this.sacredGeometry_ImageRectCurrent.yMin * this.curResolutionFactor.y, this.sacredGeometry_ImageRectCurrent.width * this.curResolutionFactor.x, this.sacredGeometry_ImageRectCurrent.height * this.curResolutionFactor.y), this.sacredGeometryImages[this.sacredGeometry_CurrentImage]);
            if (this.showPopUpNavButtons == true)
            {
                GUI.DrawTexture(new UnityEngine.Rect(this.sacredGeometry_PreviousRect.xMin * this.curResolutionFactor.x, this.sacredGeometry_PreviousRect.yMin * this.curResolutionFactor.y, this.sacredGeometry_PreviousRect.width * this.curResolutionFactor.x, this.sacredGeometry_PreviousRect.height * this.curResolutionFactor.y), this.sacredGeometry_BackButton);
                if (GUI.Button(new UnityEngine.Rect(this.sacredGeometry_PreviousRect.xMin * this.curResolutionFactor.x, this.sacredGeometry_PreviousRect.yMin * this.curResolutionFactor.y, this.sacredGeometry_PreviousRect.width * this.curResolutionFactor.x, this.sacredGeometry_PreviousRect.height * this.curResolutionFactor.y), "", new GUIStyle()) == true)
                {
                    // Decrements, then clamps at the first image.
                    if ((--this.sacredGeometry_CurrentImage) < 0)
                    {
                        this.sacredGeometry_CurrentImage = 0;
                    }
                }
                GUI.DrawTexture(new UnityEngine.Rect(this.sacredGeometry_NextRect.xMin * this.curResolutionFactor.x, this.sacredGeometry_NextRect.yMin * this.curResolutionFactor.y, this.sacredGeometry_NextRect.width * this.curResolutionFactor.x, this.sacredGeometry_NextRect.height * this.curResolutionFactor.y), this.sacredGeometry_ForwardButton);
                if (GUI.Button(new UnityEngine.Rect(this.sacredGeometry_NextRect.xMin * this.curResolutionFactor.x, this.sacredGeometry_NextRect.yMin * this.curResolutionFactor.y, this.sacredGeometry_NextRect.width * this.curResolutionFactor.x, this.sacredGeometry_NextRect.height * this.curResolutionFactor.y), "", new GUIStyle()) == true)
                {
                    // Increments, then clamps at the last image.
                    if ((++this.sacredGeometry_CurrentImage) > (this.sacredGeometryImages.Length - 1))
                    {
                        this.sacredGeometry_CurrentImage = (this.sacredGeometryImages.Length - 1);
                    }
                }
            }
        }   // END IF showMenuSelection[(int)MenuPage.SacredGeometry]
    }

    void ProcessMenuButtonClick(MenuButton button)
    {
        // Button types with no case here, and MenuSelection buttons on the map page, do nothing
        // through this method from OnGUI since those types are skipped there.
        switch (button.buttonType)
        {
            case MenuButtonType.MenuSelection:
                {   // Change Menu Appearance
                    this.ProcessMenuSelectionChange(button.menuSelection);
                    break;
                }   // END MenuButtonType.MenuSelection
            case MenuButtonType.Scene:
                {   // Load a new scene
                    this.ProcessSceneSelection(button.scene);
                    break;
                }   // END MenuButtonType.Scene
            case MenuButtonType.Teleport:
                {	// Teleport player to location
                    this.ProcessPlayerTeleportation(button.location);
                    break;
                }   // END MenuButtonType.Teleport
            case MenuButtonType.URL:
                {
                    this.ProcessLinkClick(button.url);
                    break;
                }   // END MenuButtonType.URL
            default:
                {
                    break;
                }
        }   // END switch(button.buttonType)
    }

    void ProcessSceneSelection(string toScene)
    {
        // Time.timeScale is not reset here; Start in the loaded scene sets it back to 1.
        Application.LoadLevel(toScene);
    }

    void ProcessLinkClick(string URL)
    {
        if (Application.isWebPlayer == true)
        { 
            // Backslashes are doubled before quotes are escaped so the backslashes added for
            // quotes are not doubled again; the URL then stays inside the single-quoted JavaScript
            // string. A null URL becomes empty.
            string safeUrl = (URL ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            Application.ExternalEval("window.open('" + safeUrl + "','NordeRel')");
        }
        else
        {
            Application.OpenURL(URL);
        }
    }

    void switchResolution(int resolutionIndex)
    {
        // Throws if the index is outside 0 to 5, the range of availableResolutions.
        if (availableResolutions[resolutionIndex] == true)
        {
            switch (resolutionIndex)
            {
                case 0:
                    {
                        // Each size keeps the current fullscreen setting.
                        Screen.SetResolution(640, 480, Screen.fullScreen);
                        break;
                    }
                case 1:
                    {
                        Screen.SetResolution(800, 600, Screen.fullScreen);
                        break;
                    }
                case 2:
                    {
                        Screen.SetResolution(1024, 768, Screen.fullScreen);
                        break;
                    }
                case 3:
                    {
                        Screen.SetResolution(1280, 1024, Screen.fullScreen);
                        break;
                    }
                case 4:
                    {
                        Screen.SetResolution(1600, 1200, Screen.fullScreen);
                        break;
                    }
                case 5:
                    {
                        Screen.SetResolution(1920, 1200, Screen.fullScreen);
                        break;
                    }
            }
            toggleMenu(false);
        }
        else
        {
            // Closes the menu without toggleMenu, so the time scale and page flags stay as they
            // were until the error popup's Return button.
            this.menuIsOpen = false;
            this.videoErrorPopupIsOpen = true;
        }
    }

    UnityEngine.Texture2D getMenuBackground()
    {
        for (int i = 0; i < this.showMenuSelection.Length; ++i)
        {
            if (this.showMenuSelection[i] == true)
            {
                // The lowest set page index wins when more than one flag is set.
                return this.getTextureByID(i);
            }
        }
        // No page flag set: an id with no case of its own falls to the default, the map texture.
        return getTextureByID(999);
    }

    /// <summary>
    /// Map, Fly and DropIn, and any id without its own case, get the map texture.
    /// </summary>
    UnityEngine.Texture2D getTextureByID(int id)
    {
        switch (id)
        {
            case (int)MenuPage.Map:
            case (int)MenuPage.Fly:
            case (int)MenuPage.DropIn:
            default:
                {
                    return this.menuTexture_Map;
                }
            case (int)MenuPage.Avatars:
                {
                    return this.menuTexture_Avatars;
                }
            case (int)MenuPage.Video:
                {
                    return this.menuTexture_Video;
                }
            case (int)MenuPage.Audio:
                {
                    return this.menuTexture_Audio;
                }
            case (int)MenuPage.Save:
                {
                    return this.menuTexture_Save;
                }
            case (int)MenuPage.Load:
                {
                    return this.menuTexture_Load;
                }
            case (int)MenuPage.Keys:
                {
                    return this.menuTexture_Keys;
                }
            case (int)MenuPage.Links:
                {
                    return this.menuTexture_Links;
                }
            case (int)MenuPage.Help:
                {
                    return this.menuTexture_Help;
                }
            case (int)MenuPage.SacredGeometry:
                {
                    return this.menuTexture_SacredGeometry;
                }
        }   // END switch(id)
    }

    /// <summary>
    /// Moves the current avatar to the given transform's position and local rotation, stops its
    /// rigidbody, lifts the camera and closes the menu.
    /// </summary>
    void ProcessPlayerTeleportation(UnityEngine.Transform toLocation)
    {
        UnityEngine.Vector3 teleportPosition = UnityEngine.Vector3.zero;
        UnityEngine.Vector3 teleportRotation = UnityEngine.Vector3.zero;
        string curAvatarTag = selection.Instance.currentAvatar.tag;
        // Stays false in this method, so a Player_Bobsled avatar always takes the branch below.
        bool useSnowBoard = false;

        teleportPosition = toLocation.position;
        // Local Euler angles of the target are applied as the avatar's local Euler angles.
        teleportRotation = toLocation.localEulerAngles;

        if (curAvatarTag == "Player_Aircraft")
        {
            teleportPosition.y += this.aircraftHeightModifier;
        }
        else if (curAvatarTag == "Player_Bobsled" && useSnowBoard == false)
        {	// Use the snowboard
            // The avatar is changed before the move, and currentAvatar is read again below, so the
            // position and rotation apply to whichever avatar selection holds after this call.
            selection.Instance.OnSelectionChange("Snowboard (Jake)");
        }
        selection.Instance.currentAvatar.transform.position = teleportPosition;
        selection.Instance.currentAvatar.transform.localEulerAngles = teleportRotation;
        if (selection.Instance.currentAvatar.GetComponent<UnityEngine.Rigidbody>() != null)
        {
            // Clears any momentum so the avatar does not keep its old velocity at the new spot.
            selection.Instance.currentAvatar.GetComponent<UnityEngine.Rigidbody>().velocity = UnityEngine.Vector3.zero;
        }
        this.resetCameraPosition();
        this.toggleMenu(false);
    }

    public void resetCameraPosition()
    {
        // Only y is replaced; with the default 10000 the camera keeps its x and z and is raised to
        // y 10000.
        CameraController.Instance.gameObject.transform.position = new UnityEngine.Vector3(CameraController.Instance.gameObject.transform.position.x, this.cameraTeleport_Height, CameraController.Instance.gameObject.transform.position.z);
    }

    void ProcessMenuSelectionChange(MenuPage mp)
    {
        // The popup's page is the one case that leaves the other flags set, so it overlays the
        // current page instead of replacing it.
        if (mp != MenuPage.SacredGeometry)
        {
            for (int i = 0; i < showMenuSelection.Length; ++i)
                showMenuSelection[i] = false;
        }

        // These four entries are actions, not pages: each performs its action and then closes the
        // menu.
        if (mp == MenuPage.Fly || mp == MenuPage.DropIn || mp == MenuPage.Back || mp == MenuPage.Quit)
        {
            switch (mp)
            {   // What are we doing here?
                case MenuPage.Fly:
                    {
                        if (selection.Instance != null)
                        {   // Switch to flying in a Helicopter
                            selection.Instance.OnSelectionChange("Helicopter");
                        }
                        break;
                    }   // END MenuPage.Fly
                case MenuPage.DropIn:
                    {
                        if (selection.Instance != null)
                        {   // Switch from flying in a Helicopter to skiing
                            UnityEngine.Transform curPos = selection.Instance.currentAvatar.transform;
                            // Dropping in works only from an avatar tagged Player_Aircraft;
                            // otherwise nothing happens but the menu still closes.
                            if (curPos.tag == "Player_Aircraft")
                            {   // If the player is currently in the air (flying a helicopter)
                                selection.Instance.dropinAvatarAtLocation(4,
                                                                          new UnityEngine.Vector3(curPos.position.x + this.dropInPositionModifier.x,
                                                                                                  curPos.position.y + this.dropInPositionModifier.y,
                                                                                                  curPos.position.z + this.dropInPositionModifier.z),
                                                                          new UnityEngine.Vector3(curPos.eulerAngles.x + this.dropInRotationModifier.x,
                                                                                                  curPos.eulerAngles.y + this.dropInRotationModifier.y,
                                                                                                  curPos.eulerAngles.z + this.dropInRotationModifier.z));
                            }
                        }
                        break;
                    }   // END MenuPage.DropIn
                case MenuPage.Back:
                    {
                        break;
                    }   // END MenuPage.Back
                case MenuPage.Quit:
                    {
                        // Application.Quit is skipped in the editor and the web player, so there
                        // this button only closes the menu.
                        if (Application.isEditor ==false && Application.isWebPlayer == false)
                        {
                            Application.Quit();
                        }
                        break;
                    }   // END MenuPage.Quit
                default:
                    {
                        break;
                    }   // END default
            }   // END switch(mp)
            this.toggleMenu(false);
        }
        else
        {
            if (mp == MenuPage.SacredGeometry)
            {
                // The same call toggles the popup: shrink it if it is showing, grow it if not.
                if (this.showMenuSelection[(int)MenuPage.SacredGeometry] == true)
                {
                    this.StartCoroutine(this.DoSacredGeometryPopUp(false));
                }
                else
                {
                    this.StartCoroutine(this.DoSacredGeometryPopUp(true));
                }
            }
            else
            {
                // Other flags were cleared above, so this page becomes the only one shown.
                this.showMenuSelection[(int)mp] = true;
            }
        }
    }

    /// <summary>
    /// Grows or shrinks the popup image over sacredGeometry_PopUpDelay seconds of unscaled time,
    /// one step per frame, between a point at (960, 540), the centre of the reference screen, and
    /// sacredGeometry_ImageRect.
    /// </summary>
    System.Collections.IEnumerator DoSacredGeometryPopUp(bool open)
    {
        float time = 0.0F;
        float factor = 0.0F;
        this.showPopUpNavButtons = false;
        if (open == true)
        {
            // Each opening starts at the first image.
            this.sacredGeometry_CurrentImage = 0;
            this.sacredGeometry_ImageRectCurrent = new UnityEngine.Rect();
            // Set before the animation so OnGUI draws the image while it grows.
            this.showMenuSelection[(int)MenuPage.SacredGeometry] = true;
            while (time < this.sacredGeometry_PopUpDelay)
            {
                // Example with the defaults, delay 0.25 and time 0.125: factor 0.5 gives x 480, y
                // 407.5, width 960, height 300.
                factor = time / this.sacredGeometry_PopUpDelay;
                this.sacredGeometry_ImageRectCurrent = new UnityEngine.Rect(UnityEngine.Mathf.Lerp(960.0F, this.sacredGeometry_ImageRect.xMin, factor),
                                                                            UnityEngine.Mathf.Lerp(540.0F, this.sacredGeometry_ImageRect.yMin, factor),
                                                                            UnityEngine.Mathf.Lerp(0.0F, this.sacredGeometry_ImageRect.width, factor),
                                                                            UnityEngine.Mathf.Lerp(0.0F, this.sacredGeometry_ImageRect.height, factor));
                // Unscaled time keeps the animation moving while the menu has Time.timeScale near
                // zero.
                time += UnityEngine.Time.unscaledDeltaTime;
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            // Snaps to the final rect, since the loop stops before factor reaches 1.
            this.sacredGeometry_ImageRectCurrent = this.sacredGeometry_ImageRect;
            this.showPopUpNavButtons = true;
        }
        else
        {
            this.sacredGeometry_ImageRectCurrent = this.sacredGeometry_ImageRect;
            while (time < this.sacredGeometry_PopUpDelay)
            {
                factor = time / this.sacredGeometry_PopUpDelay;
                this.sacredGeometry_ImageRectCurrent = new UnityEngine.Rect(UnityEngine.Mathf.Lerp(this.sacredGeometry_ImageRect.xMin, 960.0F, factor),
                                                                            UnityEngine.Mathf.Lerp(this.sacredGeometry_ImageRect.yMin, 540.0F, factor),
                                                                            UnityEngine.Mathf.Lerp(this.sacredGeometry_ImageRect.width, 0.0F, factor),
                                                                            UnityEngine.Mathf.Lerp(this.sacredGeometry_ImageRect.height, 0.0F, factor));
                time += UnityEngine.Time.unscaledDeltaTime;
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            // The flag is cleared only after shrinking, so OnGUI keeps drawing the image until the
            // animation ends.
            this.showMenuSelection[(int)MenuPage.SacredGeometry] = false;
        }
    }

    MenuButton GetMenuButton(string sceneName)
    {
        // Only Scene-type map buttons are matched; the first one whose scene equals the name is
        // returned.
        for (int i = 0; i < this.mapButtons.Length; ++i)
        {
            if (this.mapButtons[i].buttonType != MenuButtonType.Scene)
                continue;

            if (this.mapButtons[i].scene == sceneName)
            {
                return this.mapButtons[i];
            }
        }
        Debug.LogError("There is no menu button for scene '" + sceneName + "'");
        return null;
    }
}
