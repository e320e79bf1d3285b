/*
 * Draws IMGUI overlays for the mini-games from one shared skin. The static methods have to run
 * inside some other script's OnGUI, and they draw nothing until Start has stored the skin and the
 * display rect. Start takes its display area from a NavigationMenuBehaviour if the scene has one,
 * otherwise from the full screen, and every layout rect is worked out from that area. Each button
 * method returns 1 on the frame its button is clicked and 0 otherwise, including when no skin is
 * set. CalculateTransitionRect supplies the moving rect that DrawScoreSummary draws into, so the
 * summary panel slides in from the right.
 */
using UnityEngine;
using DI_GUI;

public class QualaRenGUI : MonoBehaviour {
    public GUISkin QualaRenSkin;

    /// <summary>
    /// Static so the static draw methods can read it; if several instances exist, the last one to
    /// run Start overwrites it.
    /// </summary>
    static Rect displayRect;

    /// <summary>
    /// Stays null until Start runs, which is why every draw method checks it before drawing.
    /// </summary>
    static GUISkin gamesSkin;

    public static Rect DisplayRect {
	    get { return displayRect; }
    }
    private void Start ()
    {
    	// look for a minimum safe rect
    	NavigationMenuBehaviour navBar = FindObjectOfType( typeof( NavigationMenuBehaviour ) ) as NavigationMenuBehaviour;
    	if(navBar != null)
    	{
	    	displayRect = navBar.GetMinimumActiveScreenRect();
    	}
    	else
    	{
    		// Fallback area is the whole screen in pixels.
    		displayRect = new Rect(0, 0, Screen.width, Screen.height);
    	}
    	gamesSkin = QualaRenSkin;
    }
    
    private void Update ( )
    {
    
    }
    
    
    public static void DrawTimer( string timeString )
    {
	    if(gamesSkin != null)
	    {
		    Rect timerRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(1, 0, 0.3f, 0.15f),
			    DisplayRect,
			    DI_GUI.RatioType.YScaleDominant,
			    1.0f,
			    new Vector2(1, 0));
			    
		    GUI.DrawTexture(timerRect, gamesSkin.FindStyle("Timer").normal.background);
			
			// The label is laid out inside timerRect rather than the display area, so the text
			// moves and scales with the timer background.
			Rect labelRect = DI_GUI.Calculation.CalculateDIRect(
				new Rect(0.1f, 0.47f, 0.9f, 0.5f),
				timerRect,
				RatioType.None,
				1.0f,
				new Vector2(0.0f, 0));
				
			// Copying the style means the fontSize change below leaves the skin's shared TextRight
			// style untouched.
			GUIStyle textStyle = new GUIStyle(gamesSkin.FindStyle("TextRight"));
			
			// Font size follows the label height; for example, a label 50 pixels high gets a
			// (int)(50 × 0.8) = 40 point font.
			textStyle.fontSize = (int)(labelRect.height * 0.8f);
			GUI.Label(labelRect, timeString, textStyle); 
		}
    }
    
    public static void DrawStandardCrosshair( )
    {
    	if(gamesSkin != null)
    	{
		    // This is the only layout call here with no container rect; the others pass
		    // DisplayRect or a parent rect.
		    Rect crosshairRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(0.5f, 0.5f, 0.1f, 0.1f),
			    DI_GUI.RatioType.YScaleDominant,
			    1.0f,
			    new Vector2(0.5f, 0.5f));
					    
		    GUI.DrawTexture(crosshairRect, gamesSkin.FindStyle("CrossHair").normal.background);
		}
    }
    
    
    public static void DrawScoreBoard(string textToDisplay)
    {
	    if(gamesSkin != null)
	    {
		    Rect boardRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(0, 0, 0.3f, 0.15f),
			    DisplayRect,
			    DI_GUI.RatioType.YScaleDominant,
			    1.0f,
			    new Vector2(0, 0));

		    GUI.DrawTexture(boardRect, gamesSkin.FindStyle("Blue").normal.background);

			Rect labelRect = DI_GUI.Calculation.CalculateDIRect(
				new Rect(0.1f, 0.47f, 0.8f, 0.5f),
				boardRect,
				RatioType.None,
				1.0f,
				new Vector2(0.0f, 0));

			GUIStyle textStyle = new GUIStyle(gamesSkin.FindStyle("Text"));
			textStyle.fontSize = (int)(labelRect.height * 0.8f);
			GUI.Label(labelRect, textToDisplay, textStyle);
	    }
    }
    
    public static int DrawGameOverDialogue( )
    {
    	if(gamesSkin != null)
    	{
		    Rect dialogueRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(0.5f, 0.5f, 0.3f, 0.2f),
			    DisplayRect,
			    DI_GUI.RatioType.YScaleDominant,
			    3.4133334f, // 512 x 150 scale
			    new Vector2(0.5f, 0.5f));
			    
		    GUI.DrawTexture(dialogueRect, gamesSkin.FindStyle("GameComplete").normal.background);

		    Rect continueButtonRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(0.4f, 0.75f, 0.3f, 0.3f),
			    dialogueRect,
			    DI_GUI.RatioType.None,
			    2.0f,
			    new Vector2(0.5f, 0.5f));
			    
		    // GUIStyle.none makes the button invisible, so the clickable area is simply a region
		    // over the dialogue texture.
		    if(GUI.Button(continueButtonRect, string.Empty,GUIStyle.none))
		    {
		    	return 1;
		    }
	    }
	    return 0;
    }
    
    public static void DrawInstructionTexture(Texture texToDraw, float customRatio = 0)
    {
    	if(texToDraw != null)
    	{
    		// A positive customRatio replaces the texture's own aspect. The float cast avoids
    		// integer division, so an 800×600 texture gives 1.333 rather than 1.
    		float ratio = customRatio > 0 ? customRatio : texToDraw.width / (float)texToDraw.height;
    		
		    Rect dialogueRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(0.5f, 0.5f, 0.3f, 0.3f),
			    DisplayRect,
			    DI_GUI.RatioType.YScaleDominant,
			    ratio, // given scale
			    new Vector2(0.5f, 0.5f));
			    
		    GUI.DrawTexture(dialogueRect, texToDraw);
	    }		
    }
    
    public static int DrawSharedCharacterButton()
    {
    	if(gamesSkin != null)
    	{
		    Rect buttonRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(1, 1, 0.1f, 0.15f),
			    DisplayRect,
			    DI_GUI.RatioType.YScaleDominant,
			    1.0f,
			    new Vector2(1, 1),
			    Vector2.zero);
			    
			if(GUI.Button(buttonRect, string.Empty, gamesSkin.FindStyle("Submit")))
			{
				return 1;
			}
		}
		return 0;
			
    }
    
    public static Rect CalculateTransitionRect(float t)
    {
    	Rect result = DisplayRect;
    	// At t = 0 the panel's left edge sits on DisplayRect.xMax, fully off to the right. At t =
    	// 1 it lines up with DisplayRect. For example, with x 0 and width 1000, t = 0.5 gives x =
    	// 500.
    	result.x = result.xMax - t * DisplayRect.width;
    	
    	return result;
    }
    
    public static int DrawScoreSummary( Rect inRect, string basketBallString, string pirateString, string targetRangeString, string moleString)
    {
	    int result = 0;
	    if(gamesSkin != null)
	    {
	    	// When the panel does not overlap the display area at all, nothing is drawn and 0 is
	    	// returned; this happens before BeginGroup, so the group stays balanced.
	    	if(inRect.xMax <= DisplayRect.x || inRect.x >= DisplayRect.xMax || inRect.yMax <= DisplayRect.y || inRect.y >= DisplayRect.yMax)
	    	{
		    	return result;
	    	}
		    GUI.BeginGroup(inRect);
		    // Inside the group, coordinates are relative to the group origin, so inRect is moved
		    // to 0,0 and every later rect is local to the panel.
		    inRect.x = 0;
		    inRect.y = 0;
		    GUI.DrawTexture(inRect, gamesSkin.FindStyle("Blue").normal.background);

		    Rect labelRect = new Rect( inRect.width * 0.2f, inRect.height * 0.2f, inRect.width, inRect.height * 0.15f);
		    
		    GUIStyle textStyle = new GUIStyle(gamesSkin.FindStyle("Text"));
		    textStyle.fontSize = (int)(labelRect.height * 0.4f);
		    // The four rows, each one label height tall, start two row heights above the centre,
		    // so the block is centred vertically. For example, panel height 400 gives rows 60 high
		    // at 80, 140, 200 and 260, spanning 80 to 320 around the centre at 200.
		    labelRect.y = inRect.center.y - 2.0f * labelRect.height;
		    GUI.Label( labelRect, basketBallString, textStyle);
		    labelRect.y = labelRect.yMax;
		    GUI.Label( labelRect, pirateString, textStyle);
		    labelRect.y = labelRect.yMax;
		    GUI.Label( labelRect, targetRangeString, textStyle);
		    labelRect.y = labelRect.yMax;
		    GUI.Label( labelRect, moleString, textStyle);
		    
		    Rect closeButtonRect = DI_GUI.Calculation.CalculateDIRect(
			    new Rect(1, 0, 0.1f, 0.15f),
			    inRect,
			    DI_GUI.RatioType.YScaleDominant,
			    1.0f,
			    new Vector2(1, 0));
			    
			if(GUI.Button(closeButtonRect, string.Empty, gamesSkin.FindStyle("Close")))
			{
				result = 1;			
			}
			// EndGroup must be reached to close the BeginGroup above; the click result is stored
			// rather than returned early so that this always happens.
			GUI.EndGroup();
	    }
	    return result;
    }
}
