/*
 * Each frame, reads the live particles of ParticlesToControl and lays them along a line from
 * StartPos to EndPos, bowed toward BendDirection, with zero velocity and a green tint. Start stops
 * the system and emits NumOfParticles at once, giving a fixed set to arrange.
 */
using UnityEngine;

public class SignalParticleController : MonoBehaviour {

    public Vector3 StartPos;
    public Vector3 EndPos;
    public Vector3 BendDirection;
    public int NumOfParticles;
    public ParticleSystem ParticlesToControl;

	// Use this for initialization
	void Start () {

        if (ParticlesToControl == null) {
            ParticlesToControl = this.particleSystem;
        }

        ResetParticles();
	}

    // Update is called once per frame
	void Update () {

        if (ParticlesToControl != null) {
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[NumOfParticles];
            int currentParticlesNumber = ParticlesToControl.GetParticles(particles);
            Debug.Log("currentParticlesNumber: " + currentParticlesNumber);

            if (particles != null) {

                // Example with 5 live particles: the divisor is 4 and half is 2, so particles 0 to
                // 4 sit a quarter of the line apart with bend factors 0, 0.5, 1, 0.5 and 0.
                int particlesIndexOffset = Mathf.Max(1, currentParticlesNumber - 1);
                Vector3 linerPart = (EndPos - StartPos) / particlesIndexOffset;

                float numOfParticlesHalf = particlesIndexOffset / 2f;

                Debug.Log("particles.Length: " + particles.Length);

                for (int i = 0; i < particles.Length; i++) {

                    int loopIndex = i > numOfParticlesHalf ? particlesIndexOffset - i : i;

                    Vector3 bendPart = BendDirection * (loopIndex / numOfParticlesHalf);


                    ParticleSystem.Particle particle = particles[i];
                    particle.position = StartPos + bendPart + (linerPart * i);
                    particle.velocity = Vector3.zero;
                    particle.color = Color.green;
                    particles[i] = particle;

                }

            }

            ParticlesToControl.Clear();

            // Positions are computed for all NumOfParticles entries, but only the first
            // currentParticlesNumber are written back.
            ParticlesToControl.SetParticles(particles, currentParticlesNumber);

        }

	}

    private void ResetParticles() {
        if (ParticlesToControl != null) {
            ParticlesToControl.Stop();
            ParticlesToControl.Emit(NumOfParticles);
        }
    }
}
