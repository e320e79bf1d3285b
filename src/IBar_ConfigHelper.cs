/*
 * Saves and restores two settings files in a Config directory found relative to
 * Application.dataPath. Viewport state is one pipe-separated line of four RectOffset edges and a
 * flip flag. Input-mod state is seven lines: one alignment, then six InputMod values, each written
 * and parsed by the private Serialize helpers in the same field order. Loaders reset their out
 * parameters before reading and return false on a missing or malformed file, while savers
 * overwrite the whole file.
 */
using System;
using System.IO;


using UnityEngine;

public class IBar_ConfigHelper {

    /// <summary>
    /// The path is rebuilt and the directory created if absent on every call, so each load and save
    /// below can write without a separate setup step.
    /// </summary>
    public static string GetConfigDirectoryPath() {

        // The Project Path DIR
        string configDirPath = string.Format("{0}/{1}", Application.dataPath, "../Config/");

        if(!Directory.Exists(configDirPath)) {
            Directory.CreateDirectory(configDirPath);
        }

        return configDirPath;
    }

    /// <summary>
    /// Both outs are reset first, so every false return leaves an empty RectOffset and no flip.
    /// </summary>
    public static bool GetSavedViewportState(out RectOffset savedOffset, out bool savedFlipYState) {

        savedOffset = new RectOffset();
        savedFlipYState = false;

        string stateFilePath = GetConfigDirectoryPath() + "viewport.txt";

        if(!File.Exists(stateFilePath)) { return false; }

        string[] lines = File.ReadAllLines(stateFilePath);

        if(lines == null || lines.Length == 0) { return false; }

        // L,R,T,B,FLIP
        string propsString = lines[0];

        
        // Only the first line counts. For example, "10|20|0|5|1" gives left 10, right 20, top 0,
        // bottom 5 and flip true; any fifth value other than 1 means false.
        if (propsString != null && propsString != string.Empty) {
            
            string[] props = propsString.Split('|');
            // Fields past the fifth are still parsed, so a non-integer there also resets the
            // outputs and returns false.
            if (props != null && props.Length > 4) {
                for (int i = 0; i < props.Length; i++ ){
                    
                    int currVal;
                    bool parseVal = int.TryParse(props[i], out currVal);
                    if (parseVal) {
                        if (i == 0) { savedOffset.left = currVal; }
                        if (i == 1) { savedOffset.right = currVal; }
                        if (i == 2) { savedOffset.top = currVal; }
                        if (i == 3) { savedOffset.bottom = currVal; }
                        if (i == 4) {
                            savedFlipYState = currVal == 1;
                        }
                    }
                    else {
                        savedOffset = new RectOffset();
                        savedFlipYState = false;
                        return false;
                    }
                }
            }
        }


        return true;
    }

    /// <summary>
    /// Writes the five pipe-separated integers that GetSavedViewportState reads back, replacing any
    /// earlier file.
    /// </summary>
    public static void SaveViewportState(RectOffset withCurrentOffset, bool withCurrentFlipYState) {

        int flipYInt = withCurrentFlipYState ? 1 : 0;

        string data =
            string.Format(
            "{0}|{1}|{2}|{3}|{4}",
            withCurrentOffset.left,
            withCurrentOffset.right,
            withCurrentOffset.top,
            withCurrentOffset.bottom,
            flipYInt
            );


        string profilePath = GetConfigDirectoryPath() + "viewport.txt";
        
        StreamWriter sw = new StreamWriter(profilePath, false);
        sw.WriteLine(data);
        sw.Close();
    }


    /// <summary>
    /// Checks only that the file exists; it may still fail the line-count check in
    /// GetSavedInputModState.
    /// </summary>
    public static bool HasSavedInputModState() {
        string stateFilePath = GetConfigDirectoryPath() + "inputmod.txt";
        if (!File.Exists(stateFilePath)) { return false; }
        return true;
    }

    public static bool GetSavedInputModState(out DI_GUI.Alignment standardInputZoneAlignment, out IBar_InputMod.InputMod centreXMod, out IBar_InputMod.InputMod centreYMod, out IBar_InputMod.InputMod leftMod, out IBar_InputMod.InputMod rightMod, out IBar_InputMod.InputMod topMod, out IBar_InputMod.InputMod bottomMod) {

        standardInputZoneAlignment = new DI_GUI.Alignment();
        centreXMod = new IBar_InputMod.InputMod();
        centreYMod = new IBar_InputMod.InputMod();
        leftMod = new IBar_InputMod.InputMod();
        rightMod = new IBar_InputMod.InputMod();
        topMod = new IBar_InputMod.InputMod();
        bottomMod = new IBar_InputMod.InputMod();

        string stateFilePath = GetConfigDirectoryPath() + "inputmod.txt";

        if (!File.Exists(stateFilePath)) { return false; }

        string[] lines = File.ReadAllLines(stateFilePath);

        if (lines == null || lines.Length == 0) { return false; }
        
        // SaveInputModState writes exactly seven lines, and ReadAllLines drops the final line
        // break, so a file it wrote passes; any other count returns false with default outputs.
        if(lines.Length != 7) { return false; }

        // This line order must match the write order in SaveInputModState: alignment first, then
        // centre X, centre Y, left, right, top and bottom.
        standardInputZoneAlignment = IBar_ConfigHelper.AlignmentFromString(lines[0]);
        centreXMod = IBar_ConfigHelper.InputModFromString(lines[1]);
        centreYMod = IBar_ConfigHelper.InputModFromString(lines[2]);
        leftMod = IBar_ConfigHelper.InputModFromString(lines[3]);
        rightMod = IBar_ConfigHelper.InputModFromString(lines[4]);
        topMod = IBar_ConfigHelper.InputModFromString(lines[5]);
        bottomMod = IBar_ConfigHelper.InputModFromString(lines[6]);
        return true;
    }

    public static void SaveInputModState(DI_GUI.Alignment standardInputZoneAlignment, IBar_InputMod.InputMod centreXMod, IBar_InputMod.InputMod centreYMod, IBar_InputMod.InputMod leftMod, IBar_InputMod.InputMod rightMod, IBar_InputMod.InputMod topMod, IBar_InputMod.InputMod bottomMod) {

        

        string profilePath = GetConfigDirectoryPath() + "inputmod.txt";

        
        
        // The false argument truncates any existing file instead of appending to it.
        StreamWriter sw = new StreamWriter(profilePath, false);
        
        sw.WriteLine(StringFromAlignment(standardInputZoneAlignment));
        sw.WriteLine(StringFromInputMod(centreXMod));
        sw.WriteLine(StringFromInputMod(centreYMod));
        sw.WriteLine(StringFromInputMod(leftMod));
        sw.WriteLine(StringFromInputMod(rightMod));
        sw.WriteLine(StringFromInputMod(topMod));
        sw.WriteLine(StringFromInputMod(bottomMod));



        sw.Close();
    }

    #region Serialize

    /// <summary>
    /// Produces fifteen pipe-separated fields: dimensions, pivot, pixel cap and pixel offset as two
    /// each, RatioBehaviour as its integer value, relative offset as two, and the relative rect as
    /// x, y, width and height. A null input is written as a default Alignment.
    /// </summary>
    private static string StringFromAlignment(DI_GUI.Alignment fromObj) {
        if (fromObj == null) { fromObj = new DI_GUI.Alignment(); }

        string s = string.Empty;

        s += string.Format("{0}|{1}", fromObj.Dimensions.x, fromObj.Dimensions.y);
        s += "|";
        s += string.Format("{0}|{1}", fromObj.Pivot.x, fromObj.Pivot.y);
        s += "|";
        s += string.Format("{0}|{1}", fromObj.PixelCap.x, fromObj.PixelCap.y);
        s += "|";
        s += string.Format("{0}|{1}", fromObj.PixelOffset.x, fromObj.PixelOffset.y);
        s += "|";
        s += string.Format("{0}", (int) fromObj.RatioBehaviour);
        s += "|";
        s += string.Format("{0}|{1}", fromObj.RelativeOffset.x, fromObj.RelativeOffset.y);
        s += "|";
        s += string.Format("{0}|{1}|{2}|{3}", fromObj.RelativeRect.x, fromObj.RelativeRect.y, fromObj.RelativeRect.width, fromObj.RelativeRect.height);

        return s;
    }

    private static DI_GUI.Alignment AlignmentFromString(string fromText) {
        if (fromText == null) { fromText = string.Empty; }

        DI_GUI.Alignment alignment = new DI_GUI.Alignment();
        string[] values = fromText.Split('|');
        // Any count other than fifteen (2+2+2+2+1+2+4) yields a default Alignment. With fifteen
        // fields, a non-numeric one makes Parse throw out to the caller.
        if (values.Length != 15) { return alignment; }

        alignment.Dimensions = new Vector2(float.Parse(values[0]), float.Parse(values[1]));
        alignment.Pivot = new Vector2(float.Parse(values[2]), float.Parse(values[3]));
        alignment.PixelCap = new Vector2(float.Parse(values[4]), float.Parse(values[5]));
        alignment.PixelOffset = new Vector2(float.Parse(values[6]), float.Parse(values[7]));
        // Reverses the integer cast used when saving.
        alignment.RatioBehaviour = (DI_GUI.RatioType)int.Parse(values[8]);
        alignment.RelativeOffset = new Vector2(float.Parse(values[9]), float.Parse(values[10]));
        alignment.RelativeRect = new Rect(float.Parse(values[11]), float.Parse(values[12]), float.Parse(values[13]), float.Parse(values[14]));

        return alignment;
    }

	/// <summary>
	/// Writes two fields, ScaleMod then OffsetMod, as in "1.5|0.2"; a null input writes a default
	/// InputMod.
	/// </summary>
	private static string StringFromInputMod(IBar_InputMod.InputMod fromObj) {
        if (fromObj == null) { fromObj = new IBar_InputMod.InputMod(); }


        string s = string.Empty;
        s += string.Format("{0}",   fromObj.ScaleMod    );
        s += "|";
        s += string.Format("{0}",   fromObj.OffsetMod   );
        return s;
    }

    private static IBar_InputMod.InputMod InputModFromString(string fromText) {
        if (fromText == null) { fromText = string.Empty; }

        IBar_InputMod.InputMod inputMod = new IBar_InputMod.InputMod();

        string[] values = fromText.Split('|');

        // Anything but exactly two fields yields a default InputMod, so an empty line, which
        // splits into one field, does too.
        if (values.Length != 2) { return inputMod; }

        inputMod.ScaleMod = float.Parse(values[0]);
        inputMod.OffsetMod = float.Parse(values[1]);

        return inputMod;
    }

    #endregion
}
