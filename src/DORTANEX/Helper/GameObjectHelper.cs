/*
 * Creates new GameObjects that carry a given MonoBehaviour, finds or lazily creates a scene-wide
 * instance of a component type, and toggles active state while tolerating null.
 */
using UnityEngine;

namespace DORTANEX.Helper
{
	//  Generic Helper class with all the utilities to gameobject manipulation and information access
	//  Works with base Unity API.
	
	public class GameObjectHelper
	{	
		
		public static GameObject CreateGameObjectWithComponent<T>(string name = "New Gameobject")
			where T : MonoBehaviour
		{
			GameObject toReturn = new GameObject(name);
			toReturn.AddComponent<T>();
			return toReturn;
			
		}
		
		public static T CreateGameObjectWithComponentReturnComponent<T>(string name = "New Gameobject")
			where T : MonoBehaviour
		{
			GameObject go = CreateGameObjectWithComponent<T>(name);
			if(go != null)
			{
				return go.GetComponent<T>();	
			}
			
			return default(T);
		}
		
		
		public static T GetInstanceOfComponent<T>() 
			where T : MonoBehaviour
		{
			//get the object of the type T we want to instantiate
			T instance = default(T);
			// FindObjectOfType only finds active objects. When none exists, a new object named
			// after the type plus _Instance is created, so later calls find and reuse that one.
			instance = (T)GameObject.FindObjectOfType(typeof(T));
			
			if(instance == null)
			{
				GameObject newTypeObject = GameObjectHelper.CreateGameObjectWithComponent<T>(typeof(T).ToString() + "_Instance");
				
				if(newTypeObject != null)
				{
					instance = newTypeObject.GetComponent<T>();
				}
			}
			
			return instance;
		}
		
		public static void SetActive( GameObject toSet, bool toState = true )
		{
			// A null target is ignored rather than throwing.
			if( toSet != null )
			{
				toSet.SetActive( toState );	
			}
		}
		
	}
}
