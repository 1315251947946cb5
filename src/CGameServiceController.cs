/*
 * Runs the user-facing game service sign-in and cloud initialisation flows, showing a waiting
 * window and message boxes along the way. Both flows store the caller's callback in a field and
 * invoke it once with the result, then clear it. Success paths defer their next step by 0.1
 * seconds through coroutines restarted by name. A failed cloud initialisation asks whether to
 * retry and starts again for as long as the user answers yes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class CGameServiceController : MonoBehaviour
{
    /// <summary>
    /// Pending callback of IsSignin, cleared after it is invoked.
    /// </summary>
    private Action<bool> m_IsSignInCallback;
    /// <summary>
    /// Pending callback of IsCloudInit, kept across retries until the user gives up or
    /// initialisation succeeds.
    /// </summary>
    private Action<bool> m_InitCloudCallback;

    private void Awake()
    {
        Global.GameServiceController = this;
    }

    private bool IsLock { get; set; }

    public void SignIn(Action<bool> callback)
    {
        // An already signed-in user only refreshes the stored display name.
        if(Global.GameServiceMgr.IsAuthenticated)
        {
            GlobalValue.GameServiceUserName = NPBinding.GameServices.LocalUser.Name;

            callback?.Invoke(true);
            return;
        }

        // A successful sign-in records the account type. A failed one shows the returned message
        // and reports false.
        Global.GameServiceMgr.Signin((success, msg) => {

            if(success)
            {
                SaveAccount();
                callback?.Invoke(true);
            }
            else
            {
                Global.WindowMgr.CreateMsgBox(msg, EMSG_BOX_STYLE.OK);
                callback?.Invoke(false);
            }
        });
    }

    public void IsSignin(Action<bool> callback)
    {
        // When game services are unavailable, an explanation (interface text 901) is shown and
        // false is reported without trying to sign in.
        if(Global.GameServiceMgr.isAvailable == false)
        {
            string str = Global.DataMgr.GetInterFaceText(901);
            Global.WindowMgr.CreateMsgBox(str, EMSG_BOX_STYLE.OK);
            callback?.Invoke(false);
            return;
        }

        if (Global.GameServiceMgr.IsAuthenticated)
        {
            callback?.Invoke(true);
            return;
        }

        m_IsSignInCallback = callback;

        Global.WindowMgr.WaitingWindow.Play(true, true);

        Global.GameServiceMgr.Signin((success, error) => {

            if (success)
            {
                Global.WindowMgr.WaitingWindow.Stop(0f);
                StartIsSignin();
            }
            else
            {
                IsLock = false;
                Global.WindowMgr.WaitingWindow.Stop(0f);
                // The false result is delivered only after the user closes the error box.
                Global.WindowMgr.CreateMsgBox(error, EMSG_BOX_STYLE.OK, null, bResult =>
                {
                    m_IsSignInCallback?.Invoke(false);
                    m_IsSignInCallback = null;
                });                                
            }
        });
    }

    private void StartIsSignin()
    {
        // Restarting by name keeps a single pending wait if sign-in succeeds twice.
        StopCoroutine("Co_WaitStart_IsSignin");
        StartCoroutine("Co_WaitStart_IsSignin");
    }

    private IEnumerator Co_WaitStart_IsSignin()
    {
        yield return new WaitForSeconds(0.1f);
        PlayIsSignin();
    }

    private void SaveAccount()
    {
        Global.GameMgr.m_Option.SaveDataAccountType(EACCOUNT_TYPE.GOOGLE, true);
    }

    private void PlayIsSignin()
    {
        // The account is saved before the callback, so the caller sees it recorded.
        SaveAccount();
        m_IsSignInCallback?.Invoke(true);
        m_IsSignInCallback = null;
    }

    public void IsCloudInit(Action<bool> callback)
    {
        if (NPBinding.CloudServices.IsInitialised())
        {
            callback?.Invoke(true);
        }
        else
        {
            // The waiting window covers the 0.1 second delay before initialisation starts.
            Global.WindowMgr.WaitingWindow.Play(true, true);
            m_InitCloudCallback = callback;
            StartInitCloudService();
        }
    }

    private void StartInitCloudService()
    {
        StopCoroutine("Co_WaitStartInitCloudService");
        StartCoroutine("Co_WaitStartInitCloudService");
    }

    private IEnumerator Co_WaitStartInitCloudService()
    {
        yield return new WaitForSeconds(0.1f);
        ProgressInitCloudService();
    }

    private void ProgressInitCloudService()
    {
        // Shows a waiting window with text 224 and a 20 second timer while initialisation runs.
        Global.WindowMgr.WaitingWindow.PlayCloseTimer(true, true, true, Global.DataMgr.GetInterFaceText(224), 20f);

        Global.CloudServiceMgr.Init((Success) => { 

            Global.WindowMgr.WaitingWindow.Stop(0f);

            if (!Success)
            {
                // On failure the user is asked (text 221) whether to retry. Yes restarts the
                // delayed initialisation; No reports false.
                Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(221), EMSG_BOX_STYLE.YES_NO, null, (bYes) => 
                {
                    if(bYes)
                    {
                        StartInitCloudService();
                    }
                    else
                    {
                        m_InitCloudCallback?.Invoke(false);
                        m_InitCloudCallback = null;
                    }
                });
            }
            else
            {
                m_InitCloudCallback?.Invoke(true);
                m_InitCloudCallback = null;
            }
        });
    }
}
