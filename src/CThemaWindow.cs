/*
 * Runs the theme list panel. It fills a reusable grid with one cell per theme and slides the panel
 * in and out with a position tween. OnBtnSelectThema starts each slide and flips OpenUI. The
 * tween's end callback, OnEndTweenPos, finishes a close and clears IsAnimation. While the panel is
 * open, a background object is shown, board input is locked and the panel sits on the display
 * stack.
 */
using UnityEngine;

public class CThemaWindow : CWindow
{   
    
    public UIReuseGrid m_Grid;
    public GameObject m_Alram;

    public TweenPosition tweenPos;
    public GameObject BG;

    bool OpenUI = false;
    /// <summary>
    /// The closed and open local positions of the tween. Both start as equal default vectors, which
    /// marks them as not yet captured.
    /// </summary>
    Vector3 defFrom;
    Vector3 defTo;
    /// <summary>
    /// Set while a slide is running, so OnBtnSelectThema ignores taps until OnEndTweenPos clears
    /// it.
    /// </summary>
    bool IsAnimation = false;

    bool isOpenPopup = false;

    protected override void InitWindow()
    {
        m_Grid.InitData(null);
        // Adds one cell per theme, from 0 up to GlobalValue.MaxThema minus one.
        for(int i=0;i <GlobalValue.MaxThema;++i)
        {
            CThemaCellData cellData = new CThemaCellData();
            cellData.ThemaIndex = i;
            m_Grid.AddItem(cellData, false);
        }

        m_Grid.UpdateAllCellData();
    }

    public void CheckCloseUI()
    {
        // Snaps the panel back to the closed position with no tween. Only OpenUI is changed here.
        if(OpenUI) {
            OpenUI = false;
            tweenPos.transform.localPosition = defFrom;
        }
    }

    public override bool AndroidBackBtn()
    {
        // Returning false when the panel is closed tells the caller the back key was not handled
        // here.
        if(!isOpenPopup)
        {
            return false;
        }
        
        // Clearing isOpenPopup first makes the toggle below skip its own stack pop. Clearing
        // IsAnimation makes sure the toggle is not ignored mid-slide.
        isOpenPopup = false;
        IsAnimation = false;

        OnBtnSelectThema();//단계 UI 창 열기/닫기
        return true;
    }

    public bool IsOpenUI
    {
        get{return OpenUI;}
    }
    //단계 UI 창 열기/닫기
    public void OnBtnSelectThema()
    {        
        if(IsAnimation)
            return;

        //한번만 실행
        if(defFrom == defTo) {
            defFrom = tweenPos.transform.localPosition;
            defTo = defFrom;
            defTo.x -= 270f;
        }

        if(OpenUI)//열려 있으면
        {
            // Closing slides from the open position back to the closed one and hides the alarm
            // marker.
            tweenPos.from = defTo;
            tweenPos.to = defFrom;

            if(m_Alram.activeSelf)
                SetActiveAlram(false);
        }
        else//닫혀 있으면
        {
            // Opening slides left, shows the background and locks board input. The input is
            // unlocked only after a close tween ends.
            tweenPos.from = defFrom;
            tweenPos.to = defTo;

            if(!BG.activeSelf)
                BG.SetActive(true);

            Global.PanMgr.LockInputPass();
        }
        
        if(!OpenUI)
        {
            if(!isOpenPopup)
            {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayPopup(EWINDOW_ID.ThemaWindow, this);
            }
            
        }
        else
        {
            if(isOpenPopup)
            {
                isOpenPopup = false;
                Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.NONE);
            }
        }

        // OpenUI flips before the tween starts, so during the slide it already holds the target
        // state.
        OpenUI = !OpenUI;

        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        IsAnimation = true;//에니메이션 시작 됨 표시
    }

    //탭했을 때 OnBtnSelectThema() 작동 시킴.
    //단계 UI 창 열기/닫기
    public void OnEndTweenPos()
    {
        // Because OpenUI was flipped at the start, false here means a close just finished. The
        // background is then hidden and board input is unlocked.
        if(!OpenUI)//단계 UI 창이 닫힌 상태 ->닫힌상태이니 -> OnBtnSelectThema 함수에서는 실제로 열기함
        {
            if(BG.activeSelf)
                BG.SetActive(false);

            Global.PanMgr.UnlockInputPass();
        }

        IsAnimation = false;//에니메이션이 끝남
    }

    //보상 갈 수 있는 경우 표시. -> 주체는 주제 창
    public void UpdateDataCell()
    {
        m_Grid.UpdateAllCellData();
    }

    public void SetActiveAlram(bool active)
    {
        m_Alram.SetActive(active);
    }
}
