/*
 * Keeps the attached GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class ControllersManager : MonoBehaviour {
 void Awake()
		{
			DontDestroyOnLoad(gameObject);
	
		}

}
