/*
 * Base for pickups that replay a sheen effect. While the animator's base layer is outside the
 * Sheen state, elapsed time builds up. After animLoopDelay seconds the PlayIdle trigger is set and
 * the timer restarts.
 */
using UnityEngine;

public class Item : Obstacle 
{
	public float animLoopDelay;
	public bool isGold;
	public bool isTime;
	public bool hasSheenAnim = true;
	
	protected float _animTimePassed;

	protected override void Awake()
	{
		base.Awake();

		_animTimePassed = 0;
	}

	// Use this for initialization
	protected override void Start() 
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update() 
	{
		base.Update();

		if(hasSheenAnim)
		{
			// Time spent inside Sheen is not counted, so animLoopDelay = 3 means 3 s measured
			// outside that state.
			if(!_thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("Sheen"))
			{
				_animTimePassed += Time.deltaTime;
				if(_animTimePassed >= animLoopDelay)
				{
					_animTimePassed = 0;
					_thisAnimator.SetTrigger("PlayIdle");
				}
			}
		}
	}
}
