/*
 * A track segment sprite that, when fadeIn is set, fades from a dim, nearly transparent colour to
 * its own colour over about one second, alpha included. SetOrder gives the segment and its
 * optional door sprite the same sorting order.
 */
using UnityEngine;

public class SegmentObject : MonoBehaviour {

    public bool isDark = false;
    public bool isIce = false;
    public bool final = false;
    public bool door = false;
    public bool fadeIn = true;  
    public int index;

    public int itemsSegIndex;

    public SpriteRenderer floor;

    private Color _origCol;
    private float _time;
    
    private bool _colNotSet = true;
    
    public SpriteRenderer thisRenderer;

    public SpriteRenderer doorSprite;

    private void Start() 
    {
        if (fadeIn)
        {
            // thisRenderer is replaced by this object's own SpriteRenderer only when fading;
            // otherwise the inspector-assigned renderer is kept, and SetOrder and Update use it.
            thisRenderer = GetComponent<SpriteRenderer>();
            _origCol = thisRenderer.color;
            thisRenderer.color = new Color(.1f, .1f, .1f, .1f);

            _colNotSet = true;
            _time = 0f;
        }
        else
        {
            _colNotSet = false;
        }
    }

    private void Update()
    {
        if (_colNotSet)
        {
            _time += Time.deltaTime;
            thisRenderer.color = new Color(Mathf.SmoothStep(.1f, _origCol.r, _time), Mathf.SmoothStep(.1f, _origCol.g, _time), 
                                           Mathf.SmoothStep(.1f, _origCol.b, _time), Mathf.SmoothStep(.1f, _origCol.a, _time));

            // This ends the fade once the colour matches, at the latest when _time reaches 1 and
            // SmoothStep returns the target.
            if (thisRenderer.color == _origCol)
            {
                _colNotSet = false;
            }
        }
    }

    public void SetOrder(int order)
    {
        thisRenderer.sortingOrder = order;
        
        if (doorSprite != null)
        {
            doorSprite.sortingOrder = order;
        }
    }

}
