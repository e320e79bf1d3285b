/*
 * Holds two particle system fields and the showEffect hook that Controller calls on every goal.
 */
using UnityEngine;

public class GoalScoreEffect : MonoBehaviour {
	public ParticleSystem goalEffect1;
	public ParticleSystem goalEffect2;
	
	public void showEffect(){
		goalEffect1.Play();
		goalEffect2.Play();
	}
}
