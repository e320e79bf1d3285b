/*
 * Converts between latitude and longitude in degrees and unit directions. Here 0,0 is +z, positive
 * longitude turns toward -x and positive latitude toward +y. Angles are normalised to -90..90 and
 * -180..180.
 */
using UnityEngine;

public class LatLongHelper {
    
    public static Vector2 CalculateLatLong( Vector3 fromPointOnSphere ) {

        Vector2 tempLatLong = new Vector2();

        tempLatLong.x = Vector3.Angle(fromPointOnSphere, new Vector3(fromPointOnSphere.x, 0, fromPointOnSphere.z));
        if(fromPointOnSphere.y < 0) {
            tempLatLong.x = -tempLatLong.x;
        }

        tempLatLong.y = Vector3.Angle(new Vector3(0, 0, 1), new Vector3(fromPointOnSphere.x, 0, fromPointOnSphere.z));
        if(fromPointOnSphere.x > 0) {
            tempLatLong.y = -tempLatLong.y;
        }

        tempLatLong = CalculateLatLongFromAngles(tempLatLong);

        return tempLatLong;
    }
    /// <summary>
    /// Adds the offset after conversion, then normalises again.
    /// </summary>
    public static Vector2 CalculateLatLong(Vector3 fromPointOnSphere, Vector2 withOffset) {       
        return CalculateLatLongFromAngles( CalculateLatLong(fromPointOnSphere) + withOffset );
    }
    public static Quaternion ConvertLatLong(Vector2 latLong) {
        return ConvertLatLong(latLong, Vector2.zero);
    }
    
    public static Quaternion ConvertLatLong(Vector2 latLong, Vector2 latLongOffset) {
        // The fixed 1-degree z roll does not move the forward vector that GetPointOnSphere
        // rotates.
        return Quaternion.Euler(new Vector3(-latLong.x + latLongOffset.x, -latLong.y + latLongOffset.y, 1));
    }

    public static Vector3 GetPointOnSphere(Vector2 latLong) {
        Vector3 pointOnSphere = ConvertLatLong(latLong) * new Vector3(0, 0, 1);
        return pointOnSphere;
    }
	
    public static Vector2 CalculateLatLongFromAngles(Vector2 latLongAngles) {
        Vector2 val = latLongAngles;        
        while(val.x <= -180 || val.x > 180) {
            val.x += val.x > 0 ? -360 : 360;
        }
        // Example: (100, 190) wraps y to -170 and folds x to 180 - 100 = 80, so a latitude past
        // the pole reads as its mirror.
        if(val.x > 90) {
            val.x = 180 - val.x;
        }
        else if(val.x < -90) {
            val.x = -180 - val.x;
        }
        while(val.y <= -180 || val.y > 180) {
            val.y += val.y > 0 ? -360 : 360;
        }
        return val;
    }
}
