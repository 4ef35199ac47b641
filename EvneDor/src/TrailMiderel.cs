/*
 * A translucent sprite that circles its followTarget. Init caches the components, sets alpha to
 * 0.4 and snaps the sprite to the target; it must run before Update, which needs _trans and
 * followTarget. The sprite then circles with radius 0.05 at 5 radians per second. It also forwards
 * animator flags and plays the "Run1" step sound while the game is running.
 */
using UnityEngine;

public class TrailMiderel : MonoBehaviour 
{
	public Transform followTarget;

	private SpriteRenderer _thisRenderer;
	private Animator _thisAnimator;
	private float _transparency = 0.4f;
	private float shakeAmount = 0.1f;
	private float _timer;
	private float _angle;
	private float _rad = 0.05f;
	private float _speed = 5.0f;
	private Transform _trans;
	
	public void Init()
	{
		if(_thisRenderer == null)
		{
			_thisRenderer = GetComponent<SpriteRenderer>();
			_thisRenderer.color = new Color(_thisRenderer.color.r , _thisRenderer.color.g , _thisRenderer.color.b , _transparency);
		}
		
		if(_thisAnimator == null)
		{
			_thisAnimator = GetComponent<Animator>();
		}
		
		if(_trans == null)
		{
			_trans = transform;
		}
		
		_trans.position = followTarget.position;
	}
	
	void Update()
	{
		_timer += Time.deltaTime;
		_angle = _timer * _speed;
		
		// The circle lies in the XZ plane; for example, at _timer 0.1 the angle is 0.5 rad, giving
		// offsets of about 0.024 on x and 0.044 on z.
		_trans.position = new Vector3(	followTarget.position.x + Mathf.Sin(_angle) * _rad,
										followTarget.position.y,
										followTarget.position.z + Mathf.Cos(_angle) * _rad);
	}
	
	public void ChangeAnimState(string state, bool enable)
	{
		// The flag is set only when the object is active in the hierarchy and Init has already
		// cached the Animator.
		if(gameObject.activeInHierarchy == true && _thisAnimator != null)
		{
			_thisAnimator.SetBool(state, enable);
		}
	}
	public void ToggleSpriteRenderer()
	{
		_thisRenderer.enabled = !_thisRenderer.enabled;
	}
	public void SetSpriteRendererEnabled(bool enabled)
	{
		_thisRenderer.enabled = enabled;
	}
	
	public void PlayStep()
	{
		if(GameCore.Instance.currentState == GameCore.GameState.STATE_RUNNING)
		{
			AudioManager.Instance.PlaySound("Run1" , false);
		}
	}
}
