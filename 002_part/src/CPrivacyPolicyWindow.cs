using SimpleJSON;
using UnityEngine;

public class CPrivacyPolicyWindow : CWindow {

    bool isOpenPopup = false;

    protected override void InitWindow()
    {
        
    }

    public override bool AndroidBackBtn()
    {
        if(isOpenPopup)
            isOpenPopup = false;

        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.PrivacyPolicy);

        return true;
    }

    public override void OnActive(bool bActive)
    {
        if(bActive)
        {
            if(!isOpenPopup)
            {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.PrivacyPolicy, this);
            } 
        }
        else
        {
            if(isOpenPopup)
            {
                isOpenPopup = false;
                Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.Empty);
            }
        }
    }

    public void OnBtnClose()
    {
        SetActiveWindow(false);
        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.PrivacyPolicy);
    }
}
