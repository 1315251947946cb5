/*
 * Wraps a ParticleSystem so subclasses can override how playback starts.
 */
using UnityEngine;

public class CParticleEffect : MonoBehaviour {
    public ParticleSystem baseParticle;

    public virtual void Play()
    {
        baseParticle.Play();
    }
}
