/*
 * Positions and scales a blob shadow under ShadowCaster each frame. The shadow grows or shrinks
 * with the caster's height and follows the caster's position, scaled per axis and shifted by an
 * offset. Nothing is updated while ShadowCaster is null.
 */
using UnityEngine;

public class CubeBlobShadowController : MonoBehaviour {
	
	public Transform ShadowCaster;
	
	public float StandardShadowFloor;
	public float StandardShadowMaxHeight;
	
	public Vector3 InitialScale = new Vector3 (1.0f, 1.0f, 1.0f);
	public Vector3 ScaleAffectRate = new Vector3(0.0f, 0.0f, 0.0f);
	
	public Vector3 MovementAffectRate = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 MovementOffset;
	
	public bool testDebug;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(ShadowCaster != null){
				
			Vector3 CastingPos = ShadowCaster.position;
			
			// when caster is at originalPosition, scale = 1
			// above a certain height, scale = 0
			float scaleFactor = (1.0f + (CastingPos.y - StandardShadowMaxHeight) / (StandardShadowFloor - StandardShadowMaxHeight));
			// With floor 0 and max height 10, y 10 gives 1, y 5 gives 1.5 and y 15 gives 0.5. At y
			// 0 or y 20 the factor reaches 2 or 0 and is forced to 0, which hides the shadow.
			if(scaleFactor <= 0 || scaleFactor >= 2){
				scaleFactor = 0;
			}
			
			if(testDebug){
				Debug.Log(scaleFactor);
			}
			
			Vector3 shadow_scale = new Vector3(InitialScale.x * ScaleAffectRate.x,
				InitialScale.y * ScaleAffectRate.y,
				InitialScale.z * ScaleAffectRate.z)
				* scaleFactor;
			
			if(shadow_scale.x < 0 || shadow_scale.y < 0 || shadow_scale.z < 0){
				shadow_scale = Vector3.zero;
			}
			
			transform.localScale = shadow_scale;
			
			// A rate of 0 on an axis pins that coordinate to MovementOffset.
			CastingPos.x *= MovementAffectRate.x;
			CastingPos.y *= MovementAffectRate.y;
			CastingPos.z *= MovementAffectRate.z;
			
			transform.position = CastingPos
				+ MovementOffset;
		}
	}
	
}
