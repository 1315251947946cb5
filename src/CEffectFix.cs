/*
 * Controls the lifetime of a pooled effect object. Play records an absolute end time and, for
 * LIFE_TIME_EVENT effects, restarts a coroutine that checks that time at the end of each frame.
 * Ending the effect, through the timeout, AutoDestroy or OnDisable for ANI_EVENT effects, can run
 * a one-shot callback and then returns the object to Global.PoolMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEffectFix : MonoBehaviour
{
    public EEFFECT_LIFE_TYPE m_LifeType;
    public float m_LifeTime;

    /// <summary>
    /// Absolute Time.time at which the effect ends; Play sets it to the current time plus
    /// m_LifeTime.
    /// </summary>
    private float m_DeadTime;
    private CallBackEffectEnd m_CallBack;
    private object m_CallBackRtn;

    public List<ParticleSystem> m_Particles;
    private List<float> m_ListInitialSize = new List<float>();

    //--------------------------------------------------------------
    // Behaviour Messages
    //--------------------------------------------------------------
    private Vector3 m_OldScale;

    /// <summary>
    /// Passes false, so disabling the object despawns it without firing the end callback.
    /// </summary>
    void OnDisable()
    {
        if (m_LifeType == EEFFECT_LIFE_TYPE.ANI_EVENT)
            EffectEnd(false);
    }

    IEnumerator Co_Update()
    {
        WaitForEndOfFrame waitTime = new WaitForEndOfFrame();
        while (true)
        {
            if (m_DeadTime <= Time.time)
            {
                EffectEnd(true);
                m_DeadTime = 0.0f;
                break;
            }
            
            yield return waitTime;
        }
    }

    public void Play()
    {
        m_DeadTime = Time.time + m_LifeTime;

        switch (m_LifeType)
        {
            case EEFFECT_LIFE_TYPE.LIFE_TIME_EVENT:
                {
                    if (m_DeadTime != 0.0f)
                    {
                        // Stopping by name first keeps repeated Play calls from running two timers
                        // at once. A coroutine cannot start on an inactive object, so the timer is
                        // skipped while the object is inactive.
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
        m_CallBackRtn = CallBackRtn;
        m_CallBack = CallBack;
    }

    public object GetCallBackRtn( )
    {
        return m_CallBackRtn;
    }

    public void EffectEnd(bool bCallBack)
    {
        if (m_CallBack != null && bCallBack)
        {
            // The callback is cleared after one call, so a second EffectEnd does not fire it
            // again, but it still despawns each time.
            m_CallBack(m_CallBackRtn);
            m_CallBack = null;
        }

        Global.PoolMgr.Despawn(gameObject);
    }

    public void AutoDestroy()
    {
        EffectEnd(true);
    }

    public void PlayParticles( )
    {
        for(int i=0;i< m_Particles.Count; i++)
        {
            m_Particles[i].Play();
        }
    }

    public void StopParticles( )
    {
        for (int i = 0; i < m_Particles.Count; i++)
        {
            m_Particles[i].Stop();
        }
    }
}
