/*
 * A scroll view cell whose UpdateData ignores the data it receives and leaves the cell unchanged.
 */
using UnityEngine;

public class CTOSCell: UIReuseScrollViewCell
{
    public override void UpdateData(IReuseCellData CellData)
    {
    }
}
