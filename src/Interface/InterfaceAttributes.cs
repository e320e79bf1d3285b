/*
 * Shared UI constants: the name of the content panel child, two colours, and a screen aspect test.
 */
using UnityEngine;

namespace Interface
{
	public class InterfaceAttributes
	{

		public const string ContentPanelName = "ContentPanel";

		#region Colors
		public static Color BlueColor{ get { return new Color( 0x56/255f, 0xB1/255f, 0xFF/255f, 1f );}}

		public static Color WhiteColor{ get { return Color.white; } }
		#endregion

		/// <summary>
		/// True when width divided by height is strictly between 0.7 and 1.4. For example, 1024x768
		/// gives 1.33 (true) and 1920x1080 gives 1.78 (false).
		/// </summary>
		public static bool IsPad {
			get {
				var r = (( float ) Screen.width / Screen.height );
				return (r > 0.7f && r < 1.4f );
			}
		}
	}
}
