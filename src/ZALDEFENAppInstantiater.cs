/*
 * When its marker is found, creates a game from a Resources prefab as a child, only while no game
 * exists. OnGameDestroyed with the same marker name destroys that game and clears the reference.
 */
using UnityEngine;

public class ZALDEFENAppInstantiater : MonoBehaviour {

public string pathToResource;
public string markerName;
public GameObject refToInstantiatedGame;

	void Start () {
	
	
	}
	
	void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so the static events don't call a
		// disabled or destroyed instance.
		TECARGameTrackableEventHandler.OnTrackingFoundEx += OnTrackingFound;
		TECARGameModuleManager.OnGameDestroyed += OnGameDestroyed;
		
	}
	
	void OnDisable()
	{
		TECARGameTrackableEventHandler.OnTrackingFoundEx-= OnTrackingFound;
		TECARGameModuleManager.OnGameDestroyed -= OnGameDestroyed;
	}
	void OnTrackingFound(string name)
	{
		if(name == markerName && refToInstantiatedGame == null)
		{
			// Load the prefab
			refToInstantiatedGame = Resources.Load(pathToResource) as GameObject;
			refToInstantiatedGame = Instantiate(refToInstantiatedGame,transform.position, Quaternion.identity) as GameObject;
			refToInstantiatedGame.transform.parent = transform;
			TECARGame tarGame = refToInstantiatedGame.GetComponent<TECARGame>();
			TECARGameModuleManager.Instance.FindNewGames();
			if(tarGame != null)
			{
				TECARGameModuleManager.Instance.InitialiseGame(tarGame);
			}
		}
	}
	

	void OnGameDestroyed(string name)
	{
		if(name == markerName)
		{
			Destroy(refToInstantiatedGame);
			refToInstantiatedGame = null;
		}
	}
}
