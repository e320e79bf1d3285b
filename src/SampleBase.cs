/*
 * Caches the required SampleUI in Awake so that Start, which runs later, can push the subclass's
 * help text into it. The class also offers static helpers for screen-to-world conversion and
 * picking.
 */
using UnityEngine;

[RequireComponent(typeof(SampleUI))]
public class SampleBase : MonoBehaviour
{
    private SampleUI ui;

    protected virtual string GetHelpText()
	{
		return string.Empty;
	}

    public SampleUI UI
    {
        get
        {
            return ui;
        }
    }

    protected virtual void Awake()
    {
        ui = GetComponent<SampleUI>();
    }

    protected virtual void Start()
    {
        ui.helpText = GetHelpText();
    }

    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // The ray is intersected with the z = 0 plane: an origin at z -10 moving 0.5 per unit
        // gives a distance of 20.
        float dist = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(dist);
    }

    public static GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }

        return null;
    }
}
