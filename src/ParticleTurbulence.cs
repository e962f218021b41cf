/*
 * Each frame this adds a time-varying sine and cosine swirl to the velocity of every live particle
 * in the attached particle system, in edit mode as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleTurbulence : MonoBehaviour {
	
	private ParticleSystem shuriken;
	
	public float Amplitude;
	public float Frequency;
	
	// Use this for initialization
	void Start () {
		shuriken = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[shuriken.particleCount];
		shuriken.GetParticles(particles);
		
		for (int i = 0; i < particles.Length; i++)
		{
				// The x push depends on the particle's y, and the y push on its x. Frequency
				// scales the wave and Amplitude its strength.
				particles[i].velocity += new Vector3(Mathf.Sin((particles[i].position.y + Time.time) * Frequency), Mathf.Cos((particles[i].position.x + Time.time) * Frequency), 0) * Amplitude;
		}
		shuriken.SetParticles(particles, particles.Length);
	}
}
