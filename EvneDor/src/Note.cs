/*
 * Holds a free-form multi-line text note on a GameObject, edited in the inspector.
 */
using UnityEngine;

public class Note : MonoBehaviour 
{
	[Multiline]
	public string note;
}
