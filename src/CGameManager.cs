/*
 * Keeps a single persistent game object that applies locale and store settings, loads options and
 * user data, and saves them when the app pauses or quits. Each frame it syncs the FPS display with
 * m_FPS and turns the Escape key into a quit confirmation once data has loaded. On resume it shows
 * an ad window unless PassADPause asks to skip one resume. It also stops sound before level loads,
 * and it sets the IsBackLogin and IsHideLogo flags before returning to the login scene.
 */
using UnityEngine;
using XInputDotNetPure;

public class CGameManager : MonoBehaviour
{
	public ELOCAL m_Locale;
	public EPAYMENT_STORE m_StoreType;
	public CFPS m_FpsComponent;
	public bool m_FPS;
	public bool m_GameTextLocal;
	public bool m_DebugWindow;
    public bool m_DebugNGUI;
	public bool m_FileLog;
	private bool m_bLockESC = false;
    private bool m_bIsBackLogin = false;

    public string m_Token = "";
    private bool m_bIsHideLogo = false;

	public SGameOption		m_Option;
	public ulong			m_UserIdx;
    public bool				m_RunInBackground;

    public bool LockESC
    {
        set {
            m_bLockESC = value;
        }
    }

    public bool IsBackLogin
    {
        get {
            return m_bIsBackLogin;
        }
        set {
            m_bIsBackLogin = value;
        }
    }

    public bool IsHideLogo
    {
        get {
            return m_bIsHideLogo;
        }
    }

	void Awake()
	{
        // Locale and store are written before the singleton check, so a duplicate instance still
        // overwrites them before destroying itself.
        PassADPause = false;
		GlobalLocal.Locale = m_Locale;
		GlobalLocal.StoreType = m_StoreType;

		if (Global.GameMgr == null)
		{
			Global.GameMgr = this;
		}
		else
		{
			// A later instance destroys its whole object and returns early, so options and user
			// data load only once.
			Destroy(this.gameObject);
			return;
		}

		GlobalValue.InitCommonLayerMaskField();
		if (m_FpsComponent == null)
		{
			m_FpsComponent = this.GetComponent<CFPS>();
		}

		m_Option.LoadData();
		Global.userDataMgr.LoadData();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start()
    {
		m_Option.CheckSystem();
		
		DontDestroyOnLoad(this);
        if (m_DebugNGUI)
        {
            Debug.LogWarning("--------------------------------------------------------------------");
            Debug.LogWarning("[CHECK..............Enable -> NGUI Debug Mode ................CHECK]");
            Debug.LogWarning("--------------------------------------------------------------------");
            this.gameObject.AddComponent<NGUIDebug>();
        }
		
        Global.AdMob.Init();
    }

    void OnApplicationQuit()
    {
        Global.userDataMgr.SaveAll();

        if (Global.PanMgr != null)
        {
            Global.PanMgr.SavePanSaveData();
        }

        // Saves first, then kills the process outright instead of letting the quit finish
        // normally.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

	//---------------------------------------------------------------------------------------------

    public bool PassADPause
    {
        get;
        set;
    }

    void OnApplicationPause(bool pauseStatus)
    {
		if (pauseStatus)
        {
            if (Global.PanMgr != null)
                Global.PanMgr.SavePanSaveData();

            Global.userDataMgr.SaveAll();
        }
        else
        {
            // PassADPause suppresses the ad window for a single resume and is reset here, so the
            // next resume shows it again.
            if (!PassADPause)
            {
                if (Global.AdMob.InitData)
                {
                    var adWindow = Global.WindowMgr.GetDynamicWindow<CADWindow>(EWINDOW_ID.ADWindow);
                    if (!adWindow.IsActive())
                    {
                        adWindow.SetActiveWindow(true);
                    }
                }
            }
            else
            {
                PassADPause = false;
            }
        }
    }

	void Update()
	{

		if (m_FpsComponent != null)
		{
			if (m_FPS == true && m_FpsComponent.enabled == false)
			{
				m_FpsComponent.ShowFps();
			}

			if (m_FPS == false && m_FpsComponent.enabled == true)
			{
				m_FpsComponent.HideFps();
			}
		}

        // Escape is ignored until the data manager has finished loading, since the message text
        // comes from its interface table.
        if (Input.GetKeyDown(KeyCode.Escape) == true && Global.DataMgr.m_bIsLoad == true)
        {
            if (m_bLockESC)
                return;

            if (Global.WindowMgr.PopDisplayStack(true, EWINDOW_ID.NONE) == true)
            {
                if (Global.SceneMgr.CurrentFieldID == EMAP.play)
				{
					Global.AdMob.ShowAd(ADMob_advertisingType.banner_middle);
					Global.PanMgr.LockInputPass();
				}
				
                // Interface text 3 supplies the quit question; whatever the answer, the callback
                // undoes the middle banner, the input lock and the waiting-window depth before
                // quitting on yes.
                var msgBox = Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(3), EMSG_BOX_STYLE.YES_NO, null
                , (bResult) =>
                {
					if (Global.SceneMgr.CurrentFieldID == EMAP.play)
					{
						Global.AdMob.HideAd(ADMob_advertisingType.banner_middle);
					}

					if (Global.PanMgr != null)
					{
						Global.PanMgr.UnlockInputPass();
					}

					if (Global.WindowMgr.WaitingWindow != null)
					{
						Global.WindowMgr.WaitingWindow.SetDefaultDepth();
					}

					if (bResult)
					{
						ApplicationQuit();
					}
                });

				if (Global.WindowMgr.WaitingWindow != null)
				{
					// The waiting window goes one depth below the message box's depth; the
					// callback restores its default.
					Global.WindowMgr.WaitingWindow.SetDepth(msgBox.GetDepth() - 1);
				}
            }
        }
	}

    public void ApplicationQuit()
    {
		Application.Quit();
    }


	//---------------------------------------------------------------------------------------------

	public void StartLoadLevel(bool isViewLoadingWindow)
	{
		// Music keeps playing when leaving the login scene, while sound effects always stop.
		if (Global.SceneMgr.CurrentFieldID != EMAP.login)
		{
			Global.SoundAction.StopBGM();
		}
		Global.SoundAction.StopSFX();

		if (isViewLoadingWindow)
		{
			Global.WindowMgr.OpenLoadingWindow(true);
		}
	}

	//---------------------------------------------------------------------------------------------

	[ContextMenu("LanguageReset")]
	public void	 LanguageReset()
	{
		// Editor context-menu helpers that store -1 to reset the saved choice.
		PlayerPrefs.SetInt("Language", -1);
	}

	[ContextMenu("AccountIDReset")]
	public void AccountIDReset()
	{
		PlayerPrefs.SetInt("AccountType", -1);
		PlayerPrefs.SetString("SocialLink", "");
	}
	
	public void ClearGame(string Log)
    {
		Global.WindowMgr.HideWindowAll();        
    }

    public void BackToLogin()
    {
        // The flags are set before the login scene loads, so code running during that load sees
        // them.
        m_bIsHideLogo = true;
        m_bIsBackLogin = true;
        ClearGame("ExitSelect");            
        Global.SceneMgr.LoadLoginScene();
    }
}
