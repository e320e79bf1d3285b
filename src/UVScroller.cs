/*
 * Animates the texture offset and scale of one material. Start takes the material from the field
 * or else from a renderer, then sets the starting values from InitialInfo. Update adds each
 * ScrollInfos entry's rates, multiplied by frame time, to the named texture's current values.
 */
using UnityEngine;
using System.Collections.Generic;

public class UVScroller: MonoBehaviour
{
	[System.Serializable]
	public class UVScrollerInfo
	{
		public string TextureName = "_MainTex";
		public Vector2 OffsetAffectRate;
		public Vector2 ScaleAffectRate;
	}
	
	public Material MaterialToAffect;
	public Renderer RendererToAffect;
	public bool UseSharedMaterialIfRenderer;
	
	public UVScrollerInfo InitialInfo;
	public List<UVScrollerInfo> ScrollInfos;
	
	private static void IncrementMaterial(Material mat, UVScrollerInfo info)
	{
		if (mat == null)
			return;
		
		if (info == null)
			return;
		
		Vector2 offset = mat.GetTextureOffset(info.TextureName);
		offset += info.OffsetAffectRate * Time.deltaTime;
		
		// Pulls the offset back by one unit once it passes 1 or -1: 0.98 plus a step of 0.05 gives
		// 1.03, stored as 0.03. Scale is never wrapped.
		if (offset.x > 1)
			offset.x--;
		
		if (offset.x < -1)
			offset.x++;
			
		if (offset.y > 1)
			offset.y--;
		
		if (offset.y < -1)
			offset.y++;		
			
		Vector2 scale = mat.GetTextureScale(info.TextureName);
		scale += info.ScaleAffectRate * Time.deltaTime;
		
		mat.SetTextureOffset(info.TextureName, offset);
		mat.SetTextureScale(info.TextureName, scale);
	}
	
	private static void SetMaterial(Material mat, UVScrollerInfo info)
	{
		if (mat == null)
			return;
		
		if (info == null)
			return;
			
		// Here the rate fields serve as absolute offset and scale values, not per-second rates.
		mat.SetTextureOffset(info.TextureName, info.OffsetAffectRate);
		mat.SetTextureScale(info.TextureName, info.ScaleAffectRate);		
	}
	
	void Start()
	{
		if (MaterialToAffect == null)
		{
			if (RendererToAffect == null)
			{
				RendererToAffect = renderer;
			}
			
			if (RendererToAffect != null)
			{
				MaterialToAffect = UseSharedMaterialIfRenderer ? RendererToAffect.sharedMaterial : RendererToAffect.material;
			}
		}
		
		if (MaterialToAffect != null)
		{
			SetMaterial(MaterialToAffect, InitialInfo);
		}
	}
	
	void Update()
	{
		if (MaterialToAffect != null)
		{
			for (int i = 0; i < ScrollInfos.Count; i++)
			{
				IncrementMaterial(MaterialToAffect, ScrollInfos[i]);
			}
		}
	}
}
