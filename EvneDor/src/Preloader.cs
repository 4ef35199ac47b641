/*
 * Shows the fog splash for three frames plus one second, then swaps it for the Miderel object. It
 * then loads the minigame and death scenes additively and the game scene asynchronously. Once that
 * load finishes, it restarts the GameCore singleton.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour
{    
    [SerializeField]
    private GameObject p_FogSplash;

    [SerializeField]
    private GameObject p_Miderel;

    void Start ()
    {
        StartCoroutine(ShowLoading());
    }


    System.Collections.IEnumerator ShowLoading()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return new WaitForSeconds(1);

        p_FogSplash.SetActive(false);
        p_Miderel.SetActive(true);

        yield return null;

        Application.LoadLevelAdditive("MinigameScene");
        Application.LoadLevelAdditive("DeathScene");

        AsyncOperation asyncLoad = Application.LoadLevelAsync("GameScene");
        yield return asyncLoad;

        SingletonMonoBehaviour<GameCore>.Instance.Restart();
    }

}
