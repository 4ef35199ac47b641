using UnityEngine;

/// <summary>
/// Starts its particle effect as soon as it spawns.
/// </summary>
public class DarkCrystal : Hazard 
{
	// Use this for initialization
	void Start () 
	{
		GetComponent<MiderelParticleSystem>().Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
