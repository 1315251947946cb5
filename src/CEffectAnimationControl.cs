/*
 * Delays an effect's animation. Play hides the object by zeroing its scale, and
 * Co_UpdateDelayTimer restores the scale and plays the animation after m_AnimationDelayTime, which
 * is divided by the parent's AttackSpeed. SetAttackSpeed sets the playback speed of the default
 * clip.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CEffectAnimationControl : CEffectControl
{
    public float m_AnimationDelayTime;

    IEnumerator Co_UpdateDelayTimer(Vector3 localScale)
    {
        if (m_ParentBase.AttackSpeed == 1)
            yield return new WaitForSeconds(m_AnimationDelayTime);
        else
            yield return new WaitForSeconds(m_AnimationDelayTime / m_ParentBase.AttackSpeed);

        transform.localScale = localScale;
        GetComponent<Animation>().Play();
    }

    public override void SetAttackSpeed(float AttackSpeed)
    {
        Animation ani = GetComponent<Animation>();

        if (ani == null)
            return;

        if (ani[ani.clip.name].speed != AttackSpeed)
        {
            ani[ani.clip.name].speed = AttackSpeed;
        }
    }

    public override void Play()
    {
        if(m_AnimationDelayTime!=0)
        {
            GetComponent<Animation>().playAutomatically = false;
            // The current scale is captured as the coroutine argument before it is zeroed, so that
            // value is what gets restored.
            StartCoroutine("Co_UpdateDelayTimer", transform.localScale);
            transform.localScale = Vector3.zero;
        }
    }
}
