/*
 * Each frame, reloads the game once the watched Animator's layer 0 state has played past its full
 * length.
 */
using UnityEngine;

public class StartGameOnCompletion : MonoBehaviour {
	
	public Animator waitToFinish;
	public string animName;
	
	private void Update()
	{
		if(waitToFinish.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
		{
			SingletonMonoBehaviour<GameCore>.Instance.ReloadGame();
		}
	}
}
