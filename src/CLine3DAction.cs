/*
 * Builds a CLine3DRun strategy from m_RunType in Awake, then passes Start, post-render and
 * selection calls on to it. Unity sends OnPostRender to scripts on a Camera, so this component
 * draws only when it sits on one.
 */
using UnityEngine;
using System.Diagnostics;

public sealed class CLine3DAction : MonoBehaviour 
{
    public CLine3DRun	              m_Run;
    public ELINE3D_RUN_TYPE           m_RunType;
    public Material                   m_LineMaterial;

    void Awake()
    {
        m_Run = CLine3DRun.Create(m_RunType, this);
    }

    void Start()
    {
        if (m_Run != null)
        { m_Run.Init(); }
    }

    void OnPostRender()
    {
        if (m_Run != null)
        { m_Run.OnPostRender(); }
    }

    public void Selected(Transform SelectTransform)
    {
        m_Run.Selected(SelectTransform);
    }

    /// <summary>
    /// The Conditional attribute drops calls to this method outside editor builds.
    /// </summary>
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
