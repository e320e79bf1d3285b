/*
 * The app's writable folders, each ending in a slash so that file names can be appended.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class FilePathHelper
	{
		public static string TempCachePath { get { return Application.temporaryCachePath + "/"; } }
		public static string DocumentsPath { get { return Application.persistentDataPath + "/"; } }
	}
}
