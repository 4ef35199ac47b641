using UnityEngine;

namespace Extension
{
    /// <summary>
    /// Acts on the given Transform and returns nothing, so its effect is made in place.
    /// </summary>
    public delegate void TranformFunc(Transform transform);
}
