// Small replacement of NGUI's UITweener, written for this game: once played it runs for `duration`
// (unscaled engine time, as NGUI's tweens, so menus still move while the game is paused at
// timeScale 0), then disables itself and fires onFinished once.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private Direction m_Direction = Direction.Forward;

	public Direction direction
	{
		get { return m_Direction; }
	}

	public void AddOnFinished(EventDelegate.Callback lCallback)
	{
		EventDelegate lDelegate = new EventDelegate(lCallback);
		if (!onFinished.Contains(lDelegate)) onFinished.Add(lDelegate);
	}

	public void RemoveOnFinished(EventDelegate lDelegate)
	{
		onFinished.Remove(lDelegate);
	}

	public void PlayForward()
	{
		m_Direction = Direction.Forward;
		enabled = true;
	}

	public void PlayReverse()
	{
		m_Direction = Direction.Reverse;
		enabled = true;
	}

	public void Toggle()
	{
		m_Direction = m_Direction == Direction.Forward ? Direction.Reverse : Direction.Forward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = m_Direction == Direction.Forward ? 0f : 1f;
	}

	private void Update()
	{
		float lStep = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		tweenFactor = Math.Clamp(tweenFactor + lStep * (int)m_Direction, 0f, 1f);
		if (tweenFactor != (m_Direction == Direction.Forward ? 1f : 0f)) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}
