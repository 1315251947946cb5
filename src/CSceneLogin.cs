/*
 * Login scene setup: after loading it frees unused assets, hides the waiting and loading windows,
 * and adds the login window prefab under the main UI root.
 */
using UnityEngine;

public class CSceneLogin : CSceneBase {


    /// <summary>
    /// this is for StaticSceneObject ( + , <activeInheirachy> false)
    /// ex) BG music.. 
    /// </summary>
    public override void Init()
    {
    }

    public override void CompleteLoadLevel()
    {
        base.CompleteLoadLevel();
        Resources.UnloadUnusedAssets();
        Global.WindowMgr.WaitingWindow.Stop(0f);
		Global.WindowMgr.OpenLoadingWindow(false);
		CreateLoginWindow();
    }
    
    void CreateLoginWindow()
    {
		// Returns silently when either UI root is missing or destroyed, so no login window
		// appears.
		if (!Global.WindowMgr.Win_Root)
			return;

		if (!Global.WindowMgr.Win_Root.m_MainUIRoot)
			return;
		
		UnityEngine.Object obj = Global.ResMgr.Load(ERESOURCE_PATH.ERESOURCE_PATH_WINDOWS, "LoginWindow");

        if (obj != null)
        {

            NGUITools.AddChild(Global.WindowMgr.Win_Root.m_MainUIRoot, obj as GameObject);
        }
    }
}
