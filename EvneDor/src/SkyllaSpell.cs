/*
 * A hazard that, while not deactivated, sweeps back and forth along x between -1.5 and 1.5 at
 * FLY_SPEED units per second, keeping y and z. Its effect particles go on the particles sorting
 * layer.
 */
using UnityEngine;

public class SkyllaSpell : Hazard
{
    public const int FLY_SPEED = 2;

    public ParticleSystem effectSystem; 

    private bool _movingLeft;

    private Transform _trans;
    
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        
        _trans = transform;
        
        effectSystem.GetComponent<Renderer>().sortingLayerName = "ParticlesLayer";
        // Render queue 4000 is Unity's Overlay queue, so the effect material draws after the
        // geometry and transparent queues.
        effectSystem.GetComponent<Renderer>().material.renderQueue = 4000;
	}

    protected override void Update()
    {
        base.Update();
        
        if (!deactivated)
        {
            float xPos = _trans.position.x;
            
            if (!_movingLeft)
            {
                _trans.position = new Vector3(xPos + FLY_SPEED * Time.deltaTime, _trans.position.y, _trans.position.z);
            }
            else
            {
                _trans.position = new Vector3(xPos - FLY_SPEED * Time.deltaTime, _trans.position.y, _trans.position.z);
            }
          
            // The bounds test uses x from before this frame's move. Moving right from 1.49 with
            // steps of about 0.03, the spell reaches about 1.52; next frame it moves again, then
            // is snapped to 1.5 and turned left.
            if (xPos < -1.5f)
            {
                _movingLeft = false;
                _trans.position = new Vector3(-1.5f, _trans.position.y, _trans.position.z);
            }
            else if (xPos > 1.5f)
            {
                _movingLeft = true;
                _trans.position = new Vector3(1.5f, _trans.position.y, _trans.position.z);
            }
        }        
    }
}
