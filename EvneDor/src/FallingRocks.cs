/*
 * When the player comes near, this hazard tweens its rock child down to a local position just
 * above its base. On landing it shakes the camera, plays an impact sound and shakes the world.
 */
using UnityEngine;

public class FallingRocks : ProximityHazard 
{
	public GameObject _rockGO;
	private Transform _rock;
	private bool _descending;

	protected override void Awake()
	{
		base.Awake();
		_rock = _rockGO.transform;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update ();
	}

	protected override void ProximityTrigger()
	{
		// The _descending flag makes the fall start only once.
		if(!_descending)
		{
			_descending = true;
			// After the 0.5 s ease-in drop, iTween calls RockLand on this object by name, so
			// renaming that method would stop the landing effects.
			iTween.MoveTo(_rockGO, iTween.Hash("position", new Vector3(0, 0.1f, 0),
			                                  "time", 0.5f,
			                                  "islocal", true,
			                                  "easetype", iTween.EaseType.easeInQuad,
			                                  "oncomplete", "RockLand",
			                                  "oncompletetarget", gameObject));
		}
	}

	public void SetRockOrder(int order)
	{
		_rockGO.GetComponent<SpriteRenderer>().sortingOrder = order;
	}

	public void RockLand()
	{
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCam>().ShakeCam(.25f);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("RockHitsGround", false);

        GameCore.Instance.WorldShake();
	}
}
