/*
 * Scrolls the texture offset of every named property on this renderer's material, setting the same
 * offset on each one every frame.
 */
using UnityEngine;

public class UVScrollerv2 : MonoBehaviour {

    /*
    This version lets you scroll more than one property at a time.
    */
    
    public string[] propertyToScroll;
    public float xScrollSpeed;
    public float yScrollSpeed;

    private void Update ( )
    {
        // The offset comes from total elapsed time rather than per-frame steps, so it equals speed
        // × seconds; for example, 0.1 × 30 s gives 3.0.
        float offsetX = xScrollSpeed * Time.time;
        float offsetY = yScrollSpeed * Time.time;
        
        for(int i = 0; i < propertyToScroll.Length; i++)
        {
        	renderer.material.SetTextureOffset(propertyToScroll[i], new Vector2(offsetX, offsetY));
        }
    }
}
