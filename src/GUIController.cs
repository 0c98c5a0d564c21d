/*
 * Draws a resolution-scaled HUD and touch pad for the avatar it sits on, and turns held on-screen
 * buttons into axis values. Update rescales every design-space rect by
 * Menu.Instance.curResolutionFactor, refreshes the bobsled timer text and resizes the fonts. OnGUI
 * then draws the readouts and pad textures for avatarType and lays repeat buttons over them.
 * input_Vertical, input_Horizontal and input_Elevation are public for other scripts to read: they
 * snap to ±1 while a button is held and ease back toward zero after release. setupGUIStyles must
 * run before the first Update, which Start ensures.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
    /// <summary>
    /// When true, the pad buttons use the default skin and the HUD rects are outlined as boxes, so
    /// their placement can be seen.
    /// </summary>
    public bool showDebugWindows = false;

    /// <summary>
    /// When false, Start hides the controls whatever showControls says; when true, showControls
    /// keeps its inspector value.
    /// </summary>
    public bool showControlsOnStart = true;
    /// <summary>
    /// Gates all drawing and input in OnGUI; while false, getInputs is not called and the axes keep
    /// whatever values they last held.
    /// </summary>
    public bool showControls = true;

    public AvatarType avatarType;

    /// <summary>
    /// Range -1 to 1: 1 while forward is held, -1 while backward is held, easing back to 0
    /// otherwise.
    /// </summary>
    [HideInInspector]
    public float input_Vertical;

    /// <summary>
    /// -1 while left is held, 1 while right is held, easing back to 0 otherwise.
    /// </summary>
    [HideInInspector]
    public float input_Horizontal;

    /// <summary>
    /// Only updated when avatarType is Aircraft.
    /// </summary>
    [HideInInspector]
    public float input_Elevation;

    /// <summary>
    /// Multiplies the rigidbody speed for display; with the default 3.6, a speed of 10 units per
    /// second reads 36.00.
    /// </summary>
    public float kmh_Variable = 3.6f;
    /// <summary>
    /// Scale applied to the height above elevation_StartPoint before it is shown.
    /// </summary>
    public float elevation_Variable = 1;

    /// <summary>
    /// The pad and readout rects are in design coordinates; Update multiplies each by the
    /// resolution factor into the matching adj field before drawing.
    /// </summary>
    public Rect buttonRect_Move = new Rect(25, 750, 256, 256);

    public Rect buttonRect_Elevate = new Rect(300, 750, 256, 256);

    public Rect buttonRect_Throttle = new Rect(1650, 750, 256, 256);

    public Rect elevationRect = new Rect(25, 120, 350, 100);

    public Rect speedRect = new Rect(1550, 120, 350, 100);

    public Rect timerRect = new Rect(25, 120, 350, 100);

    /// <summary>
    /// The four direction rects are offsets inside buttonRect_Move, not screen positions: forward
    /// lands at (25+90, 750+51) = (115, 801) before scaling.
    /// </summary>
    public Rect buttonRect_Forward = new Rect(90, 51, 75, 75);

    public Rect buttonRect_Backward = new Rect(90, 126, 75, 75);

    public Rect buttonRect_Left = new Rect(14, 126, 75, 75);

    public Rect buttonRect_Right = new Rect(165, 126, 75, 75);

    /// <summary>
    /// Offsets inside buttonRect_Elevate: up lands at (300+20, 750+131) = (320, 881) before
    /// scaling.
    /// </summary>
    public Rect buttonRect_ElevateUp = new Rect(20, 131, 75, 75);

    public Rect buttonRect_ElevateDown = new Rect(159, 131, 75, 75);

    /// <summary>
    /// Scaled copies rebuilt every Update; OnGUI reads them, so they follow the factor from the
    /// most recent frame.
    /// </summary>
    Rect adjButtonRect_Move;

    Rect adjButtonRect_Elevate;

    Rect adjButtonRect_Throttle;

    Rect adjElevationRect;

    Rect adjSpeedRect;

    Rect adjTimerRect;

    public Font font_Elevation;
    public Font font_Speed;
    public Font font_Timer;

    /// <summary>
    /// Base sizes only: updateGUITextSize overwrites each style's fontSize every frame with these
    /// values times the smaller resolution factor.
    /// </summary>
    public int fontSize_Elevation = 24;
    public int fontSize_Speed = 24;
    public int fontSize_Timer = 24;

    public Color fontColor_Elevation = Color.white;
    public Color fontColor_Speed = Color.white;
    public Color fontColor_Timer = Color.white;

    /// <summary>
    /// Height subtracted from y before the elevation readout is computed.
    /// </summary>
    public float elevation_StartPoint;

    /// <summary>
    /// Created once in setupGUIStyles and null until Start has run.
    /// </summary>
    GUIStyle guiStyle_Elevation;
    GUIStyle guiStyle_Speed;
    GUIStyle guiStyle_Timer;

    /// <summary>
    /// Pad textures drawn into the scaled move, elevate and throttle rects; the move and elevate
    /// pads get buttons on top, placed by the offset rects.
    /// </summary>
    public Texture2D texture_Movements;

    public Texture2D texture_Elevate;

    public Texture2D texture_Throttle;

    /// <summary>
    /// Copied each frame from the bobsled component, only for the Bobsled avatar type.
    /// </summary>
    string timerText;

    void Start()
    {
        if (!showControlsOnStart)
        {
            showControls = false;
        }

        // Styles are built here so that the font resizing in Update has objects to modify.
        setupGUIStyles();
    }

    void Update()
    {
        // Each rect scales position and size by the same per-axis factor; at factor (0.5, 0.5),
        // the move pad (25, 750, 256, 256) becomes (12.5, 375, 128, 128).
        adjButtonRect_Move = new Rect(buttonRect_Move.xMin * Menu.Instance.curResolutionFactor.x,
                                      buttonRect_Move.yMin * Menu.Instance.curResolutionFactor.y,
                                      buttonRect_Move.width * Menu.Instance.curResolutionFactor.x,
                                      buttonRect_Move.height * Menu.Instance.curResolutionFactor.y);

        adjButtonRect_Elevate = new Rect(buttonRect_Elevate.xMin * Menu.Instance.curResolutionFactor.x,
                                         buttonRect_Elevate.yMin * Menu.Instance.curResolutionFactor.y,
                                         buttonRect_Elevate.width * Menu.Instance.curResolutionFactor.x,
                                         buttonRect_Elevate.height * Menu.Instance.curResolutionFactor.y);

        adjButtonRect_Throttle = new Rect(buttonRect_Throttle.xMin * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Throttle.yMin * Menu.Instance.curResolutionFactor.y,
                                          buttonRect_Throttle.width * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Throttle.height * Menu.Instance.curResolutionFactor.y);

        adjElevationRect = new Rect(elevationRect.xMin * Menu.Instance.curResolutionFactor.x,
                                    elevationRect.yMin * Menu.Instance.curResolutionFactor.y,
                                    elevationRect.width * Menu.Instance.curResolutionFactor.x,
                                    elevationRect.height * Menu.Instance.curResolutionFactor.y);


        adjSpeedRect = new Rect(speedRect.xMin * Menu.Instance.curResolutionFactor.x,
                                speedRect.yMin * Menu.Instance.curResolutionFactor.y,
                                speedRect.width * Menu.Instance.curResolutionFactor.x,
                                speedRect.height * Menu.Instance.curResolutionFactor.y);

        adjTimerRect = new Rect(timerRect.xMin * Menu.Instance.curResolutionFactor.x,
                                timerRect.yMin * Menu.Instance.curResolutionFactor.y,
                                timerRect.width * Menu.Instance.curResolutionFactor.x,
                                timerRect.height * Menu.Instance.curResolutionFactor.y);

        // For a bobsled, the timer text comes from a bobsled component on this same object.
        if (avatarType == AvatarType.Bobsled)
        {
            timerText = GetComponent<bobsled>().currentTimeText;
        }
        // Fonts are resized every frame, so a change in the resolution factor shows on the next
        // OnGUI.
        updateGUITextSize();
    }

    void OnGUI()
    {
        // Textures are drawn before the buttons, so the input hit areas sit over them.
        if (showControls)
        {
            showControlsForAvatar();
            getInputs();
        }
    }

    /// <summary>
    /// Reads the on-screen pad. Each axis works the same way: a held button sets it to ±1, and
    /// otherwise it eases back. The debug and normal branches differ only in button style: the
    /// default skin draws visible buttons, while an empty new GUIStyle draws nothing, leaving the
    /// pad textures below as the only visuals.
    /// </summary>
    void getInputs()
    {
        if (showDebugWindows)
        {
            // Position is (pad origin + button offset) × factor and size is size × factor; at
            // factor 0.5, the forward button covers (57.5, 400.5) with size 37.5.
            if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Forward.x) * Menu.Instance.curResolutionFactor.x,
                                          (buttonRect_Move.y + buttonRect_Forward.y) * Menu.Instance.curResolutionFactor.y,
                                          buttonRect_Forward.width * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Forward.height * Menu.Instance.curResolutionFactor.y),
                                          string.Empty)
                                          )
            {
                // Forward takes priority: backward sits in an else-if, so it is only evaluated
                // while forward is not held.
                input_Vertical = 1;
            }
            else if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Backward.x) * Menu.Instance.curResolutionFactor.x,
                                               (buttonRect_Move.y + buttonRect_Backward.y) * Menu.Instance.curResolutionFactor.y,
                                               buttonRect_Backward.width * Menu.Instance.curResolutionFactor.x,
                                               buttonRect_Backward.height * Menu.Instance.curResolutionFactor.y),
                                               string.Empty)
                                               )
            {
                input_Vertical = -1;
            }
            else
            {
                // With no button held, values above 0.25 lose Time.deltaTime each call, values at
                // or below -0.25 gain it, and anything in between snaps to 0. Released at 1, the
                // axis falls for about 0.75 s until it reaches 0.25 or just under, then becomes 0.
                // Exactly 0.25 snaps to 0, but exactly -0.25 still eases.
                if (input_Vertical > 0.25f)
                {
                    input_Vertical -= 1 * Time.deltaTime;
                }
                else if (input_Vertical <= -0.25f)
                {
                    input_Vertical += 1 * Time.deltaTime;
                }
                else
                {
                    input_Vertical = 0;
                }
            }
            if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Left.x) * Menu.Instance.curResolutionFactor.x,
                                          (buttonRect_Move.y + buttonRect_Left.y) * Menu.Instance.curResolutionFactor.y,
                                          buttonRect_Left.width * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Left.height * Menu.Instance.curResolutionFactor.y),
                                          string.Empty)
                                          )
            {
                // Left takes priority over right when both are held.
                input_Horizontal = -1;
            }
            else if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Right.x) * Menu.Instance.curResolutionFactor.x,
                                               (buttonRect_Move.y + buttonRect_Right.y) * Menu.Instance.curResolutionFactor.y,
                                               buttonRect_Right.width * Menu.Instance.curResolutionFactor.x,
                                               buttonRect_Right.height * Menu.Instance.curResolutionFactor.y),
                                               string.Empty)
                                               )
            {
                input_Horizontal = 1;
            }
            else
            {
                if (input_Horizontal > 0.25f)
                {
                    input_Horizontal -= 1 * Time.deltaTime;
                }
                else if (input_Horizontal <= -0.25f)
                {
                    input_Horizontal += 1 * Time.deltaTime;
                }
                else
                {
                    input_Horizontal = 0;
                }
            }
            // Elevation buttons exist only for the Aircraft type; for other types input_Elevation
            // is left unchanged.
            if (avatarType == AvatarType.Aircraft)
            {
                if (GUI.RepeatButton(new Rect((buttonRect_Elevate.x + buttonRect_ElevateUp.x) * Menu.Instance.curResolutionFactor.x,
                                              (buttonRect_Elevate.y + buttonRect_ElevateUp.y) * Menu.Instance.curResolutionFactor.y,
                                              buttonRect_ElevateUp.width * Menu.Instance.curResolutionFactor.x,
                                              buttonRect_ElevateUp.height * Menu.Instance.curResolutionFactor.y),
                                              string.Empty)
                                              )
                {
                    input_Elevation = 1;
                }
                else if (GUI.RepeatButton(new Rect((buttonRect_Elevate.x + buttonRect_ElevateDown.x) * Menu.Instance.curResolutionFactor.x,
                                                   (buttonRect_Elevate.y + buttonRect_ElevateDown.y) * Menu.Instance.curResolutionFactor.y,
                                                   buttonRect_ElevateDown.width * Menu.Instance.curResolutionFactor.x,
                                                   buttonRect_ElevateDown.height * Menu.Instance.curResolutionFactor.y),
                                                   string.Empty)
                                                   )
                {
                    input_Elevation = -1;
                }
                else
                {
                    // Elevation eases back like the other axes, so releasing up at 1 leaves a
                    // brief positive value before it snaps to 0.
                    if (input_Elevation > 0.25f)
                    {
                        input_Elevation -= 1 * Time.deltaTime;
                    }
                    else if (input_Elevation <= -0.25f)
                    {
                        input_Elevation += 1 * Time.deltaTime;
                    }
                    else
                    {
                        input_Elevation = 0;
                    }
                }
            }
        }
        else
        {
            // Same logic as the debug branch; the empty GUIStyle makes each button a hit area
            // drawn over the pad texture.
            if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Forward.x) * Menu.Instance.curResolutionFactor.x,
                                          (buttonRect_Move.y + buttonRect_Forward.y) * Menu.Instance.curResolutionFactor.y,
                                          buttonRect_Forward.width * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Forward.height * Menu.Instance.curResolutionFactor.y),
                                          string.Empty, new GUIStyle())
                                          )
            {
                input_Vertical = 1;
            }
            else if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Backward.x) * Menu.Instance.curResolutionFactor.x,
                                               (buttonRect_Move.y + buttonRect_Backward.y) * Menu.Instance.curResolutionFactor.y,
                                               buttonRect_Backward.width * Menu.Instance.curResolutionFactor.x,
                                               buttonRect_Backward.height * Menu.Instance.curResolutionFactor.y),
                                               string.Empty, new GUIStyle())
                                               )
            {
                input_Vertical = -1;
            }
            else
            {
                if (input_Vertical > 0.25f)
                {
                    input_Vertical -= 1 * Time.deltaTime;
                }
                else if (input_Vertical <= -0.25f)
                {
                    input_Vertical += 1 * Time.deltaTime;
                }
                else
                {
                    input_Vertical = 0;
                }
            }
            if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Left.x) * Menu.Instance.curResolutionFactor.x,
                                          (buttonRect_Move.y + buttonRect_Left.y) * Menu.Instance.curResolutionFactor.y,
                                          buttonRect_Left.width * Menu.Instance.curResolutionFactor.x,
                                          buttonRect_Left.height * Menu.Instance.curResolutionFactor.y),
                                          string.Empty, new GUIStyle())
                                          )
            {
                input_Horizontal = -1;
            }
            else if (GUI.RepeatButton(new Rect((buttonRect_Move.x + buttonRect_Right.x) * Menu.Instance.curResolutionFactor.x,
                                               (buttonRect_Move.y + buttonRect_Right.y) * Menu.Instance.curResolutionFactor.y,
                                               buttonRect_Right.width * Menu.Instance.curResolutionFactor.x,
                                               buttonRect_Right.height * Menu.Instance.curResolutionFactor.y),
                                               string.Empty, new GUIStyle())
                                               )
            {
                input_Horizontal = 1;
            }
            else
            {
                if (input_Horizontal > 0.25f)
                {
                    input_Horizontal -= 1 * Time.deltaTime;
                }
                else if (input_Horizontal <= -0.25f)
                {
                    input_Horizontal += 1 * Time.deltaTime;
                }
                else
                {
                    input_Horizontal = 0;
                }
            }
            if (avatarType == AvatarType.Aircraft)
            {
                if (GUI.RepeatButton(new Rect((buttonRect_Elevate.x + buttonRect_ElevateUp.x) * Menu.Instance.curResolutionFactor.x,
                                              (buttonRect_Elevate.y + buttonRect_ElevateUp.y) * Menu.Instance.curResolutionFactor.y,
                                              buttonRect_ElevateUp.width * Menu.Instance.curResolutionFactor.x,
                                              buttonRect_ElevateUp.height * Menu.Instance.curResolutionFactor.y),
                                              string.Empty, new GUIStyle())
                                              )
                {
                    input_Elevation = 1;
                }
                else if (GUI.RepeatButton(new Rect((buttonRect_Elevate.x + buttonRect_ElevateDown.x) * Menu.Instance.curResolutionFactor.x,
                                                   (buttonRect_Elevate.y + buttonRect_ElevateDown.y) * Menu.Instance.curResolutionFactor.y,
                                                   buttonRect_ElevateDown.width * Menu.Instance.curResolutionFactor.x,
                                                   buttonRect_ElevateDown.height * Menu.Instance.curResolutionFactor.y),
                                                   string.Empty, new GUIStyle())
                                                   )
                {
                    input_Elevation = -1;
                }
                else
                {
                    if (input_Elevation > 0.25f)
                    {
                        input_Elevation -= 1 * Time.deltaTime;
                    }
                    else if (input_Elevation <= -0.25f)
                    {
                        input_Elevation += 1 * Time.deltaTime;
                    }
                    else
                    {
                        input_Elevation = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the readouts and pad textures for avatarType, using the adj rects from the last
    /// Update. Aircraft gets elevation, speed, and the move, elevate and throttle pads; Skier gets
    /// speed and the move pad; Bobsled gets speed, the timer and the move pad. Any other type draws
    /// nothing.
    /// </summary>
    void showControlsForAvatar()
    {
        switch (avatarType)
        {
            case AvatarType.Aircraft:
                if (showDebugWindows)
                {
                    // Debug boxes outline the scaled HUD and pad rects and are drawn beneath the
                    // labels and textures.
                    GUI.Box(adjElevationRect, string.Empty);
                    GUI.Box(adjSpeedRect, string.Empty);
                    GUI.Box(adjButtonRect_Move, string.Empty);
                    GUI.Box(adjButtonRect_Elevate, string.Empty);
                    GUI.Box(adjButtonRect_Throttle, string.Empty);
                }

                // Each GUILayout area stacks a title label and a value label inside one scaled
                // rect.
                GUILayout.BeginArea(adjElevationRect);
                GUILayout.Label("Elevation", guiStyle_Elevation);
                // The distance between the two points is |(y − start)·elevation_Variable|. With
                // start 0 this is height × elevation_Variable. For example, y=120 gives
                // "120.00 Feet".
                GUILayout.Label(Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z),
                                                 new Vector3(transform.position.x, (transform.position.y - elevation_StartPoint) * elevation_Variable, transform.position.z)).ToString("0.00") + " Feet",
                                                 guiStyle_Elevation);
                GUILayout.EndArea();

                GUILayout.BeginArea(adjSpeedRect);
                GUILayout.Label("Speed", guiStyle_Speed);
                // Aircraft speed uses the same kmh_Variable factor as the other types; only the
                // unit label differs.
                GUILayout.Label((GetComponent<Rigidbody>().velocity.magnitude * kmh_Variable).ToString("0.00") + " M/HR", guiStyle_Speed);
                GUILayout.EndArea();

                GUI.DrawTexture(adjButtonRect_Move, texture_Movements);

                GUI.DrawTexture(adjButtonRect_Elevate, texture_Elevate);

                GUI.DrawTexture(adjButtonRect_Throttle, texture_Throttle);
                break;

            case AvatarType.Skier:
                if (showDebugWindows)
                {
                    GUI.Box(adjSpeedRect, string.Empty);
                }

                GUILayout.BeginArea(adjSpeedRect);
                GUILayout.Label("Speed", guiStyle_Speed);
                GUILayout.Label((GetComponent<Rigidbody>().velocity.magnitude * kmh_Variable).ToString("0.00") + " KMH", guiStyle_Speed);
                GUILayout.EndArea();

                GUI.DrawTexture(adjButtonRect_Move, texture_Movements);
                break;

            case AvatarType.Bobsled:
                if (showDebugWindows)
                {
                    GUI.Box(adjSpeedRect, string.Empty);
                    GUI.Box(adjTimerRect, string.Empty);
                }

                GUILayout.BeginArea(adjSpeedRect);
                GUILayout.Label("Speed", guiStyle_Speed);
                GUILayout.Label((GetComponent<Rigidbody>().velocity.magnitude * kmh_Variable).ToString("0.00") + " KMH", guiStyle_Speed);
                GUILayout.EndArea();

                // The timer shares its default rect with the elevation readout, but the two are
                // never drawn together: elevation is aircraft-only and the timer is bobsled-only.
                GUILayout.BeginArea(adjTimerRect);
                GUILayout.Label("Timer", guiStyle_Timer);
                GUILayout.Label(timerText, guiStyle_Timer);
                GUILayout.EndArea();

                GUI.DrawTexture(adjButtonRect_Move, texture_Movements);
                break;
        }
    }

    /// <summary>
    /// Builds the three label styles from the inspector fonts, colours and base sizes, all centred.
    /// </summary>
    void setupGUIStyles()
    {
        guiStyle_Elevation = new GUIStyle();
        // The font is only applied when one is set. The text colour is applied either way.
        if (font_Elevation != null)
        {
            guiStyle_Elevation.font = font_Elevation;
        }
        guiStyle_Elevation.normal.textColor = fontColor_Elevation;
        // This base size is replaced by updateGUITextSize on every Update.
        guiStyle_Elevation.fontSize = fontSize_Elevation;
        guiStyle_Elevation.alignment = TextAnchor.MiddleCenter;

        guiStyle_Speed = new GUIStyle();
        if (font_Speed != null)
        {
            guiStyle_Speed.font = font_Speed;
        }
        guiStyle_Speed.normal.textColor = fontColor_Speed;
        guiStyle_Speed.fontSize = fontSize_Speed;
        guiStyle_Speed.alignment = TextAnchor.MiddleCenter;

        guiStyle_Timer = new GUIStyle();
        if (font_Timer != null)
        {
            guiStyle_Timer.font = font_Timer;
        }
        guiStyle_Timer.normal.textColor = fontColor_Timer;
        guiStyle_Timer.fontSize = fontSize_Timer;
        guiStyle_Timer.alignment = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Scales each font by the smaller of the two resolution factors, so text fits the tighter
    /// axis. The int cast truncates: 24 × min(0.66, 0.8) = 15.84 becomes 15.
    /// </summary>
    void updateGUITextSize()
    {
        guiStyle_Elevation.fontSize = (int)(fontSize_Elevation * ((Menu.Instance.curResolutionFactor.x < Menu.Instance.curResolutionFactor.y) ? Menu.Instance.curResolutionFactor.x : Menu.Instance.curResolutionFactor.y));
        guiStyle_Speed.fontSize = (int)(fontSize_Speed * ((Menu.Instance.curResolutionFactor.x < Menu.Instance.curResolutionFactor.y) ? Menu.Instance.curResolutionFactor.x : Menu.Instance.curResolutionFactor.y));
        guiStyle_Timer.fontSize = (int)(fontSize_Timer * ((Menu.Instance.curResolutionFactor.x < Menu.Instance.curResolutionFactor.y) ? Menu.Instance.curResolutionFactor.x : Menu.Instance.curResolutionFactor.y));
    }
}
