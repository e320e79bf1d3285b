/*
 * Splits comma separated text: ParseString cuts a text at a delimiter (a line break for the rows, a
 * comma for the fields) and trims each piece of its spaces and carriage returns.
 */
using System;

namespace DORTANEX.Helper
{
	public class CSVHelper
	{
		public static string[] ParseString(string text, string delimiter)
		{
			if (text == null)
			{
				return new string[0];
			}

			string[] pieces = text.Split(new string[] { delimiter }, StringSplitOptions.None);
			for (int i = 0; i < pieces.Length; i++)
			{
				pieces[i] = pieces[i].Trim(' ', '\t', '\r', '\n');
			}
			return pieces;
		}
	}
}
