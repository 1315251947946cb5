/*
 * Builds a CTileRun behaviour from m_RunType in Awake and initialises it in Start, after every
 * object's Awake has run.
 */
using UnityEngine;
using System.Diagnostics;

public sealed class CTileAction : MonoBehaviour 
{
    public CTileRun	                m_Run;
    public ETILE_RUN_TYPE           m_RunType;

    [HideInInspector]
    public Transform                m_Transform;

    void Awake()
    {
        // Set before Create, so the run can already read it while being built.
        m_Transform = transform;
        m_Run       = CTileRun.Create(m_RunType, this);
    }

    void Start()
    {
        if (m_Run != null)
        { m_Run.Init(); }
    }

    [Conditional("UNITY_EDITOR")]
    void CheckUnityParameter()
    {
        if (m_Run == null)
        {
            UnityEngine.Debug.LogError("m_Run == null");
            return;
        }
    }
}
