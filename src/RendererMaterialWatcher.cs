/*
 * Each frame, disables the watched renderer while its material color's alpha is zero or less, and
 * re-enables it once alpha rises. The static overloads narrow from renderer to material to color,
 * and accept other thresholds.
 */
using UnityEngine;

public class RendererMaterialWatcher: MonoBehaviour
{
	public Renderer RendererToWatch;
	public bool UseShared;
	
	void Start ()
	{
		if(RendererToWatch == null)
		{
			RendererToWatch = renderer;
		}
	}
	
	
	void Update ()
	{
		if(RendererToWatch != null)
		{
			Material toCheck = UseShared ? RendererToWatch.sharedMaterial : RendererToWatch.material;
			HideShowRendererBasedOnMaterialColor(RendererToWatch, toCheck, 0f);
		}
	}
	
	public static void HideShowRendererBasedOnMaterialColor(Renderer toAffect, float alphaThreshold = 0)
	{
		if (toAffect != null)
		{
			HideShowRendererBasedOnMaterialColor(toAffect, toAffect.material, alphaThreshold);
		}
	}
	public static void HideShowRendererBasedOnMaterialColor(Renderer toAffect, Material mat, float alphaThreshold = 0)
	{
		// A material without a _Color property leaves the renderer's enabled state unchanged.
		if (mat != null && mat.HasProperty("_Color"))
		{
			HideShowRendererBasedOnMaterialColor(toAffect, mat.color, alphaThreshold);
		}
	}	
	
	public static void HideShowRendererBasedOnMaterialColor(Renderer toAffect, Color toCheck, float alphaThreshold = 0)
	{	
		if (toAffect != null)
		{
			toAffect.enabled = ((toCheck.a > alphaThreshold));
		}
	}
	
	
}
