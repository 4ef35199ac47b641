// Unity engine stand-in: Animator with parameters, a current state whose time advances (length 1 s by default),
// optional transitions on a trigger/bool, and animation events sent by name to the object when a state passes their time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable] public class AnimatorEvent { public string state, function; public float time; }
	[Serializable] public class AnimatorTransition { public string when, to; }

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public float normalizedTime { get; internal set; }
		public bool IsName(string n) { return n == m_Name || n.EndsWith("." + m_Name); }
		/// <summary>
		/// Matches the state name, where Unity matches the state's tag.
		/// </summary>
		public bool IsTag(string t) { return t == m_Name; }
	}

	public class Animator : Behaviour
	{
		public string state = "Default";
		public float speed = 1, stateLength = 1;
		public AnimatorEvent[] events = new AnimatorEvent[0];
		public AnimatorTransition[] transitions = new AnimatorTransition[0];
		Dictionary<string, object> m_Params = new Dictionary<string, object>();
		float m_Time;
		bool m_Playback;

		public void SetBool(string n, bool v) { m_Params[n] = v; }
		public bool GetBool(string n) { object v; return m_Params.TryGetValue(n, out v) && v is bool && (bool)v; }
		public void SetTrigger(string n) { m_Params[n] = "trigger"; }
		public void ResetTrigger(string n) { m_Params.Remove(n); }
		public void Play(string s, int layer = -1, float normalizedTime = 0) { state = s; m_Time = normalizedTime * stateLength; }
		/// <summary>
		/// The hash is ignored: the current state keeps playing from the new time, where Unity
		/// switches to the state with that hash.
		/// </summary>
		public void Play(int hash, int layer = -1, float normalizedTime = 0) { m_Time = normalizedTime * stateLength; }
		public void StartPlayback() { m_Playback = true; }
		public void StopPlayback() { m_Playback = false; }
		/// <summary>
		/// Always false: a transition here switches state at once in Advance.
		/// </summary>
		public bool IsInTransition(int layer) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { m_Name = state, normalizedTime = m_Time / stateLength };
		}

		internal void Advance(float dt)
		{
			if (m_Playback) return;
			foreach (AnimatorTransition t in transitions)
			{
				object v;
				if (t.to != state && m_Params.TryGetValue(t.when, out v) && (v is string || (v is bool && (bool)v)))
				{
					if (v is string) m_Params.Remove(t.when);
					state = t.to; m_Time = 0;
					break;
				}
			}
			float was = m_Time / stateLength;
			m_Time += dt * speed;
			float now = m_Time / stateLength;
			string lState = state;
			foreach (AnimatorEvent e in events)
				if (e.state == lState && e.time > was && e.time <= now && gameObject.activeInHierarchy)
					Engine.SendMessage(gameObject, e.function, null, false);
		}
	}
}
