/*
 * Controls a shadow sprite's animator flags and visibility, and fades it as the owner rises.
 */
using UnityEngine;

public class MiderelShadow : MonoBehaviour 
{
    public Animator shadowAnimator;

    private Color _origCol;
    public SpriteRenderer thisRenderer;
    [HideInInspector]
    public Transform thisTrans;

    void Awake()
    {
        thisTrans = transform;   
        // thisRenderer must be assigned before Awake, since its color is captured here as the base
        // for fading.
        _origCol = thisRenderer.color;
    }

    public void SetAnimationState(bool jumping, float height)
    {
        shadowAnimator.SetBool("Idle", jumping);
        // Alpha falls linearly with height: 0 gives 1, 1 gives 0.5 and 2 gives 0. RGB keeps the
        // color captured in Awake.
        thisRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, 1 - height / 2);
    }

    public void SetIsSkating(bool skating)
    {
        shadowAnimator.SetBool("IceSkating", skating);
    }

    public void SetVisible(bool visible)
    {
        thisRenderer.enabled = visible;
    }
}
