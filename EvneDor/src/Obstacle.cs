/*
 * Base component for track obstacles and pickups. Awake caches the Animator, collider, sprite
 * renderer and rigidbody. When fadeIn is set, Update fades the sprite from grey up to its own
 * colour over about a second. The component also keeps the segment and track indices given through
 * SetIndices, links to up to two partner obstacles in the same row, and flags such as deactivated,
 * magnetized and pickedUp that other code reads and sets.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SpriteRenderer))]
public class Obstacle : MonoBehaviour {

    public enum ObstacleType
    {
        None,
        Scylla,
        Chasm,
        Diamond,
        Dynamite,      
        Life,          
        HangGold,      
        Gold,          
        Kroko,         
        Cart,
        Potion,
        Rocks,
        Ruby,
        Speed,
        Time,
        Spider,
        Stalagmite,
        KrokoMinigame,
        SpiderMinigame,
        DailyChallenge,
        DarkCrystal,
        BoostPad,
        Stalactite,
        Fissure,
        WebSmall,
        WebLarge,
        Puddle,
        FairyDiamond,
        SkyllaSpell,
        MysteryBox
    }

    public ObstacleType obstacleType = ObstacleType.None;
    
    protected Animator _thisAnimator;
    protected BoxCollider _thisCollider;
    protected SpriteRenderer _thisSpriteRenderer;
    protected Rigidbody _thisRigidBody;

    public float customY;
    public bool canBeDestroyed = false;
    public bool fadeIn = true;  
    private bool _colNotSet = true;
    private Color _origCol;
    private float _time;
    
    private int _segmentIndex;
    private int _trackIndex;

    public bool jumped;

    public Obstacle otherRowObstacle1;
    public Obstacle otherRowObstacle2;

    public bool deactivated;
    public bool magnetized;

    public bool pickedUp;

	// Use this for initialization
    protected virtual void Awake()
    {
        _thisAnimator = GetComponent<Animator>();
        _thisCollider = GetComponent<BoxCollider>();
        _thisSpriteRenderer = GetComponent<SpriteRenderer>();
        _thisRigidBody = GetComponent<Rigidbody>();

        // Applied once per Awake, so an inspector value of 0 becomes -0.049999982 and a value of 1
        // becomes 0.950000018.
        customY += -0.049999982f;//custom offset to make sprites closer to one another
    }

    protected virtual void Start()
    {
        if (fadeIn)
        {
            _thisSpriteRenderer = GetComponent<SpriteRenderer>();
            _origCol = _thisSpriteRenderer.color;
            // Fade starts from mid grey and rises to the sprite's own colour; alpha keeps the
            // sprite's own value.
            _thisSpriteRenderer.color = new Color(.4f, .4f, .4f, _origCol.a);

            _colNotSet = true;
            _time = 0f;
        }
        else
        {
            // Without this, the field's initial true would make Update fade toward _origCol, a
            // colour that is never read from the sprite when fadeIn is off.
            _colNotSet = false;
        }
	}

    protected virtual void Update()
    {
        if (_colNotSet)
        {
            _time += Time.deltaTime;
            // SmoothStep clamps its time to 0..1. At _time 0.5 each channel is exactly halfway
            // between 0.4 and the original, and from 1 second on it equals the original.
            _thisSpriteRenderer.color = new Color(Mathf.SmoothStep(.4f, _origCol.r, _time), Mathf.SmoothStep(.4f, _origCol.g, _time), Mathf.SmoothStep(.4f, _origCol.b, _time), _origCol.a);

            // Exact colour equality, reached once the fade's time is past one second.
            if (_thisSpriteRenderer.color == _origCol)
            {
                _colNotSet = false;
            }
        }
    }

    public void DeactivateRowPartners()
    {//used for the little spider web 3 divider and the like
        // Marks this obstacle as picked up and sets deactivated on each linked partner that is
        // assigned; either link may be null.
        pickedUp = true;
        if (otherRowObstacle1 != null)
        {
            otherRowObstacle1.deactivated = true;
        }

        if (otherRowObstacle2 != null)
        {
            otherRowObstacle2.deactivated = true;
        }
    }

    public void HideSprite()
    {//used for webs to be invisible and still function
        deactivated = true;
        _thisSpriteRenderer.enabled = false;
    }

    /// <summary>
    /// Stores the values that SegIndex and TrackIndex later return; both read 0 until this is
    /// called.
    /// </summary>
    public void SetIndices(int segInd, int trackInd)
    {
        _segmentIndex = segInd;
        _trackIndex = trackInd;
    }

    public int SegIndex()
    {        
        return _segmentIndex;
    }

    public int TrackIndex()
    {
        return _trackIndex;
    }

    public virtual void SetSpriteRenderLayer(string layer)
    {
        _thisSpriteRenderer.sortingLayerName = layer;
    }

}
