/*
 * Drives a balloon that reappears on a timer and offers a rewarded video when tapped. Play arms a
 * countdown of AddRVTime seconds and picks the sprite. FixedUpdate watches that countdown and,
 * when it expires, Move shows the animated object and starts Co_WaitEndAnimation. That coroutine
 * hides the object again once the move clip stops and calls Play to rearm. A gold cycle recurs
 * every third Play, and it changes which reward type OnBtnClick requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CBalloon : MonoBehaviour
{
    /// <summary>
    /// Seconds from the balloon being armed to the start of its move animation.
    /// </summary>
    public readonly float AddRVTime = 180f;
    public Animation m_Animation;
    public UISprite m_SprBalloon;
    private float EndTime;
    private bool TimerActive;
    /// <summary>
    /// Starts at -1 in Awake, so the first Play raises it to 0.
    /// </summary>
    private int CreateCount { get; set; }
    private bool IsGoldBalloon { get; set; }

    void Awake()
    {
        CreateCount = -1;
    }

    public void Play()
    {
        EndTime = Time.time + AddRVTime;
        TimerActive = true;
        // Example: from -1, calls give 0, 1 and 2, then 3, which shows gold and resets to 0; from
        // then on every third Play is gold.
        if (++CreateCount >= 3)
        {
            CreateCount = 0;
            m_SprBalloon.spriteName = "balloon_gold";
            IsGoldBalloon = true;
        }
        else
        {
            // The sprite is switched back only when the previous cycle was gold, so normal cycles
            // leave the sprite name untouched.
            if (IsGoldBalloon)
            {
                IsGoldBalloon = false;
                m_SprBalloon.spriteName = "balloon";
            }
        }
    }

    public void Replay()
    {
        // Restarts only while the balloon is showing; otherwise the running countdown is left as
        // it is.
        if (m_Animation.gameObject.activeSelf == false)
            return;

        m_Animation.gameObject.SetActive(false);
        Play();
    }

    public void EndGame()
    {
        // Stopping the coroutine and the timer means the balloon neither moves nor rearms until
        // Play is called again.
        StopAllCoroutines();
        TimerActive = false;
        if (m_Animation.gameObject.activeSelf)
        {
            m_Animation.gameObject.SetActive(false);
        }
    }


    public void FixedUpdate()
    {
        if (TimerActive == false)
            return;

        // Expiry is checked in FixedUpdate, so it is noticed on the first physics step after
        // EndTime.
        if (EndTime < Time.time)
        {
            // Cleared before Move so that one Play leads to only one move.
            TimerActive = false;
            Move();
        }
    }

    void Move()
    {
        if (m_Animation.gameObject.activeSelf == false)
            m_Animation.gameObject.SetActive(true);

        m_Animation.Play();
        // Stopping by name first keeps a single waiting coroutine alive if Move runs again before
        // the clip ends.
        StopCoroutine("Co_WaitEndAnimation");
        StartCoroutine("Co_WaitEndAnimation");
    }

    IEnumerator Co_WaitEndAnimation()
    {
        while (m_Animation.IsPlaying("balloon_move"))
        {
            // Polls once per frame until the balloon_move clip is no longer playing.
            yield return 0;
        }

        m_Animation.gameObject.SetActive(false);
        Play();
    }

    public void OnBtnClick()
    {
        // Input stays locked while the dialog is open; only the No branch unlocks it here.
        Global.PanMgr.LockInputPass();
        var strMsg = Global.DataMgr.GetInterFaceText(905);
        Global.WindowMgr.CreateMsgBox(strMsg, EMSG_BOX_STYLE.YES_NO, null, (bool bYes) =>
        {
            if(bYes)
            {
                m_Animation.gameObject.SetActive(false);

                if(IsGoldBalloon)
                {
                    Global.AdMob.ShowRewardedVideo(AdMobManager.ADMobRewardVideoType.RewardCoin);
                }
                else
                {
                    Global.AdMob.ShowRewardedVideo(AdMobManager.ADMobRewardVideoType.RewardItem);
                }
            }
            else
            {
                Global.PanMgr.UnlockInputPass();
            }
        });
    }
}
