/*
 * A proximity hazard whose first trigger tweens the child spider down to a local position below it
 * over 1.4 seconds, with the depth scaled by this object's y scale. Separate setters give the
 * spider, and the shadow together with the base sprite, their sorting orders.
 */
using UnityEngine;

public class Spider : ProximityHazard
{
    public GameObject _spiderGO;
    public SpriteRenderer _shadow;
    
    private Transform _spider;
    private Transform _thisTrans;

    private bool _descending;

    protected override void Awake()
    {
        base.Awake();

        _thisTrans = transform;
        _spider = _spiderGO.transform;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ProximityTrigger()
    {
        if (!_descending)
        {
            _descending = true;
            // With a local y scale of 2, the spider ends at local (0, -2.8, -0.1).
            iTween.MoveTo(_spiderGO, iTween.Hash("position", new Vector3(0f, -1.4f * _thisTrans.localScale.y, -.1f), "time", 1.4f, "islocal", true));
        }
    }

    public void SetSpiderOrder(int order)
    {
        _spiderGO.GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    public void SetOtherOrder(int order)
    {
        _shadow.sortingOrder = order;
        GetComponent<SpriteRenderer>().sortingOrder = order;
    }
}
