using UnityEngine;

/// <summary>
/// A simpler, more direct take on the look at function to an object.
/// This script is attached to a label game object in order to make sure it's always facing the camera
/// at all times.
/// </summary>
public class LookAtCamera: MonoBehaviour
{
    public GameObject ToLookAt; // The object to look at, sets it to the main camera if left empty when enabled
    public Vector3 Axis = new Vector3(0.0f,1.0f,0.0f); // The Axis we look across the most.
    
    /// <summary>
    /// The looking at function which gets called each update.
    /// </summary>
    void Update()
    {
        if(ToLookAt != null)
        {
            // first normalise the input
            Axis.Normalize();
            Plane p = new Plane(Axis, transform.position);
    
            // now translate the position to look directly at, 
            // to the be the closest point to the current object in terms of the Axis given.
            Vector3 newLookAt = ToLookAt.transform.position + (-Axis) * p.GetDistanceToPoint(ToLookAt.transform.position);
    
            // now call the normal lookAt function.
            transform.LookAt(newLookAt, Axis);
        }
    }
    
    void OnEnable()
    {
    	if(ToLookAt == null)
    	{
        	ToLookAt = Camera.main.gameObject;
    	}
    }
}
