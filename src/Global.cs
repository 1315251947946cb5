/*
 * Holds static access points to the game's managers. Most are plain properties that stay null
 * until other code assigns them. userDataMgr, WindowMgr, DataMgr and GameServiceMgr are different:
 * each creates its manager with new on first read and returns that same instance afterwards.
 */
using UnityEngine;

public class Global
{
    public static CGameControlManager GameControlMgr { get; set; }
    public static CPanManager PanMgr { get; set; }
    public static CSceneManager SceneMgr { get; set; }
    public static CGameManager GameMgr { get; set; }
    public static DynamicPoolManager DynamicPoolMgr { get; set; }
    
    private static UserDataManager s_userDataMgr;
    public static UserDataManager userDataMgr
    {
        get
        {
            // Created on first access, so reading this never returns null. There is no setter to
            // replace the instance.
            if (s_userDataMgr == null)
                s_userDataMgr = new UserDataManager();
            return s_userDataMgr;
        }
    }

    /// <summary>
    /// Shared loading flag. Nothing here resets it, so whoever sets it to true must clear it.
    /// </summary>
    private static bool g_IsLoading = false;
    public static bool IsLoading
    {
        get { return g_IsLoading; }
        set { g_IsLoading = value; }
    }

    public static CBGManager BGMgr { get; set; }

    private static CWindowManager g_WindowManager;
    public static CWindowManager WindowMgr
    {
        get
        {
            if (g_WindowManager == null)
            {
                g_WindowManager = new CWindowManager();
            }
            return g_WindowManager;
        }
    }

    public static CSoundAction SoundAction { get; set; }
    public static CResourcesManager ResMgr { get; set; }
    public static CScoreAction ScoreAction { get; set; }
    public static IAPManager IAPMgr { get; set; }

    /// <summary>
    /// Unlike the lazily created managers, this one has a setter and stays null until it is
    /// assigned.
    /// </summary>
    private static PoolManager g_PoolManager;
    public static PoolManager PoolMgr
    {
        get { return g_PoolManager; }
        set { g_PoolManager = value; }
    }

    private static CDataManager g_DataManager;
    public static CDataManager DataMgr
    {
        get
        {
            if (g_DataManager == null)
            {
                g_DataManager = new CDataManager();
            }
            return g_DataManager;
        }
    }
    public static AdMobManager AdMob { get; set; }

    private static CGameServiceManager g_GameServiceMgr;
    public static CGameServiceManager GameServiceMgr
    {
        get
        {
            if (g_GameServiceMgr == null)
            {
                g_GameServiceMgr = new CGameServiceManager();
            }
            return g_GameServiceMgr;
        }
    }

    public static CGameServiceController GameServiceController { get; set; }
    public static CFireBaseManager FireBaseMgr { get; set; }
    public static CCloudServiceManager CloudServiceMgr { get; set; }
}
