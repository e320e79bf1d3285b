/*
 * While the particle system is stopped, replays it each time ActivationDelay elapses. It stops
 * after ActivationAmount plays, or never stops when ActivationAmount is zero or less.
 */
using UnityEngine;

public class ParticleActivator : MonoBehaviour {

    public ParticleSystem ParticlesToAffect;
    public int ActivationAmount;
    public float ActivationDelay;

    float activationTimer;
    int activationCounter;

	// Use this for initialization
	void Start () {

        if (ParticlesToAffect == null) {
            ParticlesToAffect = this.GetComponent<ParticleSystem>();
        }

	}

    // Update is called once per frame
    void Update () {

        if (ParticlesToAffect == null) { return; }

        if (!ParticlesToAffect.isPlaying) {

            // The delay is counted only while the system is stopped.
            activationTimer += Time.deltaTime;

            if (ActivationDelay <= 0 || activationTimer > ActivationDelay) {

                activationTimer -= ActivationDelay;

                // The counter keeps rising past the limit; ResetActivator zeroes it to allow
                // further plays.
                activationCounter++;
                if (ActivationAmount <= 0 || activationCounter <= ActivationAmount) {
                    ParticlesToAffect.Play();
                }

                
            }
            
        }
	}

    void ResetActivator() {
        activationTimer = 0;
        activationCounter = 0;
    }
}
