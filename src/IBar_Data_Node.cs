/*
 * Describes one globe marker (a name, a latitude and longitude in degrees, and a type) and maps
 * each type to its prefab path. HQNodes builds the marker list from a CSV text resource.
 * ResourcePath lets callers resolve a node's prefab without switching on the type themselves.
 */
using UnityEngine;
using System.Collections.Generic;
public class IBar_Data_Node {

    public string Name;
    public IBar_NodeType NodeType;

    public Vector2 LatLong;

    public IBar_Data_Node(string withName, Vector2 withLatLong) {
        Init(withName, withLatLong, IBar_NodeType.Unknown);
    }
    public IBar_Data_Node(string withName, Vector2 withLatLong, IBar_NodeType ofType) {
        Init(withName, withLatLong, ofType);        
    }
    private void Init(string withName, Vector2 withLatLong, IBar_NodeType ofType) {
        Name = withName;
        LatLong = withLatLong;
        NodeType = ofType;
    }

    /// <summary>
    /// Fixed sample nodes, all named "Dummy", one for each type other than Unknown.
    /// </summary>
    public static List<IBar_Data_Node> DummyNodes() {
        List<IBar_Data_Node> nodeData = new List<IBar_Data_Node>{
            new IBar_Data_Node("Dummy", new Vector2(-33.9f, 151.2f), IBar_NodeType.ServiceAvaliable),
            new IBar_Data_Node("Dummy", new Vector2(-30.2f, 115.9f), IBar_NodeType.ConstructionCommenced),
            new IBar_Data_Node("Dummy", new Vector2(51.5f, -0.1f), IBar_NodeType.ConstructionIn1Year),            
            new IBar_Data_Node("Dummy", new Vector2(35.7f, 139.7f), IBar_NodeType.ConstructionIn3Years),
            new IBar_Data_Node("Dummy", new Vector2(40.7f, -74.0f), IBar_NodeType.ElteraHQ)
        };

        return nodeData;
    }


    public enum IBar_NodeType {
        Unknown,
        ServiceAvaliable,
        ConstructionCommenced,
        ConstructionIn1Year,
        ConstructionIn3Years,
        ElteraHQ
    }

    /// <summary>
    /// Unknown, and any integer cast to the enum that matches no member, fall through to null,
    /// which PopulateWorld treats as place nothing.
    /// </summary>
    public static string ResourcePathForType(IBar_NodeType forType) {
        switch (forType) {
		case IBar_NodeType.Unknown: break;
        case IBar_NodeType.ServiceAvaliable: return "Apps/IBar/Nodes/Node_A";
        case IBar_NodeType.ConstructionCommenced: return "Apps/IBar/Nodes/Node_C";
        case IBar_NodeType.ConstructionIn1Year: return "Apps/IBar/Nodes/Node_1";
        case IBar_NodeType.ConstructionIn3Years: return "Apps/IBar/Nodes/Node_3";
        case IBar_NodeType.ElteraHQ: return "Apps/IBar/Nodes/Node_Eltera";
        }

        return null;
    }

    public static List<IBar_Data_Node> HQNodes() {
        List<IBar_Data_Node> nodeData = new List<IBar_Data_Node>();

        TextAsset nodesFile = (TextAsset)Resources.Load("Apps/IBar/Data/Nodes/ElteraHQLocations");

        if(nodesFile != null) {            
            string[] lines = DORTANEX.Helper.CSVHelper.ParseString(nodesFile.text, "\n");
            
            // Starts at 1 to skip the header row. Each later line needs at least four fields:
            // name, latitude, longitude and an integer type.
            for(int i = 1; i < lines.Length; i++) {
                
                string[] nodeProperties = DORTANEX.Helper.CSVHelper.ParseString(lines[i], ",");
                
                float lat, longi;
                int nodeType;
                // Invariant culture makes "1.35" parse the same under any system locale. A row
                // that fails any parse is dropped quietly and the load continues.
                if(nodeProperties.Length > 3 && 
                    float.TryParse(nodeProperties[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lat) && 
                    float.TryParse(nodeProperties[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out longi) && 
                    int.TryParse(nodeProperties[3], out nodeType)) {
                    // The type integer is cast without checking that it names a member, so 9
                    // becomes an unnamed IBar_NodeType with no resource path.
                    nodeData.Add(new IBar_Data_Node(nodeProperties[0], new Vector2(lat,longi), (IBar_NodeType)nodeType));
                }
            }
            // Unloads assets that are no longer referenced, which can include this text asset now
            // that its text has been read.
            Resources.UnloadUnusedAssets();
        }

        return nodeData;
    }

    public string ResourcePath() {
        return IBar_Data_Node.ResourcePathForType(this.NodeType);
    }

}
