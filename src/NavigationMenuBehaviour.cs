/*
 * Draws a top navigation bar with an invisible logo button and up to three sliding tabs, and
 * slides the bar down from above the screen. ShowContainer, HideContainer, SetTabTitle and HideTab
 * only set show flags and start times. Update turns those times into offsets from -1 (hidden) to 0
 * (fully shown), moves the container by its offset and records its bottom edge in the static
 * m_yMaxPos. OnGUI then lays out and draws the logo and tabs from those offsets. Clicking the
 * logo, tab 1 or tab 2, or pressing Escape, notifies active MonoBehaviours that implement
 * IMenuActionReceiver. Init runs in Awake and must precede OnGUI, because it creates LabelStyle.
 */
using System.Linq;
using UnityEngine;

public class NavigationMenuBehaviour : MonoBehaviour
{
    public GUISkin Skin;
    public Texture BackgroundTexture;
    public Texture ElteraLogoTexture;
    public Texture Tab1Texture;
    public Texture Tab2Texture;
    public Texture Tab3Texture;
    public Texture BackLogoTexture;
    public DI_GUI.Alignment ApplicationNameAlignment;
    public DI_GUI.Alignment ContainerAlignment;
    public GUISkin AppSkin;
    /// <summary>
    /// CurrentAppNameAlpha eases toward DesiredAppNameAlpha in OnGUI. The desired value is
    /// overwritten on every OnGUI call, so setting it from outside has no lasting effect.
    /// </summary>
    public float CurrentAppNameAlpha;
    public float DesiredAppNameAlpha;

    private Rect ContainerRect = new Rect();
    private Rect ElteraLogoRect = new Rect();
    private Rect Tab1Rect = new Rect();
    private Rect Tab2Rect = new Rect();
    private Rect Tab3Rect = new Rect();

    /// <summary>
    /// Fractions of the container width at which the logo starts. The _IBar value is used when
    /// Interface.CubeBehaviour.IsIBarBuild is true.
    /// </summary>
    public float NavBarRelativeStartPoint;
    public float NavBarRelativeStartPoint_IBar = 0.35f;
    public float ElteraLogoRelativeWidth = 1f;
    public float MinTabRelativeWidth = 0.1f;
    public float RelativeSkinHeight = 0.4f;

    public float ContainerAnimDuration = 0.25f;
    public float TabAnimDuration = 0.5f;

    public RectOffset ElteraLogoBorder;
    public RectOffset Tab1Border;
    public RectOffset Tab2Border;
    public RectOffset Tab3Border;

    /// <summary>
    /// Slide offsets in the range -1 to 0, recomputed each Update. -1 means fully hidden and 0
    /// means fully shown.
    /// </summary>
    private float ContainerOffset = 0;
    private float ElteraLogoOffset = 0;
    private float Tab1Offset = 0;
    private float Tab2Offset = 0;
    private float Tab3Offset = 0;
    public int GUIDepth = -5;

    private GUIStyle LabelStyle = null;

    private bool ContainerShouldDisplay = false;

    /// <summary>
    /// Start times of the current show or hide animations. Setting one to Time.time minus its
    /// duration makes that animation count as already finished.
    /// </summary>
    private float m_startTime = 0, m_Tab1StartTime = 0, m_Tab2StartTime = 0, m_Tab3StartTime = 0;
    private string m_Tab1String, m_Tab2String, m_Tab3String;
    private bool m_ShowTab1 = false, m_ShowTab2 = false, m_ShowTab3 = false;
    /// <summary>
    /// Static, so TouchIsInMenu can be called without an instance.
    /// </summary>
    private static float m_yMaxPos;

    // Use this for initialization
    void Awake()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Progress is the time since m_startTime over the duration, so it can exceed 1 and is 1 at
        // once for a zero duration. Hiding uses 1 - progress. Example: 0.1 s after
        // ShowContainer(false) with the default 0.25 s, progress is 0.4, giving an offset of -0.6.
        float progress = (ContainerAnimDuration == 0) ? 1 : (Time.time - m_startTime) / ContainerAnimDuration;
        ContainerOffset = -1 + Mathf.Clamp01(ContainerShouldDisplay ? progress : 1 - progress);

        float tabProgress = (TabAnimDuration == 0) ? 1 : (Time.time - m_Tab1StartTime) / TabAnimDuration;
        float tabProgress2 = (TabAnimDuration == 0) ? 1 : (Time.time - m_Tab2StartTime) / TabAnimDuration;
        float tabProgress3 = (TabAnimDuration == 0) ? 1 : (Time.time - m_Tab3StartTime) / TabAnimDuration;

        // Each tab's progress goes through EaseHelper.Lerp with EaseOutCirc before the same
        // show/hide clamp used for the container. The clamp is applied after easing.
        tabProgress = DORTANEX.Helper.EaseHelper.Lerp(tabProgress, DORTANEX.Helper.EaseHelper.EaseType.EaseOutCirc);
        tabProgress2 = DORTANEX.Helper.EaseHelper.Lerp(tabProgress2, DORTANEX.Helper.EaseHelper.EaseType.EaseOutCirc);
        tabProgress3 = DORTANEX.Helper.EaseHelper.Lerp(tabProgress3, DORTANEX.Helper.EaseHelper.EaseType.EaseOutCirc);

        Tab1Offset = -1 + Mathf.Clamp01(m_ShowTab1 ? tabProgress : 1 - tabProgress);
        Tab2Offset = -1 + Mathf.Clamp01(m_ShowTab2 ? tabProgress2 : 1 - tabProgress2);
        Tab3Offset = -1 + Mathf.Clamp01(m_ShowTab3 ? tabProgress3 : 1 - tabProgress3);

        // The container slides vertically by its own height. Offset -1 puts its top at -height,
        // fully above the screen, and 0 puts it at y 0.
        ContainerRect.y = 0 + ContainerRect.height * ContainerOffset;
        // Refreshed every frame so TouchIsInMenu follows the sliding bar.
        m_yMaxPos = ContainerRect.yMax;

        //Test back button pressing
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Y))
            {
                SetTabTitle(1, "IN");
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                HideTab(1);
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                SetTabTitle(1, string.Empty);
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                HideTab(2);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                Init();
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetTabTitle(1, "Tab1");
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SetTabTitle(2, "Tab2");
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                SetTabTitle(3, "Tab3");
            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                HideTab(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                HideTab(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                HideTab(3);
            }
        }
        // Escape is read in every build, not just the editor, and acts like clicking tab 1.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            fireBackAction(1);
        }
    }
    void OnGUI()
    {
        GUI.depth = GUIDepth;
        EEGUISpecifications GUISpecs = EEGUISpecifications.StandardGUISpecs;

        // Example: a 1000 px container with the I-bar value 0.35 starts the logo at x 350. Setting
        // xMax afterwards makes the working rect run from there to the container's right edge.
        float NavBarStartPos = (ContainerRect.width * (Interface.CubeBehaviour.IsIBarBuild ? NavBarRelativeStartPoint_IBar : NavBarRelativeStartPoint));
        Rect singleRect = ContainerRect;
        singleRect.x = NavBarStartPos;
        singleRect.xMax = ContainerRect.xMax;

        //NOTE IT IS VERY IMPORTANT TO DRAW THE MENU FIRST!
        if (ElteraLogoTexture != null)
        {
            // The logo's width is the bar height times ElteraLogoRelativeWidth, so it is square at
            // 1. The button has no text and GUIStyle.none, so it is only a hit area; the texture
            // is drawn near the end.
            singleRect.width = singleRect.height * ElteraLogoRelativeWidth;
            if (ZALDEFEN_GUI.Button(singleRect, string.Empty, GUIStyle.none))
            {
                fireHomeAction();
            }
            GUISpecs.Borders = ElteraLogoBorder;

            // Widening by the border after the hit test makes ElteraLogoRect, and so the first
            // tab's starting x, include the logo's border.
            singleRect.width += GUISpecs.Borders.left + GUISpecs.Borders.right;
            ElteraLogoRect = singleRect;
        }

        //**************** Tabs START ******************//
        float tab1Width = 0;
        float tabExtraWidths = 0;

        //TAB BUTTON 1 START//
        tabExtraWidths = Tab1Border.left + Tab1Border.right;
        // A tab is as wide as its title in LabelStyle, but never narrower than MinTabRelativeWidth
        // of the container. With a 1000 px container and 0.1, a 60 px title gets 100 px.
        tab1Width = LabelStyle.CalcSize(new GUIContent(m_Tab1String)).x;
        tab1Width = Mathf.Max(MinTabRelativeWidth * ContainerRect.width, tab1Width);

        // Each tab starts at the previous rect's right edge and is pulled left by its offset times
        // its width plus right border, so a hidden tab (offset -1) sits tucked behind the one
        // before it. Example: offset -0.5, width 100 and right border 10 move it 55 px left.
        singleRect.x = singleRect.xMax + Tab1Offset * (tab1Width + Tab1Border.right);
        singleRect.width = tab1Width;

        // Only a fully shown tab (offset 0) is clickable. The && skips the Button call entirely
        // while the tab is sliding or hidden.
        if (Tab1Offset >= 0 && ZALDEFEN_GUI.Button(singleRect, string.Empty, GUIStyle.none))
        {
            fireBackAction(1);
        }

        // After the hit test, the rect is grown by both borders for drawing, and the next tab
        // chains from this grown rect's right edge.
        singleRect.x -= Tab1Border.left;
        singleRect.width += tabExtraWidths;

        GUISpecs.Borders = Tab1Border;

        Tab1Rect = singleRect;
        //TAB BUTTON 1 END//

        //TAB BUTTON 2 START//
        float tab2Width = 0;
        tabExtraWidths = Tab2Border.left + Tab2Border.right;
        tab2Width = LabelStyle.CalcSize(new GUIContent(m_Tab2String)).x;
        tab2Width = Mathf.Max(MinTabRelativeWidth * ContainerRect.width, tab2Width);

        singleRect.x = singleRect.xMax + Tab2Offset * (tab2Width + Tab2Border.right);
        singleRect.width = tab2Width;

        if (Tab2Offset >= 0 && ZALDEFEN_GUI.Button(singleRect, string.Empty, GUIStyle.none))
        {
            fireBackAction(2);
        }

        singleRect.x -= Tab2Border.left;
        singleRect.width += tabExtraWidths;
        Tab2Rect = singleRect;
        //TAB BUTTON 2 END//

        //TAB BUTTON 3 START//
        float tab3Width = 0;
        tabExtraWidths = Tab3Border.left + Tab3Border.right;
        tab3Width = LabelStyle.CalcSize(new GUIContent(m_Tab3String)).x;
        tab3Width = Mathf.Max(MinTabRelativeWidth * ContainerRect.width, tab3Width);

        singleRect.x = singleRect.xMax + Tab3Offset * (tab3Width + Tab3Border.right);
        singleRect.width = tab3Width;

        if (Tab3Offset >= 0 && ZALDEFEN_GUI.Button(singleRect, string.Empty, GUIStyle.none))
        {

        }

        singleRect.x -= Tab3Border.left;
        singleRect.width += tabExtraWidths;
        Tab3Rect = singleRect;
        //TAB BUTTON 3 END//

        //DRAW CONTAINER BACKGROUND
        if (BackgroundTexture != null)
        {
            // The background is drawn after the invisible buttons and before the tabs, so the tabs
            // appear over it.
            GUI.DrawTexture(ContainerRect, BackgroundTexture);
        }

        //TAB AREA 3
        if (Tab3Offset > -1)
        {
            // Tabs are drawn in the order 3, 2, 1, so lower-numbered tabs overlap the ones to
            // their right. A tab is drawn whenever any part of it is out (offset above -1).
            GUISpecs.Borders = Tab3Border;
            EEGUIHelper.DrawTexture(Tab3Texture, Tab3Rect, GUISpecs);
            GUI.Label(Tab3Rect, m_Tab3String, LabelStyle);
        }

        //TAB AREA 2
        if (Tab2Offset > -1)
        {
            GUISpecs.Borders = Tab2Border;
            EEGUIHelper.DrawTexture(Tab2Texture, Tab2Rect, GUISpecs);
            GUI.Label(Tab2Rect, m_Tab2String, LabelStyle);
        }

        //TAB AREA 1
        if (Tab1Offset > -1)
        {
            GUISpecs.Borders = Tab1Border;
            EEGUIHelper.DrawTexture(Tab1Texture, Tab1Rect, GUISpecs);
            GUI.Label(Tab1Rect, m_Tab1String, LabelStyle);
        }


        GUISpecs.Borders = ElteraLogoBorder;
        Texture LogoTex = null;
        // While tab 1 is even partly shown, the logo switches to BackLogoTexture and the
        // application name fades out. Otherwise the normal logo texture is used and the name fades
        // back in.
        if (Tab1Offset > -1)
        {
            LogoTex = BackLogoTexture;
            DesiredAppNameAlpha = 0.0f;
        }
        else
        {
            LogoTex = ElteraLogoTexture;
            DesiredAppNameAlpha = 1.0f;
        }
        EEGUIHelper.SetFontHeightInStyle(AppSkin.FindStyle("Label4"), Screen.height, 0.05f);
        // Lerp by Time.deltaTime covers a fraction of the remaining gap on each call rather than
        // moving at a fixed speed, so there is no set end time.
        CurrentAppNameAlpha = Mathf.Lerp(CurrentAppNameAlpha, DesiredAppNameAlpha, Time.deltaTime);
        GUI.color = new Color(1.0f, 1.0f, 1.0f, CurrentAppNameAlpha);
        // The name's rect comes from ContainerAlignment's calculated rect, not from ContainerRect,
        // so it is not shifted by ContainerOffset.
        GUI.Label(ApplicationNameAlignment.GetCalculatedRect(ContainerAlignment.GetCalculatedRect()),
            "ELTERA EXPERIENCE CENTRE", AppSkin.FindStyle("Label4"));
        // GUI.color is reset to opaque white so the logo and later drawing are not faded.
        GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //**************** Tabs END ******************//


        //Finally draw the Eltera logo..
        EEGUIHelper.DrawTexture(LogoTex, ElteraLogoRect, GUISpecs);

        //DRAW CONTAINER BACKGROUND
        singleRect.x = 0;
        // The background is drawn again inside a group spanning from x 0 to the logo's left edge
        // and clipped to it. This covers any tab drawn left of the logo while leaving the logo and
        // everything right of it visible.
        singleRect.xMax = ElteraLogoRect.x;
        GUI.BeginGroup(singleRect);
        {
            if (BackgroundTexture != null)
            {
                GUI.DrawTexture(ContainerRect, BackgroundTexture);
            }
        }
        GUI.EndGroup();

    }

    void fireBackAction(int tabNumber)
    {
        // Receivers are searched for anew on every call by checking each active MonoBehaviour's
        // interfaces through reflection. Each receiver found gets MenuGoBack with the tab number.
        Interface.Core.IMenuActionReceiver[] menuActionReceivers =
            (from u in FindObjectsOfType(typeof(MonoBehaviour))
             where u.GetType().GetInterfaces().Any(i => i == typeof(Interface.Core.IMenuActionReceiver))
             select (Interface.Core.IMenuActionReceiver)u).ToArray();

        foreach (Interface.Core.IMenuActionReceiver obj in menuActionReceivers)
            obj.MenuGoBack(tabNumber);
    }

    void fireHomeAction()
    {
        // Uses the same receiver search as fireBackAction, but each receiver gets MenuGoToHome.
        Interface.Core.IMenuActionReceiver[] menuActionReceivers =
            (from u in FindObjectsOfType(typeof(MonoBehaviour))
             where u.GetType().GetInterfaces().Any(i => i == typeof(Interface.Core.IMenuActionReceiver))
             select (Interface.Core.IMenuActionReceiver)u).ToArray();

        foreach (Interface.Core.IMenuActionReceiver obj in menuActionReceivers)
            obj.MenuGoToHome();
    }

    void Init()
    {
        //Setup container rect
        ContainerRect = DI_GUI.Calculation.RoundRectToInt(ContainerAlignment.GetCalculatedRect());

        //store max positions
        m_yMaxPos = ContainerRect.yMax;

        // Provisional logo rect at the container's left edge. OnGUI repositions it at
        // NavBarStartPos on every call.
        ElteraLogoRect = new Rect(ContainerRect.x, ContainerRect.y, ContainerRect.height * ElteraLogoRelativeWidth, ContainerRect.height);

        //setup initial containeroffset
        m_startTime = Time.time - ContainerAnimDuration;
        // Backdating every start time by its duration makes each animation already finished. With
        // the show flags false, as they start, the bar and tabs begin fully hidden.
        m_Tab1StartTime = Time.time - TabAnimDuration;
        m_Tab2StartTime = Time.time - TabAnimDuration;
        m_Tab3StartTime = Time.time - TabAnimDuration;

        //Set up label style
        LabelStyle = (Skin != null) ? Skin.FindStyle("Label4") : null;
        Font styleFont = (Skin != null) ? Skin.font : null;
        // The style is copied so that setting its font height below does not change the skin's
        // shared Label4 style. Without a skin or a Label4 style, a blank style is used.
        LabelStyle = (LabelStyle != null) ? new GUIStyle(LabelStyle) : new GUIStyle(GUIStyle.none);

        //ensure there is a font
        LabelStyle.font = (LabelStyle.font != null) ? LabelStyle.font : styleFont;
        // The label font height is RelativeSkinHeight of the container height.
        EEGUIHelper.SetFontHeightInStyle(LabelStyle, ContainerRect.height, RelativeSkinHeight);
    }

    public void ShowContainer(bool immediately)
    {
        // Calling again while already showing keeps the running animation. Passing immediately
        // backdates the start so the bar appears fully at once.
        if (!ContainerShouldDisplay)
        {
            ContainerShouldDisplay = true;
            m_startTime = (immediately) ? Time.time - ContainerAnimDuration : Time.time;
        }
    }

    public void HideContainer(bool immediately)
    {
        // Mirrors ShowContainer. Passing immediately makes the bar vanish at once instead of
        // sliding up.
        if (ContainerShouldDisplay)
        {
            ContainerShouldDisplay = false;
            m_startTime = (immediately) ? Time.time - ContainerAnimDuration : Time.time;
        }
    }

    public void SetTabTitle(int tabNumber, string titleName, bool showLowerTabs=true)
    {
        // Setting any title also slides the container in.
        ShowContainer(false);

        if (tabNumber == 1)
        {
            // A tab that is already shown keeps its start time, so retitling it does not restart
            // its slide; only the text changes.
            m_Tab1StartTime = (m_ShowTab1) ? m_Tab1StartTime : Time.time;
            m_ShowTab1 = true;
            m_Tab1String = titleName;
        }
        else if (tabNumber == 2)
        {
            m_Tab2StartTime = (m_ShowTab2) ? m_Tab2StartTime : Time.time;
            m_ShowTab2 = true;
            m_Tab2String = titleName;
        }
        else if (tabNumber == 3)
        {
            m_Tab3StartTime = (m_ShowTab3) ? m_Tab3StartTime : Time.time;
            m_ShowTab3 = true;
            m_Tab3String = titleName;
        }

        if (showLowerTabs)
        {
            // With showLowerTabs, each hidden tab numbered below tabNumber slides in with an empty
            // title. For example, SetTabTitle(3, ...) on an empty bar also shows tabs 1 and 2.
            if (!m_ShowTab1 && tabNumber > 1)
            {
                m_ShowTab1 = true;
                m_Tab1StartTime = Time.time;
                m_Tab1String = string.Empty;
            }
            if (!m_ShowTab2 && tabNumber > 2)
            {
                m_ShowTab2 = true;
                m_Tab2StartTime = Time.time;
                m_Tab2String = string.Empty;
            }
            if (!m_ShowTab3 && tabNumber > 3)
            {
                m_ShowTab3 = true;
                m_Tab3StartTime = Time.time;
                m_Tab3String = string.Empty;

            }
        }
    }

    public void HideTab(int tabNumber, bool hideHigherTabs=true)
    {
        // A tab that is already hidden is left alone and keeps its animation timing.
        if (tabNumber == 1 && m_ShowTab1)
        {
            m_ShowTab1 = false;
            m_Tab1StartTime = Time.time;
        }
        else if (tabNumber == 2 && m_ShowTab2)
        {
            m_ShowTab2 = false;
            m_Tab2StartTime = Time.time;

        }
        else if (tabNumber == 3 && m_ShowTab3)
        {
            m_ShowTab3 = false;
            m_Tab3StartTime = Time.time;

        }

        // With hideHigherTabs, each shown tab numbered above tabNumber also slides out, so
        // HideTab(1) clears the whole bar.
        if (hideHigherTabs)
        {
            if (m_ShowTab1 && tabNumber < 1)
            {
                m_ShowTab1 = false;
                m_Tab1StartTime = Time.time;
            }
            if (m_ShowTab2 && tabNumber < 2)
            {
                m_ShowTab2 = false;
                m_Tab2StartTime = Time.time;

            }
            if (m_ShowTab3 && tabNumber < 3)
            {
                m_ShowTab3 = false;
                m_Tab3StartTime = Time.time;

            }
        }

    }

    public static bool TouchIsInMenu(Vector2 pos)
    {
        // Touch positions count y from the bottom, while GUI rects count from the top, hence
        // Screen.height - pos.y. Example: on a 1080 px screen with the bar's bottom at 100, a
        // touch at y 1000 maps to 80 and is in the menu.
        return (Screen.height - pos.y) < m_yMaxPos;
    }

    public Rect GetMenuRect()
    {
        return ContainerRect;
    }

    public Rect GetActiveScreenRect()
    {
        // The area below the bar's current bottom edge. It grows as the bar slides away.
        return new Rect(0, ContainerRect.yMax, Screen.width, Screen.height - ContainerRect.yMax);
    }

    public Rect GetMinimumActiveScreenRect()
    {
        // Assumes the bar is fully shown at the top, whatever its current slide position.
        return new Rect(0, ContainerRect.height, Screen.width, Screen.height - ContainerRect.height);
    }
}
