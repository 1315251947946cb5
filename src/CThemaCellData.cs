/*
 * Stores a reused list row's two plain values: its list position and its theme number.
 */
using UnityEngine;

public class CThemaCellData : IReuseCellData
{
    int m_Idx;
    public int Index
    {
        get
        {
            return m_Idx;
        }
        set
        {
            m_Idx = value;
        }
    }
    public int ThemaIndex { get; set; }
}
