/*
 * Static Transform and GameObject helpers for attaching and resetting transforms, setting a layer
 * across a hierarchy, destroying or toggling children, moving children to a replacement object and
 * building a slash-separated hierarchy path. The methods keep no state and act only on what they
 * are handed; ObjectAttach builds on ObjectLocalReset.
 */
using UnityEngine;
//=======================================================================
public class Generic
{
//----------
	public static void ObjectAttach(Transform lObject, Transform parent = null)
	{
		// The parent is set before the local reset, so the zeroed values are relative to the new
		// parent, or to world space when it is null.
		lObject.parent = parent;
		ObjectLocalReset (lObject);
	}
//----------
	public static void ObjectReset(Transform lObject)
	{
		lObject.position = Vector3.zero;
		lObject.localScale = Vector3.one;
		lObject.rotation = Quaternion.identity;
	}
//----------
	public static void ObjectLocalReset(Transform lObject)
	{
		lObject.localPosition = Vector3.zero;
		lObject.localScale = Vector3.one;
		lObject.localRotation = Quaternion.identity;
	}
//----------
	public static void ForceLayer(GameObject lGO, int lLayer)
	{
		// Depth-first recursion sets the layer on every descendant, not only on direct children.
		lGO.layer = lLayer;
		Transform objTransform = lGO.transform;
		for (int i = 0; i < objTransform.childCount; i++)
		{
			ForceLayer (objTransform.GetChild(i).gameObject, lLayer);
		}
	}
//----------
	public static void DestroyChildren(GameObject lGO)
	{
		DestroyChildren (lGO.transform);
	}

//----------
	public static void DestroyChildren(Transform lTransform)
	{
		if (null != lTransform && lTransform.childCount > 0)
		{
			Transform tmpTransform = null;
			GameObject tmpGO = null;
			// Walking backwards keeps the indices valid while children are unparented;
			// deactivating and unparenting removes them from the hierarchy at once, because
			// Object.Destroy only takes effect later in the frame.
			for (int i = lTransform.childCount - 1; i >= 0; i--)
			{
				tmpTransform = lTransform.GetChild(i);
				if (null != tmpTransform)
				{
					tmpGO = tmpTransform.gameObject;
					tmpGO.SetActive(false);
					tmpTransform.parent = null;
					Object.Destroy(tmpGO);
				}
			}
		}
	}
//----------
	public static void HideChildren(Transform lTransform, bool lShow)
	{
		if (null != lTransform && lTransform.childCount > 0)
		{
			Transform tmpTransform = null;
			for (int i = lTransform.childCount - 1; i >= 0; i--)
			{
				tmpTransform = lTransform.GetChild(i);
				if (null != tmpTransform)
				{
					// True activates each direct child and false deactivates it; grandchildren
					// keep their own active flags.
					tmpTransform.gameObject.SetActive(lShow);
				}
			}
		}
	}

//----------
	public static void ReplaceGameObject(GameObject lStart, GameObject lReplacement)
	{
		Transform lStartTransform = lStart.transform;
		Transform lReplacementTransform = lReplacement.transform;
		// Name
		lReplacementTransform.name = lStartTransform.name;
		// Position
		lReplacementTransform.localPosition = lStartTransform.localPosition;
		// Scale
		lReplacementTransform.localScale = lStartTransform.localScale;
		// Rotation
		lReplacementTransform.localRotation = lStartTransform.localRotation;

		// Relink all the children of the old GO to the new one
		Transform lTransform;
		// Reverse order is needed because each reparent removes the child from lStart's list; the
		// replacement's own parent is left unchanged.
		for(int i = lStartTransform.childCount - 1; i >= 0; i--)
		{
			lTransform = lStartTransform.GetChild(i);
			lTransform.parent = lReplacementTransform;
		}

		// Cleanup
		Object.Destroy(lStart);

	}
//----------
	public static string GameObjectPath(GameObject lObject)
	{
		// Each ancestor's name is prepended, so object C under B under root A yields "A/B/C".
		string lPath = lObject.name;
		Transform lParent = lObject.transform.parent;
		if (null != lParent)
		{
			while (null != lParent.parent)
			{
				lPath = string.Format("{0}/{1}", lParent.name, lPath);
				lParent = lParent.parent;
			}
			lPath = string.Format("{0}/{1}", lParent.name, lPath);
		}
		return lPath;
	}
//======================================================================
}
//=======================================================================
