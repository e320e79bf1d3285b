/*
 * Calls kill on any object tagged Ball that enters this out-of-bounds trigger.
 */
using UnityEngine;

public class OuterBoundry : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if(other.tag == "Ball"){
			//do your thing for when a ball goes out of bounds
			BallScript ball = other.gameObject.GetComponent<BallScript>();
			ball.kill();
		}
	}
}
