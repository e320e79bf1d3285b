/*
 * Shares the globe's radius, centre and lat/long offset through static getters backed by the most
 * recently awakened instance. When no instance exists, they fall back to radius 50 and zero
 * vectors.
 */
using UnityEngine;

public class IBar_WorldInformation : MonoBehaviour {
	
	static IBar_WorldInformation instance;

    public float WorldRadius; // In Centimetres
    public Vector3 WorldCentre;
    public Vector2 LatLongOffset;

    void Awake() {
        // Awake runs before any Start, so Start-time queries such as those in IBar_ContentCreator
        // see these inspector values. A later instance replaces this one.
        instance = this;
    }


    static float DefaultWorldRadius {
        get {
            return 50;
        }
    }

    static Vector2 DefaultLatLongOffset {
        get {
            return new Vector2(0f,0f);
        }
    }

    static Vector3 DefaultWorldCentre {
        get {
            return new Vector3(0f,0f,0f);
        }
    }

    public static float GetWorldRadius() {
        if (instance != null) return instance.WorldRadius; 
        return DefaultWorldRadius;
    }

    public static Vector2 GetLatLongOffset() {
        if (instance != null) return instance.LatLongOffset;
        return DefaultLatLongOffset;
    }
    public static Vector3 GetWorldCentre() {
        if (instance != null) return instance.WorldCentre;
        return DefaultWorldCentre;
    }
}
