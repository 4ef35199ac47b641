/*
 * Delays an Animator: it stays disabled until offSetTime seconds have elapsed, then it is enabled
 * and played, and this component removes itself so it fires once.
 */
using UnityEngine;

public class OffsetAnim : MonoBehaviour {
	
	public float offSetTime = 0.0f;
	public Animator animator;
	
	private float _passedTime = 0.0f;
	public float playbackSpeed = 1.0f;
	
	private void Awake()
	{
		animator.enabled = false;
		animator.speed = playbackSpeed;
	}
	
	private void Update () 
	{
		_passedTime += Time.deltaTime;
		
		if (_passedTime >= offSetTime)
		{
			animator.enabled = true;
			animator.Play(0);
			Destroy(this);
		}
	}
}
