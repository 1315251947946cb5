/*
 * Base class for tile behaviours owned by a CTileAction. Create returns CTileRunDEF for DEFAULT
 * and logs and returns null otherwise.
 */
using UnityEngine;

public abstract class CTileRun
{
    protected CTileAction m_ParentTileAction;

    public abstract void Init( );
    public virtual void DeInit() { }

    static public CTileRun Create(ETILE_RUN_TYPE eType, CTileAction Parent)
    {
        switch (eType)
        {
            case ETILE_RUN_TYPE.DEFAULT:
                return new CTileRunDEF(Parent);
        }

        Debug.Log("Out of Range... ETILE_RUN_TYPE: " + eType.ToString());
        return null;
    }
}
