/*
 * When a Ball-tagged collider enters the net trigger, awards one point through the controller, but
 * only if the ball's own net check returns true.
 */
using UnityEngine;

public class NetScript : MonoBehaviour {
	
	public Controller _controllerScript;
	
	// Use this for initialization
	void Start () {
	}
	
	//called when the collision occurs
	void OnTriggerEnter(Collider other){
		if(other.tag == "Ball"){
			BallScript ball = other.gameObject.GetComponent<BallScript>();
			if(ball.testBallAndNetCollsion()){
				_controllerScript.addPoint(1, other.gameObject.transform.position);
			}
		}
	}
}
