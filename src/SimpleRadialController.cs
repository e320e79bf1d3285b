using UnityEngine;

public class SimpleRadialController : MonoBehaviour {
	
	// Percentage at this moment
	private float radialPercentage;
	
	// Set this to true for clockwise, or false for Counter-Clockwise
	public bool Clockwise = false;
	
	// Angle in degrees the radial starts from
	public float StartOffset = 0;
	
	// should be "Unlit/RadialFillMat" but can be anything with the correct shader variables
	public Material RadialMat;
	// Use this for a full texture overlay of the radial toggle when mat is null
	public Texture2D GUIOverlayTex;
	
	public Vector2 Pivot = new Vector2(0.5f, 0.5f);
	private float maxAngleRad;
	

	// Use this for initialization
	void Start () {
		maxAngleRad = 2*Mathf.PI;
		
		if (RadialMat == null && this.renderer != null)
		{
			RadialMat = this.renderer.material;
		}
		ResetRadialShader();
	}
	
	// Update is called once per frame
	void Update () {
		// clamp just to be safe
		radialPercentage = Mathf.Clamp01(radialPercentage);
		
		// update the Angle just to be safe
		if (RadialMat != null)
		{
			RadialMat.SetFloat("_ClippingAngle",radialPercentage * maxAngleRad);
		}
	}
	
	float StartOffsetRad
	{
		get{
			return Mathf.Deg2Rad*StartOffset;
		}
	}
	
	float CurrentAngleRad
	{
		get{
			return radialPercentage * maxAngleRad;
		}
	}
	
	float CurrentAngle
	{
		get
		{
			return Mathf.Rad2Deg * CurrentAngleRad;
		}
	}
	
	void OnGUI()
	{
		if (GUIOverlayTex != null && Event.current.type == EventType.Repaint)
		{
			DrawRadialTexture(new Rect(0,0,Screen.width, Screen.height), GUIOverlayTex);
		}
	}
	
	public void ResetRadialShader(float toRadialPercentage = 0)
	{
		// call this if the screen has rotated
		if (RadialMat != null)
		{
			RadialMat.SetFloat("_Clockwise",Clockwise?1:-1);
			while (StartOffset >= 270)
			{
				StartOffset -= 360;
			}
			
			while (StartOffset < -450)
			{
				StartOffset += 360;
			}

			RadialMat.SetFloat("_OffsetAngle",Mathf.PI-StartOffsetRad);
			
			RadialMat.SetFloat ("_AnchorX", Pivot.x);
			RadialMat.SetFloat ("_AnchorY", Pivot.y);
			
			this.radialPercentage = toRadialPercentage;
		}
	}
	
	public void SetPercentage(float toValue)
	{
		radialPercentage = Mathf.Clamp01(toValue);
	}
	
	public void DrawRadialTexture(Rect inRect, Texture2D withTex)
	{
		if (withTex != null && RadialMat != null)
		{
			EEGUISpecifications gridSpecs = EEGUISpecifications.StandardGUISpecs;
			gridSpecs.Mat = RadialMat;
			EEGUIHelper.DrawTexture(withTex,inRect, gridSpecs);
		}
	}
}
