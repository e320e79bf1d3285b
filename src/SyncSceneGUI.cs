/*
 * Draws the sync screen with IMGUI and drives its timed transitions. Update turns elapsed time
 * into lerp values for the text reveals, the icon move, the fade-out and the preload overlay, and
 * OnGUI draws from those values. Callers feed in progress and status text. They call FinishGUI to
 * start the icon move and fade, and ShowPreLoadSceneGUI to bring in the overlay. Two one-shot
 * messages go out through SyncSceneGUIEvent, one when the icon move reaches 1 and one when the
 * overlay transition reaches 1.
 */
using UnityEngine;
using DORTANEX.Helper;
using DI_GUI;
using EE;

public class SyncSceneGUI : MonoBehaviour {
	
	public string								MainTextContent												= "ELTERA EXPERIENCE CENTRE\nSYNCING";
	public string								SecondaryTextContent											= "Please wait this may take a few minutes...";
	public float								MainTextHeightRatio												= 0.30f;
	/// <summary>
	/// Gap between main text lines as a fraction of the full text rect height; negative values pull
	/// lines together. For example, a 100 pixel rect and -0.06 give -6 pixels per line.
	/// </summary>
	public float								MainTextHeightSpacing											= -0.06f;
	public float								SecondaryTextHeightRatio										= 0.30f;
	public float								ElteraIconTransitionDuration									= 1; 
	public float								MainTextTransitionDuration										= 1;
	public float								MainTextTransitionDelay											= 1;
	public float								SecondTextTransitionDuration									= 1;
	public float								SecondTextTransitionDelay										= 2;
	public float								FadeOutTransitionDuration										= 1;
	public float								PreloadSceneTransitionDuration									= 1;
	public float								PreloadSceneTransitionDelay										= 1;
	
	public Camera								ParticleCam														= null;
	public ParticleSystem						Particles														= null;
	public GUISkin								Skin															= null;
	public AlignmentTextureCombo				PreLoadSceneCombo												= null;
	public AlignmentTextureCombo				BackgroundCombo													= null;
	public Texture2D							ElteraIconTexture												= null;
	public Alignment							ElteraIconStartAlignment										= null;
	public Alignment							ElteraIconEndAlignment											= null;
	public Alignment							MainTextAlignment												= null;
	public Alignment							SecondaryTextAlignment											= null;
	
	/// <summary>
	/// Seconds after FinishGUI before the fade-out begins, since the fade lerp uses timeStopped
	/// minus this delay.
	/// </summary>
	public float								FadeOutTransitionDelay											= 0;
	
	private Rect								elteraIconDrawRect												= new Rect();
	
	private string								syncStatusString												= string.Empty;
	private float								syncProgress													= 0f;
	
	private float								startTime														= 0;
	/// <summary>
	/// Set from Time.time in FinishGUI, while startTime and displayPreLoadSceneStartTime come from
	/// Time.realtimeSinceStartup, so the finish timings run on a different clock from the text and
	/// overlay timings.
	/// </summary>
	private float								finishedSyncTime												= 0;
	private float								displayPreLoadSceneStartTime									= 0;
	
	private float								mainTextLerpVal													= 0;
	private float								secondaryTextLerpVal											= 0;
	private float								elteraIconLerpVal												= 0;
	private float								fadeOutLerpVal													= 0;
	private float								displayPreLoadSceneLerpVal										= 0;
	
	private bool								displayPreLoadSceneGUI											= false;
	/// <summary>
	/// One-shot guards so each transition message is raised once, even though Update keeps seeing
	/// the lerp value at 1 on later frames.
	/// </summary>
	private bool								finishEventRaised												= false;
	private bool								preLoadSceneTransitionEventRaised								= false;
	private bool								shouldFinish													= false;
	
	public delegate	void SyncSceneGUIDelegate(string message);
	public event SyncSceneGUIDelegate SyncSceneGUIEvent;
	

	
	
	private void OnGUI() {
		BackgroundCombo.DrawTexture();
		
		// Only on the repaint pass: clears depth but not colour, then renders the particle camera
		// over the background so the particles sit under the text drawn next.
		if(Event.current.type == EventType.Repaint && ParticleCam != null)
		{
			GL.Clear(true, false, Color.red);
			ParticleCam.Render();
		}
		
		// Text alpha falls as the fade-out rises. Colour is reset to white before the icon is
		// drawn, so the icon does not fade.
		GUI.color = new Color(1, 1, 1, 1 - fadeOutLerpVal);
		
		// Adds the status and percentage as extra lines; for example, status SYNCING with a
		// newline and progress 0.42 add the lines SYNCING and 42%.
		string txt = MainTextContent + "\n" + CalculateSyncProgressString();
		GUIStyle sty = Skin != null ? Skin.FindStyle("RightAligned") : GUIStyle.none;
		// Direction (-1, 0) grows the clip window leftward from the right edge, so the text is
		// wiped in from the right while it stays in place.
		DrawText(txt, MainTextAlignment.GetCalculatedRect(), mainTextLerpVal, new Vector2(-1, 0), sty, MainTextHeightRatio, MainTextHeightSpacing);
		
		txt = SecondaryTextContent;
		sty = Skin != null ? Skin.label : GUIStyle.none;
		// Direction (0, 1) reveals the secondary text from top to bottom.
		DrawText(txt, SecondaryTextAlignment.GetCalculatedRect(), secondaryTextLerpVal, new Vector2(0, 1), sty, SecondaryTextHeightRatio, 0);
		
		GUI.color = Color.white;
		
		if(ElteraIconTexture != null)
		{
			GUI.DrawTexture(elteraIconDrawRect, ElteraIconTexture);
		}
		
		if(displayPreLoadSceneGUI)
		{
			GUI.color = new Color(1, 1, 1, displayPreLoadSceneLerpVal);
			PreLoadSceneCombo.DrawTexture();
		}
	}
	
	
	private void Update() {
		// Seconds since FinishGUI. Before that call finishedSyncTime is 0, but the finish lerps
		// below are forced to 0 until shouldFinish is set.
		float timeStopped 					= Time.time - finishedSyncTime;
		
		// Eltera icon.
		
		elteraIconLerpVal					= (shouldFinish == false) ? 0 : FloatHelper.GetLerpValue(ElteraIconTransitionDuration, timeStopped);
		fadeOutLerpVal						= (shouldFinish == false) ? 0 :  FloatHelper.GetLerpValue(FadeOutTransitionDuration, timeStopped - FadeOutTransitionDelay);
		// The overlay lerp starts PreloadSceneTransitionDelay seconds after ShowPreLoadSceneGUI
		// turned it on.
		displayPreLoadSceneLerpVal			= (displayPreLoadSceneGUI == false) ? 0 :  FloatHelper.GetLerpValueFromStartTime(PreloadSceneTransitionDuration, displayPreLoadSceneStartTime + PreloadSceneTransitionDelay);
		
		Rect elteraIconStartRect			= ElteraIconStartAlignment.GetCalculatedRect();
		// The end rect is calculated inside the background rect, so the icon settles relative to
		// the background.
		Rect elteraIconEndRect				= ElteraIconEndAlignment.GetCalculatedRect(BackgroundCombo.alignment.GetCalculatedRect());
		
		// With a lerp value of 0 the icon sits at its start rect; the lerp value moves it toward
		// the end rect.
		elteraIconDrawRect					= Calculation.LerpRect(elteraIconStartRect, elteraIconEndRect, elteraIconLerpVal);
		
		if(finishEventRaised == false && elteraIconLerpVal >= 1)
		{
			RaiseSyncSceneGUIEvent("elteraIconTransitionFinished");
			
			finishEventRaised	= true;
		}
		
		if(preLoadSceneTransitionEventRaised == false && displayPreLoadSceneLerpVal >= 1)
		{
			RaiseSyncSceneGUIEvent("loadSceneTransitionFinished");
			
			preLoadSceneTransitionEventRaised	= true;
		}
		
		// Text.
		
		mainTextLerpVal						= FloatHelper.GetLerpValueFromStartTime(MainTextTransitionDuration, startTime + MainTextTransitionDelay);
		secondaryTextLerpVal				= FloatHelper.GetLerpValueFromStartTime(SecondTextTransitionDuration, startTime + SecondTextTransitionDelay);
	}
	
	
	// MonoBehaviour.
	
	private void Start() {
		init();
	}
	
	private void OnEnable() {
		registerListeners();
	}
	
	private void OnDisable() {
		unregisterListeners();
	}
	
	
	// Main.
	
	private void init() {
		startTime				= Time.realtimeSinceStartup;
		
		finishEventRaised		= false;
		
		// Starts particles only if they are not already playing; FinishGUI stops them.
		if(Particles != null && !Particles.isPlaying)
		{
			Particles.Play(true);
		}
	}
	
	private void registerListeners() {
		
	}
	
	private void unregisterListeners() {
		
	}
	
	
	// SyncSceneGUI.
	
	private void RaiseSyncSceneGUIEvent(string msg) {
		// A null event means no one subscribed, so the message is dropped.
		if(SyncSceneGUIEvent != null)
		{
			SyncSceneGUIEvent(msg);
		}
	}
	
	public void ShowPreLoadSceneGUI(bool shouldShow) {
		// Only a real change restarts the overlay timing, so repeated calls with true do not
		// restart the fade-in.
		if(displayPreLoadSceneGUI != shouldShow)
		{
			displayPreLoadSceneStartTime								= Time.realtimeSinceStartup;
			
			displayPreLoadSceneGUI										= shouldShow;
		}
	}
	
	public void SetSyncProgress(float toAmount) {
		// Out-of-range input is clamped, so 1.3 shows as 100% and -0.2 as 0%.
		this.syncProgress = Mathf.Clamp01(toAmount);
	}
	
	public void FinishGUI() {
		// Later calls are ignored, so the finish timing starts from the first call only.
		if(shouldFinish == false)
		{
			shouldFinish		= true;
			finishedSyncTime	= Time.time;
			
			if(Particles != null)
			{
				Particles.Stop(true);
			}
		}
	}
	
	public void SetSyncStatusString(string toString) {
		// Null is stored as an empty string, so the progress text then shows just the percentage.
		if(toString == null)
		{
			toString = string.Empty;
		}
		
		syncStatusString = toString;
	}
	
	private string CalculateSyncProgressString() {
		string txt = string.Empty;
		
		txt += syncStatusString;
		// No separator is added after the status, so status text needs its own trailing newline to
		// put the percentage on its own line; 0.42 gives 42%.
		txt += (100 * syncProgress).ToString("f0") + "%";
		
		return txt;
	}
	
	
	// Helper.
	
	private static void DrawText(string text, Rect withinRect, float t = 1, Vector2 movementDirection = new Vector2(), GUIStyle withStyle = null, float textHeightCapRatio = 0, float spacingOffset = 0) {
		if(string.IsNullOrEmpty(text) == false)
		{
			Rect containerRect		= withinRect;
			Rect drawRect			= withinRect;
			
			t						= Mathf.Clamp01(t);
			
			if(movementDirection.x != 0)
			{
				containerRect.width	= t * containerRect.width;
			}
			
			if(movementDirection.y != 0)
			{
				containerRect.height	= t * containerRect.height;
			}
			
			// Rounds to whole pixels so the clip edge and the text position don't drift by
			// fractions between frames.
			containerRect				= Calculation.RoundRectToInt(containerRect);
			drawRect					= Calculation.RoundRectToInt(drawRect);
			
			if(movementDirection.x < 0)
			{
				containerRect.x			= withinRect.xMax - containerRect.width;
				// Offsets the text inside the group so it stays at its original place. For
				// example, width 200 and t 0.25 give a 50-wide group at xMax-50 and drawRect.x of
				// -150, so only the right 50 pixels show.
				drawRect.x				=  -(withinRect.width - containerRect.width);
			}
			else
			{
				drawRect.x				= 0;
			}
			
			if(movementDirection.y < 0)
			{
				containerRect.y			= withinRect.yMax - containerRect.height;
				drawRect.y				= -(withinRect.height - containerRect.height);
			}
			else
			{
				drawRect.y				= 0;
			}
			
			GUIStyle sty				= withStyle != null ? new GUIStyle(withStyle) : new GUIStyle(GUIStyle.none);
			
			// Font height is set from the full rect height before it is split per line.
			EEGUIHelper.SetFontHeightInStyle(sty, drawRect.height, textHeightCapRatio);
			
			GUI.BeginGroup(containerRect);
			
			string[] lines				= text.Split('\n');
			// Spacing comes from the full height, taken before the division below.
			float spacing				= spacingOffset * drawRect.height;
			
			// Each line gets an equal share; a 120-pixel rect with three lines gives 40 pixels
			// each.
			drawRect.height				/= lines.Length;
			
			for(int i = 0; i < lines.Length; i++)
			{
				// Empty lines are not drawn but still take up their slot and spacing.
				if(string.IsNullOrEmpty(lines[i]) == false)
				{
					GUI.Label(drawRect, lines[i], sty);
				}
				
				drawRect.y				+= drawRect.height;
				drawRect.y				+= spacing;
			}
			
			GUI.EndGroup();
		}
	}
}
