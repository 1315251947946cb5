/*
 * Base class for line-drawing behaviours owned by a CLine3DAction. Create is a factory that
 * returns CLine3DRunRect for RECT and logs and returns null for any other type.
 */
using UnityEngine;

public abstract class CLine3DRun
{
    protected CLine3DAction m_ParentLine3DAction;

    public abstract void Init( );
    public virtual void DeInit() { }
    public virtual void Selected(Transform SelectTransform) { }
    public virtual void OnPostRender() { }

    static public CLine3DRun Create(ELINE3D_RUN_TYPE eType, CLine3DAction Parent)
    {
        switch (eType)
        {
            case ELINE3D_RUN_TYPE.RECT:
                return new CLine3DRunRect(Parent);
        }

        Debug.Log("Out of Range... ELINE_RENDER_RUN_TYPE: " + eType.ToString());
        return null;
    }
}
