/*
 * Wraps the ParticleSystem on this GameObject, drawing it in render queue 4000 on the
 * "ParticlesLayer" sorting layer, and plays it on request.
 */
using UnityEngine;

public class PebbleParticles : MonoBehaviour
{
    public ParticleSystem particleSystem;
    
	void Awake () 
    {
        particleSystem = GetComponent<ParticleSystem>();
        particleSystem.GetComponent<Renderer>().material.renderQueue = 4000;
        particleSystem.GetComponent<Renderer>().sortingLayerName = "ParticlesLayer";
	}
	
	public void Play() 
    {
        particleSystem.Play();
	}
}
