/*
 * Configurable module that claims trackables listed by GameObject reference or by name. When
 * started, it creates one content instance from a prefab or a Resources path, and when ended, it
 * destroys that instance. Each time tracking is found, it snaps its own transform to the
 * trackable's GameObject. The content is parented with an identity local transform, so it follows
 * the module wherever the module is moved.
 */
using UnityEngine;

namespace DORTANEX.AR
{
public class ARModule_Basic : MonoARModule 
{
	public GameObject[] RelevantTrackables = null;
	public string[] RelevantTrackableNames = null;
	
	public GameObject PrefabToInstantiate = null;
	public string ResourcePathToInstantiate = null;

	public bool ModuleCanBeReplacedByOtherModule = true;
	public bool ModuleShouldDeactivateOnTrackingLost = true;
	
	public bool MatchTrackablePosition = true;
	public bool MatchTrackableRotation = true;
	public bool MatchTrackableScale = true;
	
	
	private GameObject instantiatedContent;
	
	
	//CanHandleTrackable: DEFAULT IN MonoARModule
	protected override bool CanHandleTrackable(IARTrackable trackable)
	{
		// GameObject references are checked before names, and the first match returns true. If
		// both arrays are null or nothing matches, the module declines. ARModuleManager never asks
		// with a null trackable.
		if(RelevantTrackables != null)
		{
			for(int i = 0; i < RelevantTrackables.Length; i++)
			{
				if(RelevantTrackables[i] == trackable.GameObject)
				{
					return true;
				}
			}
		}
		
		if(RelevantTrackableNames != null)
		{
			for(int i = 0; i < RelevantTrackableNames.Length; i++)
			{
				if(RelevantTrackableNames[i] == trackable.Name)
				{
					return true;
				}
			}
		}
		
		return false;
	}// protected override bool CanHandleTrackable(IARTrackable trackable)
	
	protected override bool CanBeReplacedByOtherModule
	{
		get { return ModuleCanBeReplacedByOtherModule; }
	}
	
	protected override bool ShouldActivateOnTrackingFound
	{
		get { return true; }
	}
	
	protected override bool ShouldDeactivateOnTrackingLost
	{ get { return ModuleShouldDeactivateOnTrackingLost; } }



	protected override void StartModule()
	{
		InstantiateContent();
	}
	
	protected override void EndModule()
	{
		DestroyModuleContent();
	}
	
	
	 /// <summary>
	 /// Copies the trackable's world position and rotation, but its local scale, onto this module's
	 /// transform. A null trackable, or one without a GameObject, leaves the transform as it is.
	 /// </summary>
	 protected override void TrackingFound(IARTrackable trackable)
	 {
		 GameObject gameObjectTrackable = trackable != null ? trackable.GameObject : null;
		 
		 if (gameObjectTrackable != null) {
			if (MatchTrackablePosition) transform.position = gameObjectTrackable.transform.position;
			if (MatchTrackableRotation) transform.rotation = gameObjectTrackable.transform.rotation;
			if (MatchTrackableScale) transform.localScale = gameObjectTrackable.transform.localScale;
		 }
	 }// protected override void TrackingFound(IARTrackable trackable)
	
	
	private void InstantiateContent()
	{
		// Destroys any earlier instance first, so repeated starts keep at most one copy.
		DestroyModuleContent();
		
		//Instantiate the prefab if available
		GameObject prefabToUse;
		
		// The prefab field wins over the resource path. A resource that is missing or is not a
		// GameObject gives null, and nothing is created.
		if (PrefabToInstantiate != null) prefabToUse = PrefabToInstantiate;
		else if (!string.IsNullOrEmpty(ResourcePathToInstantiate)) prefabToUse = Resources.Load(ResourcePathToInstantiate) as GameObject;
		else prefabToUse = null;
		
		if (prefabToUse != null) {
			instantiatedContent = Instantiate(prefabToUse) as GameObject;
			instantiatedContent.transform.parent = transform;
			instantiatedContent.transform.localPosition = Vector3.zero;
			instantiatedContent.transform.localRotation = Quaternion.identity;
			instantiatedContent.transform.localScale = Vector3.one;
		}
	}// private void InstantiateContent()
	
	private void DestroyModuleContent()
	{ 
		if (instantiatedContent != null) {
			Destroy(instantiatedContent);
			instantiatedContent = null;
		}
	}// private void DestroyModuleContent()
}

}// namespace DORTANEX.AR
