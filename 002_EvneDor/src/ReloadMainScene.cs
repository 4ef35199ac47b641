using UnityEngine;

public class ReloadMainScene : MonoBehaviour 
{
	void Update() 
    {
        // Any touch present, not only a new one, also triggers, so this can run on every frame a
        // finger is down.
        if ((Input.touches.Length >= 1) || (Input.GetMouseButtonDown(0)))
        {
            BelroVel.MenuController.Instance.TransitionInHead();

            GameCore.Instance.ReloadGame();
        }
    }
}
