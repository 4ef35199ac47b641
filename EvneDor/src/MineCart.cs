/*
 * A cart hazard that, unless marked static, starts rolling at CART_SPEED units per second the
 * first time the player comes near. It stops once past x = ±4. It also lets callers set its
 * track's draw order or remove the track.
 */
using UnityEngine;

public class MineCart : ProximityHazard 
{
	public bool staticCart;
	private bool _moving;
	public const int CART_SPEED = 4;
	private bool _triggered;
	public bool left;
	public GameObject track;
	private Transform trans;

	public float trackY
	{
		// Recomputed on each read from the cart's current position.
		get {return trans.position.y - 0.45f;}
	}

	protected override void Awake()
	{
		base.Awake();
		trans = transform;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
		if(_moving && !staticCart)
		{
		    float xPos = trans.position.x;
			// When left is true, the cart moves toward positive x.
			if(left)
			{
				trans.position = new Vector3(xPos + CART_SPEED * Time.deltaTime,
				                              trans.position.y, 
				                              trans.position.z);
			}
			else
			{
				trans.position = new Vector3(xPos - CART_SPEED * Time.deltaTime,
				                              trans.position.y, 
				                              trans.position.z);
			}

			// This is checked against the x read before the move, so the cart stops one step past
			// ±4.
			if(xPos < -4 || xPos > 4)
			{
				_moving = false;
			}
		}
	}

	protected override void ProximityTrigger()
	{
		// A static cart never rolls, and once triggered a cart is not restarted after it stops.
		if(!_triggered && !staticCart)
		{
			_moving = true;
			_triggered = true;
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MineWagonRolling", false);
        }
	}

	public void DestroyTrack()
	{
		Destroy(track);
	}

	public void SetTrackOrder(int order)
	{
		track.GetComponent<SpriteRenderer>().sortingOrder = order;
	}
}
