/*
 * Shows a terms-of-service popup that is created on demand. An isOpenPopup flag pairs its push
 * onto the display stack with one pop. Both the back key and the close button destroy the dynamic
 * window.
 */
using UnityEngine;

public class CTermsOfServiceWindow : CWindow
{   
    /// <summary>
    /// True while this window has an entry on the display stack. It keeps OnActive from pushing
    /// twice or popping when nothing was pushed.
    /// </summary>
    bool isOpenPopup = false;
    protected override void InitWindow()
    {
        
    }

    public override bool AndroidBackBtn()
    {
        // Clearing the flag first means a later OnActive(false) will not pop the display stack.
        if(isOpenPopup)
            isOpenPopup = false;

        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.TermsOfServiceWindow);

        return true;
    }

    public override void OnActive(bool bActive)
    {
        if(bActive)
        {
            if(!isOpenPopup)
            {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.TermsOfServiceWindow, this);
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
    }

    public void OnBtnClose()
    {
        // Deactivates the window first, so OnActive(false) can pop the stack while the flag is
        // still set, and then destroys it.
        SetActiveWindow(false);
        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.TermsOfServiceWindow);
    }
}
