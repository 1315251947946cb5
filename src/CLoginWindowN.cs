/*
 * Login window: on init it registers itself, shows only the rating sprite and title that
 * GlobalLocal selects, and stops all logo tweens and the login group. Start sets the version
 * label, then either shows the login group at once when logos are hidden or plays the logo
 * sequence that GlobalLocal.LogoType picks, which ends in InitGame. InitGame shows the waiting
 * window and loads assets; when loading completes it shows the login group and, two seconds later,
 * presses start itself. Start hides the button and, by account type, loads play directly or after
 * a sign-in, showing the button again if sign-in fails.
 */
using UnityEngine;
using System.Collections;

public class CLoginWindowN : CWindow
{
    public GameObject m_WindowBack;
    public TweenColor m_Logo1;
    public TweenColor m_Logo1Back;

    public TweenColor[] m_Logo2;
    public TweenColor m_Logo2Back;
    public UILabel m_LabelVersion;

    public GameObject m_Login;

    public GameObject[] m_GameRatingSprite;

    public UIButton m_GameStartBtn;

    public GameObject[] m_Title;

    protected override void InitWindow()
    {
        // Sets LoginWindowN, which CWindowManager keeps apart from its LoginWindow property.
        Global.WindowMgr.LoginWindowN = this;

		for (int i = 0; i < m_GameRatingSprite.Length; ++i)
		{
			m_GameRatingSprite[i].SetActive(false);
		}

		// A rating id of -1 or at or past the array length leaves every rating sprite hidden.
		if (GlobalLocal.GameRating && GlobalLocal.GameRatingId > -1 && GlobalLocal.GameRatingId < m_GameRatingSprite.Length)
		{
			m_GameRatingSprite[GlobalLocal.GameRatingId].SetActive(true);
		}


		// Only the title at LoginTitleIdx stays active; an index outside the array hides all of
		// them.
		for (int i = 0; i < m_Title.Length; ++i) {
			if (GlobalLocal.LoginTitleIdx == i) {
				if (!m_Title[i].activeSelf) {
					m_Title[i].SetActive (true);
				}
			} else {
				if (m_Title[i].activeSelf) {
					m_Title[i].SetActive (false);
				}
			}
		}

        // The logo tweens are turned off here so they play only when Co_UpdateInput enables them.
        if (m_Logo1.enabled)
            m_Logo1.enabled = false;

        if (m_Logo1Back.enabled)
            m_Logo1Back.enabled = false;

        for (int i = 0; i < m_Logo2.Length; ++i)
        {
            if (m_Logo2[i].enabled)
                m_Logo2[i].enabled = false;
        }

        if (m_Logo2Back.enabled)
            m_Logo2Back.enabled = false;

        if (m_Login.gameObject.activeSelf)
            m_Login.SetActive(false);
    }

    protected override void Start()
    {
        m_LabelVersion.text = GlobalLocal.GetBuildVer(Global.GameMgr.m_StoreType, Application.version);
        StartLogo();
    }

    private void StartLogo()
    {
        // With data already loaded both logo backs start hidden, though the LogoType switch below
        // turns them on again when logos are not hidden.
        if (Global.DataMgr.m_bIsLoad)
        {
            m_Logo1Back.gameObject.SetActive(false);
            m_Logo2Back.gameObject.SetActive(false);
        }

        Global.GameMgr.IsBackLogin = false;

        if (Global.GameMgr.IsHideLogo)
        {
            if (!m_Login.gameObject.activeSelf)
                SetLoginBtn(true);
        }
        else
        {
            switch (GlobalLocal.LogoType)
            {
                case ELOGO_TYPE.None:
                    {
                        m_Logo1Back.gameObject.SetActive(false);
                        m_Logo2Back.gameObject.SetActive(false);
                        InitGame();
                    }
                    break;

                case ELOGO_TYPE.CompanyOnly:
                    {
                        m_Logo1Back.gameObject.SetActive(false);
                        m_Logo2Back.gameObject.SetActive(true);

                        // Started by name, like Co_WaitStart, whose name StopCoroutine uses to
                        // cancel it.
                        StartCoroutine("Co_UpdateInput");
                    }
                    break;

                case ELOGO_TYPE.GoogleLogo:
                    {
                        m_Logo1Back.gameObject.SetActive(true);
                        m_Logo2Back.gameObject.SetActive(true);

                        StartCoroutine("Co_UpdateInput");
                    }
                    break;
            }
        }
    }

    IEnumerator Co_UpdateInput()
    {
        // Three seconds pass before any logo tween is enabled.
        yield return new WaitForSeconds(3.0f);

        switch (GlobalLocal.LogoType)
        {
            case ELOGO_TYPE.CompanyOnly:
                {
                    for (int i = 0; i < m_Logo2.Length; ++i)
                    {
                        m_Logo2[i].enabled = true;
                    }
                    m_Logo2Back.enabled = true;

                    // All Logo2 tweens are timed by the first one's duration, so the array must
                    // hold at least one element.
                    yield return new WaitForSeconds(m_Logo2[0].duration);
                    for (int i = 0; i < m_Logo2.Length; ++i)
                    {
                        m_Logo2[i].enabled = false;
                    }

                    yield return new WaitForSeconds(m_Logo2Back.duration);
                    m_Logo2Back.gameObject.SetActive(false);

                    InitGame();
                }
                break;

            // With every duration set to 1 second, InitGame runs after 3 + 1 + 1 + 1.5 + 1 + 1 =
            // 8.5 seconds.
            case ELOGO_TYPE.GoogleLogo:
                {
                    m_Logo1.enabled = true;
                    m_Logo1Back.enabled = true;

                    yield return new WaitForSeconds(m_Logo1.duration);
                    m_Logo1.enabled = false;

                    yield return new WaitForSeconds(m_Logo1Back.duration);
                    m_Logo1Back.gameObject.SetActive(false);

					yield return new WaitForSeconds(1.5f);

					for (int i = 0; i < m_Logo2.Length; ++i)
					{
						m_Logo2[i].enabled = true;
					}

					m_Logo2Back.enabled = true;

					yield return new WaitForSeconds(m_Logo2[0].duration);
					for (int i = 0; i < m_Logo2.Length; ++i)
					{
						m_Logo2[i].enabled = false;
					}

					yield return new WaitForSeconds(m_Logo2Back.duration);
					m_Logo2Back.gameObject.SetActive(false);

					InitGame();
				}
                break;
        }
    }

    private void InitGame()
    {
        Global.WindowMgr.WaitingWindow.Play(true, true, false, null);
        Global.DataMgr.LoadAssetDynamicText_All();
        // The callback runs once assets have loaded and moves the window on to the login button
        // and the timed start.
        Global.DataMgr.LoadAsset(() =>
        {
            IGlobal.DestroyLoadCounter();
            SetLoginBtn(true);
            Global.WindowMgr.WaitingWindow.Stop(0f);
            // Started by name so OnGameStartBtnClick can cancel it when the player presses start
            // first.
            StartCoroutine("Co_WaitStart");
        });
    }

    private IEnumerator Co_WaitStart()
    {
        // Two seconds after loading, start is pressed with no input.
        yield return new WaitForSeconds(2.0f);
        OnGameStartBtnClick();
    }

    private void SetLoginBtn(bool bSet)
    {
        if (bSet)
        {
            m_Login.SetActive(true);
        }
        else
        {
            m_Login.SetActive(false);
        }
    }

    public void SetLoginBtnLock(bool bLock)
    {
        // Locking hides the start button's object, so it cannot be pressed twice while play loads
        // or sign-in runs.
        m_GameStartBtn.gameObject.SetActive(!bLock);
    }

    public void OnGameStartBtnClick()
    {
        if (Global.GameMgr == null)
        {
            return;
        }

        // Stops the pending automatic start so a manual press does not lead to a second call.
        StopCoroutine("Co_WaitStart");
        SetLoginBtnLock(true);

        Global.AdMob.RequestAd();

        switch (Global.GameMgr.m_Option.AccountType)
        {
            case EACCOUNT_TYPE.DEVICEID: Global.GameControlMgr.LoadPlay(); break;
            case EACCOUNT_TYPE.GOOGLE:
            case EACCOUNT_TYPE.IOS_GAMECENTER:
                {
                    // On failed sign-in the button is shown again so the player can retry.
                    Global.GameServiceController.SignIn((isLogin) =>
                    {
                        if (isLogin)
                        {
                            Global.GameControlMgr.LoadPlay();
                        }
                        else
                        {
                            SetLoginBtnLock(false);
                        }
                    });
                }
                break;
        }        
    }
}
