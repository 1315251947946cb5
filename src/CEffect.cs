/*
 * Manages the lifetime, speed and particle scale of a spawned visual effect. Play computes a death
 * time from m_LifeTime divided by AttackSpeed and tells every connected CEffectControl to play.
 * For LIFE_TIME_EVENT it also starts Co_Update, which calls EffectEnd once that time passes.
 * EffectEnd invokes the registered end callback once and clears it. It then either returns the
 * object to the dynamic pool with parent, scale and particle sizes restored, or destroys it. Child
 * controls register through ConnectEffectControl, and the particle scaling methods read the base
 * values that Awake records in m_ListInitialSize.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CEffect : MonoBehaviour
{
    public EEFFECT_LIFE_TYPE m_LifeType;
    public float m_LifeTime;
    public bool m_OnlyParticle;
    protected bool m_RevertParticle;
    protected bool m_DynamicPoolObject;
    private float m_DeadTime;
    private CallBackEffectEnd m_CallBack;
    private object m_CallBackRtn;
    protected Vector3 m_OriginalSize;
    public List<ParticleSystem> m_Particles;
    /// <summary>
    /// 1 means normal speed. Play divides the lifetime by this value, so a speed of 2 halves the
    /// lifetime.
    /// </summary>
    private float m_AttackSpeed = 1; 
    public float AttackSpeed
    {
        get { return m_AttackSpeed; }
        set
        {
            // Controls and particle simulation speeds are updated only on an actual change, but
            // the field is stored either way.
            if (m_AttackSpeed != value)
            {
                if(m_ListEffectControl != null)
                {
                    for (int i = 0; i < m_ListEffectControl.Count; ++i)
                        m_ListEffectControl[i].SetAttackSpeed(value);
                }

                if (m_Particles != null)
                {
                    for (int i = 0; i < m_Particles.Count; ++i)
                    {
                        // Null entries in m_Particles are skipped here and in the scaling methods.
                        if (m_Particles[i] == null) continue;
                        var main = m_Particles[i].main;
                        main.simulationSpeed = value;
                    }
                }
            }
            m_AttackSpeed = value;
        }
    }
    
    private Vector3 m_OldScale;
    private List<CEffectControl> m_ListEffectControl;
    /// <summary>
    /// Flat list of base values for each non-null particle: startSizeMultiplier, then lengthScale
    /// and velocityScale if it has a ParticleSystemRenderer. The scaling methods walk it with one
    /// running index in this same order, so a particle with a renderer uses three slots and one
    /// without uses one.
    /// </summary>
    private List<float> m_ListInitialSize = new List<float>();
    public Vector3 OriginalSize { get { return m_OriginalSize; } }
    protected virtual void Awake()
    {
        // The presence of a DynamicPoolObject component decides whether the effect is despawned to
        // the pool or destroyed when it ends.
        if( GetComponent<DynamicPoolObject>() != null)
        {
            m_DynamicPoolObject = true;
        }
        else
        {
            m_DynamicPoolObject = false;
        }
        // Both the restore scale and the last applied particle scale start from the authored local
        // scale.
        m_OldScale = m_OriginalSize = transform.localScale;
        SetDefaultScaleParticles();
    }

    private void OnDisable()
    {
        // Effects ended by animation event are ended whenever the object is disabled, without
        // invoking the callback.
        if (m_LifeType == EEFFECT_LIFE_TYPE.ANI_EVENT)
        {
            EffectEnd(false);
        }
    }

    public virtual void SetScaleFromAttachControl(float scale)
    {

    }

    private IEnumerator Co_Update()
    {
        // One WaitForEndOfFrame instance is reused for every iteration of the loop.
        WaitForEndOfFrame endofFrame = new WaitForEndOfFrame();
        while (true)
        {
            if (m_DeadTime <= Time.time)
            {
                EffectEnd(true);
                m_DeadTime = 0;
                break;
            }
            yield return endofFrame;
        }
    }

    public virtual void Play()
    {
        // Example: m_LifeTime 2 with AttackSpeed 2 gives a death time one second from now.
        if (m_AttackSpeed != 1)
        {
            m_DeadTime = Time.time + (m_LifeTime / m_AttackSpeed);
        }
        else
        {
            m_DeadTime = Time.time + m_LifeTime;
        }

        if (m_ListEffectControl != null)
        {
            for (int i = 0; i < m_ListEffectControl.Count; ++i)
            {
                m_ListEffectControl[i].Play();
            }
        }

        // Only LIFE_TIME_EVENT effects are timed here; other life types are not ended by Play.
        switch (m_LifeType)
        {
            case EEFFECT_LIFE_TYPE.LIFE_TIME_EVENT:
                {
                    if (m_DeadTime != 0)
                    {
                        // Restarting by name keeps a single timer when Play is called again.
                        // StartCoroutine cannot run on an inactive object, hence the activeSelf
                        // check.
                        StopCoroutine("Co_Update");
                        if (gameObject.activeSelf)
                            StartCoroutine("Co_Update");
                    }
                }
                break;
        }
    }

    public void SetEffectEndCallBack(CallBackEffectEnd CallBack, object CallBackRtn)
    {
        // The stored object is handed back as the callback's argument when the effect ends.
        m_CallBackRtn = CallBackRtn;
        m_CallBack = CallBack;
    }

    public object GetCallBackRtn()
    {
        return m_CallBackRtn;
    }

    public void EffectFadeOut(bool bCallBack)
    {
        if (m_CallBack != null && bCallBack)
        {
            m_CallBack(m_CallBackRtn);
            m_CallBack = null;
        }

        // For FADE_IN_FADE_OUT, every control is asked to end, and only the last completion
        // removes the object the same way EffectEnd does. Other life types get only the callback.
        // With no connected controls nothing is removed.
        if (m_LifeType == EEFFECT_LIFE_TYPE.FADE_IN_FADE_OUT)
        {
            if(m_ListEffectControl != null)
            {
                // Example: three controls start the count at 3, and the third End callback brings
                // it to 0 and triggers removal.
                int EndCnt = m_ListEffectControl.Count;
                for (int i = 0; i < m_ListEffectControl.Count; ++i)
                {
                    m_ListEffectControl[i].End(() =>
                    {
                        if (--EndCnt <= 0)
                        {
                            if (m_DynamicPoolObject)
                            {
                                if (Global.DynamicPoolMgr != null)
                                {
                                    if (Global.DynamicPoolMgr.BaseTransform != transform.parent)
                                    {
                                        transform.parent = Global.DynamicPoolMgr.BaseTransform;
                                    }

                                    if (transform.localScale != m_OriginalSize)
                                    {
                                        transform.localScale = m_OriginalSize;
                                    }
                                }

                                if (m_RevertParticle)
                                {
                                    m_RevertParticle = false;
                                    RevertDefaultParticleScale();
                                }
                                Global.DynamicPoolMgr.Despawn(this.gameObject);
                            }
                            else
                            {
                                Destroy(this.gameObject);
                            }
                        }
                    });
                }
            }
        }
    }

    public void EffectEnd(bool bCallBack)
    {
        if(m_CallBack != null && bCallBack)
        {
            m_CallBack(m_CallBackRtn);
            m_CallBack = null;
        }

        // Pooled objects are reparented to the pool root and given back their original scale and
        // particle sizes before despawning, so the next spawn starts from authored values.
        if( m_DynamicPoolObject)
        {
            if (Global.DynamicPoolMgr != null)
            {
                if (Global.DynamicPoolMgr.BaseTransform != transform.parent)
                {
                    transform.parent = Global.DynamicPoolMgr.BaseTransform;
                }

                if (transform.localScale != m_OriginalSize)
                {
                    transform.localScale = m_OriginalSize;
                }
            }

            // m_RevertParticle is set only by the UpdateParticleScale overloads, so particle sizes
            // are restored only after they were changed.
            if (m_RevertParticle)
            {
                m_RevertParticle = false;
                RevertDefaultParticleScale();
            }
            Global.DynamicPoolMgr.Despawn(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void AutoDestroy()
    {
        EffectEnd(true);
    }

    public void PlayParticles()
    {
        for (int i = 0; i < m_Particles.Count; i++)
            m_Particles[i].Play();
    }

    public void StopParticles()
    {
        for (int i = 0; i < m_Particles.Count; i++)
            m_Particles[i].Stop();
    }

    private void SetDefaultScaleParticles()
    {
        // Runs once; a non-empty list means the base values are already recorded.
        if (m_ListInitialSize.Count != 0) return;

        ParticleSystemRenderer renderer;

        for (int i = 0; i < m_Particles.Count; i++)
        {
            if(m_Particles[i] == null)
            {
                Debug.LogWarning(string.Format("Particles == null index:{0} name:{1}", i, this.name));
                continue;
            }

            m_ListInitialSize.Add(m_Particles[i].main.startSizeMultiplier);

            renderer = m_Particles[i].GetComponent<ParticleSystemRenderer>();
            if (renderer)
            {
                m_ListInitialSize.Add(renderer.lengthScale);
                m_ListInitialSize.Add(renderer.velocityScale);
            }
        }
    }

    /// <summary>
    /// Writes the recorded base values back, following the slot order used by
    /// SetDefaultScaleParticles.
    /// </summary>
    public void RevertDefaultParticleScale()
    {
        int i = 0;
        ParticleSystemRenderer renderer;
        for (int j = 0; j < m_Particles.Count; j++)
        {
            if (m_Particles[j] == null)
                continue;

            var main = m_Particles[j].main;
            main.startSize = m_ListInitialSize[i++];

            renderer = m_Particles[j].GetComponent<ParticleSystemRenderer>();
            if (renderer)
            {
                renderer.lengthScale = m_ListInitialSize[i++];
                renderer.velocityScale = m_ListInitialSize[i++];
            }
        }
    }

    /// <summary>
    /// Multiplies each particle's start size, length scale and velocity scale by the x component of
    /// the local scale. Returns false when there are no particles or the local scale still equals
    /// m_OldScale. m_OldScale is left unchanged here.
    /// </summary>
    public bool UpdateParticleScale()
    {
        if (m_Particles.Count == 0)
            return false;

        if (m_OldScale == transform.localScale)
            return false;

        m_RevertParticle = true;

        ParticleSystemRenderer renderer;

        int i = 0;
        // Only x is read, so y and z are ignored. Example: a local scale of 0.5 turns a base start
        // size of 2 into 1.
        float scale = transform.localScale.x;

        for (int j = 0; j < m_Particles.Count; j++)
        {
            if (m_Particles[j] == null)
                continue;
            var main = m_Particles[j].main;
            main.startSize = m_ListInitialSize[i++] * scale;

            renderer = m_Particles[j].GetComponent<ParticleSystemRenderer>();
            if (renderer)
            {
                renderer.lengthScale = m_ListInitialSize[i++] * scale;
                renderer.velocityScale = m_ListInitialSize[i++] * scale;
            }
        }
        return true;
    }

    /// <summary>
    /// Scales by an explicit factor and records it in m_OldScale, so a repeat call with the same
    /// factor returns false.
    /// </summary>
    public bool UpdateParticleScale(float scale)
    {
        if (m_Particles.Count == 0)
            return false;

        if (m_OldScale == new Vector3(scale, scale, scale))
            return false;

        m_RevertParticle = true;

        // A factor of 1 writes the base values back unscaled.
        if (scale == 1)
        {
            m_OldScale = Vector3.one;
        }
        else
        {
            m_OldScale.Set(scale, scale, scale);
        }

        ParticleSystemRenderer renderer;

        if (m_OldScale == Vector3.one)
        {
            int i  = 0;
            
            for (int j = 0; j < m_Particles.Count; j++)
            {
                if (m_Particles[j] == null)
                    continue;
                var main = m_Particles[j].main;
                main.startSize = m_ListInitialSize[i++];

                renderer = m_Particles[j].GetComponent<ParticleSystemRenderer>();
                if (renderer)
                {
                    renderer.lengthScale = m_ListInitialSize[i++];
                    renderer.velocityScale = m_ListInitialSize[i++];
                }
            }
        }
        else
        {
            int i = 0;
            for (int j = 0; j < m_Particles.Count; j++)
            {
                if (m_Particles[j] == null)
                    continue;
                var main = m_Particles[j].main;
                 main.startSize = m_ListInitialSize[i++] * scale;

                renderer = m_Particles[j].GetComponent<ParticleSystemRenderer>();
                if (renderer)
                {
                    renderer.lengthScale = m_ListInitialSize[i++] * scale;
                    renderer.velocityScale = m_ListInitialSize[i++] * scale;
                }
            }
        }

        return true;
    }

    public void ConnectEffectControl( CEffectControl control)
    {
        if(m_ListEffectControl == null)
        {
            m_ListEffectControl = new List<CEffectControl>();
        }
        // Controls are kept in registration order; AttackSpeed, Play and EffectFadeOut iterate
        // them in that order.
        m_ListEffectControl.Add(control);
    }
}
