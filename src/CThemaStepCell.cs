/*
 * Displays one step of a theme in a reusable scroll list. CThemaStepCellData carries the theme
 * index, the step and the cell's list index. CThemaStepCell compares the step with the highest
 * opened step saved for that theme. It shows the step number, a label built from interface text
 * 800, and either the step's own icon or an unknown icon. Steps up to and including the opened
 * step show their real icon.
 */
using UnityEngine;
using System;

public class CThemaStepCellData : IReuseCellData
{
    public int ThemaIdx
    {
        set; get;
    }

    public int Step
    {
        set; get;
    }

    public CThemaStepCellData()
    {
    }

    //数据序号赋值，不能去掉！！
    //其他序号赋值时，调用数据的Index为序号的set方法
    int m_Idx;
    public int Index
    {
        get { return m_Idx; }
        set { m_Idx = value; }
    }
}



public class CThemaStepCell : UIReuseScrollViewCell
{
    public UISprite SprIcon;
    public UILabel labelNumber;
    public UILabel labelStep;

    public override void UpdateData(IReuseCellData CellData)
    {
        CThemaStepCellData _CellData = CellData as CThemaStepCellData;
        if (null == _CellData)
        {
            Debug.LogError("ThemaCellData == null");
            return;
        }


        bool contain = Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep.ContainsKey(_CellData.ThemaIdx);
        // A theme with no saved entry logs a warning and counts as opened up to step 0, so its
        // first step still shows its real icon.
        int cur = 0;
        if (contain)
        {
            cur = Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep[_CellData.ThemaIdx];
        }
        else
        {
            Debug.LogWarningFormat("check system. ThemaIdx: {0}",_CellData.ThemaIdx);
        }
        labelNumber.text = GlobalValue.GetNumTableString(_CellData.Step);
        // Steps are zero-based, so step 0 is shown to the player as 1.
        labelStep.text = string.Format(Global.DataMgr.GetInterFaceText(800), _CellData.Step + 1);
        
        if (_CellData.Step <= cur)
        {
            // For example, theme 2 step 5 gives "thema2_05", because {1:00} pads the step to two
            // digits.
            SprIcon.spriteName = string.Format("thema{0}_{1:00}", _CellData.ThemaIdx, _CellData.Step);
            SprIcon.MakePixelPerfect();
        }
        else
        {
            SprIcon.spriteName = "thema_unknown";
            SprIcon.MakePixelPerfect();
        }

    }

}
