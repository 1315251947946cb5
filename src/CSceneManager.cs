/*
 * Owns the current scene setup object and drives scene changes. A load request stores the target
 * map and an optional end callback and shows the loading window. A coroutine then loads the
 * loading scene and then the target scene, builds and runs the matching CSceneBase, and finally
 * records the new map. The scene setup later calls back through CompleteMapInformation or
 * CompleteMap, which fire the stored end callback once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CSceneManager : MonoBehaviour {
	
	public CSceneBase CurSceneBase
	{ get;set; }

	public EMAP CurrentFieldID
	{ get;set; }
	
	public EMAP LoadingFieldID
	{ get; set; }

    private void Awake()
    {
        // Only the first instance registers itself globally; DontDestroyOnLoad in Start keeps it
        // across scene loads. A later instance removes itself before its Start.
        if (Global.SceneMgr != null)
        {
            Destroy(this);
            return;
        }

        Global.SceneMgr = this;
        CurrentFieldID = EMAP.login;

        CurSceneBase = CreateSceneBase(CurrentFieldID);
    }
    
    void Start()
    {
        CurSceneBase.Init();
        DontDestroyOnLoad(this);
    }

	/// <summary>
	/// Determines whether this instance is game scene.
	/// </summary>
	/// <returns><c>true</c> if this instance is game scene; otherwise, <c>false</c>.</returns>
	public bool IsGameScene() {
		if (CurrentFieldID == EMAP.play) {
			return true;
		} else {
			return false;
		}
	}

	bool isViewLoadingWindow;
	Action m_EndCallback = null;

	public virtual void LoadLevel_Scene(EMAP mapName, bool ViewLoadingWindow = true, Action EndCallback = null)
	{
        Global.SoundAction.ClearBGM();

		m_EndCallback = EndCallback;
		
		isViewLoadingWindow = ViewLoadingWindow;
		LoadingFieldID = mapName;

		// The enum member's name is used as the scene name, so scene names must match EMAP names.
		LoadLevel_Scene(mapName.ToString());
	}

	public void LoadLevel_Scene(string SceneName)
	{
		if (isViewLoadingWindow)
		{
			Global.WindowMgr.OpenLoadingWindow(true);
		}
		
		// Stopping by name before starting ensures only one load coroutine runs; the name-based
		// stop works because the start is name-based too.
		this.StopCoroutine("Coroutine_LoadLevel_Scene");
		this.StartCoroutine("Coroutine_LoadLevel_Scene", SceneName);
	}

	IEnumerator Coroutine_LoadLevel_Scene(string SceneName)
	{
		Global.IsLoading = true;

	    Global.GameMgr.StartLoadLevel(isViewLoadingWindow);

        Global.SoundAction.Enable(false);
		
		// Loading the loading scene first replaces the old scene before the target starts loading.
		yield return SceneManager.LoadSceneAsync("loading");
		
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneName);
		while (!async.isDone)
		{
			yield return 0;
		}
		
		CurSceneBase = CreateSceneBase(LoadingFieldID);
		CurSceneBase.Init();

		// Must be set before CompleteLoadLevel, since CSceneGame reads CurrentFieldID there to
		// decide on preloading.
		CurrentFieldID = LoadingFieldID;
		LoadingFieldID = EMAP.None;
        Global.SoundAction.Enable(true);
        
        CurSceneBase.CompleteLoadLevel();

        Global.WindowMgr.WaitingWindow.Stop(0f);
        Global.IsLoading = false;
    }

	CSceneBase CreateSceneBase(EMAP FieldID)
	{
		// EMAP.login gets login setup; every other map, including EMAP.None, gets game setup.
		if (FieldID == EMAP.login)
			return new CSceneLogin();
		else 
			return new CSceneGame();
	}
	
	/// <summary>
	/// Completes the map information.
	/// </summary>
	public void CompleteMapInformation()
	{
		EndCallBack();
	}
    
    public void PreloadPoolFromDeco(Action EndPreload)
    {
        EMAP Field = Global.SceneMgr.CurrentFieldID;
        switch (Field)
        {
            case EMAP.play:
                if(EndPreload != null)
                    EndPreload();
                break;

            default:
                Debug.LogError("Out of Range");
                break;
        }
    }

	/// <summary>
	/// Completes the map.
	/// </summary>
	public void CompleteMap()
	{
		Resources.UnloadUnusedAssets();

		EndCallBack();
	}

	/// <summary>
	/// Ends the call back.
	/// </summary>
	public void EndCallBack()
	{
		if (m_EndCallback != null)
		{
			m_EndCallback();
			// Cleared after the call so a second completion does nothing.
			m_EndCallback = null;
		}
	}


    void SetMainCameraShaderSetting(GameObject GO)
    {
    }

	public void LoadLoginScene(){
		LoadingFieldID = EMAP.login;
		
		this.StopCoroutine("Coroutine_LoadLoginScene");
		this.StartCoroutine("Coroutine_LoadLoginScene", LoadingFieldID.ToString());
	}

	IEnumerator Coroutine_LoadLoginScene(string SceneName){
		Global.IsLoading = true;
		
		Global.GameMgr.StartLoadLevel(isViewLoadingWindow);
		
		Global.SoundAction.Enable(false);
		
		yield return SceneManager.LoadSceneAsync("loading");
		
		StartCoroutine("Coroutine_LoadLevel_Scene",SceneName);
	}
}
