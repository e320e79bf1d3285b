/*
 * Loads an asset of the requested type from a Resources path. By default it returns a new
 * instantiated copy rather than the loaded asset itself, and an empty or null path gives null.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	public class EEResourceHelper
	{
		public EEResourceHelper()
		{
		}

		public static GameObject LoadResourceFromPath(string path, bool shouldInstantiate = true)
		{
			return LoadResourceFromPath<GameObject>(path, shouldInstantiate);
		}

		public static T LoadResourceFromPath<T>(string path, bool shouldInstantiate = true) where T : Object
		{
			T loadedRes = null;
			if(string.IsNullOrEmpty(path) == false)
			{
				// The as cast gives null when the loaded object is not a T, and that null also
				// skips instantiation below.
				loadedRes = Resources.Load(path, typeof(T)) as T;
			}
			if(shouldInstantiate && loadedRes != null)
			{
				loadedRes = (T)Object.Instantiate(loadedRes);
			}
			return loadedRes;
		}
	}
}
