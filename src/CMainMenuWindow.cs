/*
 * Runs the main menu buttons and the selected theme's progress display. Handlers open windows or
 * put up message boxes through Global.WindowMgr, and some first lock input through Global.PanMgr,
 * leaving the unlock to a later window or callback. The three progress methods read the selected
 * theme from saved user data and write a one-based "step/max" label and a matching slider
 * fraction. They differ in how much they refresh and where the step number comes from.
 */
using UnityEngine;

public class CMainMenuWindow : CWindow
{

    public UIWidget BottomMenus;
    public UIButton m_BtnThemaIcon;
    public UILabel m_ThemaName;
    public UILabel m_ThemaStepProgressValue;
    public UISlider m_ThemaStepProgressSlider;

    protected override void InitWindow()
    {
    }


    public void OnBtnShop()
    {
        Global.WindowMgr.ShowWindow(EWINDOW_ID.ShopWindow);
    }

    // 광고 보기
    public void OnBtnAdvertisement()
    {
        // 광고 가능시간이 아닐때 
        if (false == Global.userDataMgr.IsRewardVideo)
        {
            // When no reward video is available, the looked-up text is used as a format string
            // that receives the remaining wait time, and the handler returns before touching
            // input.
            string strResult = Global.DataMgr.GetInterFaceText(902);
            Global.WindowMgr.CreateMsgBox(string.Format(strResult, Global.userDataMgr.GetADRewardVideoRemainingTime()), EMSG_BOX_STYLE.OK);
            return;
        }

        // 광고 가능시간일때 
        Global.PanMgr.LockInputPass();
        // Input is locked just before the video is shown, and nothing in this method unlocks it.
        Global.AdMob.ShowRewardedVideo(AdMobManager.ADMobRewardVideoType.RewardBottom);
    }

    public void OnBtnOption()
    {
        // Input stays locked while the options window is open; COptionWindow unlocks it and shows
        // this menu again when it closes.
        Global.PanMgr.LockInputPass();
        Global.WindowMgr.ShowWindow(EWINDOW_ID.OptionWindow);
        Global.WindowMgr.HideWindow(EWINDOW_ID.MainMenuWindow);
    }

    public void OnBtnRestart()
    {
        Global.PanMgr.LockInputPass();


        string strResult = Global.DataMgr.GetInterFaceText(118);
        // The confirmation callback decides the outcome: yes starts play through
        // PlayGameAndShowRewardVideoMsgBox without unlocking input here, and no releases the lock
        // taken above.
        Global.WindowMgr.CreateMsgBox(strResult, EMSG_BOX_STYLE.YES_NO, null,
        (bool bYes) =>
        {
            if (bYes)
            {
                Global.PanMgr.PlayGameAndShowRewardVideoMsgBox();
            }
            else
            {
                Global.PanMgr.UnlockInputPass();
            }
        });

    }

    public void LoadThemaStepProgress()
    {
        var thema_idx = Global.userDataMgr.userSaveData.SelectThemaIdx;
        // A theme with no OpenThemaStep entry only logs a warning, leaving every widget unchanged.
        if (!Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep.ContainsKey(thema_idx))
        {
            Debug.LogWarningFormat("check system.... SelectThemaIdx:{0}", thema_idx);
            return;
        }

        var open_stepNumber = Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep[thema_idx];

        var themaInfo = Global.DataMgr.GetThemaInfo(thema_idx);
        // The stored step is zero-based, so one is added for display; open step 2 in a theme whose
        // Max is 10 shows "3/10".
        m_ThemaStepProgressValue.text = string.Format("{0}/{1}",
            open_stepNumber + 1, themaInfo.Value.Max);

        string sprite_name = "";
        switch ((EBG_THEMA)themaInfo.Value.BGThemaIdx)
        {
            case EBG_THEMA.ANIMAL: sprite_name = "thema_animal"; break;
            case EBG_THEMA.CROP: sprite_name = "thema_crop"; break;
            case EBG_THEMA.HOUSE: sprite_name = "thema_house"; break;
            case EBG_THEMA.TREE: sprite_name = "thema_wood"; break;
            // An unknown background theme returns here, so the icon, slider and name keep their
            // previous values.
            default:
                Debug.LogWarningFormat("out of range... {0}", themaInfo.Value.BGThemaIdx); 
                return;
        }

        m_BtnThemaIcon.normalSprite = sprite_name;

        // The float cast keeps the division from truncating; the example above puts 3 / 10 = 0.3
        // on the slider.
        var progressP = (float)(open_stepNumber + 1) / themaInfo.Value.Max;
        m_ThemaStepProgressSlider.value = progressP;

        m_ThemaName.text = Global.DataMgr.GetInterFaceText(themaInfo.Value.NameId);
    }

    public void OnBtnOpenThemaStep()
    {
        var StepWindow = Global.WindowMgr.GetDynamicWindow<CThemaStepWindow>(EWINDOW_ID.ThemaStepWindow);

        // Activating only when inactive means a tap while the step window is already open does
        // nothing.
        if (false == StepWindow.IsActive())
        {
            StepWindow.SetActiveWindow(true);
        }
    }


    /// <summary>
    /// The caller supplies the zero-based step, so no OpenThemaStep lookup is made; only the label
    /// and slider change.
    /// </summary>
    public void UpdateThemaStepProgress(int OpenStepNumber)
    {
        var thema_idx = Global.userDataMgr.userSaveData.SelectThemaIdx;

        var themaInfo = Global.DataMgr.GetThemaInfo(thema_idx);
        m_ThemaStepProgressValue.text = string.Format("{0}/{1}",
            OpenStepNumber + 1, themaInfo.Value.Max);

        var progressP = (float)(OpenStepNumber + 1) / themaInfo.Value.Max;
        m_ThemaStepProgressSlider.value = progressP;
    }

    /// <summary>
    /// Same as LoadThemaStepProgress without the theme icon.
    /// </summary>
    public void UpdateThemaStep()
    {
        // 현재 전체 오픈 스탭 정보 갱신
        var thema_idx = Global.userDataMgr.userSaveData.SelectThemaIdx;
        if (!Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep.ContainsKey(thema_idx))
        {
            Debug.LogWarningFormat("check system.... SelectThemaIdx:{0}", thema_idx);
            return;
        }

        var open_stepNumber = Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep[thema_idx];

        var themaInfo = Global.DataMgr.GetThemaInfo(thema_idx);
        m_ThemaStepProgressValue.text = string.Format("{0}/{1}",
            open_stepNumber + 1, themaInfo.Value.Max);

        var progressP = (float)(open_stepNumber + 1) / themaInfo.Value.Max;
        m_ThemaStepProgressSlider.value = progressP;

        m_ThemaName.text = Global.DataMgr.GetInterFaceText(themaInfo.Value.NameId);
    }
}
