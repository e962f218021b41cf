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
				particles[i].velocity += Vector3.up * 100f;
		}
		shuriken.SetParticles(particles, particles.Length);
	}
}
