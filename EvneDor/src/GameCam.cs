/*
 * Drives the game camera. While any shake time is left, Update jitters the local position around
 * _origPos, and the remaining time drains at shakeDecreaseFactor per second. Each frame _origPos
 * also eases toward xTarget, which LaneShift sets from the lane, at _speed units per second.
 */
using UnityEngine;

public class GameCam : MonoBehaviour
{
    public Color[] clearColours;
    public Camera cam;
    private int _currentIndex;

    private Transform _trans;
    private float _shake;
    public float shakeAmount;
    public float shakeDecreaseFactor = 1;

    private Vector3 _origPos;
    private float xTarget;
    private float _speed = 1f;

    private Vector3 _targetPos;

    void Awake() 
    {
        _trans = transform;
        _origPos = _trans.localPosition;
    }

    void Update()
    {
        // Shaking pauses while timeScale is 0. The remaining shake time is kept and resumes when
        // play continues.
        if (_shake > 0 && Time.timeScale != 0)
        {
            _trans.localPosition = _origPos + Random.insideUnitSphere * shakeAmount;
            _shake -= Time.deltaTime * shakeDecreaseFactor;
        }
        else
        {
            _shake = 0f;
            _trans.localPosition = _origPos;
        }

        _targetPos = _origPos;
        _targetPos.x = xTarget;
        // The origin moves after the position is written, so the lateral ease shows up one frame
        // later. At speed 1, a 0.15 offset takes 0.15 seconds to cover.
        _origPos = Vector3.MoveTowards(_origPos, _targetPos, _speed * Time.deltaTime);
    }

    public void ChangeClearColour(int index) 
    {
        if(index != _currentIndex) {
            _currentIndex = index;
            cam.backgroundColor = clearColours[index];
        }
    }

    public void ShakeCam(float time) 
    {
        // Shake time adds up. Two calls of 0.5 give one second of shake at a decrease factor of 1.
        _shake += time;
    }

	public void LaneShift(int lane)
	{
		// Any lane other than -1, 0 or 1 leaves the current target unchanged.
		if(lane == -1) {
            xTarget = -0.15f;
        } else if (lane == 0) {
            xTarget = 0f;
        } else if (lane == 1) {
            xTarget = 0.15f;
        }
	}

	public void SetEnabled (bool enable)
	{
		gameObject.SetActive(enable);
	}

}
