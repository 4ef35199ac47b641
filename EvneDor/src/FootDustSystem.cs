/*
 * Keeps a particle emitter trailing a target. Awake fixes a height from the target's y plus yAdd,
 * and Update moves toward the target's x and z at that height by at most followSpeed units per
 * second; Catchup snaps there instead. The remaining methods stop, restart, burst or re-skin the
 * emitter.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class FootDustSystem : MonoBehaviour {

	public ParticleSystem particleSystem;
	public Material regularDustSheet;
	public Material snowDustSheet;
	
	public Transform followTarget;

	Transform trans;
	
	Vector3 modifiedFollow; //big performance hack
	
	public float followSpeed=3.0f;
	public float yAdd=-0.5f;
	private float followY;
	
	public int landingBurstParticles = 10;
	
	// Use this for initialization
	void Awake () {

		particleSystem = GetComponent<ParticleSystem>();
		trans = transform;
		
		// Render queue 4000 and the overlay sorting layer draw the dust late, on top of other
		// geometry.
		particleSystem.GetComponent<Renderer>().material.renderQueue = 4000;
        particleSystem.GetComponent<Renderer>().sortingLayerName = "OverlayParticlesLayer";  
		
		//cache object references to prevent GetComponent calls in update
		followY = followTarget.position.y + yAdd;
	}
	
	// Update is called once per frame
	void Update () {

		modifiedFollow = followTarget.position;
		modifiedFollow.y = followY;
		
		trans.position = Vector3.MoveTowards(trans.position, modifiedFollow, followSpeed * Time.deltaTime);		
	}
	
	public void Pause()
	{
		particleSystem.Stop();
	}
	
	public void Burst()
	{
		particleSystem.Play();
		// Emits landingBurstParticles at once between plays, so a burst leaves the system playing.
		particleSystem.Emit(landingBurstParticles);
		particleSystem.Play();
	}
	
	public void Resume()
	{
		particleSystem.Play();
	}
	
	public void SpriteSwap(bool snow)
	{
		if(snow)
		{
			particleSystem.GetComponent<Renderer>().material = snowDustSheet;
		}
		else
		{
			particleSystem.GetComponent<Renderer>().material = regularDustSheet;
		}
	}
	
	public void Catchup()
	{
		trans.position = new Vector3(followTarget.position.x, followY, followTarget.position.z);
	}
}
