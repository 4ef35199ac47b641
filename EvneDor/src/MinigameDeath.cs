/*
 * Plays the minigame's named sound and voice clips through AudioManager, with the voice in the
 * user's current language.
 */
using UnityEngine;

public class MinigameDeath : MonoBehaviour
{
    public MinigameManager manager;
    public void OnAnimEnd()
    {
    }

    public void SpiderSound()
    {
        AudioManager.Instance.PlaySound("Spider");
    }
    
    public void SwordSwipeSound()
    {
        AudioManager.Instance.PlaySound("Sword_Swipe01");
    }

    public void MiderelAttackedVoice()
    {
        AudioManager.Instance.PlayVoice("410-06", User.Instance.currentLang());
    }
}
