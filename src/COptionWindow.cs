/*
 * Handles the options window: sound toggles, cloud save and load, language choice, and links to
 * mail, terms and privacy pages. The isOpenPopup flag pairs each AddDisplayPopup on activation
 * with one PopDisplayStack on deactivation. Closing by button or back key releases the input lock
 * taken by the main menu, hides this window and shows the main menu again. Sound and language
 * changes are written to Global.GameMgr.m_Option and saved at once. Cloud and language actions
 * first go through a Yes/No confirmation.
 */
using UnityEngine;

public class COptionWindow : CWindow {

    public UILabel LabelSE;
    public UILabel LabelBGM;

    public GameObject PopupSelectLanguage;

    private bool isOpenPopup = false;

    public GameObject EditorBtn;

    /// <summary>
    /// Clearing isOpenPopup before hiding means the flagged branch of OnActive(false) will not call
    /// PopDisplayStack for this close.
    /// </summary>
    public override bool AndroidBackBtn()
    {
        if(isOpenPopup)
        {
            isOpenPopup = false;
        }

        Global.PanMgr.UnlockInputPass();
        Global.WindowMgr.HideWindow(EWINDOW_ID.OptionWindow);
        Global.WindowMgr.ShowWindow(EWINDOW_ID.MainMenuWindow); 
        return true;
    }

    protected override void InitWindow()
    {

    }

    public override void OnActive(bool bActive)
    {
        // 활성화
        if (bActive)
        {
            // Both labels are rebuilt on each activation, so they show the current option values
            // whenever the window opens.
            UpdateDataSE();
            UpdateDataBGM();



            if (!isOpenPopup)
            {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayPopup(EWINDOW_ID.OptionWindow, this);
            }

            if (EditorBtn.activeSelf)
                EditorBtn.SetActive(false); 

        }
        else // 비활성화
        {
            if (isOpenPopup)
            {
                isOpenPopup = false;
                Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.NONE);
            }
        }
    }

    /// <summary>
    /// Unlike AndroidBackBtn, this leaves isOpenPopup set, so a deactivation that follows runs the
    /// PopDisplayStack branch.
    /// </summary>
    public void OnWindowClose()
    {
        Global.PanMgr.UnlockInputPass();
        Global.WindowMgr.HideWindow(EWINDOW_ID.OptionWindow);
        Global.WindowMgr.ShowWindow(EWINDOW_ID.MainMenuWindow);
       
    }

    public void OnSEOnOff()
    {
        // The option is toggled first and then copied to the sound player, saved and shown, so all
        // three see the same value.
        Global.GameMgr.m_Option.SE = !Global.GameMgr.m_Option.SE;
        Global.SoundAction.IsSE = Global.GameMgr.m_Option.SE;
        Global.GameMgr.m_Option.SaveData();
        UpdateDataSE();

    }

    private void UpdateDataSE()
    {
        // On picks text 200 and off picks 201; UpdateDataBGM follows the same pattern with 208 and
        // 209.
        int Value = 200;
        if (!Global.GameMgr.m_Option.SE)
            Value = 201;
        LabelSE.text = Global.DataMgr.GetInterFaceText(Value);
    }

    private void UpdateDataBGM()
    {
        int Value = 208;
        if (!Global.GameMgr.m_Option.BGM)
            Value = 209;
        LabelBGM.text = Global.DataMgr.GetInterFaceText(Value);
    }

    public void OnBGMOnOff()
    {
        Global.GameMgr.m_Option.BGM = !Global.GameMgr.m_Option.BGM;
        Global.SoundAction.IsBGM = Global.GameMgr.m_Option.BGM;
        Global.GameMgr.m_Option.SaveData();

        // Only turning music on starts a track; turning it off makes no stop call here beyond
        // setting IsBGM above.
        if (Global.GameMgr.m_Option.BGM)
        {
            Global.SoundAction.PlayBGM("Sounds/BGM/HYPBGMLeanOnMe");
        }

        UpdateDataBGM();
    }

    /// <summary>
    /// Each step runs only when the one before it succeeds: confirmation, sign-in, cloud
    /// initialisation, a full save to the cloud store, then synchronisation. A negative result
    /// before synchronisation ends the chain without any message.
    /// </summary>
    public void OnSaveCloud()
    {
        string strResult = Global.DataMgr.GetInterFaceText(238);
        Global.WindowMgr.CreateMsgBox(strResult, EMSG_BOX_STYLE.YES_NO, this,
        (bool bResult) =>
        {
            if (bResult)
            {
                Global.GameServiceController.IsSignin((bool isSignIn) =>
                {
                    if (isSignIn)
                    {
                        Global.GameServiceController.IsCloudInit((bool isInit) =>
                        {
                            if (isInit)
                            {
                                Global.userDataMgr.SaveCloudAll();
                              
                                // The merge flag is the inverse of IsCloudSync: with IsCloudSync
                                // false, Synchronise receives true.
                                bool asyncMerge = false;
                                if (!Global.GameMgr.m_Option.IsCloudSync)
                                    asyncMerge = true;

                                Global.CloudServiceMgr.Synchronise(asyncMerge, (bool isSuccess) =>
                                {
                                    if (isSuccess)
                                    {
                                        Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(215), EMSG_BOX_STYLE.OK, this, null);
                                    }
                                    else
                                    {
                                        Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(216), EMSG_BOX_STYLE.OK, this, null);
                                    }
                                });
           
                            }
                        });
                    }
                });

            }
        });
    }

    public void OnLoadCloud()
    {
        string strResult = Global.DataMgr.GetInterFaceText(239);
        Global.WindowMgr.CreateMsgBox(strResult, EMSG_BOX_STYLE.YES_NO, this,
        (bool bResult) =>
        {
            if (bResult)
            {
                Global.GameServiceController.IsSignin((bool isSignIn) =>
                {
                    if (isSignIn)
                    {
                        // When cloud services are already initialised, only a notice is shown.
                        // Otherwise initialisation is requested with a null callback, so nothing
                        // here reports its outcome.
                        if (NPBinding.CloudServices.IsInitialised())
                        {
                            Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(240), EMSG_BOX_STYLE.OK, this, null);
                        }
                        else
                        {
                            Global.GameServiceController.IsCloudInit(null);
                        }
                    }
                });

            }
        });
    }

    public void OnLanguage()
    {
        PopupSelectLanguage.SetActive(true);
    }

    public void OnInquiry()
    {
        CMail Mail = new CMail();        
        Mail.SendMail();
    }

    public void OnService()
    {
        // The returned window is not kept; only the call to GetDynamicWindow matters here, as in
        // OnPolicy.
        Global.WindowMgr.GetDynamicWindow<CTermsOfServiceWindow>(EWINDOW_ID.TermsOfServiceWindow);
    }

    public void OnPolicy()
    {
        Global.WindowMgr.GetDynamicWindow<CPrivacyPolicyWindow>(EWINDOW_ID.PrivacyPolicyWindow);
    }

    public void OnCloseSelectLanguage()
    {
        PopupSelectLanguage.SetActive(false);
    }

    /// <summary>
    /// Nothing changes unless the player confirms. On yes, the language is stored as its enum's int
    /// value, applied to GlobalLocal and saved before the application quits.
    /// </summary>
    private void SelectLanguage(ELANGUAGE_TYPE type)
    {
        Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(214), EMSG_BOX_STYLE.YES_NO, null, 
        (bool bYes) =>
        {
            if (bYes)
            {
                Global.GameMgr.m_Option.Language = (int)type;
                GlobalLocal.SetSelectLanguage(type);
                Global.GameMgr.m_Option.SaveLanguage();
                Global.GameMgr.ApplicationQuit();
            }
        });
    }

    /// <summary>
    /// Each language button passes one ELANGUAGE_TYPE to SelectLanguage.
    /// </summary>
    public void OnSelectKOR()
    {
        SelectLanguage(ELANGUAGE_TYPE.kor);
    }
    public void OnSelectENG()
    {
        SelectLanguage(ELANGUAGE_TYPE.eng);
    }
    public void OnSelectGER()
    {
        SelectLanguage(ELANGUAGE_TYPE.ger);
    }
    public void OnSelectJPN()
    {
        SelectLanguage(ELANGUAGE_TYPE.jpn);
    }
    public void OnSelectCHN_tr()
    {
        SelectLanguage(ELANGUAGE_TYPE.cht);
    }
    public void OnSelectCHN_si()
    {
        SelectLanguage(ELANGUAGE_TYPE.chs);
    }
    public void OnSelectITA()
    {
        SelectLanguage(ELANGUAGE_TYPE.ita);
    }
    public void OnSelectFRA()
    {
        SelectLanguage(ELANGUAGE_TYPE.fra);
    }
    public void OnEditorMode()
    {
    }
}
