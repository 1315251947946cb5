/*
 * Plays a two-step tutorial. Step one loops a demo animation: a finger tween, then the object
 * tweens, then a one-second pause, after which the objects snap back and the finger plays again.
 * Two buttons move to step two and finish the tutorial. Finishing saves the completion flag,
 * starts the play window's balloon and destroys this window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTutorialWindow : CWindow
{
    public GameObject m_Step1;
    public GameObject m_Step2;
    public TweenPosition m_Finger;
    public TweenPosition[] m_Objs;

    /// <summary>
    /// A cached one-second wait used by co_Wait for each pause in the demo loop.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(1);

    protected override void InitWindow()
    {

    }

    public void OnTweenFingerEnd()
    {
        // When the finger tween ends, every object tween restarts from its beginning.
        for(int i=0;i<m_Objs.Length;++i)
        {
            m_Objs[i].ResetToBeginning();
            m_Objs[i].PlayForward();
        }
    }

    public void OnTweenObjectEnd()
    {
        // Started by name after an object tween ends. It waits one second before resetting the
        // demo.
        StartCoroutine("co_Wait");
    }

    IEnumerator co_Wait()
    {
        yield return wait;
        for(int i=0;i<m_Objs.Length;++i)
        {
           // Places each object back at its tween's from position, so the next loop starts from
           // the same layout.
           m_Objs[i].transform.localPosition = m_Objs[i].from;
        }

        m_Finger.ResetToBeginning();
        m_Finger.PlayForward();
    }

    public void OnBtnNext()
    {
        m_Step1.SetActive(false);
        m_Step2.SetActive(true);
    }
    
    public void OnBtnOK()
    {
        // Sets the completion flag and saves it before starting the balloon, because
        // CPlayGameWindow.PlayGame only plays the balloon once this flag is true.
        Global.userDataMgr.userSaveData.IsTutorialComplete = true;
        Global.userDataMgr.SaveFromUserData(true, false);
        CPlayGameWindow playGameWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
        if(playGameWindow != null) {
            playGameWindow.Balloon.Play();
        }
        Global.WindowMgr.DestroyDynamicWindow(EWINDOW_ID.TutorialWindow);
    }
}
