/*
 * Wraps the native plugin's game services for sign-in, theme achievements and per-theme
 * leaderboards. Sign-in, the achievement and leaderboard screens, and achievement loading set
 * Global.GameMgr.PassADPause to true and clear it in their completion callbacks. Achievement and
 * leaderboard IDs are built from a zero-based theme index plus one, and
 * GetAchievementsConvertToThemaIdx maps achievement IDs back. LoadAndCheckAchievments and
 * CheckLeaderboard push progress and best scores from the user save data to the service.
 * Achievements are reported only for themes whose opened step has reached Max - 1.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class CGameServiceManager
{
    public bool isAvailable { get { return NPBinding.GameServices.IsAvailable(); } }

    public bool IsAuthenticated { get { return NPBinding.GameServices.LocalUser.IsAuthenticated; } }
    public string UserName { get { return NPBinding.GameServices.LocalUser.Name; } }

    public void Signin(Action<bool, string> callback)
    {
        Global.GameMgr.PassADPause = true;
        NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
        {
            // called when authentication request finishes
            if (_success)
            {
                // Set User Name
                GlobalValue.GameServiceUserName = NPBinding.GameServices.LocalUser.Name;
            }

            Global.GameMgr.PassADPause = false;
            callback(_success, _error);
        });
    }

    public void UnlockAchievment(int themaIdx)
    {
        // Does nothing when not signed in; the report callback ignores its result.
        if (!IsAuthenticated) return;

        // Example: themaIdx 0 becomes achievementThema1clear, and a progress of 100 reports it as
        // complete.
        string globalID = string.Format("achievementThema{0}clear", themaIdx + 1);
        double progress = 100;
        NPBinding.GameServices.ReportProgressWithGlobalID(globalID, progress, (bool _status, string _error) => { return; });
    }

    public void ShowAchievmentsUI()
    {
        Global.GameMgr.PassADPause = true;
        NPBinding.GameServices.ShowAchievementsUI((_error) =>
        {
            // Achievements view has been closed
            Global.GameMgr.PassADPause = false;
            if (!string.IsNullOrEmpty(_error))
            {
                Global.WindowMgr.CreateMsgBox(_error, EMSG_BOX_STYLE.OK, null);
            }
        });
    }

    /// <summary>
    /// Inverse of the ID format used by UnlockAchievment for indices 0 to 10; any other ID gives
    /// -1.
    /// </summary>
    private int GetAchievementsConvertToThemaIdx(string AchievementGlobalId)
    {
        if (AchievementGlobalId == "achievementThema1clear")
            return 0;
        else if (AchievementGlobalId == "achievementThema2clear")
            return 1;
        else if (AchievementGlobalId == "achievementThema3clear")
            return 2;
        else if (AchievementGlobalId == "achievementThema4clear")
            return 3;
        else if (AchievementGlobalId == "achievementThema5clear")
            return 4;
        else if (AchievementGlobalId == "achievementThema6clear")
            return 5;
        else if (AchievementGlobalId == "achievementThema7clear")
            return 6;
        else if (AchievementGlobalId == "achievementThema8clear")
            return 7;
        else if (AchievementGlobalId == "achievementThema9clear")
            return 8;
        else if (AchievementGlobalId == "achievementThema10clear")
            return 9;
        else if (AchievementGlobalId == "achievementThema11clear")
            return 10;

        return -1;
    }

    public void LoadAndCheckAchievments(Action callback)
    {
        Global.GameMgr.PassADPause = true;
        NPBinding.GameServices.LoadAchievements((_achievements, _error) =>
        {
            Global.GameMgr.PassADPause = false;
            if (_achievements != null)
            {
                for (int i = 0, count = _achievements.Length; i < count; i++)
                {
                    // Only incomplete achievements are checked. A theme qualifies when its saved
                    // opened step is at least Max - 1; for example, Max 10 needs step 9 or higher.
                    if (!_achievements[i].Completed)
                    {
                        int iThemaIdx = GetAchievementsConvertToThemaIdx(_achievements[i].GlobalIdentifier);
                        if (iThemaIdx != -1 && Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep.ContainsKey(iThemaIdx))
                        {
                            SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(iThemaIdx);
                            if (themaInfo.HasValue && Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep[iThemaIdx] >= themaInfo.Value.Max - 1)
                            {
                                UnlockAchievment(iThemaIdx);
                            }
                        }
                    }
                }

                callback?.Invoke();
            }
            else
            {
                // With no achievement list, every opened theme that qualifies is reported, without
                // checking completion.
                foreach(var pair in Global.userDataMgr.userSaveDataThemaStep.OpenThemaStep)
                {
                    SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(pair.Key);
                    if (themaInfo.HasValue && pair.Value >= themaInfo.Value.Max - 1)
                    {
                        UnlockAchievment(pair.Key);
                    }
                }
                callback?.Invoke();
            }

          
        });
    }

    /// <summary>
    /// These three fields hold one CheckLeaderboard round: how many reports to wait for, how many
    /// have finished, and the action to run when all are done.
    /// </summary>
    private int m_LeaderBoardCallbackCount;
    private int m_LeaderBoardCurCount;
    private Action m_LeaderBoardCallback;
    public void CheckLeaderboard(Action callback)
    {
        m_LeaderBoardCallback = callback;
        m_LeaderBoardCurCount = 0;
        m_LeaderBoardCallbackCount = Global.userDataMgr.userSaveData.BestScores.Count;
        // With no best scores the callback runs at once, since no report will complete.
        if (m_LeaderBoardCallbackCount == 0)
            LeaderboardCallback();

        foreach (var item in Global.userDataMgr.userSaveData.BestScores)
        {
            // A null callback makes the reports skip counting entirely.
            if (callback == null)
                ReportLeaderboard(item.Key, item.Value, null);
            else
                ReportLeaderboard(item.Key, item.Value, LeaderboardCallback);
        }
    }


    private void LeaderboardCallback()
    {
        ++m_LeaderBoardCurCount;
        // Example: with three best scores the stored action fires on the third completed report
        // and is then cleared, so later completions cannot fire it again.
        if (m_LeaderBoardCurCount >= m_LeaderBoardCallbackCount)
        {
            m_LeaderBoardCallback?.Invoke();
            m_LeaderBoardCallback = null;
        }
    }

    public void ReportLeaderboard(int ThemaIdx, long score, Action callback)
    {
        // The callback still runs when not signed in, so CheckLeaderboard's count still reaches
        // its total.
        if (!IsAuthenticated)
        {
            callback?.Invoke();
            return;
        }

        // Same numbering as the achievements: ThemaIdx 0 maps to leaderboardThema1scoreranking.
        string Name = string.Format("leaderboardThema{0}scoreranking", ThemaIdx + 1);
        NPBinding.GameServices.ReportScoreWithGlobalID(Name, score, (bool _success, string _error) =>
        {
            if (_success)
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", Name));
                Debug.Log(string.Format("New score= {0}.", score));
            }
            else
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", Name));
                Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));
            }
            callback?.Invoke();
        });
    }

    public void ShowLeaderBoard(int ThemaIdx)
    {
        string Name = string.Format("leaderboardThema{0}scoreranking", ThemaIdx + 1);
        Global.GameMgr.PassADPause = true;

        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(Name, eLeaderboardTimeScope.ALL_TIME, (_error) =>
        {
            // Leaderboard view has been closed
            Global.GameMgr.PassADPause = false;
        });
    }
}
