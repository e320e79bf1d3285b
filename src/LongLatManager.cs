/*
 * When a TextMesh is present and the shared static string is non-empty, Update splits that string
 * on a comma into two numbers, with parse errors caught. The static helpers convert between a
 * point and latitude/longitude in degrees, with the +z axis at 0,0.
 */
using UnityEngine;

public class LongLatManager : MonoBehaviour {

    TextMesh _TextMesh;

	// Use this for initialization
	void Start () {
        _TextMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	
	}
	
	// Update is called once per frame
	void Update () {
        if (_TextMesh != null && !string.IsNullOrEmpty(_LonLatForGlobe))
        {
            char[] chararcterstoRemove = new char[] { ',' };
            try
            {
                string[] lonlatarray = _LonLatForGlobe.Split(chararcterstoRemove);

                if (lonlatarray.Length == 2)
                {
                    // float.Parse follows the current culture, and any exception it throws is
                    // caught by the empty catch.
                    float lon = float.Parse(lonlatarray[0]);
                    float lat = float.Parse(lonlatarray[1]);
                }
            }
            catch
            {
               }
        }
	}

    public static string CartesianToPolar(Vector3 point)
    {

        Vector2 polar;
        //calc longitude
        polar.y = Mathf.Atan2(-point.x, point.z);

        //latitude
        float xzLen = new Vector2(-point.x, point.z).magnitude;
        // Latitude is the elevation above the xz plane: (0,1,0) gives 90.
        polar.x = Mathf.Atan2(point.y, xzLen);

        polar *= Mathf.Rad2Deg;

        // The result is "latitude,longitude" in degrees, formatted with the current culture.
        return string.Empty + polar.x + "," + polar.y;
    }
    
    public static Vector3 PolarToCartesian(Vector2 polar)
    {

        Vector3 point = new Vector3(0, 0, 1);
        Quaternion rotation = Quaternion.Euler(-polar.x,-polar.y, 1);
       
        return rotation * point;
    }

    public static string _LonLatForGlobe;
}
