/*
 * Sets up an immediate-mode GL line pass in red after the camera renders, using the parent
 * action's line material and the space of m_Transform, the transform last given to Selected;
 * nothing is drawn before one is.
 */
using UnityEngine;

public sealed class CLine3DRunRect : CLine3DRun
{
    public Transform   m_Transform;

    public CLine3DRunRect(CLine3DAction Parent)
    {
        m_ParentLine3DAction = Parent;
    }

    public override void Init()
    {
        if (m_ParentLine3DAction.m_LineMaterial == null)
        {
            UnityEngine.Debug.LogError("Check -> m_LineMaterial == null");
        }
    }

    public override void DeInit()
    {

    }

    public override void Selected(Transform SelectTransform)
    {
        m_Transform = SelectTransform;
    }

    public override void OnPostRender()
    {
        if (m_Transform == null)
            return;

        // The material pass must be active before GL.Begin for lines to use it.
        m_ParentLine3DAction.m_LineMaterial.SetPass(0);

        GL.PushMatrix();

        // Vertices are then given in m_Transform's local space; PopMatrix restores the previous
        // matrix for later rendering.
        GL.MultMatrix(m_Transform.localToWorldMatrix);
        
        GL.Begin(GL.LINES);
        GL.Color(Color.red);

        GL.End();
        GL.PopMatrix();
    }
}
