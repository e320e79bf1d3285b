/*
 * Every frame, copies the selected parts of ToMatch's transform onto Matchee, which defaults to
 * this object's own transform. The Copy flags choose whether local or world values are read, and
 * the Apply flags choose how they are written.
 */
using UnityEngine;

public class TransformMatcher : MonoBehaviour
{
	//transforms
	public Transform Matchee;
	public Transform ToMatch;

	/*
	 * matching settings
	 */

	//flags
	public bool MatchPos = true;
	public bool MatchRot = true;
	public bool MatchScale = true;

	//which positions are being matched or applied
	public bool CopyPosLocal = false;
	public bool CopyRotLocal = false;
	public bool CopyScaleLocal = true;
	public bool ApplyPosLocal = false;
	public bool ApplyRotLocal = false;

	// Use this for initialization
	void Start ( )
	{
		if ( Matchee == null ) Matchee = transform;
	}
	
	// Update is called once per frame
	void Update ( )
	{
		if ( ToMatch != null )
		{
			if ( MatchPos )
			{
				// Reading in one space and writing in the other copies values across spaces; the
				// result only lines up when the two parents match.
				Vector3 toCopy = CopyPosLocal ? ToMatch.localPosition : ToMatch.position;
				if ( ApplyPosLocal )
				{
					Matchee.localPosition = toCopy;
				}
				else
				{
					Matchee.position = toCopy;
				}
			}

			if ( MatchRot )
			{
				Quaternion toCopy = CopyRotLocal ? ToMatch.localRotation : ToMatch.rotation;
				if ( ApplyRotLocal )
				{
					Matchee.localRotation = toCopy;
				}
				else
				{
					Matchee.rotation = toCopy;
				}
			}

			if ( MatchScale )
			{
				// Scale is always written as local scale. lossyScale is ToMatch's world scale, so
				// copying it only matches exactly when Matchee's parent has unit scale.
				Vector3 toCopy = CopyScaleLocal ? ToMatch.localScale : ToMatch.lossyScale;
				Matchee.localScale = toCopy;
			}
		}
	}
}
