/*
 * Builds the globe's content once at Start. It creates one empty GameObject list per node type,
 * then instantiates a prefab for each node from IBar_Data_Node.HQNodes at its latitude and
 * longitude on the sphere described by IBar_WorldInformation. Finally it spawns RingPrefab arcs
 * between fixed coordinate pairs. Placed nodes are filed by type so that GetGameObjectsForNodeType
 * can hand them out.
 */
using UnityEngine;
using System.Collections.Generic;
using DORTANEX.Helper;


public class IBar_ContentCreator : MonoBehaviour {

    /// <summary>
    /// Filled by InitNodeDictionary before PopulateWorld, with one list per IBar_NodeType value.
    /// </summary>
    Dictionary<IBar_Data_Node.IBar_NodeType, List<GameObject>> nodeGameObjects;

    public Transform WorldCentre;
    public Transform ContentParent;

    public GameObject RingPrefab;
    #region Monobehavioural
	
    // Update is called once per frame
	void Update () {
    }

    void Start() {
        init();
    }
    void OnEnable() {
        registerListeners();
    }
    void OnDisable() {
        unregisterListeners();
    }
    #endregion
    #region INITS
    private void init() {
        if (WorldCentre == null) {
            WorldCentre = transform;
        }

        // Must run before PopulateWorld, which adds to these lists by key.
        InitNodeDictionary();        
        
		// Populates nodes in the world
        PopulateWorld();        
        PlaceRings();
    }
    private void registerListeners() {
    }
    private void unregisterListeners() {
    }
    
    #endregion
    
    #region API
    
    /// <summary>
    /// Returns the stored list itself, so changes made by the caller show up in later calls. An
    /// unknown type, or a call before Start, gets a new empty list.
    /// </summary>
    public List<GameObject> GetGameObjectsForNodeType(IBar_Data_Node.IBar_NodeType forType) {
        List<GameObject> foundList = null;

        if (nodeGameObjects != null && nodeGameObjects.ContainsKey(forType)) {
            foundList = nodeGameObjects[forType];
        }

        if (foundList == null) {
            foundList = new List<GameObject>();
        }

        return foundList;
    }
    #endregion
    #region Helpers	
	
    private void PopulateWorld() {
        List<IBar_Data_Node> nodeData = IBar_Data_Node.HQNodes();
		

        Vector3 worldCentre = IBar_WorldInformation.GetWorldCentre();

        foreach (IBar_Data_Node node in nodeData) {

            string folderPath = node.ResourcePath();
            // Types with no resource path, including Unknown, are skipped without instantiating
            // anything.
            if (!string.IsNullOrEmpty(folderPath)) {

                GameObject placedObj = (GameObject)GameObject.Instantiate(Resources.Load(folderPath));

                //Rename to readable name
                placedObj.name = string.IsNullOrEmpty(node.Name) ? "UnknownNode" : node.Name;

                // Positions
                Transform tx = placedObj.transform;

                // The shared lat/long offset is subtracted first, turning every node by the same
                // amount. The unit direction is then scaled by the world radius and added to the
                // world centre, with the node facing outward along it.
                Vector3 pointOnSphere = LatLongHelper.GetPointOnSphere(node.LatLong - IBar_WorldInformation.GetLatLongOffset());
                tx.rotation = Quaternion.LookRotation(pointOnSphere, Vector3.up);
                tx.position = worldCentre + pointOnSphere * IBar_WorldInformation.GetWorldRadius();
                tx.parent = ContentParent;

                // A type missing from the dictionary throws here and is only logged, so the object
                // stays placed but is not returned by GetGameObjectsForNodeType.
                try {
                    nodeGameObjects[node.NodeType].Add(placedObj);
                }
                catch (System.Exception ex) {
                    Debug.Log("IBar_ContentCreator.PopulateWorld Error: " + ex.Message);
                }
                
            }

        }


    }

    /// <summary>
    /// Each call spans one arc between two latitude, longitude pairs in degrees; only the eleventh
    /// call sets the debug flag.
    /// </summary>
    private void PlaceRings() {

        Vector2 from;
        Vector2 to;
        
        from = new Vector2(-37.80953f, 144.9700f);
        to = new Vector2(35.689487f, 139.691710f);
        PlaceRing(from, to);

        from = new Vector2(-37.80953f, 144.9700f); 
        to = new Vector2(1.352083f, 103.819840f);
        PlaceRing(from, to);

        from = new Vector2(-37.80953f, 144.9700f); 
        to = new Vector2(40.71435f, -74.005974f);
        PlaceRing(from, to);
                
        from = new Vector2(35.689487f, 139.691710f);
        to = new Vector2(31.230392f, 121.473700f); 
        PlaceRing(from, to);

        from = new Vector2(31.230392f, 121.473700f); 
        to = new Vector2(39.904030f, 116.407524f);
        PlaceRing(from, to);

        from = new Vector2(31.230392f, 121.473700f);
        to = new Vector2(23.129164f, 113.264435f); 
        PlaceRing(from, to);

        from = new Vector2(23.129164f, 113.264435f); 
        to = new Vector2(1.352083f, 103.819840f);
        PlaceRing(from, to);

        from = new Vector2(1.352083f,103.819840f); 
        to = new Vector2(12.971599f, 77.594570f);
        PlaceRing(from, to);

        from = new Vector2(1.352083f, 103.819840f); 
        to = new Vector2(19.075983f,72.877655f);
        PlaceRing(from, to);

        from = new Vector2(1.352083f, 103.819840f); 
        to = new Vector2(28.635307f,  77.224960f);
        PlaceRing(from, to);


        from = new Vector2(51.511215f, -0.119824f); 
        to = new Vector2(40.71435f, -74.005974f);
        PlaceRing(from, to, true);

        from = new Vector2(51.511215f, -0.119824f); 
        to = new Vector2(28.635307f, 77.224960f);
        PlaceRing(from, to);
    }
    #region Setups
    /// <summary>
    /// Rebuilds the dictionary with an empty list for each IBar_NodeType value, so every type that
    /// has a resource path has a key.
    /// </summary>
    private void InitNodeDictionary() {
        nodeGameObjects = new Dictionary<IBar_Data_Node.IBar_NodeType, List<GameObject>>();
        try {
            System.Array types = System.Enum.GetValues(typeof(IBar_Data_Node.IBar_NodeType));

            for (int i = 0; i < types.Length; i++) {
                nodeGameObjects.Add((IBar_Data_Node.IBar_NodeType)types.GetValue(i), new List<GameObject>());
            }
        }
        catch (System.Exception ex) {
            Debug.Log("IBar_ContentCreator.InitNodeDictionary Error: " + ex.Message);
        }
    }

    #endregion
    #region Rings
    private void PlaceRing(Vector2 latLongA, Vector2 latLongB, bool debug = false) {
        // Example: averaging longitudes 170 and -170 gives 0. Because they differ in sign and
        // their magnitudes sum to 340, which is over 180, the midpoint becomes -180. This value
        // feeds only the debug log.
        Vector2 midLatLong = (latLongA + latLongB) / 2;
        if (latLongA.y < 0 != latLongB.y < 0) {
            midLatLong.y = (Mathf.Abs(latLongA.y) + Mathf.Abs(latLongB.y)) > 180 ? midLatLong.y - 180 : midLatLong.y;
        }
        Vector3 pointA, pointB, midPoint;
        Vector3 ringScale, ringPosition;
        Quaternion ringRotation;
        float worldRadius = IBar_WorldInformation.GetWorldRadius();

        // Circle points on Vc, and mid Vt
        GameObject ring = (GameObject)Instantiate(RingPrefab);
        pointA = LatLongHelper.GetPointOnSphere(latLongA - IBar_WorldInformation.GetLatLongOffset());
        pointB = LatLongHelper.GetPointOnSphere(latLongB - IBar_WorldInformation.GetLatLongOffset());
        midPoint = (pointA + pointB).normalized;

        Vector3 circleCentre = Vector3.zero;

        // Average Point
        Vector3 midPointOnCircle = (pointA + pointB) / 2;

        // True Direction of midpoint from centre
        Vector3 trueMidDir = (midPointOnCircle - circleCentre).normalized;

        // Distance To S
        float distanceToNearPoint = Vector3.Distance(circleCentre, pointA);
        // Distance To M
        float distanceToMidPoint = Vector3.Distance(circleCentre, midPointOnCircle);

        // Example: for points 90 degrees apart, such as (1,0,0) and (0,1,0), the chord midpoint
        // lies 0.707 from the centre, so the ring centre sits at 0.354 in the same direction.
        float distFromCentreToCircle = distanceToMidPoint * 0.5f; // jammed half way
        // True mid point on circle
        Vector3 trueMidPointOnCircle = circleCentre + trueMidDir * distFromCentreToCircle;

        // Distance from midCircle to true point
        float trueMidToTruePoint = Vector3.Distance(trueMidPointOnCircle, pointA);

        // Continuing the example, the distance from (0.25,0.25,0) to A is 0.79, so x and z scale
        // to 1.58 world radii, 79 at the default radius of 50. The y scale stays at 0.45 radius
        // whatever the span.
        ringScale = Vector3.one * (2 * trueMidToTruePoint * worldRadius);
        ringScale.y = worldRadius * 0.45f;

        ringPosition = trueMidPointOnCircle * worldRadius;

        // Calculate Rotation
        ringRotation = Quaternion.LookRotation(Vector3.zero - midPoint, Vector3.Cross(pointB, pointA));

        // Apply to GO
        ring.transform.rotation = ringRotation;
        // The rotation above points the ring's forward axis from the arc midpoint toward the
        // centre, with its up axis along B cross A, normal to the plane holding both points.
        ring.transform.position = ringPosition;
        ring.transform.localScale = ringScale;


        // When debug is set, this logs the normalised endpoints and midpoint and draws the three
        // directions and the chord in the scene view for 50 seconds.
        if (debug) {
            Debug.Log(latLongA + " | " + LatLongHelper.CalculateLatLongFromAngles(latLongA));
            Debug.Log(latLongB + " | " + LatLongHelper.CalculateLatLongFromAngles(latLongB));
            Debug.Log(midLatLong + " | " + LatLongHelper.CalculateLatLongFromAngles(midLatLong));

            Debug.DrawLine(IBar_WorldInformation.GetWorldCentre(), pointA * 1000, Color.green, 50);
            Debug.DrawLine(IBar_WorldInformation.GetWorldCentre(), pointB * 1000, Color.red, 50);
            Debug.DrawLine(IBar_WorldInformation.GetWorldCentre(), midPoint * 1000, Color.blue, 50);

            Debug.DrawLine(ringPosition, (pointB - pointA) * 1000, Color.magenta, 50);

        }
    }
    #endregion
    #endregion
}
