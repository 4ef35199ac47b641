/*
 * Runs a one-choice minigame. BeginMinigame stores the run's result figures, resets the scene and
 * turns on the minigame camera, which lets Update handle taps. The first tap on a collider whose
 * name contains "Button" decides the outcome: a 1-in-4 roll or psychicMode gives the rescue path,
 * which awards bonus gold, notifies observers and shows results after a timed sequence. Otherwise
 * less gold is awarded, the camera is turned off and a death animation plays before the same
 * results are pushed.
 */
using UnityEngine;
using System;
using System.Collections;

public class MinigameManager : SingletonMonoBehaviour<MinigameManager>
{
    [SerializeField, Header("Camera")] Camera p_MinigameCamera;

    [SerializeField, Header("Miderel")] GameObject p_Miderel;
    [SerializeField] GameObject p_MiderelWin;

    [SerializeField, Header("Decoration")] GameObject p_Ropes;
    [SerializeField] GameObject p_Scylla;
    [SerializeField, Header("Cage")] GameObject p_Cage;
    [SerializeField] GameObject p_CageFree;
    

    [SerializeField, Header("Particles")] ParticleSystem p_ScyllaDieParticles;
    [SerializeField] ParticleSystem p_CageBreakParticles;

    void Awake()
    {
        base.Awake();
    }

    bool p_Chosen = false;
    
    void Update()
    {
        // Input is ignored while the camera is off or once a choice has been made.
        if(!p_MinigameCamera.gameObject.activeSelf || p_Chosen) return;
    
        // Any touch held this frame counts, and the first touch's position takes precedence over
        // the mouse.
        if(Input.GetMouseButtonDown(0) || Input.touches.Length >= 1)
        {
            Vector3 mousePosAsVector3 = Input.touches.Length >= 1 ? (Vector3)Input.touches[0].position : Input.mousePosition;
            Ray touchRay = p_MinigameCamera.ScreenPointToRay(mousePosAsVector3);
            RaycastHit[] hits = Physics.RaycastAll(touchRay);
    
            foreach(RaycastHit hit in hits)
            {
                // Colliders along the ray whose object name lacks "Button" are skipped.
                if(!hit.collider.gameObject.name.Contains("Button")) continue;
    
                p_Ropes.SetActive(false);
    
                // Random.Range with int bounds excludes 4, so 0 comes up 1 time in 4.
                if(UnityEngine.Random.Range(0,4) == 0 || psychicMode)
                {
                    p_Scylla.SetActive(false);
    
                    p_ScyllaDieParticles.time = 0;
                    p_ScyllaDieParticles.Play();
                    
                    AudioManager.Instance.PlaySound("ScyllaDie");

                    //award level remaining time as a bonus for saving the family
                    int goldForLevel = Mathf.FloorToInt(remainingTime) * Constants.TIME_VAL + Constants.HERO_VAL;
                    User.Instance.IncrementGold( goldForLevel );
                    MoonBug.Log("Awarded the player " + goldForLevel + " gold reward.");

    				ObserverManager.Instance.Notify(new GameEvent(GameEvent.GameAction.SaveFamily, Obstacle.ObstacleType.None,1, false));
                    ScoreObserver.IncreaseScoreWithRemainingTime(remainingTime);
    
                    StartCoroutine(p_PauseForScylla());
    
                    // p_Chosen blocks further taps, and the loop stops at the first button hit.
                    p_Chosen = true;
                    break;
                }
                else
                {
                    //award level remaining time as a bonus for saving the family
                    int goldForLevel2 = Mathf.FloorToInt(remainingTime) * Constants.TIME_VAL;
                    User.Instance.IncrementGold( goldForLevel2 );
                    MoonBug.Log("Awarded the player " + goldForLevel2 + " gold reward.");

                    ScoreObserver.IncreaseScoreWithRemainingTime(remainingTime);
                    EndMinigame();
                    // Picks one of two death obstacles with equal odds; results are pushed from
                    // the completion callback.
                    SingletonMonoBehaviour<DeathController>.Instance.Play(GameSession.Terrain.Cave,
                        (
                            (UnityEngine.Random.Range(0,2) == 1) ? Obstacle.ObstacleType.SpiderMinigame : Obstacle.ObstacleType.Scylla
                        )
                        , 0, true, delegate { 	SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushResults(p_dist, p_distBest, p_score, p_scoreBest, p_comment); });

                    p_Chosen = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Static and read only at the moment of choice, so it must hold the remaining time before the
    /// player taps.
    /// </summary>
    public static float remainingTime;
    int p_dist;
    int p_distBest;
    int p_score;
    int p_scoreBest;
    string p_comment;
    public static bool psychicMode = false;

    /// <summary>
    /// Stores the run's figures for PushResults and resets the choice flag, visibility and
    /// particles. Activating the camera last enables Update's input; EndMinigame disables it again.
    /// </summary>
    public void BeginMinigame(int lDist, int lDistBest, int lScore, int lScoreBest, string lComment)
    {
        p_dist = lDist;
        p_distBest = lDistBest;
        p_score = lScore;
        p_scoreBest = lScoreBest;
        p_comment = lComment;

        p_Chosen = false;

        p_Miderel.SetActive(true);
        p_MiderelWin.SetActive(false);
        p_Ropes.SetActive(true);
        p_Scylla.SetActive(true);
        p_Cage.SetActive(true);
        p_CageFree.SetActive(false);

        p_ScyllaDieParticles.Stop();
        p_ScyllaDieParticles.Clear();

        p_CageBreakParticles.Stop();
        p_CageBreakParticles.Clear();

        p_MinigameCamera.gameObject.SetActive(true);
    }

    public void EndMinigame()
    {
        p_MinigameCamera.gameObject.SetActive(false);
    }

    void DisableGameSprites()
    {
        p_Miderel.SetActive(false);
        p_Ropes.SetActive(false);
        p_Cage.SetActive(false);
        p_Scylla.SetActive(false);
    }

    /// <summary>
    /// Rescue sequence: after 2 seconds it swaps the captive scene for the freed cage and winner
    /// and plays the break particles, then after 3 more seconds shows results.
    /// </summary>
    IEnumerator p_PauseForScylla()
    {
        yield return new WaitForSeconds(2);

        p_Miderel.SetActive(false);
        p_Ropes.SetActive(false);
        p_Cage.SetActive(false);
        p_Scylla.SetActive(false);

        AudioManager.Instance.PlaySound("CorrectRope");

        p_CageFree.SetActive(true);
        p_MiderelWin.SetActive(true);

        p_CageBreakParticles.time = 0;
        p_CageBreakParticles.Play();

        yield return new WaitForSeconds(3);

        SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushResults(p_dist, p_distBest, p_score, p_scoreBest, p_comment);
    }
}
