// Small replacement of iTween, written for this game: MoveTo adds an iTween to the object, which moves
// it over "time" (engine time) with its ease, then sends "oncomplete" to "oncompletetarget" (or the
// object) and removes itself. FloatUpdate eases a value toward a target each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutExpo }

	private Vector3 m_From;
	private Vector3 m_To;
	private float m_Time;
	private float m_Elapsed;
	private bool m_Local;
	private EaseType m_Ease;
	private string m_OnComplete;
	private GameObject m_OnCompleteTarget;

	public static Hashtable Hash(params object[] lArgs)
	{
		Hashtable lTable = new Hashtable();
		for (int i = 0; i + 1 < lArgs.Length; i += 2) lTable[lArgs[i]] = lArgs[i + 1];
		return lTable;
	}

	public static void MoveTo(GameObject lTarget, Hashtable lArgs)
	{
		iTween lTween = lTarget.AddComponent<iTween>();
		lTween.m_Local = lArgs.ContainsKey("islocal") && (bool)lArgs["islocal"];
		lTween.m_From = lTween.m_Local ? lTarget.transform.localPosition : lTarget.transform.position;
		lTween.m_To = (Vector3)lArgs["position"];
		lTween.m_Time = lArgs.ContainsKey("time") ? Convert.ToSingle(lArgs["time"]) : 1f;
		// iTween's default ease is easeOutExpo.
		lTween.m_Ease = lArgs.ContainsKey("easetype") ? (EaseType)lArgs["easetype"] : EaseType.easeOutExpo;
		lTween.m_OnComplete = lArgs["oncomplete"] as string;
		lTween.m_OnCompleteTarget = lArgs.ContainsKey("oncompletetarget") ? (GameObject)lArgs["oncompletetarget"] : lTarget;
	}

	public static float FloatUpdate(float lCurrent, float lTarget, float lSpeed)
	{
		return lCurrent + (lTarget - lCurrent) * lSpeed * Time.deltaTime;
	}

	private void Update()
	{
		m_Elapsed += Time.deltaTime;
		float t = m_Time > 0f ? Math.Min(m_Elapsed / m_Time, 1f) : 1f;
		float lEased = m_Ease == EaseType.easeInQuad ? t * t : 1f - (float)Math.Pow(2, -10 * t);
		Vector3 lPos = t < 1f ? m_From + (m_To - m_From) * lEased : m_To;
		if (m_Local) transform.localPosition = lPos; else transform.position = lPos;
		if (t < 1f) return;
		Destroy(this);
		if (m_OnComplete != null) m_OnCompleteTarget.SendMessage(m_OnComplete);
	}
}
