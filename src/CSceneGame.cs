/*
 * Game scene setup: after loading it shows the waiting window and, on the in-game map, preloads
 * the selected theme's pool objects. It then signals completion to the scene manager, which fires
 * the pending end callback.
 */
using UnityEngine;

public class CSceneGame : CSceneBase {

    /// <summary>
    /// this is for dynamic loaded scene object
    /// even static loaded scenesd
    /// </summary>
    public override void Init()
    {
        base.Init();
    }

    public override void CompleteLoadLevel()
    {
		base.CompleteLoadLevel();
		Global.WindowMgr.WaitingWindow.Play(true, true, false, null);
        InitPreloadDynamicPoolMgr();
	}

    void InitPreloadDynamicPoolMgr()
    {
        if (Global.SceneMgr.CurrentFieldID == EMAP.play) {
			Global.DynamicPoolMgr.PreloadFromDeco(Global.userDataMgr.userSaveData.SelectThemaIdx);
			CompletePreload();            
        } else {
            CompletePreload();
        }
    }
	
	void CompletePreload() {
        Global.SceneMgr.CompleteMapInformation();		
	}
}
