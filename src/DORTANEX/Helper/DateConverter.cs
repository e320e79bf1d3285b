/*
 * Turns a date's text (as DateTime.ToString() writes it) into a UTC ISO 8601 text for the db, so
 * stored dates read back as the same time and sort in time order.
 */
using System;
using System.Globalization;

namespace DORTANEX.Helper
{
	public class DateConverter
	{
		public static string ConvertToUTC(string dateTime)
		{
			DateTime parsed = DateTime.Parse(dateTime, CultureInfo.CurrentCulture);
			return parsed.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
		}
	}
}
