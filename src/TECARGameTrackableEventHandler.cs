/*
 * Connects a Vuforia trackable to game content. It registers for tracking changes and treats
 * DETECTED or TRACKED as found and any other status as lost. Found raises OnTrackingFoundEx with
 * the trackable's name and reactivates what lost turned off. Lost raises OnTrackingLostEx and
 * deactivates the children. Start runs the lost path so content stays hidden until the marker is
 * first seen, and editor-only buttons run both paths by hand.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class TECARGameTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler {
    #region PRIVATE_MEMBER_VARIABLES
 
    public TrackableBehaviour mTrackableBehaviour;
	/// <summary>
	/// Static, so every subscriber hears every marker and must compare the name it receives.
	/// </summary>
	public static System.Action<string> OnTrackingFoundEx;
	public static System.Action<string> OnTrackingLostEx;
	System.Collections.Generic.List<Transform> mDisabledTransforms = new System.Collections.Generic.List<Transform>();
    #endregion // PRIVATE_MEMBER_VARIABLES
    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
		OnTrackingLost();
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
	
    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
        TrackableBehaviour.Status previousStatus,
        TrackableBehaviour.Status newStatus)
    {
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
    }

    public void OnTrackingFound()
    {
		if(OnTrackingFoundEx != null)
		{
			OnTrackingFoundEx(mTrackableBehaviour.TrackableName);
		}
		
		foreach (Transform transform in mDisabledTransforms)
		{
			if(transform != null)
			{
				transform.active = true;
			}
		}
		mDisabledTransforms.Clear();
		
    }

    public void OnTrackingLost()
    {
		if(OnTrackingLostEx != null)
		{
			OnTrackingLostEx(mTrackableBehaviour.TrackableName);
		}

		
        Transform[] transforms = GetComponentsInChildren<Transform>();
		
        //Disable all of the things.
        foreach (Transform transform in transforms)
        {
			// GetComponentsInChildren includes this object, so the name check keeps the root
			// active; objects tagged ModuleAR also stay on.
			if(transform.name != gameObject.name && transform.tag != "ModuleAR")
			{
				mDisabledTransforms.Add(transform);
				transform.active = false;
			}
			else
			{
			}
        }
		
		
    }

    #endregion // PUBLIC_METHODS
 
    #region PRIVATE_METHODS
	
	void OnGUI()
	{
		if(Application.isEditor)
		{
			if(GUI.Button(new Rect(0,50,100,20),"On"))
			{
				OnTrackingFound();
			}
			
			if(GUI.Button(new Rect(200,50,100,20),"Off"))
			{
				OnTrackingLost();
			}
		}
	}
    #endregion // PRIVATE_METHODS
}
