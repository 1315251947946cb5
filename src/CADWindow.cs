/*
 * Ad popup: activating it locks board input, shows the middle banner and pushes itself onto the
 * window manager's display stack; OK or the back button unlocks input, hides the banner and
 * deactivates it, and OnActive(false) removes its ADWindow entry from the stack.
 */
using UnityEngine;

///
/// 광고 팝업창 
/// 

public class CADWindow : CWindow
{
    protected override void InitWindow()
    {
    }

    public override bool AndroidBackBtn()
    {
        OnBtnOK();
        return true;
    }

    public override void OnActive(bool bActive)
    {
        base.OnActive(bActive);

        if (!bActive)
        {
            Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.ADWindow);
        }
        else
        {
            Global.PanMgr.LockInputPass();
            Global.AdMob.ShowAd(ADMob_advertisingType.banner_middle);
            Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.ADWindow, this);
        }
    }

    public void OnBtnOK()
    {
        Global.PanMgr.UnlockInputPass();
        Global.AdMob.HideAd(ADMob_advertisingType.banner_middle);
        SetActiveWindow(false);
    }
}
