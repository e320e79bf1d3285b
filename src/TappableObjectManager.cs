/*
 * On each left mouse press, casts from the pointer through mainCamera and calls Perform on the
 * TappableObject of the GameObject that Raycaster reports.
 */
using UnityEngine;

public class TappableObjectManager : MonoBehaviour
{
    public Camera mainCamera;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && mainCamera != null)
        {
            CheckTappable(mainCamera);
        }
    }

    private void CheckTappable(Camera cam)
    {
        Raycaster.Raycast(Input.mousePosition, cam);

        GameObject hitObject = Raycaster.GetRaycastObject();

        if (hitObject != null)
        {
            // Only the reported object itself is checked, so a TappableObject on a parent is not
            // found.
            TappableObject tapObj = hitObject.GetComponent<TappableObject>();
            if (tapObj != null)
            {
                tapObj.Perform();
            }
        }
    }
}
