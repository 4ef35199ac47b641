/*
 * Reads the screen's long-over-short side ratio once in Awake and maps it to a 0 to 1 value
 * exposed through the singleton.
 */
using UnityEngine;

public class AspectControl : SingletonMonoBehaviour<AspectControl>
{
	private const float m_4_3 = 1.3333334f; // 4/3
	private const float m_16_9 = 1.7777778f; // 16/9

	public float AspectDelta
	{
		get
		{ 
			return m_AspectDelta; 
		}
	}

	[SerializeField]
	private float m_AspectDelta;

	[SerializeField]
	private float m_ScreenAspect;

	//----------
	public override void Awake()
	{
		base.Awake();
		if (Screen.height > Screen.width)
		{
			m_ScreenAspect = (float)Screen.height / (float)Screen.width;
		}
		else
		{
			m_ScreenAspect = (float)Screen.width / (float)Screen.height;
		}
		// A 4:3 screen gives 0, and 16:9 gives 2.25 × 0.444 = 1; wider ratios clamp to 1.
		m_AspectDelta = Mathf.Clamp01 (2.25f * (m_ScreenAspect - m_4_3));
	}
}
