/*
 * Extension methods that activate or deactivate the GameObject of every widget in an array, one
 * element at a time.
 */
using UnityEngine;

namespace Extension
{
    public static class UIWidgetArrayExtensions
    {
        public static void HideAll(this UIWidget[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                array[i].gameObject.SetActive(false);
            }
        }

        public static void ShowAll(this UIWidget[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                array[i].gameObject.SetActive(true);
            }
        }
    }
}
