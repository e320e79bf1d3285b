/*
 * Saves an existing image file to the device gallery by calling a Java gallery plugin through
 * AndroidJavaClass. SaveScreenshotToCameraRoll forwards the path and optional title to the nested
 * wrapper, which supplies a timestamp title when none is given and returns the plugin's boolean
 * result.
 */
using System.IO;
using UnityEngine;

public class EEPlugin {

		private static bool isMobile = (Application.platform == RuntimePlatform.IPhonePlayer);

		public static bool SaveScreenshotToCameraRoll(string filePath, string title = null)
		{
			return MobileWrapper.EESaveScreenShot(filePath, title);
		}

		private class MobileWrapper {
			/// <summary>
			/// Passes a null title, so the overload below builds a title from the current time.
			/// </summary>
			public static bool EESaveScreenShot(string filepath)
			{ return EESaveScreenShot(filepath, null); }
			public static bool EESaveScreenShot(string filepath, string title) {
				 if (string.IsNullOrEmpty(title)){
				        // The title is made from the local year, month, day, hour and minute,
				        // joined with dots and an underscore and not zero-padded.
				        title = System.DateTime.Now.Year + "." + System.DateTime.Now.Month + "." + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "." + System.DateTime.Now.Minute;
				    }

				Debug.Log("EESaveScreenShot: path=\"" + filepath + "\" title=" + title);
				// Only logs whether the file exists; the plugin is called either way.
				Debug.Log("path exists=" + File.Exists(filepath));
				
				AndroidJavaClass ajc = new AndroidJavaClass("com.brarenia.UnityGallerySavePlugin");
				AndroidJavaObject plugin = ajc.CallStatic<AndroidJavaObject>("instance");
				
				bool ret = plugin.Call<bool>("saveToGallery", filepath, title, 100, 0); //jpeg
				
				return ret;
			}
		}
}
