/*
 * Abstract component contract for storing a record object and for decoding content.
 */
using UnityEngine;

public abstract class EEDecoder : MonoBehaviour {

	public abstract void UpdateOrInsert ( object obj );
	public abstract void Decode ( object content );
	
}
