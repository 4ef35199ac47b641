/*
 * Drives a hazard that plays a one-time appear animation and splash sound when the player comes
 * near. Once the appear clip has fully played, it moves the animator on to its final animation.
 * Callers can also set the draw order of whichever puddle sprites are active.
 */
using UnityEngine;

public class DonKroko : ProximityHazard 
{
	public GameObject pool1;
	public GameObject pool2L;
	public GameObject pool2R;
	public GameObject pool3;
	private Transform puddleTrans;
	private Transform thisTrans;

	private Animator animator;
	private SpriteRenderer renderer;

	private bool triggered;
	private bool finalAnim;

	protected override void Awake()
	{
		base.Awake();
		triggered = false;
		finalAnim = false;
		animator = GetComponent<Animator>();
		renderer = GetComponent<SpriteRenderer>();
		animator.StopPlayback();

		thisTrans = transform;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update ();

		// This runs only between the trigger and the hand-off, so AppearComplete is set once.
		if(triggered && !finalAnim)
		{
			AnimatorStateInfo _stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			
			// A normalizedTime above 1 means the Appear-tagged clip has played through at least
			// once. The transition check keeps the trigger from firing while the animator is still
			// blending.
			if (_stateInfo.normalizedTime > 1 && _stateInfo.IsTag("Appear") && !animator.IsInTransition(0))
			{
				// Clearing StartAnim drops any still-pending start trigger so it cannot be
				// consumed later.
				animator.ResetTrigger("StartAnim");
				animator.SetTrigger("AppearComplete");
				finalAnim = true;
			}
		}
	}

	protected override void ProximityTrigger()
	{
		// The triggered flag makes the animation and sound start once, however often the proximity
		// check calls this.
		if(!triggered)
			{
            animator.SetTrigger("StartAnim");
            triggered = true;
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Don_Kroko_Splash", false);
        }
	}

	public void SetPuddleOrder(int order)
	{
        // The other three pools are used without their own null check, so they must be assigned
        // whenever pool1 is.
        if (pool1 != null)
        {
            if (pool1.activeSelf)
            {
                pool1.GetComponent<SpriteRenderer>().sortingOrder = order;
            }

            if (pool2R.activeSelf)
            {
                pool2R.GetComponent<SpriteRenderer>().sortingOrder = order;
            }

            if (pool2L.activeSelf)
            {
                pool2L.GetComponent<SpriteRenderer>().sortingOrder = order;
            }

            if (pool3.activeSelf)
            {
                pool3.GetComponent<SpriteRenderer>().sortingOrder = order;
            }
        }
	}
}
