/*
 * Turns single-finger swipes into movement commands. Update feeds the first touch, when swipe
 * control is on, into ProcessSwipe, which records the start point and asks ProcessPoint on each
 * move and on release whether the finger travelled far enough. The first qualifying point fires at
 * most one command and marks the swipe detected, so each press yields one result.
 * ProcessSwipeFromMouse drives the same states from the left mouse button.
 */
using UnityEngine;

public class GameInput : MonoBehaviour 
{

	protected enum SwipeState
	{
		Begin,
		Moving,
		End,
		Cancel
	}

	InputCommand _leftCommand;
	InputCommand _rightCommand;
	InputCommand _upCommand;
	InputCommand _downCommand;

	Vector3     m_NspDownAt;
	bool	    m_IsDown = false;
	bool        m_Detected;
	/// <summary>
	/// Minimum travel in screen pixels; a swipe must exceed 40.
	/// </summary>
	float 		m_SwipeMinDist = 40;

	void Start() {
		_leftCommand = new MoveLeft ();
		_rightCommand = new MoveRight ();
		_upCommand = new Jump ();
		_downCommand = new Down();
	}

	void Update ()
	{
		if (Input.touches.Length > 0 && SingletonMonoBehaviour<User>.Instance.swipeControl)
		{
			ProcessSwipeFromTouch(Input.touches[0]);
		}
	}

	public void CheckKeyboardInput ()
	{
	}

	public void ProcessSwipeFromTouch(Touch touch)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					ProcessSwipe(SwipeState.Begin, touch.position);
					break;
				case TouchPhase.Moved:
					ProcessSwipe(SwipeState.Moving, touch.position);
					break;
				case TouchPhase.Ended:
					ProcessSwipe(SwipeState.End, touch.position);
					break;
				case TouchPhase.Canceled:
					ProcessSwipe(SwipeState.Cancel, touch.position);
					break;
			}
		}

	/// <summary>
	/// Derives Begin, Moving and End by comparing the button with m_IsDown, which ProcessSwipe
	/// sets, so it must run every frame to catch the edges.
	/// </summary>
	public void ProcessSwipeFromMouse()
		{
			bool lIsDown = Input.GetMouseButton(0);
			bool lConsumeEvent = false;

			if (lIsDown && !m_IsDown)
			{
				lConsumeEvent = true;
				ProcessSwipe(SwipeState.Begin, Input.mousePosition);
			}
			else if (!lIsDown && m_IsDown)
			{
				lConsumeEvent = true;
				ProcessSwipe(SwipeState.End, Input.mousePosition);
			}
			else if (lIsDown && m_IsDown)
			{
				lConsumeEvent = true;
				ProcessSwipe(SwipeState.Moving, Input.mousePosition);
			}
		}

	protected void ProcessSwipe(SwipeState state, Vector3 position)
		{
			switch (state)
			{
				case SwipeState.Begin:
					{
						if (!m_IsDown)
						{
							m_IsDown = true;
							m_NspDownAt = position;
							m_Detected = false;
						}

						break;
					}

				case SwipeState.Moving:
					{
						if (m_IsDown && !m_Detected)
						{
							m_Detected = ProcessPoint(position);
						}
						break;
					}

				case SwipeState.End:
					{
						if (m_IsDown && !m_Detected)
						{
							m_Detected = ProcessPoint(position);
							
						}
						else
						{
						}

						m_IsDown = false;
						break;
					}

				case SwipeState.Cancel:
					{
						m_IsDown = false;
						break;
					}
			}
		}

	private bool ProcessPoint(Vector3 position)
		{			
			Vector2 lNormDir = position - m_NspDownAt;
			float lLength = Vector2.Distance(position, m_NspDownAt);

			// On the unit vector, vertical needs |x| < 0.7 and horizontal |y| < 0.7; both can't
			// hold together, and near-45° swipes (about 0.707 each) fire nothing. For example,
			// (30, 40) has length 50 > 40 and normalises to (0.6, 0.8), so it jumps.
			if (lLength > m_SwipeMinDist)
			{
				lNormDir.Normalize();
				float lTreshold = 0.7f;

				if (lNormDir.y > 0 && lNormDir.x > -lTreshold && lNormDir.x < lTreshold)
					_upCommand.Execute();
				else if (lNormDir.y < 0 && lNormDir.x > -lTreshold && lNormDir.x < lTreshold)
					_downCommand.Execute ();

				if (lNormDir.x < 0 && lNormDir.y > -lTreshold && lNormDir.y < lTreshold)
					_leftCommand.Execute();
				else if (lNormDir.x > 0 && lNormDir.y > -lTreshold && lNormDir.y < lTreshold)
					_rightCommand.Execute();

				return true;
			}

			return false;
		}

}
