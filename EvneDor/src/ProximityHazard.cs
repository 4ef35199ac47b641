/*
 * An obstacle that calls ProximityTrigger on every frame in which its z is at or below the stored
 * Miderel z plus a speed-scaled distance. Subclasses override ProximityTrigger and guard against
 * repeat calls themselves.
 */
using UnityEngine;

public class ProximityHazard : Obstacle
{
    private float _miderelZ;
    private Transform _trans;

    public float triggerDistance;

    protected override void Awake()
    {
        base.Awake();

        _trans = transform;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (_trans == null)
        {
            _trans = transform;
        }

        if (_trans.position.z <= _miderelZ + CalculateTriggerDistance())
        {
            ProximityTrigger();
        }
    }

    protected virtual void ProximityTrigger()
    {
        //OVERRIDE		
    }

    public void SetMiderelZ(float z)
    {
        _miderelZ = z;
    }

    private float CalculateTriggerDistance()
    {
        float speed = SingletonMonoBehaviour<GameCore>.Instance.MiderelCurrentSpeed();
        // The result reduces to triggerDistance * speed / 3.75, so a distance of 3 at speed 5
        // gives 4. At speed zero, toTimes becomes infinite and the distance 0.
        float toTimes = 2.5f / speed;

        return triggerDistance / (toTimes * 1.5f);
    }
}
