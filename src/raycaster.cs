/*
 * Casts a ray from a screen point through a camera and keeps the ray, the hit and the hit
 * GameObject in static fields shared by all instances. GetRaycastObject therefore returns the
 * result of the latest cast from anywhere, and disabling any instance clears it.
 */
using UnityEngine;

public class Raycaster : MonoBehaviour
{
    public static Ray _Ray;
    public static RaycastHit _Hit;
    public static GameObject _HitGameObject;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        _HitGameObject = null;
    }

    public static RaycastHit Raycast( Vector2 pos, Camera cam )
    {
        _HitGameObject = null;

        _Ray = cam.ScreenPointToRay( pos );

        // Hits beyond 10000 world units count as misses.
        if( Physics.Raycast( _Ray, out _Hit, 10000.0f ) )
        {
            _HitGameObject = _Hit.transform.gameObject;

            return _Hit;
        }

        // A miss leaves _HitGameObject null, which is how callers tell a miss from a hit.
        _HitGameObject = null;

        return _Hit;
    }

    public static GameObject GetRaycastObject()
    {
        if( _HitGameObject != null )
        {
            return _HitGameObject;
        }

        return null;
    }
}
