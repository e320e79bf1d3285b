/*
 * Shows or hides the Content objects as Vuforia reports this marker found or lost, and broadcasts
 * each change by trackable name. Start registers with the TrackableBehaviour on the same
 * GameObject, then takes the lost path, so content starts hidden and listeners get an initial lost
 * call.
 */
using System;
using UnityEngine;

public class ValmevexTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    #region PUBLIC_MEMBER_VARIABLES

    public TrackableBehaviour mTrackableBehaviour;
    public GameObject[] Content;

    // Simple delegates used to convey info back to containing manager class
    public static Action<string> OnTrackingFoundEx;
    /// <summary>
    /// These actions are static, so a single subscriber hears every handler instance; the name
    /// string tells the markers apart.
    /// </summary>
    public static Action<string> OnTrackingLostEx;

    #endregion // PUBLIC_MEMBER_VARIABLES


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

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Both DETECTED and TRACKED count as found; any other status hides the content.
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

    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        // On found, content is shown before listeners are told. On lost, listeners are told before
        // content is hidden.
        TurnContentToState(Content, true);

        if (OnTrackingFoundEx != null)
        {
            OnTrackingFoundEx(mTrackableBehaviour.TrackableName);
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

    }

    private void OnTrackingLost()
    {
        if (OnTrackingLostEx != null)
        {
            OnTrackingLostEx(mTrackableBehaviour.TrackableName);
        }

        TurnContentToState(Content, false);

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    private void Update()
    {
        // Keys A and B run the lost and found paths by hand, without a marker.
        if(Input.GetKeyDown(KeyCode.A))
            OnTrackingLost();
        else if (Input.GetKeyDown(KeyCode.B))
            OnTrackingFound();

    }

    /// <summary>
    /// Null slots in the array are skipped.
    /// </summary>
    private static void TurnContentToState(GameObject[] contentToAffect, bool toState)
    {
        for (int i = 0; i < contentToAffect.Length; i++)
        {
            GameObject affectObj = contentToAffect[i];
            if (affectObj != null)
            {
                affectObj.SetActive(toState);
            }
        }
    }

    #endregion // PRIVATE_METHODS
}
