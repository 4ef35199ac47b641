// Small replacement of NGUI's scroll list parts, written for this game: the table lays its children
// out in a row and calls onReposition; centring moves the scroll view so the child sits at its
// parent's centre, then calls onCenter and onFinished at once; enabling it centres the nearest child.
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

	// As NGUI's, it centres the child nearest the view's centre when it is enabled (the view may have been reset).
	private void OnEnable()
	{
		Transform lNearest = null;
		foreach (Transform lChild in transform)
		{
			if (lChild.gameObject.activeSelf && (lNearest == null || Offset(lChild).sqrMagnitude < Offset(lNearest).sqrMagnitude)) lNearest = lChild;
		}
		if (lNearest != null) CenterOn(lNearest);
	}

	public void CenterOn(Transform lTarget)
	{
		Vector3 lOffset = Offset(lTarget);
		View().position -= new Vector3(lOffset.x, lOffset.y, 0f);
		centeredObject = lTarget.gameObject;
		if (onCenter != null) onCenter(centeredObject);
		if (onFinished != null) onFinished();
	}

	// The scroll view that moves (else this), and a child's offset from the centre of the view's parent.
	private Transform View()
	{
		for (Transform lParent = transform; lParent != null; lParent = lParent.parent)
		{
			if (lParent.GetComponent<UIScrollView>() != null) return lParent;
		}
		return transform;
	}

	private Vector3 Offset(Transform lChild)
	{
		Transform lView = View();
		return lChild.position - (lView.parent != null ? lView.parent.position : Vector3.zero);
	}
}

// Holds the game's onClick callback; no click reaches it here (nothing sends it OnClick).
public class UICenterOnClick : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject lClicked);

	public OnCenterCallback onClick;
}
