/*
 * Opens the device's mail handler with a prefilled message by building a mailto URL and passing it
 * to Application.OpenURL.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
    public class EEMailer : MonoBehaviour
    {
        public static void Email(string emailAddress, string emailSubject, string emailBody)
        {
            Debug.Log(emailBody);

            string escBody = WWW.EscapeURL(emailBody);

            string escSubject = WWW.EscapeURL(emailSubject);

            Debug.Log(escBody);

            escBody = ConvertSpacesToEmailFormat(escBody, "+");

            escSubject = ConvertSpacesToEmailFormat(escSubject, "+");

            Debug.Log(escBody);

            string emailURL = "mailto:" + emailAddress + "?subject=" + escSubject + "&body=" + escBody;

            Debug.Log(emailURL);

            Application.OpenURL(emailURL);
        }

        /// <summary>
        /// Each character is compared with check as a one-character string, so a check longer than
        /// one character never matches and the text comes back unchanged.
        /// </summary>
        public static string ConvertSpacesToEmailFormat(string bodyText, string check)
        {
            string result = string.Empty;

            foreach (char c in bodyText)
            {
                if ((c).ToString() == check)
                {
                    result += "%20";
                }
                else
                {
                    result += (c).ToString();
                }
            }

            return result;
        }
    }
}
