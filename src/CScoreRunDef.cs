/*
 * Default scoring rule: keeps the running total in Global.PanMgr.Score, adds points for each merge
 * result, and at game end adds a bonus, shows the total and records a new best score.
 */
using UnityEngine;

public sealed class CScoreRunDef : CScoreRun
{
	public CScoreRunDef(CScoreAction parent)
	{
		m_ParentScoreAction = parent;
	}

	public override void Init()
	{
		Global.PanMgr.Score = 0;
	}
	/// <summary>
	/// Points for producing index PanNumIdx: 5 at index 2, doubling up to 640 at index 9, then
	/// 2000, 5000, 10000, 15000 and 20000 for indices 10 to 14. Indices 0 and 1 and out-of-range
	/// values add nothing.
	/// </summary>
	public override int AddScoreFromSum(int PanNumIdx)
	{
		int addScore = 0;
		switch (PanNumIdx)
		{
			case 0:
			case 1:
				return 0;
			case 2:
				addScore = 5;
				break;
			case 3:
				addScore = 10;
				break;
			case 4:
				addScore = 20;
				break;
			case 5:
				addScore = 40;
				break;
			case 6:
				addScore = 80;
				break;
			case 7:
				addScore = 160;
				break;
			case 8:
				addScore = 320;
				break;
			case 9:
				addScore = 640;
				break;
			case 10:
				addScore = 2000;
				break;
			case 11:
				addScore = 5000;
				break;
			case 12:
				addScore = 10000;
				break;
			case 13:
				addScore = 15000;
				break;
			case 14:
				addScore = 20000;
				break;
			default:
				Debug.LogWarningFormat("out of range:{0}", PanNumIdx);
				return 0;
		}

		Global.PanMgr.Score += addScore;
		return addScore;
	}
	public override bool EndGame()
	{
		Global.PanMgr.GetPanLastNumTableIdx();

		// 마지막 밸류 보너스 점수 넣기
		int bonus = Global.PanMgr.GetPanScoreBonus();

		int score = Global.PanMgr.Score + bonus;
		var playWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
		if (playWindow != null)
		{
			playWindow.UpdateDataResultScore(score);
		}
		// True only for a new best score, which is then reported to the leaderboard for the
		// selected theme when the player is signed in.
		bool isBestScore = Global.userDataMgr.userSaveData.SetBestScore(score);
		if (isBestScore)
		{
			if (Global.GameServiceMgr.IsAuthenticated)
			{
				Global.GameServiceMgr.ReportLeaderboard(Global.userDataMgr.userSaveData.SelectThemaIdx, score, null);
			}
			return true;
		}
		return false;
	}
}
