/*
 * Gives each component type T one shared instance, reached through SharedInstance. The first read
 * reuses a T already in the scene, or else builds a hidden, unsaved GameObject carrying a new T,
 * and then calls InitSingleton. OnDestroy clears the cached instance and blocks re-creation, so a
 * read during teardown returns null instead of spawning a fresh object.
 */
using UnityEngine;
public abstract class EESingletonMonoBehaviour<T, I> : MonoBehaviour where T : EESingletonMonoBehaviour<T, I>, I
{
	private static float TimeDestroyed = 0; // for certain platform we need to make sure we DO NOT CREATE THE SINGLETON after the Singleton was destroyed
	private static bool CanCreate = true;
	private static T Instance = null;
	protected EESingletonMonoBehaviour() {} // protect this constructor, so only the constructors T can have will be used from your child classes
	
	public static I SharedInstance
	{
		get
		{			
			// Time.time does not change within a frame, so creation stays blocked only for the
			// rest of the frame in which OnDestroy ran. From the next frame on, an instance may be
			// found or built again.
			if(Time.time > TimeDestroyed)
			{
				CanCreate = true;
			}
			
			// try to find an instance of T in the scene
			if(CanCreate && Instance == null)
			{
				Instance = FindObjectOfType(typeof(T)) as T; // try to find if there is already an instance of T in the scene
			
				// if none exist, create one
				if(Instance == null)
				{
					// create a gameobject we can attach this behaviour to
					Instance = new GameObject(typeof(T).Name + ".Singleton").AddComponent<T>();
				
					// Make sure the singleton will not be deleted (this can be removed if you want it to be deleted when changing scenes)
					
					if(Instance != null) 
					{
						Instance.hideFlags = HideFlags.HideAndDontSave;
					}
				}
				
				// Perform custom initialisation if legit
				if(Instance != null) 
				{
					Instance.InitSingleton();
				}
			}
			
			return Instance;
		}
	}
	
	// Can be implemented in subclasses, used like a constructor would be used (only called when an instance is created). NOTE: do not call base.InitSingleton()
	public virtual void InitSingleton() {}
	
	virtual protected void OnDestroy()
	{
		Instance = null;
		
		// for certain platform we need to make sure we DO NOT CREATE THE SINGLETON after this instance was destroyed
		CanCreate = false;
		TimeDestroyed = Time.time;
	}
}
