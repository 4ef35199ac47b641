/*
 * Tracks, through one shared static flag, whether a token currently exists.
 */
using UnityEngine;

public class DailyChallengeToken : Item 
{
	public static bool existsInWorld = false;

	protected override void Awake()
	{
		base.Awake ();
		existsInWorld = true;
	}

	void OnDestroy()
	{
		existsInWorld = false;
	}
}
