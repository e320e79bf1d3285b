/*
 * A component holding a public address string and a private flag.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class PushNotification : MonoBehaviour
	{
		public string address;
		private bool tokenSent = false;
	}
}
