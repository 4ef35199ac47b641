/*
 * Extension methods that apply a TranformFunc to each direct child of a Transform, and use it to
 * activate or deactivate all direct children; grandchildren are only affected through their
 * parent's active state.
 */
using UnityEngine;

namespace Extension
{
    public static class TransformExtension
    {
        public static void ForAllChildren(this Transform transform, TranformFunc func)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                func(transform.GetChild(i));
            }
        }

        public static void ShowAllChildren(this Transform transform)
        {
            transform.ForAllChildren((Transform trans) => 
            {
                trans.gameObject.SetActive(true);
            });
        }

        public static void HideAllChildren(this Transform transform)
        {
            transform.ForAllChildren((Transform trans) =>
            {
                trans.gameObject.SetActive(false);
            });
        }
    }
}
