/*
 * Extension methods that drive whole arrays of UITweeners at once. Each method first puts a tween
 * facing the wanted way, calling Toggle only when its direction is the opposite one, and resets it
 * afterwards, so the reset is measured from the corrected direction. The play methods then play
 * forward or in reverse. The reset methods disable each tween so it stays put until
 * EnableAllTweens runs. ResetAll leaves the tweens facing forward and ResetAllEnd leaves them
 * reversed.
 */
using UnityEngine;

namespace Extension
{
    public static class UITweenArrayExtensions
    {
        public static void PlayAllFowards(this UITweener[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                if (array[i].direction == AnimationOrTween.Direction.Reverse)
                {
                    array[i].Toggle();
                }
                array[i].ResetToBeginning();
                array[i].PlayForward();
            }
        }

        public static void PlayAllReveresed(this UITweener[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                if (array[i].direction == AnimationOrTween.Direction.Forward)
                {
                    array[i].Toggle();
                }
                array[i].ResetToBeginning();
                array[i].PlayReverse();
            }
        }

        /// <summary>
        /// forwards chooses between PlayAllFowards and PlayAllReveresed.
        /// </summary>
        public static void PlayAll(this UITweener[] array, bool forwards)
        {
            if (forwards)
            {
                array.PlayAllFowards();
            }
            else
            {
                array.PlayAllReveresed();
            }
        }

        public static void ResetAll(this UITweener[] array)
        {
			for (int i = 0; i < array.Length; ++i)
			{
				if (array[i].direction == AnimationOrTween.Direction.Reverse)
				{
					array[i].Toggle();
				}
				// Disabling keeps the tween from advancing after the reset until EnableAllTweens
				// is called.
				array[i].enabled = false;
                array[i].ResetToBeginning();
            }
        }

        public static void ResetAllEnd(this UITweener[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                if (array[i].direction == AnimationOrTween.Direction.Forward)
                {
                    array[i].Toggle();
                }
                array[i].enabled = false;
                array[i].ResetToBeginning();
            }
        }

        public static void EnableAllTweens(this UITweener[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                array[i].enabled = true;
            }
        }
    }
}
