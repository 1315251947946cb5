/*
 * Persistent controller that brings up the game once the play scene has loaded. It swaps the login
 * window for the play window, unloads unused assets, shows the top banner ad, starts music,
 * restores purchases, starts the game and opens the tutorial if it is unfinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;

public class CGameControlManager : MonoBehaviour
{
	public int BattleFieldIndex { get; set; }
	public EEDITOR_MODE EditorMode;

	
	/// <summary>
	/// Tests for any shared flag bit: EditorMode 0b101 with mode 0b100 gives true, with mode 0b010
	/// gives false.
	/// </summary>
	public bool IsEditorMode(EEDITOR_MODE mode)
	{
		if ((EditorMode & mode) != 0)
			return true;
		
		return false;
	}

	void Awake()
	{
		Global.GameControlMgr = this;
		DontDestroyOnLoad(this);
	}

	//---------------------------------------------------------------------------------------------

	public void LoadPlay()
	{
		Global.SceneMgr.LoadLevel_Scene(EMAP.play, false
			, ()=>
			{
				Global.WindowMgr.AnsEnterMap();
				DestroyLoginWindow();
				Resources.UnloadUnusedAssets();

				Global.AdMob.ShowAd(ADMob_advertisingType.banner_top);

				Global.SoundAction.PlayBGM("Sounds/BGM/HYPBGMLeanOnMe");
				NPBinding.Billing.RestorePurchases();

				Global.WindowMgr.ShowPlayGameWindow();
				Global.PanMgr.LoadAndPlayGame();

				if (Global.userDataMgr.userSaveData.IsTutorialComplete == false)
				{	// 튜토리얼 미완료
					Global.WindowMgr.GetDynamicWindow<CTutorialWindow>(EWINDOW_ID.TutorialWindow);
				}
			}
		);
	}

    private void DestroyLoginWindow()
    {
        if(Global.WindowMgr.LoginWindowN != null) {
            Destroy(Global.WindowMgr.LoginWindowN.gameObject);
            Global.WindowMgr.LoginWindowN = null;
        }
    }

    public void WaitADBannerTop()
    {
        // Stopping by name before starting restarts the one-second wait, so repeated calls show
        // the banner once, one second after the last call.
        StopCoroutine("Co_WaitForADBannerTop");
        StartCoroutine("Co_WaitForADBannerTop");
    }

    IEnumerator Co_WaitForADBannerTop()
    {
        yield return new WaitForSeconds(1);
        Global.AdMob.ShowAd(ADMob_advertisingType.banner_top);
    }
}
