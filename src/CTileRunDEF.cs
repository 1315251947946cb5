/*
 * Default tile behaviour that only stores its parent action; Init and DeInit do nothing.
 */
using UnityEngine;

public sealed class CTileRunDEF : CTileRun
{
    public CTileRunDEF( CTileAction Parent )
    {
        m_ParentTileAction = Parent;
    }

    public override void Init()
    {
        
    }

    public override void DeInit()
    {
        
    }
}
