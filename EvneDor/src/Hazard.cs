using UnityEngine;

/// <summary>
/// Base class for obstacles that can kill the runner.
/// </summary>
public class Hazard : Obstacle 
{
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
}
