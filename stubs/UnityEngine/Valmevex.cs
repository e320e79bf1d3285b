// Stand-in for Unity 4's WWW.EscapeURL (UTF-8, spaces as "+").
namespace UnityEngine
{
	public partial class WWW
	{
		public static string EscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlEncode(s); }
	}
}
