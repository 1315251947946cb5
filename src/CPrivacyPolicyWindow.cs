/*
 * Shows a privacy policy popup that is created on demand. An isOpenPopup flag pairs every push
 * onto the window manager's display stack with exactly one pop. Both the back key and the close
 * button destroy the dynamic window.
 */
using SimpleJSON;
using UnityEngine;

public class CPrivacyPolicyWindow : CWindow {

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
        // Clearing the flag before destroying means a later OnActive(false) will not pop the
        // display stack.
        if(isOpenPopup)
            isOpenPopup = false;

        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.PrivacyPolicyWindow);

        return true;
    }

    public override void OnActive(bool bActive)
    {
        if(bActive)
        {
            if(!isOpenPopup)
            {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.PrivacyPolicyWindow, this);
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
        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.PrivacyPolicyWindow);
    }
}
