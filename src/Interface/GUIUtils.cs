/*
 * Immediate-mode GUI helpers for a rotating spinner, a full-screen fade and a loading bar, meant
 * to be called from OnGUI. The constructor loads the textures through ResourceManager and computes
 * default rectangles centred on the screen, using the screen size at that moment. Each draw call
 * restores the GUI.matrix or GUI.color it changes, so later GUI drawing is not affected.
 */
using UnityEngine;

namespace Interface
{
	public class GuiUtils
	{
		private Texture 	m_fadeTexture;
		private Texture 	m_spinnerTexture;

		private Texture2D 	m_loadFGTexture;
		private Texture2D 	m_loadBGTexture;

		private Rect 		m_defaultSpinRect;
		private Rect		m_defaultLoadRect;
		private Rect		m_relativeLoadFGRect;
		private RectOffset	m_loadFGBorder;
		private RectOffset	m_loadBGBorder;

		public GuiUtils()
		{
			InitGuiUtils();
		}
		
		public void DrawSpinner() 
		{ 
			DrawSpinner( m_defaultSpinRect );
		}
		public void DrawSpinner( Rect inRect )
		{
			var prevMatrix = GUI.matrix;
			// The spinner turns 150 degrees per second of Time.time around the rect centre.
			GUIUtility.RotateAroundPivot( Time.time * 150.0f, inRect.center );
			GUI.DrawTexture( inRect, m_spinnerTexture );
			GUI.matrix = prevMatrix;
		}

		/// <summary>
		/// t becomes the alpha of a white full-screen texture tinted by GUI.color. For example,
		/// t=0.5 gives half-opaque white.
		/// </summary>
		public void DrawFadeTexture( float t ) 
		{
			Color prevColor = GUI.color;
			float a = prevColor.a;
			prevColor.a = t;
			GUI.color = prevColor;
			
			if( m_fadeTexture != null )
			{
				GUI.DrawTexture( new Rect(0f,0f,Screen.width, Screen.height), m_fadeTexture );
			}
			
			prevColor.a = a;
			GUI.color = prevColor;
		}

		public void DrawLoading( float t )
		{
			DrawLoading( t, m_defaultLoadRect, Color.grey );
		}
		public void DrawLoading( float t, Rect inRect, Color withColor, bool clamp = true )
		{
			// Passing clamp=false lets t above 1 draw a fill wider than the background.
			t = clamp ? Mathf.Clamp01( t ) : t;
			var prevColor = GUI.color;
			GUI.color = withColor;
			var style = new GUIStyle();
			style.border = m_loadBGBorder;
			style.normal.background = m_loadBGTexture;
			GUI.Label( inRect, string.Empty, style );
			// The fill width scales with t. With the relative rect (0,0,1,1), t=0.5 on a
			// 120px-wide bar draws 60px from the left edge.
			var rect = new Rect( inRect.x + inRect.width * m_relativeLoadFGRect.x,
								 inRect.y + inRect.height * m_relativeLoadFGRect.y, 
								 t * inRect.width * m_relativeLoadFGRect.width, 
								 inRect.height * m_relativeLoadFGRect.height );
			style.border = m_loadFGBorder;
			style.normal.background = m_loadFGTexture;
			GUI.Label( rect, string.Empty, style );
			GUI.color = prevColor;
		}

		private void InitGuiUtils()
		{
			m_fadeTexture = ResourceManager.Resources.Textures.SolidWhite.Load();
			m_spinnerTexture = ResourceManager.Resources.Textures.LoadingDisc.Load();
			m_loadFGTexture = ResourceManager.Resources.Textures.LoadingBarFG.Load();
			m_loadBGTexture = ResourceManager.Resources.Textures.LoadingBarBG.Load();
			// The spinner is 10% of screen height, and its width keeps the texture's aspect ratio.
			// The loading bar is 2.5% of height and 7.5 times as wide as it is tall, so a 1080px
			// screen gives 27 by 202.5 px.
			float spinnerHeight = 0.1f * Screen.height;
			float spinnerWidth = spinnerHeight * ( (float)m_spinnerTexture.width / m_spinnerTexture.height );
			float loadHeight = 0.025f * Screen.height;
			float loadWidth = loadHeight * 7.5f;
			m_defaultSpinRect = new Rect( ( Screen.width - spinnerWidth ) * 0.5f, ( Screen.height - spinnerHeight ) * 0.5f, spinnerWidth, spinnerHeight );
			m_defaultLoadRect = new Rect( ( Screen.width - loadWidth ) * 0.5f, ( Screen.height - loadHeight ) * 0.5f, loadWidth, loadHeight );
			m_relativeLoadFGRect = new Rect( 0f, 0f, 1f, 1f );
			m_loadFGBorder = new RectOffset( 0, 0, 0, 0 );
			// A 3px border on the background keeps its edges from stretching when the bar is
			// scaled.
			m_loadBGBorder = new RectOffset( 3, 3, 3, 3 );
		}
	}
}
