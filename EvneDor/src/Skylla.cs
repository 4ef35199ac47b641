/*
 * A proximity hazard that stays hidden until it first triggers, with its colour stored and alpha
 * set to a quarter. On triggering it shows the sprite, fires the Appear animator trigger, turns on
 * two magic objects, hides the second and third puffs, bursts its particles and restores the full
 * colour. The other methods set sorting orders for its parts and place the two puff objects.
 */
using UnityEngine;

public class Skylla : ProximityHazard
{
    private bool _triggered;
    private Color _origColl;
    private SpriteRenderer _sRenderer;

    public GameObject magic1;
    public GameObject magic2;

    public GameObject[] puffs;

    public MiderelParticleSystem particles;
    public int particleBurstAppear = 30;

    private Transform dummy1Trans;
    private Transform dummy2Trans;

    protected override void Awake()
    {
        base.Awake();

        _sRenderer = GetComponent<SpriteRenderer>();
        _sRenderer.enabled = false;
        _origColl = _sRenderer.color;

        _sRenderer.color = new Color(_origColl.r, _origColl.g, _origColl.b, .25f);

        // puffs needs at least three entries. Entries 1 and 2 are the ones that SetDummyPos moves
        // and DisableDummies hides; entry 0 is not used here.
        dummy1Trans = puffs[1].transform;
        dummy2Trans = puffs[2].transform;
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
        if (!_triggered)
        {
            _triggered = true;

            _sRenderer.enabled = true;
            gameObject.GetComponent<Animator>().SetTrigger("Appear");

            magic1.SetActive(true);
            magic2.SetActive(true);

            DisableDummies();

            particles.Burst(particleBurstAppear);
            particles.Stop();

            _sRenderer.color = _origColl;
        }
    }

    public void SetSkyllaOrder(int order)
    {
        GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    public void SetMagicOrder(int order)
    {
        magic1.GetComponent<SpriteRenderer>().sortingOrder = order;
        magic2.GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    public void SetParticlesOrder(int order)
    {
        GetComponent<MiderelParticleSystem>().SetLayerOrder(order);
    }

    public void DisableDummies()
    {
        puffs[1].SetActive(false);
        puffs[2].SetActive(false);
    }

    public void SetDummyPos(int index, Vector3 pos)
    {
        // Only indices 1 and 2 move a puff; any other index is ignored.
        if (index == 1)
        {
            dummy1Trans.localPosition = pos;
        }
        else if (index == 2)
        {
            dummy2Trans.localPosition = pos;
        }
    }

}
