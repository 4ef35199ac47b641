/*
 * A hazard whose Explode call shakes the camera, plays its particle effect and explosion sound,
 * and hides its sprite.
 */
using UnityEngine;

public class Dynamite : Hazard 
{
    public bool exploded;
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
        base.Update();
	}

	public void Explode()
	{
        // The exploded flag turns repeat calls into no-ops, so the effects run only once.
        if (!exploded)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCam>().ShakeCam(.2f);
            GetComponent<MiderelParticleSystem>().Play();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("DynamiteExplode", false);
            HideSprite();
            exploded = true;
        }
	}
}
