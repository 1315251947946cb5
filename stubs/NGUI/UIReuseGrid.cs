// NGUI add-on stand-in: UIReuseGrid keeps a list of cell data and shows it through a fixed number of
// reused cells (instances of its cell prefab under itself), from a start index.
using System.Collections.Generic;
using UnityEngine;

public interface IReuseCellData { }

public abstract class UIReuseScrollViewCell : MonoBehaviour
{
    public abstract void UpdateData(IReuseCellData CellData);
}

public class UIReuseGrid : MonoBehaviour
{
    public GameObject m_CellPrefab;
    public int m_CellCount = 4;

    List<IReuseCellData> m_Items = new List<IReuseCellData>();
    List<UIReuseScrollViewCell> m_Cells;
    int m_StartIndex;

    // Makes the cells (once) and starts over with the given items (none when null).
    public void InitData(List<IReuseCellData> items)
    {
        if (m_Cells == null)
        {
            m_Cells = new List<UIReuseScrollViewCell>();
            for (int i = 0; i < m_CellCount; ++i)
            {
                GameObject go = NGUITools.AddChild(gameObject, m_CellPrefab);
                go.SetActive(false);
                m_Cells.Add(go.GetComponent<UIReuseScrollViewCell>());
            }
        }
        ClearItem(false);
        if (items != null)
            foreach (IReuseCellData item in items) AddItem(item, false);
        UpdateAllCellData();
    }

    // Appends an item; refresh shows the change at once.
    public void AddItem(IReuseCellData item, bool refresh)
    {
        m_Items.Add(item);
        if (refresh) UpdateAllCellData();
    }

    public void ClearItem(bool refresh)
    {
        m_Items.Clear();
        m_StartIndex = 0;
        if (refresh) UpdateAllCellData();
    }

    public int GetStartIndex() { return m_StartIndex; }

    // Scrolls so that the item at index is the first shown (kept within the list).
    public void SetPostion(int index)
    {
        m_StartIndex = System.Math.Max(0, System.Math.Min(index, m_Items.Count - m_CellCount));
        UpdateAllCellData();
    }

    // Shows the items from the start index in the cells; cells past the end are hidden.
    public void UpdateAllCellData()
    {
        if (m_Cells == null) return;
        for (int i = 0; i < m_Cells.Count; ++i)
        {
            int idx = m_StartIndex + i;
            bool show = idx < m_Items.Count;
            m_Cells[i].gameObject.SetActive(show);
            if (show) m_Cells[i].UpdateData(m_Items[idx]);
        }
    }
}
