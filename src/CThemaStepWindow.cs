/*
 * Lists the steps of the selected theme in a reusable grid. Each time the window opens, it
 * rebuilds the title, the theme name, a "current / max" progress counter and one cell per step.
 * The grid is then scrolled near the player's opened step. While it is open, board input is
 * locked, and closing it re-shows the theme window.
 */
using UnityEngine;

public class CThemaStepWindow : CWindow
{
    public UILabel m_Title; // L_12"~%d"
    public UILabel m_ThemaName; //3. 고양이
    public UILabel m_ThemaProgessCounter; // 1 / 29
    public UIReuseGrid m_Grid;

    /// <summary>
    /// The theme index the grid was last built for. It starts at -1, and OnActive resets it to -1
    /// so SelectThema always rebuilds when the window opens.
    /// </summary>
    private int m_CurSelectThemaIdx = -1;
    /// <summary>
    /// The number of steps in the current theme. The prev and next buttons use it as their scroll
    /// bound.
    /// </summary>
    private int m_Max;

    bool isOpenPopup = false;
    
    public override bool AndroidBackBtn()
    {
        if(isOpenPopup)
            isOpenPopup = false;

        // The back key does the same as the close button: it hides this window and brings back the
        // theme window.
        Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaStepWindow);
        Global.WindowMgr.ShowWindow(EWINDOW_ID.ThemaWindow, true);

        return true;
    }

    protected override void InitWindow()
    {
        m_Grid.InitData(null);
    }

    public override void OnActive(bool bActive)
    {
        base.OnActive(bActive);
        
        if(bActive)
        {
            Global.PanMgr.LockInputPass();
            // Forces a rebuild because SelectThema returns early when the index matches the cached
            // one.
            m_CurSelectThemaIdx = -1; // 열 때마다 현재 진행도로 갱신
            SelectThema(Global.userDataMgr.userSaveData.SelectThemaIdx);
            if(!isOpenPopup) {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.ThemaStepWindow, this);
            }
        }
        else
        {
            Global.PanMgr.UnlockInputPass();
            if(isOpenPopup) {
                isOpenPopup = false;
                Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.NONE);
            }
        }
    }

    public void UpdateUI()
    {
        // Since the cached index is not reset here, calling this only rebuilds when the selected
        // theme has changed.
        SelectThema(Global.userDataMgr.userSaveData.SelectThemaIdx);
    }

    private void SelectThema(int SelectThemaIdx)
    {
        if(m_CurSelectThemaIdx == SelectThemaIdx)
            return;

        m_CurSelectThemaIdx = SelectThemaIdx;
        // Clears the grid with events suppressed before refilling it.
        m_Grid.ClearItem(false);//false 는 이벤트 호출 안함.

        SThemaInfo? TInfo = Global.DataMgr.GetThemaInfo(SelectThemaIdx);
        // Reads .Value from the nullable theme info, so GetThemaInfo must return data for this
        // index.
        m_Max = TInfo.Value.Max;
        // Background theme names are interface texts starting at 600, so a BGThemaIdx of 2 reads
        // text 602.
        int curBGThemaIdx = 600 + TInfo.Value.BGThemaIdx;//600 = BG THEMA 0

        string interfaceText = Global.DataMgr.GetInterFaceText(801);//의테마 '%s'스테이지 리스트
        string thema = Global.DataMgr.GetInterFaceText(curBGThemaIdx);//의테마 '%s'스테이지 리스트
        m_Title.text = string.Format(interfaceText, thema);
        //N 의테마 십오스테이지 리스트 -> 의테마 플라워 스테이지 리스트 -> 의테마 ~~~ 스테이지 리스트
        
        m_ThemaName.text = Global.DataMgr.GetInterFaceText(500 + SelectThemaIdx);//500은 thema시작idx
        //n. 꽃
        int step = Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep[SelectThemaIdx];//openThemaStep = OpenLevel. -> 레벨값
        // The stored step is zero-based, so step 2 of a 29-step theme shows "3 / 29".
        m_ThemaProgessCounter.text = string.Format("{0} / {1}", step + 1, m_Max);
        
        // Builds one cell per step. For each cell, Index and Step are both set to the loop
        // counter.
        for(int i=0;i < TInfo.Value.Max; ++i)
        {
            CThemaStepCellData tmpData = new CThemaStepCellData();
            tmpData.Index = i;
            tmpData.Step = i;
            tmpData.ThemaIdx = SelectThemaIdx;

            m_Grid.AddItem(tmpData, false);
        }

        m_Grid.UpdateAllCellData();

        if(Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep.ContainsKey(SelectThemaIdx))
        {
            // At the last step the grid scrolls to Max-5; for example, Max 29 scrolls to 24.
            if(step == TInfo.Value.Max - 1) {
                m_Grid.SetPostion(TInfo.Value.Max-5);
            }
            else
            {
                // Otherwise the grid scrolls to step-1. For step 3 that is position 2. For step 0
                // or 1, Idx-1 is negative, so the method returns and the grid keeps its current
                // position.
                int Idx = step-1;
                if(Idx - 1 < 0)
                    return;
                
                m_Grid.SetPostion(Idx);
            }
        }
        else
        {
            Debug.LogWarningFormat("check system... Select Thema Idx :{0}", SelectThemaIdx);
        }
    }

    public void OnBtnClose()
    {
        Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaStepWindow);
        Global.WindowMgr.ShowWindow(EWINDOW_ID.ThemaWindow, true);
    }

    public void OnBtnPrev()
    {
        int curIdx = m_Grid.GetStartIndex();
        curIdx--;
        // Moves back one position but never below 0.
        if(curIdx < 0) {
            m_Grid.SetPostion(0);
        } else {
            m_Grid.SetPostion(curIdx);
        }
    }

    public void OnBtnNext()
    {
        int curIdx = m_Grid.GetStartIndex();
        curIdx++;
        // Advances by one while curIdx+3 stays under m_Max. Otherwise it sticks at m_Max-4. For
        // example, with m_Max 10 and a start of 6, curIdx becomes 7, 10 is not less than 10, so
        // the grid goes to 6.
        if(curIdx+3 < m_Max) {
            m_Grid.SetPostion(curIdx);
        } else {
            m_Grid.SetPostion(m_Max-4);
        }        
    }
}
