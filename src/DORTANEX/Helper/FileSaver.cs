/*
 * Writes bytes to a file, creating missing folders. An existing file is kept unless overwrite is
 * asked for; the result says whether the file now holds the bytes.
 */
using System;
using System.IO;
using UnityEngine;

namespace DORTANEX.Helper
{
	public class FileSaver
	{
		public static bool SaveFile(byte[] bytes, string filePath, bool overwrite = false)
		{
			if (bytes == null || string.IsNullOrEmpty(filePath))
			{
				return false;
			}

			try
			{
				if (File.Exists(filePath) && !overwrite)
				{
					return false;
				}

				string directory = Path.GetDirectoryName(filePath);
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}

				File.WriteAllBytes(filePath, bytes);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogWarning("FileSaver.SaveFile: failed to write " + filePath + ": " + e.Message);
				return false;
			}
		}

		public static bool SaveFile(byte[] bytes, string directory, string fileName, out string savedFilePath, bool overwrite = false)
		{
			savedFilePath = Path.Combine(directory, fileName);
			return SaveFile(bytes, savedFilePath, overwrite);
		}
	}
}
