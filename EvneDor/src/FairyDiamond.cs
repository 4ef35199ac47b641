/*
 * Makes an uncollected item fly back and forth between x = -1.5 and 1.5 at FLY_SPEED units per
 * second, bobbing around y = 1.
 */
using UnityEngine;

public class FairyDiamond : Item 
{
	public const int FLY_SPEED = 2;

	private bool _movingLeft;
	private Transform _trans;
	public bool collected;
	
	protected override void Start()
	{
		base.Start();
		_trans = transform;
	}

	protected override void Update()
	{
		base.Update();

		if(!collected)
		{
			float xPos = _trans.position.x;
			float yPos = _trans.position.y;

			if(!_movingLeft)
			{
				// The y value is set outright, not added to: sin(time*8)*0.2 keeps it between 0.8
				// and 1.2, repeating about every 0.79 s.
				_trans.position = new Vector3(xPos + FLY_SPEED * Time.deltaTime,
				                              1 + (Mathf.Sin(Time.time * 8) * 0.2f),
				                              _trans.position.z);
			}
			else
			{
				_trans.position = new Vector3(xPos - FLY_SPEED * Time.deltaTime,
				                              1 + (Mathf.Sin(Time.time * 8) * 0.2f),
				                              _trans.position.z);
			}

			// The bounds test uses x read before this frame's move, so turning and clamping happen
			// a frame late. For example, 1.49 plus a 0.033 step gives 1.523, which is clamped to
			// 1.5 next frame.
			if(xPos < -1.5)
			{
				_movingLeft = false;
				_trans.position = new Vector3(-1.5f, _trans.position.y, _trans.position.z);
			}
			else if(xPos > 1.5)
			{
				_movingLeft = true;
				_trans.position = new Vector3(1.5f, _trans.position.y, _trans.position.z);
			}
		}
	}
}
