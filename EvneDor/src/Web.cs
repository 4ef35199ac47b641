/*
 * A hazard with an extra web sprite whose sorting order is set separately through SetWebOrder.
 */
using UnityEngine;

public class Web : Hazard
{
    public SpriteRenderer webRenderer;

    public void SetWebOrder(int order)
    {
        webRenderer.sortingOrder = order;
    }
}
