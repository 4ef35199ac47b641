using UnityEngine;

public class ReloadMainScene : MonoBehaviour 
{
	void Update() 
    {
        // Only a new touch triggers, not a finger held down over several frames.
        if ((Input.touches.Length >= 1 && Input.touches[0].phase == TouchPhase.Began) || (Input.GetMouseButtonDown(0)))
        {
            BelroVel.MenuController.Instance.TransitionInHead();

            GameCore.Instance.ReloadGame();
        }
    }
}
