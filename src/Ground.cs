/*
 * Tells a ball it touched the ground when the first contact of a collision is with an object
 * tagged Ball.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	
	void OnCollisionEnter(Collision collision) {
		ContactPoint contact = collision.contacts[0];
		if(contact.otherCollider.tag == "Ball"){
			BallScript ball = contact.otherCollider.gameObject.GetComponent<BallScript>();
			ball.groundTouched();
		}
	}
	
}
