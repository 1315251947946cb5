/*
 * Runs the in-game HUD. It shows the coin count, item counts and the current and best scores, and
 * it plays a scale tween whenever one of these values is refreshed. The item buttons send requests
 * to Global.PanMgr and then switch the panel mode with SetMode. SetMode is the one place that
 * decides which of the ModeDef, ModeMagic, ModeClean, ModeResult and ModeClearThema groups is
 * visible, and whether the main menu and theme windows are shown. The window also opens the
 * rate-app prompt on the first start and routes the achievement and leaderboard buttons through a
 * sign-in check.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayGameWindow : CWindow
{
    public GameObject ModeDef;
    public GameObject ModeMagic;
    public GameObject ModeClean;
    public GameObject ModeResult;
    public GameObject ModeClearThema;

    public UIButton mRestore;
    public UILabel mRestoreCount;
    public UIButton mMagic;
    public UILabel mMagicCount;
    public UIButton mClean;
    public UILabel mCleanCount;

    public UIWidget TopBestScore;
    public UIWidget TopCoin;
    public UILabel mCurScore;
    public UILabel mBsetScore;
    public UILabel mCoin;
    public TweenScale mTweenScaleCurScore;
    public TweenScale mTweenScaleBestScore;
    public TweenScale mTweenScaleCoin;
    public UILabel mResultScore;
    public GameObject mBtnContinue;

    //UI_PanResult
    public UISprite mClearThemaIcon;
    public UILabel mClearThemaComplete;
    public GameObject mBtnNewThemaStart;

    /// <summary>
    /// The last mode passed to SetMode. It is stored before the switch runs, so an unknown value is
    /// still recorded and only triggers a warning.
    /// </summary>
    private EMODE mMode;

    public TweenAlpha tweenAlphaMagicDesc;
    public TweenAlpha tweenAlphaCleanDesc;

    public enum EMODE
    {
        Def,
        Magic,
        Clean,
        Result,
        ResultGameOver,
        ClearThema,
        ClearThemaLast,
    }
    /// <summary>
    /// GPG, Game Center 버튼
    /// </summary>
    public GameObject GPGButton;
    public GameObject GPGActive;
    public GameObject GameCenterButton;
    public GameObject GameCenterActive;

    public CBalloon Balloon;

    /// <summary>
    /// The score value last written to mCurScore. UpdateDataScore compares against it so the tween
    /// replays only when the score actually changes. Because it starts at 0, a score of 0 does not
    /// refresh the label on the first call.
    /// </summary>
    private int CurScoreValue;

    /// <summary>
    /// A single cached 0.1-second wait, reused by every run of Co_WaitCheckAchievments.
    /// </summary>
    WaitForSeconds wait  = new WaitForSeconds(0.1f);

    protected override void InitWindow()
    {
        // Fills the coin, item and best-score labels from the saved user data before anything else
        // touches them.
        UpdateDataCoin();
        UpdateItemCount();

        UpdateDataScoreBest();

        // Shows only the sign-in button that matches the payment store. Any other store type shows
        // neither button.
        switch(Global.GameMgr.m_StoreType)
        {
            case EPAYMENT_STORE.EPAYMENT_STORE_GOOGLE:
                 if(!GPGButton.activeSelf)
                    GPGButton.SetActive(true);
            break;
            case EPAYMENT_STORE.EPAYMENT_STORE_APPLE:
               if(!GameCenterButton.activeSelf)
                    GameCenterButton.SetActive(true);
            break;
        }
    }

    public override void OnActive(bool bActive)
    {
        base.OnActive(bActive);
        if(bActive) {
            // The balloon replays each time the window becomes active, not just the first time.
            Balloon.Replay();
        }
    }
    
    public void FirstStartGame()
    {
        // Starts the balloon first, which only happens if the tutorial is complete, and then sets
        // up the rate prompt.
        PlayGame();

        // The five rate-app dialog strings are interface texts 124 to 128. They are assigned
        // before RunRateApp so the dialog uses localized text.
        NPBinding.Utility.RateMyApp.Settings.Title = Global.DataMgr.GetInterFaceText(124); //간단한 설문조사
        NPBinding.Utility.RateMyApp.Settings.Message = Global.DataMgr.GetInterFaceText(125); //"<b>Secret Twin Sister Message</b>\nSecret Twin Sister 재미있게 플레이 하고 계신가요? 평가 한 번 부탁 드릴게요."
        NPBinding.Utility.RateMyApp.Settings.RateItButtonText = Global.DataMgr.GetInterFaceText(126); //평가한번하기
        NPBinding.Utility.RateMyApp.Settings.RemindMeLaterButtonText = Global.DataMgr.GetInterFaceText(127); //나중에연락주세요
        NPBinding.Utility.RateMyApp.Settings.DontAskButtonText = Global.DataMgr.GetInterFaceText(128); //다시요청하지말기

        // When RunRateApp returns true, Global.GameMgr.PassADPause is set.
        if(NPBinding.Utility.RunRateApp())
        {
            Global.GameMgr.PassADPause = true;
        }
    }

    public void PlayGame()
    {
        // Until the tutorial is complete the balloon stays idle. CTutorialWindow.OnBtnOK starts it
        // once the tutorial is confirmed.
        if (Global.userDataMgr.userSaveData.IsTutorialComplete) {
            Balloon.Play();
        }
    }

    //아이템 갯수 업데이트
    public void UpdateItemCount()
    {
        // Reads the three counts straight from the Items lookup by type. Each type must already
        // have an entry there.
        mRestoreCount.text = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Undo].ToString();
        mMagicCount.text = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Upgrade].ToString();
        mCleanCount.text = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Clean].ToString();            
    }
    //코인
    public void UpdateDataCoin()
    {
        mCoin.text = Global.userDataMgr.userSaveData.Coin.ToString();
        // Resetting before PlayForward makes the pop animation restart even if the previous one is
        // still running.
        mTweenScaleCoin.ResetToBeginning();
        mTweenScaleCoin.PlayForward();
    }
    
    public void OnUseItemRestore()
    {
        // With zero or fewer charges the shop opens instead of using the item. Otherwise PanMgr
        // carries out the undo.
        if(Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Undo] <= 0) {
            Global.WindowMgr.ShowWindow(EWINDOW_ID.ShopWindow);//구매
        } else {
            Global.PanMgr.UseItemFromRestore();
        }
    }
    
    public void OnUseItemMagic()
    {
        if(Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Upgrade] <= 0) {
            Global.WindowMgr.ShowWindow(EWINDOW_ID.ShopWindow);//구매
        } else {
            // The mode switches only when PanMgr accepts magic mode. A false result leaves the HUD
            // as it was.
            if(Global.PanMgr.UseItemMagicMode(true))
                SetMode(EMODE.Magic);
        }
    }
    
    public void OnUseItemClean()
    {
        if(Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Clean] <= 0) {
            Global.WindowMgr.ShowWindow(EWINDOW_ID.ShopWindow);//구매
        } else {
            // Clean mode is shown only if PanMgr agrees to start it. EndTweenAlpahClean later
            // returns the HUD to Def.
            if(Global.PanMgr.UseItemCleanMode())
                SetMode(EMODE.Clean);
        }
    }

    public void OnMagicCancel()
    {
        // Passing false to UseItemMagicMode leaves magic mode. The clean button is then re-enabled
        // before the HUD returns to default.
        Global.PanMgr.UseItemMagicMode(false);
        SetEnableClean(true);
        SetMode(EMODE.Def);
    }

    public void OnBtnGPG()
    {
        // Toggles the sign-in panel that matches the current store, flipping its active state each
        // time it is tapped.
        switch(Global.GameMgr.m_StoreType)
        {
            case EPAYMENT_STORE.EPAYMENT_STORE_GOOGLE:
                if(GPGActive.activeSelf)
                    GPGActive.SetActive(false);
                else
                    GPGActive.SetActive(true);
            break;
            case EPAYMENT_STORE.EPAYMENT_STORE_APPLE:
                if(GameCenterActive.activeSelf)
                    GameCenterActive.SetActive(false);
                else
                    GameCenterActive.SetActive(true);
            break;
        }
    }

    public void OnBtnThemaStep()
    {
        // Disables the board's swipe detector while the step list is open, then shows the step
        // window and hides the theme window.
        Global.PanMgr.swipeDector.enabled = false;
        Global.WindowMgr.ShowWindow(EWINDOW_ID.ThemaStepWindow, true);
        Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaWindow);
    }

    public void OnBtnGPGAchievment()
    {
        // An account of type DEVICEID is treated as a first login. That path loads and checks
        // achievements and the leaderboard before showing any UI.
        bool FirstLogin = false;
        if (Global.GameMgr.m_Option.AccountType == EACCOUNT_TYPE.DEVICEID)
        {
            FirstLogin = true;
        }
        
        // If the sign-in check reports false, nothing is shown.
        Global.GameServiceController.IsSignin((bool isLogin) =>
        {
            if (isLogin)
            {
                if(FirstLogin)
                {               
                    // Stopping by name before starting ensures that repeated taps leave only one
                    // waiting coroutine.
                    StopCoroutine("Co_WaitCheckAchievments");
                    StartCoroutine("Co_WaitCheckAchievments");                    
                }
                else
                {
                    Global.GameServiceMgr.ShowAchievmentsUI();
                }
            }
           
        });
    }

    IEnumerator Co_WaitCheckAchievments()
    {
        // After a 0.1-second pause, the load, the leaderboard check and the display run as a chain
        // of callbacks, each started from the previous one's completion.
        yield return wait;

        Global.GameServiceMgr.LoadAndCheckAchievments(()=>
        {
            Global.GameServiceMgr.CheckLeaderboard(() =>
            {
                Global.GameServiceMgr.ShowAchievmentsUI();
            });
        });
    }

    public void OnBtnLeadboard()
    {
        // Follows the same first-login rule as the achievements button, but runs the check chain
        // immediately with no delay and ends by showing the leaderboard for the selected theme.
        bool FirstLogin = false;
        if (Global.GameMgr.m_Option.AccountType == EACCOUNT_TYPE.DEVICEID)
        {
            FirstLogin = true;
        }

        Global.GameServiceController.IsSignin((bool isLogin) =>
        {
            if (isLogin)
            {
                if(FirstLogin)
                {
                    Global.GameServiceMgr.LoadAndCheckAchievments(()=>
                    {
                        Global.GameServiceMgr.CheckLeaderboard(() =>
                        {
                            Global.GameServiceMgr.ShowLeaderBoard(Global.userDataMgr.userSaveData.SelectThemaIdx);
                        });
                    });
                }
                else
                {
                    Global.GameServiceMgr.ShowLeaderBoard(Global.userDataMgr.userSaveData.SelectThemaIdx);
                }
            }
        });
    }

    public void OnRestart()
    {
        // Stops the fireworks and restores the default HUD before the board restarts. Passing
        // false to PlayGameAndShowAD_Interstitial chooses how the board restarts.
        Global.PanMgr.StopFireWork();
        SetMode(EMODE.Def);
        Global.PanMgr.PlayGameAndShowAD_Interstitial(false);
    }

    public void OnContinue()
    {
        Global.PanMgr.ClearThemaContinueChallenge();
    }

    public void SetMode(EMODE mode)
    {
        mMode = mode;

        switch(mMode)
        {
            // The default layout hides every overlay group and brings the main menu and theme
            // windows back. The Magic and Clean groups are set to inactive without checking their
            // current state.
            case EMODE.Def:
            {
                if(!ModeDef.activeSelf)
                    ModeDef.SetActive(true);

                ModeMagic.SetActive(false);
                ModeClean.SetActive(false);

                if(ModeResult.activeSelf)
                    ModeResult.SetActive(false);

                if (ModeClearThema.activeSelf) {
                    ModeClearThema.SetActive(false);
                }

                Global.WindowMgr.ShowWindow(EWINDOW_ID.MainMenuWindow, true);
                Global.WindowMgr.ShowWindow(EWINDOW_ID.ThemaWindow, true);
            }
            break;
            case EMODE.Magic:
            {
                // Magic mode replaces the default group entirely and fades in its description.
                tweenAlphaMagicDesc.ResetToBeginning();
                tweenAlphaMagicDesc.PlayForward();

                ModeDef.SetActive(false);
                ModeMagic.SetActive(true);
                ModeClean.SetActive(false);

                if(ModeResult.activeSelf)
                    ModeResult.SetActive(false);
            }
            break;
            case EMODE.Clean:
            {
                // Clean mode keeps the default group visible under the clean overlay. The clean
                // description fade is restarted each time.
                if(!ModeDef.activeSelf)
                    ModeDef.SetActive(true);

                ModeMagic.SetActive(false);
                ModeClean.SetActive(true);
                tweenAlphaCleanDesc.ResetToBeginning();
                tweenAlphaCleanDesc.PlayForward();
                if(ModeResult.activeSelf)
                    ModeResult.SetActive(false);
            }
            break;
            case EMODE.Result:
            {
                // On a normal result the continue button is shown. ResultGameOver below has the
                // same layout but hides that button. Both hide the main menu and theme windows.
                ModeDef.SetActive(false);

                if(ModeMagic.activeSelf)
                    ModeMagic.SetActive(false);
                
                if(ModeClean.activeSelf)
                    ModeClean.SetActive(false);
                
                ModeResult.SetActive(true);
                if(!mBtnContinue.activeSelf)
                    mBtnContinue.SetActive(true);

                Global.WindowMgr.HideWindow(EWINDOW_ID.MainMenuWindow);
                Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaWindow);
            }
            break;
            case EMODE.ResultGameOver:
            {
                ModeDef.SetActive(false);

                if(ModeMagic.activeSelf)
                    ModeMagic.SetActive(false);
                
                if(ModeClean.activeSelf)
                    ModeClean.SetActive(false);
                
                ModeResult.SetActive(true);
                if(mBtnContinue.activeSelf)
                    mBtnContinue.SetActive(false);

                Global.WindowMgr.HideWindow(EWINDOW_ID.MainMenuWindow);
                Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaWindow);
            }
            break;
            case EMODE.ClearThema:
            {   
                // On a theme clear the result group is hidden, the theme-clear group is shown with
                // the new-theme button, and the icon is set for the selected theme. ClearThemaLast
                // differs only in hiding the new-theme button.
                ModeDef.SetActive(false);

                if(ModeMagic.activeSelf)
                    ModeMagic.SetActive(false);
                
                if(ModeClean.activeSelf)
                    ModeClean.SetActive(false);
                
                if(ModeResult.activeSelf)
                    ModeResult.SetActive(false);

                ModeClearThema.SetActive(true);
                if(!mBtnNewThemaStart.activeSelf)
                    mBtnNewThemaStart.SetActive(true);
                // 현재주제
                ChangeClearThemaIcon();
            }
            break;
            case EMODE.ClearThemaLast:
            {   
                ModeDef.SetActive(false);

                if(ModeMagic.activeSelf)
                    ModeMagic.SetActive(false);
                
                if(ModeClean.activeSelf)
                    ModeClean.SetActive(false);
                
                if(ModeResult.activeSelf)
                    ModeResult.SetActive(false);

                ModeClearThema.SetActive(true);
                if(mBtnNewThemaStart.activeSelf)
                    mBtnNewThemaStart.SetActive(false);
                // 현재주제
                ChangeClearThemaIcon();
            }
            break;

            default:
                Debug.LogWarningFormat("out of range: {0}", mMode.ToString());
            break;
        }
    }

    // 제거 Tween에 연결됨
    public void EndTweenAlpahClean()
    {
        // Called when the clean description's alpha tween ends, and switches the HUD back to the
        // default layout.
        SetMode(EMODE.Def);
    }

    public void ResultScore()
    {   
        // The best-score label is refreshed only when EndGame returns true.
        if(Global.ScoreAction.EndGame())
        {
            UpdateDataScoreBest();
        }
    }

    public void UpdateDataResultScore(int total)
    {   
        mResultScore.text = total.ToString();
    }

    //점수 - 베스트
    public void UpdateDataScoreBest()
    {
        // A best score of -1 shows "0" and skips the tween. Any other value is shown and animated.
        int iBestScore = Global.userDataMgr.userSaveData.GetBestScore();
        if(iBestScore == -1) {
            mBsetScore.text = "0";
        } else {
            mBsetScore.text = iBestScore.ToString();
            mTweenScaleBestScore.ResetToBeginning();
            mTweenScaleBestScore.PlayForward();
        }
    }

    public void UpdateDataScore()
    {
        // Returns early when the board score has not changed since the last refresh, so the tween
        // does not replay on every call.
        if(CurScoreValue == Global.PanMgr.Score)
            return;

        CurScoreValue = Global.PanMgr.Score;
        mCurScore.text = Global.PanMgr.Score.ToString();
        mTweenScaleCurScore.ResetToBeginning();
        mTweenScaleCurScore.PlayForward();
    }

    public void OnBtnContinueChallenge()
    {
        Global.PanMgr.ClearThemaContinueChallenge();
    }

    
    public void OnBtnNewThemaStart()
    {
        Global.PanMgr.ClearThemaNewThemaStart();
    }
    
    public void UpdateDataCompleteText() 
    {
        // The theme name text ID is 500 plus the selected theme index, so theme 3 reads text 503.
        // The name is then placed into the format string from text 401.
        int themaIdxString = 500 + Global.userDataMgr.userSaveData.SelectThemaIdx;
        string thema = Global.DataMgr.GetInterFaceText(themaIdxString);
        //테마 레벨 %d'를 완료 했습니다
        mClearThemaComplete.text = string.Format(Global.DataMgr.GetInterFaceText(401), thema);
    }

    void ChangeClearThemaIcon()
    {
        string strIcon = "";
        // Maps theme indices 0 to 10 to fixed sprite names. Any other index logs a warning and
        // returns, leaving the previous icon in place.
        switch (Global.userDataMgr.userSaveData.SelectThemaIdx)
        {
            case 0: // 테마 0 : 플라워(7)
                strIcon = "thema0_07";
                break;
            case 1: // 테마 1 : 블랙베어(8)
                strIcon = "thema1_08";
                break;
            case 2: // 테마 2 : 프렌치불독(9)
                strIcon = "thema2_09";
                break;
            case 3: // 테마 3 : 샤모(10)
                strIcon = "thema3_10";
                break;
            case 4: // 테마 4 : 스핑크스(10)
                strIcon = "thema4_10";
                break;
            case 5: // 테마 5 : 코숏(10)
                strIcon = "thema5_10";
                break;
            case 6: // 테마 6 : 에그(11)
                strIcon = "thema6_11";
                break;
            case 7: // 테마 7 : 울(11)
                strIcon = "thema7_11";
                break;
            case 8: // 테마 8 : 야채(12)
                strIcon = "thema8_12";
                break;
            case 9: // 테마 9 : 과일(13)
                strIcon = "thema9_13";
                break;
            case 10: //테마 10 : 디저트(14)
                strIcon = "thema10_14";
                break;
            default:
                Debug.LogWarning("out of range... ");
              return;
        }

        mClearThemaIcon.spriteName = strIcon;
        // Resizes the sprite widget to the new sprite's native pixel size, since the icons are not
        // all the same size.
        mClearThemaIcon.MakePixelPerfect();
    }

    public void SetEnableRestore(bool enable)
    {
        // Only acts when the enabled flag actually changes, so calling it again with the same
        // value does not re-run SetState.
        if(mRestore.enabled != enable)
        {
            mRestore.enabled = enable;
            if (enable) { 
                mRestore.SetState(UIButtonColor.State.Normal, true);
            }else{
                mRestore.SetState(UIButtonColor.State.Disabled, true);
            }
        }
    }

    public void SetEnableClean(bool enable)
    {
        // Uses the same change-only rule as SetEnableRestore, applied to the clean button.
        if(mClean.enabled != enable)
        {
            mClean.enabled = enable;
            if (enable) { 
                mClean.SetState(UIButtonColor.State.Normal, true);
            }else{
                mClean.SetState(UIButtonColor.State.Disabled, true);
            }
        }
    }

    public void SetEnableItemAll(bool enable)
    {
        // Unlike the single-button setters, this applies the enabled flag and state to all three
        // buttons unconditionally.
        mRestore.enabled = enable;
        mMagic.enabled = enable;
        mClean.enabled = enable;
        if (enable) {
            mRestore.SetState(UIButtonColor.State.Normal, true);
            mMagic.SetState(UIButtonColor.State.Normal, true);
            mClean.SetState(UIButtonColor.State.Normal, true);
        }else {
            mRestore.SetState(UIButtonColor.State.Disabled, true);
            mMagic.SetState(UIButtonColor.State.Disabled, true);
            mClean.SetState(UIButtonColor.State.Disabled, true);
        }
    }
}
