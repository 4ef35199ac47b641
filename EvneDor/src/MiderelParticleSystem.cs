/*
 * Drives a group of particle systems as one. Awake sets each renderer's material to render queue
 * 4000 and to the sort layer set in the inspector, which is "OverlayParticlesLayer" unless
 * changed. The other methods apply sorting order, play, stop or a burst to every system in the
 * array.
 */
using UnityEngine;

public class MiderelParticleSystem : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public string sortLayer = "OverlayParticlesLayer";

    void Awake()
    {
        for( int i = 0; i < particleSystems.Length; i++ )
        {
            particleSystems[i].GetComponent<Renderer>().material.renderQueue = 4000;
            particleSystems[i].GetComponent<Renderer>().sortingLayerName = sortLayer;
        }
    }

    public void SetLayerOrder(int order)
    {
        for( int i = 0; i < particleSystems.Length; i++ )
        {
            particleSystems[i].GetComponent<Renderer>().sortingOrder = order;
        }
    }

    public void Play()
    {
        for( int i = 0; i < particleSystems.Length; i++ )
        {
            particleSystems[i].Play();
        }
    }

    public void Stop()
    {
        for( int i = 0; i < particleSystems.Length; i++ )
        {
            particleSystems[i].Stop();
        }
    }

    /// <summary>
    /// Each system plays, immediately emits numParts extra particles and is told to play again, so
    /// a burst of 10 adds 10 particles per system.
    /// </summary>
    public void Burst(int numParts)
    {
        for( int i = 0; i < particleSystems.Length; i++ )
        {
            particleSystems[i].Play();
            particleSystems[i].Emit(numParts);
            particleSystems[i].Play();
        }
    }
}
