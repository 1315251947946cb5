/*
 * Base for parts of an effect that register with their parent CEffect in Awake. The parent can
 * then forward Play, attack speed changes and fade-out End calls to them.
 */
using UnityEngine;

public class CEffectControl : MonoBehaviour
{
    public CEffect m_ParentBase;

    protected virtual void Awake()
    {
        //  1.  자기컴포넌트 또는 자식 컴포넌트(이펙트 등)에 부모에 이펙트를 등록해준다.
        if (m_ParentBase != null)
        {
            m_ParentBase.ConnectEffectControl(this);
        }
    }

    public virtual void SetAttackSpeed(float AttackSpeed)
    {
        Debug.LogWarning("override me");
    }

    public virtual void Play()
    {

    }

    public virtual void End(System.Action EndCallBack)
    {
        Debug.LogWarning("override me");
    }
}
