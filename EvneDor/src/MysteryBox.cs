/*
 * A proximity hazard that, the first time it triggers, plays its particle effect, turns on one of
 * five child objects at random and hides its own sprite. Later triggers do nothing.
 * TransformedName reports which of the five is active, checking them in a fixed order. SetDepth
 * sorts the box sprite and its base separately.
 */
using UnityEngine;

public class MysteryBox : ProximityHazard
{
    public GameObject dynamite, potion, lightning, ruby, diamond;
    public SpriteRenderer baseRenderer;

    private bool _transformed;

    protected override void Awake()
    {
        base.Awake();
        _transformed = false;
    }

    // Use this for initialization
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
        if (!_transformed)
        {
            GetComponent<MiderelParticleSystem>().Play();

            // Random.Range with ints excludes the upper bound, so pick is 0 to 4 and each of the
            // five cases is equally likely; the default branch is not reached.
            int pick = Random.Range(0, 5);
            switch (pick)
            {
                case 0:
                    dynamite.SetActive(true);
                    break;
                case 1:
                    potion.SetActive(true);
                    break;
                case 2:
                    lightning.SetActive(true);
                    break;
                case 3:
                    ruby.SetActive(true);
                    break;
                case 4:
                    diamond.SetActive(true);
                    break;

                default:
                    break;
            }

            // Update keeps calling ProximityTrigger while the box is within range, so this flag is
            // what stops a second item from being turned on.
            _transformed = true;
            _thisSpriteRenderer.enabled = false;
        }
    }

    public void SetDepth(int layer1, int layer2)
    {
        _thisSpriteRenderer.sortingOrder = layer1;
        baseRenderer.sortingOrder = layer2;
    }

    public string TransformedName()
    {
        if (dynamite.activeInHierarchy)
        {
            return dynamite.name;
        }
        else if (potion.activeInHierarchy)
        {
            return potion.name;
        }
        else if (lightning.activeInHierarchy)
        {
            return lightning.name;
        }
        else if (ruby.activeInHierarchy)
        {
            return ruby.name;
        }
        else if (diamond.activeInHierarchy)
        {
            return diamond.name;
        }

        // Returned when none of the five is active in the hierarchy, as before the box has
        // triggered.
        return string.Empty;
    }
}
