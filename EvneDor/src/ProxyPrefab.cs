/*
 * Keeps a reference to a prefab on a GameObject; the component is marked to run in edit mode as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProxyPrefab : MonoBehaviour 
{
    public GameObject prefab;
}
