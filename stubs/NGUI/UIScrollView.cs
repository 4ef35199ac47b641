// Small replacement of NGUI's scroll list parts, written for this game: the table lays its children
// out in a row and calls onReposition; centring moves the scroll view so the child sits at its
// parent's centre, then calls onCenter and onFinished at once.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;

	private Vector3? m_Origin;

	private void Awake()
	{
		if (m_Origin == null) m_Origin = transform.localPosition;
	}

	public void ResetPosition()
	{
		Awake();
		transform.localPosition = m_Origin.Value;
	}
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public OnReposition onReposition;
	public bool repositionNow;

	public void Reposition()
	{
		float lX = 0f;
		foreach (Transform lChild in transform)
		{
			if (!lChild.gameObject.activeSelf) continue;
			lChild.localPosition = new Vector3(lX, 0f, lChild.localPosition.z);
			UIWidget lWidget = lChild.GetComponent<UIWidget>();
			lX += lWidget != null ? lWidget.width : 100f;
		}
		if (onReposition != null) onReposition();
	}

	private void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

public static class SpringPanel
{
	public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject lCentered);

	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;

	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform lTarget)
	{
		Transform lContent = lTarget.parent;
		for (Transform lParent = transform; lParent != null; lParent = lParent.parent)
		{
			if (lParent.GetComponent<UIScrollView>() != null) { lContent = lParent; break; }
		}
		if (lContent != null)
		{
			Vector3 lCentre = lContent.parent != null ? lContent.parent.position : Vector3.zero;
			Vector3 lOffset = lTarget.position - lCentre;
			lContent.position -= new Vector3(lOffset.x, lOffset.y, 0f);
		}
		centeredObject = lTarget.gameObject;
		if (onCenter != null) onCenter(centeredObject);
		if (onFinished != null) onFinished();
	}
}

// Holds the game's onClick callback; no click reaches it here (nothing sends it OnClick).
public class UICenterOnClick : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject lClicked);

	public OnCenterCallback onClick;
}
