/*
 * Lays out a horizontal strip of textures inside an IMGUI rect and makes each texture a clickable
 * button. Each texture is drawn at the rect's height, with a width taken from its aspect ratio.
 * The constructors build the list of EESliderInfo entries and sum their ratios into
 * relativeLength. DrawSlider combines that sum with the pivot, the cap settings and the stored
 * offset to find the strip's left edge. PerformSlider then draws each visible texture and
 * hit-tests it. The stored offset changed by IncrementSliderOffset or SetSliderOffset is pulled
 * back into range on each DrawSlider call.
 */
using System.Collections.Generic;
using UnityEngine;

using DORTANEX.Helper;

public class EESlider
{
	public EESlider(List<Texture> usingTextures, Rect withinRect, SliderButtonCallback withCallback = null)
	{
		this.Init(usingTextures, withinRect, withCallback);
	}
	
	/// <summary>
	/// Entries that are null or have no MainTex are skipped. A kept entry with no Name or callback
	/// gets the texture's name and the shared callback. The caller's EESliderInfo objects are
	/// stored and changed in place, not copied.
	/// </summary>
	public EESlider(List<EESliderInfo> usingTextures, SliderButtonCallback withCallback = null)
	{
		this.relativeLength = 0f;
		
		this.textureInfos.Clear();
		
		if(null != usingTextures)
		{
			for(int loopA = 0; loopA < usingTextures.Count; loopA++)
			{
				EESliderInfo sliderInfo = usingTextures[loopA];
				
				if(null != sliderInfo)
				{
					Texture tex = sliderInfo.MainTex;
					if(null != tex)
					{
						// relativeLength is the strip's total width measured in rect heights: a
						// 200x100 texture plus a 100x100 texture gives 2 + 1 = 3.
						this.relativeLength += sliderInfo.TextureRatioXY();
						
						if(string.IsNullOrEmpty(sliderInfo.Name))
						{
							sliderInfo.Name = tex.name;
						}
						
						if(null == sliderInfo.ButtonCB)
						{
							sliderInfo.ButtonCB = withCallback;
						}
						
						this.textureInfos.Add(sliderInfo);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// One entry of the strip. Its Name is what the callback receives, and what DrawSlider returns
	/// when this entry's button is clicked.
	/// </summary>
	[System.Serializable]
	public class EESliderInfo
	{
		public string Name;
		public Texture MainTex;
		public SliderButtonCallback ButtonCB;
		public float CustomRatio;
		
		public EESliderInfo(Texture tex, string withName = null, SliderButtonCallback withCallback = null, float withCustomRatio = 0f)
		{
			this.MainTex = tex;
			this.Name = withName;
			this.ButtonCB = withCallback;
			this.CustomRatio = withCustomRatio;
			
			// The name falls back first to the texture's name and then to "Unknown", so an entry
			// built here never ends up with an empty name.
			if(string.IsNullOrEmpty(Name))
			{
				if(null != this.MainTex)
				{
					this.Name = this.MainTex.name;
				}
				
				if(string.IsNullOrEmpty(this.Name))
				{
					this.Name = "Unknown";
				}
			}
		}
		
		public void RaiseButtonPress()
		{
			if(null != this.ButtonCB)
			{
				this.ButtonCB(this.Name);
			}
		}
		
		/// <summary>
		/// Width-to-height ratio used for layout. A positive CustomRatio overrides the texture's
		/// own ratio; otherwise a 256x128 texture gives 2. A missing texture gives 0 width.
		/// </summary>
		public float TextureRatioXY()
		{
			if(this.CustomRatio > 0f)
			{
				return CustomRatio;
			}
			if(null == this.MainTex)
			{
				return 0f;
			}
			return (float)this.MainTex.width / this.MainTex.height;
		}
		
		public void SetCustomRatio(float toVal)
		{
			this.CustomRatio = toVal;
		}
	}

	public delegate void SliderButtonCallback(string buttonName);
	public delegate void EESliderButtonCallback(int textureIndex);
	
	/// <summary>
	/// When true, CalculateStartPos clamps scrolling around capPivot instead of keeping the strip
	/// inside the rect.
	/// </summary>
	private bool useCapPivot = false;
	public bool UseCapPivot
	{
		get
		{
			return this.useCapPivot;
		}
		
		set
		{
			this.useCapPivot = value;
		}
	}
	
	/// <summary>
	/// Fraction of the rect's leftover width placed to the left of the strip: 0 aligns the strip
	/// left, 0.5 centres it and 1 aligns it right. When the strip is wider than the rect, the
	/// overflow is split the same way.
	/// </summary>
	private float pivot = 0.5f;
	private float capPivot = 0.5f;
	
	private float relativeLength = 0f;
	public float RelativeLength
	{
		get
		{
			return this.relativeLength;
		}
	}
	
	public int TextureCount
	{
		get
		{
			if(null == this.textureInfos)
			{
				return 0;
			}
			return this.textureInfos.Count;
		}
	}
	
	private List<EESliderInfo> textureInfos = new List<EESliderInfo>();
	
	/// <summary>
	/// Scroll offset in pixels added to the pivot position. DrawSlider passes it by ref, so
	/// clamping writes the corrected value back here.
	/// </summary>
	private float currentOffset = 0f;
	
	public float Pivot
	{
		get
		{
			return this.pivot;
		}
		set
		{
			this.pivot = Mathf.Clamp(value, 0f, 1f);
		}
	}
	
	public float CapPivot
	{
		get
		{
			return this.capPivot;
		}
		set
		{
			this.capPivot = Mathf.Clamp(value, 0f, 1f);
		}
	}
	
	private void Init(List<Texture> usingTextures, Rect withinRect, SliderButtonCallback withCallback = null)
	{
		this.relativeLength = 0f;
		
		this.textureInfos.Clear();
		
		if(null != usingTextures)
		{
			for(int loopA = 0; loopA < usingTextures.Count; loopA++)
			{
				Texture theTexture = usingTextures[loopA];
				
				if(null != theTexture)
				{
					EESliderInfo sliderInfo = new EESliderInfo(theTexture, null, withCallback);
					this.relativeLength += sliderInfo.TextureRatioXY();
					
					this.textureInfos.Add(sliderInfo);
				}
			}
		}
	}
	
	/// <summary>
	/// The total pixel width counts one gap between each pair of textures. For example, a 300x100
	/// rect with relativeLength 3, two textures and a 10 px gap gives 300 + 10 = 310; with pivot
	/// 0.5 that gives (300 - 310) * 0.5 = -5 before the offset is added.
	/// </summary>
	private float CalculateStartPos(Rect withinRect, ref float withBaseOffset, float withPixelGap = 0, bool capMovement = true)
	{
		float normalisedWidth = (this.relativeLength * withinRect.height) + (withPixelGap * (this.textureInfos.Count - 1));
		
		float startPos = (withinRect.width - normalisedWidth) * pivot;
		startPos += withBaseOffset;
		
		if(capMovement)
		{
			float capLow = 0f;
			float capHigh = 0f;
			
			// The limits let the strip scroll from the point capPivot of the way across the first
			// texture lining up with capPivot across the rect, to the same point on the last
			// texture lining up there.
			if(useCapPivot && this.textureInfos.Count > 0)
			{
				float minXPerc = this.textureInfos[textureInfos.Count - 1].TextureRatioXY() * (1f - capPivot) * withinRect.height;
				float maxXPerc = this.textureInfos[0].TextureRatioXY() * capPivot * withinRect.height;
				
				capLow = (withinRect.width * capPivot) - normalisedWidth + minXPerc;
				capHigh = (withinRect.width * capPivot) - maxXPerc;
			}
			else if(normalisedWidth > withinRect.width)
			{
				capLow = withinRect.width - normalisedWidth;
				capHigh = 0f;
			}
			else
			{
				capLow = 0;
				capHigh = withinRect.width - normalisedWidth;
			}
			
			// When clamping, the overshoot is removed from the offset so repeated increments do
			// not pile up past the limit: startPos 20 against capHigh 0 subtracts 20. If capLow
			// ever exceeds capHigh, this low check wins because it runs first.
			if(startPos < capLow)
			{
				float diff = startPos - capLow;
				
				withBaseOffset -= diff;
				startPos = capLow;
				return startPos;
			}
			
			if(startPos > capHigh)
			{
				float diff = startPos - capHigh;
				
				withBaseOffset -= diff;
				startPos = capHigh;
				return startPos;
			}
		}
		
		return startPos;
	}
	
	public void IncrementSliderOffset(float byAmount)
	{
		this.currentOffset += byAmount;
	}
	
	public void SetSliderOffset(float toAmount)
	{
		this.currentOffset = toAmount;
	}
	
	/// <summary>
	/// Returns the Name of the texture clicked during this GUI event, or null. It must be called
	/// from OnGUI, since it uses GUI drawing and buttons.
	/// </summary>
	public string DrawSlider(Rect withinRect, float withPixelGap = 0, bool capMovement = true)
	{
		float startPos = this.CalculateStartPos(withinRect, ref currentOffset, withPixelGap, capMovement);
		
		return PerformSlider(withinRect, startPos, withPixelGap);
	}
	
	/// <summary>
	/// withOffset is used directly as the strip's left edge, with no clamping, and currentOffset is
	/// left unchanged.
	/// </summary>
	public string DrawSliderWithPreCalculatedOffset(Rect withinRect, float withOffset = 0, float withPixelGap = 0)
	{
		return PerformSlider(withinRect, withOffset, withPixelGap);
	}
	
	public Texture GetTexture(int atIndex)
	{
		if(null != this.textureInfos)
		{
			if(atIndex > -1 && atIndex < textureInfos.Count)
			{
				EESliderInfo info = this.textureInfos[atIndex];
				if(null != info)
				{
					return info.MainTex;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first entry whose Name matches, or null if none does.
	/// </summary>
	public Texture GetTexture(string withName)
	{
		if(null != this.textureInfos)
		{
			for(int loopA = 0; loopA < this.textureInfos.Count; loopA++)
			{
				EESliderInfo info = this.textureInfos[loopA];
				if(null != info)
				{
					if(info.Name == withName)
					{
						return info.MainTex;
					}
				}
			}
		}
		return null;
	}
	
	private string PerformSlider(Rect withinRect, float withOffset = 0, float withPixelGap = 0, bool capMovement = true)
	{
		string buttonPressed = null;
		
		float currentPos = withOffset;
		
		Rect imgRect = new Rect(0, 0, 0, 0);
		
		// BeginGroup makes the x positions below relative to withinRect and clips drawing to it.
		GUI.BeginGroup(withinRect);
		
		for(int loopA = 0; loopA < this.textureInfos.Count; loopA++)
		{
			EESliderInfo sliderInfo = this.textureInfos[loopA];
			if(null == sliderInfo)
			{
				continue;
			}
			
			Texture drawTexture = sliderInfo.MainTex;
			
			if(null == drawTexture)
			{
				continue;
			}
			
			imgRect.x = currentPos;
			imgRect.width = sliderInfo.TextureRatioXY() * withinRect.height;
			imgRect.height = withinRect.height;
			
			// The position advances before the visibility checks, so textures that are skipped
			// still take up their space in the strip.
			currentPos += imgRect.width + withPixelGap;
			
			if(imgRect.xMax < 0f)
			{
				continue;
			}
			
			if(imgRect.x > withinRect.width)
			{
				continue;
			}
			
			GUI.DrawTexture(imgRect, drawTexture);
			
			// An invisible button placed over the texture. The entry's callback fires first, then
			// its name becomes the return value.
			if(GUI.Button(imgRect, string.Empty, GUIStyle.none))
			{
				sliderInfo.RaiseButtonPress();
				buttonPressed = sliderInfo.Name;
			}
		}
		
		GUI.EndGroup();
		return buttonPressed;
	}
}
