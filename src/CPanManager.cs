/*
 * Runs a sliding merge game on the grid PanBase.pans, where each cell's numTableIdx is either
 * GlobalValue.INVALID_VALUE (empty) or a level index. A swipe picks one of four Move methods,
 * which snapshot the board for undo, merge equal neighbours, slide cells into gaps and start one
 * animation per change, each reporting back through EndCallback. When the last animation reports,
 * EndTurn refreshes models, spawns a new cell and checks for a theme clear or a stuck full board.
 * The InputPass flag blocks further swipes for that whole cycle. Game start, save loading, theme
 * changes, the upgrade, undo and clean items, and saving all read and write the same grid and
 * backupPan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPanManager : MonoBehaviour
{
	/// <summary>
	/// Board whose pans grid holds every cell. SpawnPanBase replaces it when the background theme
	/// changes, so read it through this field each time rather than keeping a reference.
	/// </summary>
	public CPanBase					PanBase;
	/// <summary>
	/// Awake stores its reciprocal in inverseMoveTime, so a value of zero gives positive infinity.
	/// </summary>
	public float					PanMoveTime;
	/// <summary>
	/// Turned off while the upgrade item waits for a cell click, and on again when that mode ends.
	/// </summary>
	public BoxCollider				TouchArea;
	/// <summary>
	/// PlayFireWork starts it only while its object is inactive.
	/// </summary>
	public CParticleEffect			FireWork;

	private Transform				mTransform;
	/// <summary>
	/// UseItemMagicMode switches its detecorMode between Swipe and Click, and UnlockInputPass
	/// re-enables the component.
	/// </summary>
	public SwipeDetector			swipeDector;
	private CPlayGameWindow			mPlayGameWindow;
	/// <summary>
	/// Looks the window up lazily and caches it, retrying while the lookup returns null. The
	/// mPlayGameWindow field is only filled once this getter has run.
	/// </summary>
	private CPlayGameWindow			playGameWindow
	{
		get
		{
			if(mPlayGameWindow == null)
			{
				mPlayGameWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
			}
			return mPlayGameWindow;
		}
	}
	/// <summary>
	/// Undo store: CopyRestorePan takes a temporary copy before each move and CommitRestorePan
	/// keeps it only when the move changed something. CopyBackupPan also puts a scratch copy here
	/// for CheckEndGame.
	/// </summary>
	private CBackupPan				backupPan = new CBackupPan();
	/// <summary>
	/// While true, OnSwipeMoveObject ignores swipes. Awake and each accepted swipe set it; the end
	/// of a turn, a load, a game start or UnlockInputPass clear it.
	/// </summary>
	private bool					InputPass;
	/// <summary>
	/// Flips at every turn end so the end sound alternates between effects 200 and 201.
	/// </summary>
	private bool					SoundOneTwo = true;
	/// <summary>
	/// Each swipe resets both counters to zero. Move methods raise EndCallbackCount once per
	/// animation they start, and EndCallback raises CurCallbackCount as each one finishes.
	/// </summary>
	private int						CurCallbackCount;
	private int						EndCallbackCount;
	/// <summary>
	/// Reused scratch list of empty cells for RandomCreateDeco, sized up front to
	/// GlobalValue.PanMax.
	/// </summary>
	private List<CPanObject>		mList = new List<CPanObject>(GlobalValue.PanMax);
	/// <summary>
	/// Background theme index of the board now spawned. -1 makes the first SpawnPanBase spawn a
	/// board unless a theme's BGThemaIdx is also -1.
	/// </summary>
	private int						LoadThemaIdx = -1;
	/// <summary>
	/// Set by a Move method when a merge reaches clearNumIndex; EndTurn consumes it and opens the
	/// clear popup.
	/// </summary>
	private bool					ClearGame { get; set; }
	/// <summary>
	/// While true, reaching clearNumIndex no longer sets ClearGame. It is set when the player keeps
	/// playing after a clear, or when a loaded board already holds a clearNumIndex cell.
	/// </summary>
	private bool					ContinueChallenge { get; set; }
	public float					inverseMoveTime { get; set; }
	/// <summary>
	/// Holds the saved board, the saved undo snapshot and the Score value.
	/// </summary>
	private CPanSaveDataMgr			mPanSaveDataMgr = new CPanSaveDataMgr();





	/// <summary>
	/// Registers this object as Global.PanMgr. InputPass starts true, so no swipe is handled until
	/// a game start or load clears it.
	/// </summary>
	private void Awake()
	{
		InputPass = true;
		Global.PanMgr = this;
		inverseMoveTime = 1.0f / PanMoveTime;
		mTransform = transform;
		// The events are static, so OnDestroy must remove both handlers or a destroyed manager
		// would still receive input.
		SwipeDetector.OnSwipe += OnSwipeMoveObject;
		SwipeDetector.OnClick += OnUseItemUpgradeClick;
	}


	private void OnDestroy()
	{
		Global.PanMgr = null;
		SwipeDetector.OnSwipe -= OnSwipeMoveObject;
		SwipeDetector.OnClick -= OnUseItemUpgradeClick;
	}


	/// <summary>
	/// Handles a cell click in Click mode by raising that cell one level and spending one Upgrade
	/// item. With no item left it logs, leaves item mode and returns the window to default mode
	/// without touching the board.
	/// </summary>
	private void OnUseItemUpgradeClick(CPanObject panObject)
	{
		int itemCount = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Upgrade];
		if(itemCount == 0)
		{
			Debug.LogWarning("Error Check Upgrade Mode");
			UseItemMagicMode(false);
			playGameWindow.SetMode(CPlayGameWindow.EMODE.Def);
			return;
		}
		// Runs before any change, so backupPan receives the board as it was before the upgrade.
		SaveCommitUseItemPan();
		
		itemCount--;
		Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Upgrade] = itemCount;
		mPlayGameWindow.UpdateItemCount();
		
		// Both the clicked object and the grid cell at indexY/indexX get the new level; a level 3
		// cell becomes 4 and its model is swapped for level 4.
		panObject.numTableIdx++;
		panObject.decoControl.ChangeModel(panObject.numTableIdx);
		PanBase.pans[panObject.indexY][panObject.indexX].numTableIdx = panObject.numTableIdx;
		// Leaving item mode brings back swipe detection and the touch area, and deselects the
		// cells.
		UseItemMagicMode(false);
		playGameWindow.SetMode(CPlayGameWindow.EMODE.Def);
	}


	/// <summary>
	/// Handles one swipe. If the move changes nothing and the board is full, a scratch copy is
	/// checked with CheckEndGame for that direction and the game ends if it says so; otherwise
	/// input is unlocked again. If the move changed the board, input stays locked until EndCallback
	/// finishes the turn.
	/// </summary>
	private void OnSwipeMoveObject(SwipeData swipeData)
	{
		if(InputPass)
		{
			return;
		}


		InputPass = true;
		// Must be reset before the Move method counts the animations it starts.
		CurCallbackCount = EndCallbackCount = 0;


		switch(swipeData.Direction)
		{
			case SwipeDirection.Up:
				if(!MoveUp())
				{
					// IsEmptyZero is true only when no cell is empty.
					if(IsEmptyZero())
					{
						backupPan.CopyBackupPan(PanBase.pans);
						if(backupPan.CheckEndGame(EDirection.Up))
						{
							GameOver();
							return;
						}
					}
					InputPass = false;
					return;
				}
				break;
			
			case SwipeDirection.Down:
				if(!MoveDown())
				{
					if(IsEmptyZero())
					{
						backupPan.CopyBackupPan(PanBase.pans);
						if(backupPan.CheckEndGame(EDirection.Down))
						{
							GameOver();
							return;
						}
					}
					InputPass = false;
					return;
				}
				break;
			
			case SwipeDirection.Left:
				if(!MoveLeft())
				{
					if(IsEmptyZero())
					{
						backupPan.CopyBackupPan(PanBase.pans);
						if(backupPan.CheckEndGame(EDirection.Left))
						{
							GameOver();
							return;
						}
					}
					InputPass = false;
					return;
				}
				break;
			
			case SwipeDirection.Right:
				if(!MoveRight())
				{
					if(IsEmptyZero())
					{
						backupPan.CopyBackupPan(PanBase.pans);
						if(backupPan.CheckEndGame(EDirection.Right))
						{
							GameOver();
							return;
						}
					}
					InputPass = false;
				}
				break;
		}
	}


	/// <summary>
	/// Ends the game: result screen, balloon stopped, undo snapshot cleared, save data closed,
	/// score shown, fireworks played. InputPass stays true, because the swipe handler returns
	/// before unlocking it.
	/// </summary>
	private void GameOver()
	{
		playGameWindow.SetMode(CPlayGameWindow.EMODE.ResultGameOver);
		playGameWindow.Balloon.EndGame();
		backupPan.ClearRestorePan();
		mPanSaveDataMgr.EndGame();
		playGameWindow.ResultScore();
		PlayFireWork();
	}


    /// <summary>
    /// Repeated calls do not restart an effect that is already active.
    /// </summary>
    private void PlayFireWork()
    {
		if(!FireWork.gameObject.activeSelf)
		{
			FireWork.gameObject.SetActive(true);
			FireWork.Play();
		}
    }


    public void StopFireWork()
    {
		if(FireWork.gameObject.activeSelf)
		{
			FireWork.gameObject.SetActive(false);
		}
    }


	/// <summary>
	/// Level whose arrival clears the theme. SpawnPanBase sets it to the theme's Max minus one, so
	/// a Max of 12 gives 11. Cells at this level never merge.
	/// </summary>
	public int clearNumIndex { get; private set; }


	/// <summary>
	/// Picks one of three endings. If CheckOpenThema is true for the selected theme, it shows
	/// ClearThema and the theme window alarm. If the selected theme is the last one, it shows
	/// ClearThemaLast. Otherwise it shows the normal result with score and fireworks. The theme
	/// window is hidden first in every case.
	/// </summary>
	private void OpenPopupGameClear()
	{
		CThemaWindow themaWindow = Global.WindowMgr.GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
		if(themaWindow != null)
		{
			themaWindow.SetActiveWindow(false);        
		}

        if(Global.userDataMgr.userSaveDataThemaStep.CheckOpenThema(Global.userDataMgr.userSaveData.SelectThemaIdx))
        {
            playGameWindow.SetMode(CPlayGameWindow.EMODE.ClearThema);
            playGameWindow.Balloon.EndGame();
        
            if(themaWindow != null)
            {
                themaWindow.SetActiveAlram(true);
            }
        }
		// 테마카운트 - 1 = 마지막 테마인덱스
		else if(Global.userDataMgr.userSaveData.SelectThemaIdx == Global.DataMgr.ThemaMax - 1)
		{
			playGameWindow.SetMode(CPlayGameWindow.EMODE.ClearThemaLast);
			playGameWindow.Balloon.EndGame();
		}
		else
		{
			playGameWindow.Balloon.EndGame();
			playGameWindow.ResultScore();
			playGameWindow.SetMode(CPlayGameWindow.EMODE.Result);
			PlayFireWork();
		}

		playGameWindow.UpdateDataCompleteText();
	}


	/// <summary>
	/// Resumes the same board after a clear. ContinueChallenge makes later merges to clearNumIndex
	/// leave ClearGame false, so the clear popup does not open again.
	/// </summary>
	public void ClearThemaContinueChallenge()
	{
		UnlockInputPass();
		ContinueChallenge = true;
		StopFireWork();

		playGameWindow.SetMode(CPlayGameWindow.EMODE.Def);
		playGameWindow.Balloon.Play();

		CThemaWindow themaWindow = Global.WindowMgr.GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
		if(themaWindow != null)
		{
			themaWindow.SetActiveWindow(true);        
			themaWindow.UpdateDataCell();
		}
	}


	/// <summary>
	/// Moves to the next theme. SelectThemaIdx must be raised before ResetModelAll, because
	/// SpawnPanBase and the preload inside it read that index. The new game itself starts in the
	/// interstitial callback, with openNewThema true.
	/// </summary>
	public void ClearThemaNewThemaStart()
	{
		UnlockInputPass();
		StopFireWork();
		playGameWindow.SetMode(CPlayGameWindow.EMODE.Def);
		playGameWindow.ResultScore();

		// 다음 테마로 데이터 변경
		Global.userDataMgr.userSaveData.SelectThemaIdx++;
		ResetModelAll();
        PlayGameAndShowAD_Interstitial(true);

		CThemaWindow themaWindow = Global.WindowMgr.GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
		if(themaWindow != null)
		{
			themaWindow.SetActiveWindow(true);        
			themaWindow.UpdateDataCell();
		}
	}


	public void LoadAndPlayGame()
	{
		ContinueChallenge = false;


		// Must run first: it sets clearNumIndex, which the load loop compares against, and
		// supplies the PanBase being filled.
		SpawnPanBase();


		// When saved data loads, each cell gets its saved level and model, the undo snapshot is
		// restored and input is unlocked. Otherwise PlayGame starts a fresh board.
		if(mPanSaveDataMgr.LoadData())
		{
			for(int row = 0; row < GlobalValue.MaxVerticalLine; ++row)
			{
				for(int col = 0; col < GlobalValue.MaxHorizontalLine; ++col)
				{
					PanBase.pans[row][col].numTableIdx = mPanSaveDataMgr.GetNumTableIdx(row, col);
					PanBase.pans[row][col].decoControl.ChangeModel(PanBase.pans[row][col].numTableIdx);
					if(PanBase.pans[row][col].numTableIdx == clearNumIndex)
					{
						ContinueChallenge = true;
					}
				}
			}
			// Reloading the snapshot lets the undo button follow backupPan.IsRestore.
			backupPan.SetRestorePan(mPanSaveDataMgr.GetRestorePan());
			InputPass = false;
			playGameWindow.UpdateDataScore();
			playGameWindow.SetEnableRestore(backupPan.IsRestore);
			playGameWindow.FirstStartGame();
			return;
		}

		PlayGame();
	}


	// 처음 시작.
	public void PlayGame(bool AddRewardVideoItem = false)
	{
		// 메인메뉴에서 직접 시작 재도전됨
		ContinueChallenge = false;

		// 세이브데이터 삭제
		mPanSaveDataMgr.PlayGame();

		// Clears the grid and places two starting cells, plus a reward cell when
		// AddRewardVideoItem is true.
		InitStartData(AddRewardVideoItem);


		Global.ScoreAction.PlayGame();
		playGameWindow.UpdateDataScore();
		playGameWindow.PlayGame();

		// 테마창이 열리있다면 닫기.
		CThemaWindow themaWindow = Global.WindowMgr.GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
		// When the theme window is open, OnBtnSelectThema is called and InputPass is left
		// unchanged here. In every other case input is unlocked.
		if(themaWindow)
		{
			if(themaWindow.IsOpenUI)
			{
				themaWindow.OnBtnSelectThema();
			}
			else
			{
				InputPass = false;
			}
		}
		else
		{
			InputPass = false;
		}
	}


	// 전면광고 보여준 후 플레이 게임
	public void PlayGameAndShowAD_Interstitial(bool openNewThema)
	{
		// The callback ignores bResult. It restarts the BGM, then either starts a game with no
		// reward cell or first asks about the reward video.
		Global.AdMob.ShowAdFrominterstitial((bool bResult) =>
		{
			Global.SoundAction.RestartBGM();
			if(openNewThema)
			{
				PlayGame(false);
			}
			else
			{
				PlayGameAndShowRewardVideoMsgBox();
			}
		});
    }


	public void PlayGameAndShowRewardVideoMsgBox()
	{
		// 보상 광고 보여줄래?
		SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(Global.userDataMgr.userSaveData.SelectThemaIdx);
		// Text 907 is formatted with the theme's ADRewardMin and ADRewardMax. The selected theme
		// must have info, because Value on an empty nullable throws InvalidOperationException.
		string content = string.Format(Global.DataMgr.GetInterFaceText(907), themaInfo.Value.ADRewardMin, themaInfo.Value.ADRewardMax);
		Global.WindowMgr.CreateMsgBox(content, EMSG_BOX_STYLE.YES_NO, null, delegate (bool bYes)
		{
			// Yes starts the ChangeThema rewarded video and does not start a game here. No starts
			// a game with no reward cell.
			if(bYes)
			{
				Global.AdMob.ShowRewardedVideo(AdMobManager.ADMobRewardVideoType.ChangeThema);
				return;
			}
			PlayGame();
		});
	}


	/// <summary>
	/// Marks every cell empty, and clears a model only on cells that have one.
	/// </summary>
	private void ClearTableAndModel()
	{
		for(int i = 0; i < GlobalValue.MaxVerticalLine; ++i)
		{
			for(int j = 0; j < GlobalValue.MaxHorizontalLine; ++j)
			{
				PanBase.pans[i][j].numTableIdx = GlobalValue.INVALID_VALUE;
				if(PanBase.pans[i][j].decoControl.model != null)
				{
					PanBase.pans[i][j].decoControl.ChangeModel(GlobalValue.INVALID_VALUE);
				}
			}
		}
	}

	// 최초 스타트.
	private void InitStartData(bool AddRewardVideoItem)
	{
		// 판화면 초기화.
		ClearTableAndModel();


		// 생성 1
		int randX = UnityEngine.Random.Range(0, GlobalValue.MaxHorizontalLine);
		int randY = UnityEngine.Random.Range(0, GlobalValue.MaxVerticalLine);
		// The int overload of Range excludes its upper bound, so a starting cell is level 0 or 1.
		int randNum = UnityEngine.Random.Range(0, 2);
		PanBase.pans[randY][randX].numTableIdx = randNum;
		PanBase.pans[randY][randX].decoControl.ChangeModel(randNum);


		// 생성 2
		int randX2 = 0;
		int randY2 = 0;
		// Retries until the second cell differs from the first in both column and row; with the
		// first at column 1, row 2, position (1, 3) is rejected. The grid needs at least two rows
		// and two columns for this loop to end.
		while(true)
		{
			randX2 = UnityEngine.Random.Range(0, GlobalValue.MaxHorizontalLine);
			randY2 = UnityEngine.Random.Range(0, GlobalValue.MaxVerticalLine);
			if(randX != randX2)
			{
				if(randY != randY2)
				{
					break;
				}
			}
		}
		randNum = UnityEngine.Random.Range(0, 2);
		PanBase.pans[randY2][randX2].numTableIdx = randNum;
		PanBase.pans[randY2][randX2].decoControl.ChangeModel(randNum);


		// 새로운 테마로 시작 한다면 보상 액션
		if(AddRewardVideoItem)
		{
			int randX3, randY3;
			// The reward cell must share no row or column with either starting cell, so this needs
			// at least three rows and three columns.
			while(true)
			{
				randX3 = UnityEngine.Random.Range(0, GlobalValue.MaxHorizontalLine);
				randY3 = UnityEngine.Random.Range(0, GlobalValue.MaxVerticalLine);
				if(randX != randX3 &&
					randY != randY3 &&
					randX2 != randX3 &&
					randY2 != randY3)
				{
					break;
				}
			}
			SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(Global.userDataMgr.userSaveData.SelectThemaIdx);
			// The upper bound is exclusive, so ADRewardMin 3 and ADRewardMax 6 yield level 3, 4 or
			// 5.
			int randRewardItem = UnityEngine.Random.Range(themaInfo.Value.ADRewardMin, themaInfo.Value.ADRewardMax);
			PanBase.pans[randY3][randX3].numTableIdx = randRewardItem;
			PanBase.pans[randY3][randX3].decoControl.ChangeModel(randRewardItem);
		}


		// playGameWindow 되돌리기 버튼 비활성화
		playGameWindow.SetEnableRestore(false);
	}


	/// <summary>
	/// Returns false at the first empty cell, so true means the board is full.
	/// </summary>
	private bool IsEmptyZero()
	{
		for(int i = 0; i < GlobalValue.MaxVerticalLine; ++i)
		{
			for(int j = 0; j < GlobalValue.MaxHorizontalLine; ++j)
			{
				if(PanBase.pans[i][j].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					return false;
				}
			}
		}
		return true;
	}


	public void UnlockInputPass()
	{
		InputPass = false;
		// Re-enables the detector component as well as clearing the flag.
		swipeDector.enabled = true;
	}


	public void LockInputPass()
	{
		// Only sets the flag; the detector component stays enabled.
		InputPass = true;
	}



	/// <summary>
	/// Each finished animation calls this once; the call that brings CurCallbackCount up to
	/// EndCallbackCount plays the sound and ends the turn. With three animations started, the third
	/// call ends it.
	/// </summary>
	private void EndCallback()
	{
		if(++CurCallbackCount >= EndCallbackCount)
		{
			if(SoundOneTwo)
            {
			    Global.SoundAction.PlaySFX(200);
            }
            else
            {
                Global.SoundAction.PlaySFX(201);
            }
            SoundOneTwo = !SoundOneTwo;

			EndTurn();
		}
	}


	/// <summary>
	/// Refreshes the models, spawns one new cell, then opens the clear popup or unlocks input. If
	/// the board is then full and CheckEndGame finds no move in any direction, input is locked
	/// behind message 123 until OK is pressed. GameOver is not called from here.
	/// </summary>
	private void EndTurn()
	{
		UpdateDataDeco();
		RandomCreateDeco();


		// 게임 종료 체크 - OnSwipeMoveObject 안으로 집어할 수 ㅇ ㅓㅄ어서 여기에도...
		if(ClearGame)
		{
			ClearGame = false;
			OpenPopupGameClear();
		}
		else
		{
			InputPass = false;
		}


		if(IsEmptyZero())
		{
			backupPan.CopyBackupPan(PanBase.pans);
			if(backupPan.CheckEndGame(EDirection.All))
			{	
				InputPass = true;
				Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(123), EMSG_BOX_STYLE.OK, null, delegate(bool bYes)
				{
					InputPass = false;
				});
			}
		}
	}


	/// <summary>
	/// Each row goes through a merge pass and then a compaction pass. Row [1,1,1,_]: col0 merges
	/// with col1, giving [2,_,1,_]; col2 finds nothing to its right. Compaction then pulls col2
	/// into col1, giving [2,1,_,_]. Returns true if anything merged or moved, and only then commits
	/// the undo snapshot.
	/// </summary>
	private bool MoveLeft()
	{
		// Taken before any change, so the committed snapshot is the board before this move.
		SaveTempRestorePan();

		bool isMoveLeft = false;
		bool isMixed = false;


		for(int row = 0; row < GlobalValue.MaxVerticalLine; ++row)
		{
			// 병합
			for(int col = 0; col < GlobalValue.MaxHorizontalLine - 1; ++col)
			{
				// Each non-empty cell looks right past empty cells to the first occupied one. It
				// merges only on an equal level; a different level ends the search.
				if(PanBase.pans[row][col].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					int compareNum = PanBase.pans[row][col].numTableIdx;
					for(int checkCol = col + 1; checkCol < GlobalValue.MaxHorizontalLine; ++checkCol)
					{
						// Cells already at clearNumIndex never merge.
						if(compareNum == PanBase.pans[row][checkCol].numTableIdx && compareNum != clearNumIndex)
						{
							PanBase.pans[row][col].numTableIdx++;
							CheckSumBlock(PanBase.pans[row][col].numTableIdx);

							// ClearGame is only flagged while ContinueChallenge is false.
							if(PanBase.pans[row][col].numTableIdx == clearNumIndex && !ContinueChallenge)
							{
								ClearGame = true;
							}


							PanBase.pans[row][checkCol].numTableIdx = GlobalValue.INVALID_VALUE;
							PanBase.pans[row][col].sum = true;
							// The score is based on the new level, and a nonzero result is written
							// on the surviving cell's text.
							int score = Global.ScoreAction.AddScoreFromSum(PanBase.pans[row][col].numTableIdx);
							if(score != 0)
							{
								// 오브젝트 숫자 업데이트
								PanBase.pans[row][col].decoControl.textNumber.text = score.ToString();
							}
							mPlayGameWindow.UpdateDataScore();

							
							isMixed = true;
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							// The merged-away model animates into the surviving cell's model, and
							// EndCallbackCount counts that animation.
							PanBase.pans[row][checkCol].decoControl.model.MoveTarget(EDirection.Left, PanBase.pans[row][col].GetModel(), EndCallback);


							break;
						}
						else if(PanBase.pans[row][checkCol].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}


			// 빈 곳 이동
			for(int col = 0; col < GlobalValue.MaxHorizontalLine - 1; ++col)
			{
				// Each empty slot pulls in the nearest occupied cell to its right. The sum flag
				// travels with the cell, so UpdateDataDeco still shows the merge at its new place.
				if(PanBase.pans[row][col].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					for(int col2 = col + 1; col2 < GlobalValue.MaxHorizontalLine; ++col2)
					{
						if(PanBase.pans[row][col2].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							PanBase.pans[row][col].numTableIdx = PanBase.pans[row][col2].numTableIdx;
							PanBase.pans[row][col2].numTableIdx = GlobalValue.INVALID_VALUE;
							if(PanBase.pans[row][col2].sum)
							{
								PanBase.pans[row][col2].sum = false;
								PanBase.pans[row][col].sum = true;
							}
							
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							// 대상으로는 못넘기고 그 자리를 비우는 애니메이션만 구현할 것임
							PanBase.pans[row][col2].decoControl.model.Move(EDirection.Left, PanBase.pans[row][col].GetPos(), EndCallback);


							isMoveLeft = true;
							break;
						}
					}
				}
			}
		}


		if(isMixed || isMoveLeft)
		{
			SaveCommitRestorePan();
		}


		return isMixed || isMoveLeft;
	}


	/// <summary>
	/// Mirrors MoveLeft from the right edge: merges keep the right-hand cell, and cells compact
	/// toward the last column.
	/// </summary>
	private bool MoveRight()
	{
		SaveTempRestorePan();

		bool isMoveRight = false;
		bool isMixed = false;


		for(int row = 0; row < GlobalValue.MaxVerticalLine; ++row)
		{
			// 병합
			for(int col = GlobalValue.MaxHorizontalLine - 1; col >= 1; --col)
			{
				if(PanBase.pans[row][col].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					int compareNum = PanBase.pans[row][col].numTableIdx;
					for(int checkCol = col - 1; checkCol >= 0; --checkCol)
					{
						if(compareNum == PanBase.pans[row][checkCol].numTableIdx && compareNum != clearNumIndex)
						{
							PanBase.pans[row][col].numTableIdx++;
							CheckSumBlock(PanBase.pans[row][col].numTableIdx);
							if(PanBase.pans[row][col].numTableIdx == clearNumIndex && !ContinueChallenge)
							{
								ClearGame = true;
							}


							PanBase.pans[row][checkCol].numTableIdx = GlobalValue.INVALID_VALUE;
							PanBase.pans[row][col].sum = true;
							int score = Global.ScoreAction.AddScoreFromSum(PanBase.pans[row][col].numTableIdx);
							if(score != 0)
							{
								// 오브젝트 숫자 업데이트
								PanBase.pans[row][col].decoControl.textNumber.text = score.ToString();
							}
							mPlayGameWindow.UpdateDataScore();

							
							isMixed = true;
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							PanBase.pans[row][checkCol].decoControl.model.MoveTarget(EDirection.Right, PanBase.pans[row][col].GetModel(), EndCallback);


							break;
						}
						else if(PanBase.pans[row][checkCol].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}


			// 빈 곳 이동
			for(int col = GlobalValue.MaxHorizontalLine - 1; col >= 1; --col)
			{
				if(PanBase.pans[row][col].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					for(int col2 = col - 1; col2 >= 0; --col2)
					{
						if(PanBase.pans[row][col2].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							PanBase.pans[row][col].numTableIdx = PanBase.pans[row][col2].numTableIdx;
							PanBase.pans[row][col2].numTableIdx = GlobalValue.INVALID_VALUE;
							if(PanBase.pans[row][col2].sum)
							{
								PanBase.pans[row][col2].sum = false;
								PanBase.pans[row][col].sum = true;
							}


							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							// 대상으로는 못넘기고 그 자리를 비우는 애니메이션만 구현할 것임
							PanBase.pans[row][col2].decoControl.model.Move(EDirection.Right, PanBase.pans[row][col].GetPos(), EndCallback);


							isMoveRight = true;
							break;
						}
					}
				}
			}
		}


		if(isMixed || isMoveRight)
		{
			SaveCommitRestorePan();
		}
		return isMixed || isMoveRight;
	}


	/// <summary>
	/// Works per column toward row 0; a merge keeps the cell with the lower row index.
	/// </summary>
	private bool MoveUp()
	{
		SaveTempRestorePan();

		bool isMoveUp = false;
		bool isMixed = false;


		for(int col = 0; col < GlobalValue.MaxHorizontalLine; ++ col)
		{
			// 병합
			for(int row = 0; row < GlobalValue.MaxVerticalLine - 1; ++row)
			{
				if(PanBase.pans[row][col].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					int compareNum = PanBase.pans[row][col].numTableIdx;
					for(int checkRow = row + 1; checkRow < GlobalValue.MaxVerticalLine; ++checkRow)
					{
						if(compareNum == PanBase.pans[checkRow][col].numTableIdx && compareNum != clearNumIndex)
						{
							PanBase.pans[row][col].numTableIdx++;
							CheckSumBlock(PanBase.pans[row][col].numTableIdx);

							if(PanBase.pans[row][col].numTableIdx == clearNumIndex && !ContinueChallenge)
							{
								ClearGame = true;
							}


							PanBase.pans[checkRow][col].numTableIdx = GlobalValue.INVALID_VALUE;
							PanBase.pans[row][col].sum = true;
							int score = Global.ScoreAction.AddScoreFromSum(PanBase.pans[row][col].numTableIdx);
							if(score != 0)
							{
								// 오브젝트 숫자 업데이트
								PanBase.pans[row][col].decoControl.textNumber.text = score.ToString();
							}
							mPlayGameWindow.UpdateDataScore();

							
							isMixed = true;
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							PanBase.pans[checkRow][col].decoControl.model.MoveTarget(EDirection.Up, PanBase.pans[row][col].GetModel(), EndCallback);


							break;
						}
						else if(PanBase.pans[checkRow][col].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}


			// 빈 곳 이동
			for(int row = 0; row < GlobalValue.MaxVerticalLine - 1; ++row)
			{
				if(PanBase.pans[row][col].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					for(int row2 = row + 1; row2 < GlobalValue.MaxVerticalLine; ++row2)
					{
						if(PanBase.pans[row2][col].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							PanBase.pans[row][col].numTableIdx = PanBase.pans[row2][col].numTableIdx;
							PanBase.pans[row2][col].numTableIdx = GlobalValue.INVALID_VALUE;
							if(PanBase.pans[row2][col].sum)
							{
								PanBase.pans[row2][col].sum = false;
								PanBase.pans[row][col].sum = true;
							}


							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							// 대상으로는 못넘기고 그 자리를 비우는 애니메이션만 구현할 것임
							PanBase.pans[row2][col].decoControl.model.Move(EDirection.Up, PanBase.pans[row][col].GetPos(), EndCallback);


							isMoveUp = true;
							break;
						}
					}
				}
			}
		}


		if(isMixed || isMoveUp)
		{
			SaveCommitRestorePan();
		}
		return isMixed || isMoveUp;
	}


	/// <summary>
	/// Works per column toward the last row; a merge keeps the cell with the higher row index.
	/// </summary>
	private bool MoveDown()
	{
		SaveTempRestorePan();

		bool isMoveDown = false;
		bool isMixed = false;


		for(int col = 0; col < GlobalValue.MaxHorizontalLine; ++ col)
		{
			// 병합
			for(int row = GlobalValue.MaxVerticalLine - 1; row >= 1; --row)
			{
				if(PanBase.pans[row][col].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					int compareNum = PanBase.pans[row][col].numTableIdx;
					for(int checkRow = row - 1; checkRow >= 0; --checkRow)
					{
						if(compareNum == PanBase.pans[checkRow][col].numTableIdx && compareNum != clearNumIndex)
						{
							PanBase.pans[row][col].numTableIdx++;
							CheckSumBlock(PanBase.pans[row][col].numTableIdx);

							if(PanBase.pans[row][col].numTableIdx == clearNumIndex && !ContinueChallenge)
							{
								ClearGame = true;
							}

							PanBase.pans[checkRow][col].numTableIdx = GlobalValue.INVALID_VALUE;
							PanBase.pans[row][col].sum = true;
							int score = Global.ScoreAction.AddScoreFromSum(PanBase.pans[row][col].numTableIdx);
							if(score != 0)
							{
								// 오브젝트 숫자 업데이트
								PanBase.pans[row][col].decoControl.textNumber.text = score.ToString();
							}
							mPlayGameWindow.UpdateDataScore();

							
							isMixed = true;
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							PanBase.pans[checkRow][col].decoControl.model.MoveTarget(EDirection.Down, PanBase.pans[row][col].GetModel(), EndCallback);


							break;
						}
						else if(PanBase.pans[checkRow][col].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}


			// 빈 곳 이동
			for(int row = GlobalValue.MaxVerticalLine - 1; row >= 1; --row)
			{
				if(PanBase.pans[row][col].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					for(int row2 = row - 1; row2 >= 0; --row2)
					{
						if(PanBase.pans[row2][col].numTableIdx != GlobalValue.INVALID_VALUE)
						{
							PanBase.pans[row][col].numTableIdx = PanBase.pans[row2][col].numTableIdx;
							PanBase.pans[row2][col].numTableIdx = GlobalValue.INVALID_VALUE;
							if(PanBase.pans[row2][col].sum)
							{
								PanBase.pans[row2][col].sum = false;
								PanBase.pans[row][col].sum = true;
							}


							
							// 콜백 개체 수가 0 고정이라 그냥 증가시켜도 위치 이동만 종료되면 한방에 콜백...
							EndCallbackCount++;
							// 대상으로는 못넘기고 그 자리를 비우는 애니메이션만 구현할 것임
							PanBase.pans[row2][col].decoControl.model.Move(EDirection.Down, PanBase.pans[row][col].GetPos(), EndCallback);


							isMoveDown = true;
							break;
						}
					}
				}
			}
		}


		if(isMixed || isMoveDown)
		{
			SaveCommitRestorePan();
		}
		return isMixed || isMoveDown;
	}


	/// <summary>
	/// Levels 0 and 1, the levels spawned at random, are ignored. Level 2 and above are reported to
	/// theme step tracking for the selected theme.
	/// </summary>
	private void CheckSumBlock(int numTableIdx)
	{
		if(numTableIdx <= 1)
			return;

		Global.userDataMgr.userSaveDataThemaStep.CheckThemaStep(Global.userDataMgr.userSaveData.SelectThemaIdx, numTableIdx);
	}


	/// <summary>
	/// Syncs every cell's model with its numTableIdx. Cells with the sum flag get ChangeModel with
	/// true and have the flag cleared; empty cells get the INVALID_VALUE model.
	/// </summary>
	private void UpdateDataDeco()
	{
		for(int i = 0; i < GlobalValue.MaxVerticalLine; ++i)
		{
			for(int j = 0; j < GlobalValue.MaxHorizontalLine; ++j)
			{
				if(PanBase.pans[i][j].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					if(PanBase.pans[i][j].sum)
					{
						PanBase.pans[i][j].sum = false;
						PanBase.pans[i][j].decoControl.ChangeModel(PanBase.pans[i][j].numTableIdx, true);
						continue;
					}
					PanBase.pans[i][j].decoControl.ChangeModel(PanBase.pans[i][j].numTableIdx);
				}
				else
				{
					PanBase.pans[i][j].decoControl.ChangeModel(GlobalValue.INVALID_VALUE);
				}
			}
		}
	}


	// 랜덤 생성 무조건 여기서 한다.
	public void RandomCreateDeco()
	{
		// Collects every empty cell and picks one uniformly at random.
		mList.Clear();


		// 빈곳 리스트 가져오기
		for(int row = 0; row < PanBase.pans.Length; row++)
		{
			for(int col = 0; col < PanBase.pans[row].pan.Length; col++)
			{
				if(PanBase.pans[row][col].numTableIdx == GlobalValue.INVALID_VALUE)
				{
					mList.Add(PanBase.pans[row][col]);
				}
			}
		}


		// 꽉찬 화면
		if(mList.Count == 0)
		{
			// A full board gets no new cell this turn.
			return;
		}


		// 위치 결정
		int listIdx = UnityEngine.Random.Range(0, mList.Count);
		int resultX = mList[listIdx].indexX;
		int resultY = mList[listIdx].indexY;


		// 숫자 결정
		int numIndex = 0;
		// Range(0, 100) yields 0 to 99, so values 80 to 99 give level 1 (20 percent), otherwise
		// level 0.
		if(UnityEngine.Random.Range(0, 100) > 79)
		{
			numIndex = 1;
		}


		// 현재 보드판도 바꿔준다.
		mList[listIdx].numTableIdx = numIndex;
		PanBase.pans[resultY][resultX].decoControl.ChangeModel(numIndex);
	}


	private void SaveTempRestorePan()
	{
		// Temporary snapshot; it becomes the undo state only if SaveCommitRestorePan follows.
		backupPan.CopyRestorePan(PanBase.pans);
	}


	private void SaveCommitRestorePan()
	{
		backupPan.CommitRestorePan();
		// Keeps the snapshot and turns the undo button on.
		playGameWindow.SetEnableRestore(true);
	}


	private void SaveCommitUseItemPan()
	{
		// Callers run this before an item changes the board.
		backupPan.CommitCurPan(PanBase.pans);
	}


	// 되돌리기 사용
	public bool UseItemFromRestore()
	{
		// Needs at least one Undo item; with none, nothing changes and false is returned.
		int itemCount = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Undo];
		if(itemCount <= 0)
		{
			return false;
		}

		// On success it spends one item, redraws models from the restored levels, and turns the
		// undo button off once no snapshot remains.
		if(backupPan.RestorePan(PanBase.pans))
		{
			itemCount--;
			Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Undo] = itemCount;
			mPlayGameWindow.UpdateItemCount();
			UpdateDataDeco();

			if(!backupPan.IsRestore)
			{
				mPlayGameWindow.SetEnableRestore(false);
			}
			return true;
		}
		return false;
	}


	// 메가 버프 아이템 사용
	public bool UseItemMagicMode(bool enable)
	{
		// Enable needs an Upgrade item, switches the detector to Click, turns off TouchArea and
		// marks the selectable cells. Disable restores Swipe and deselects every non-empty cell.
		// No item is spent here; OnUseItemUpgradeClick spends it.
		if(enable)
		{
			int itemCount = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Upgrade];
			if(itemCount <= 0)
			{
				return false;
			}
			TouchArea.enabled = false;
			swipeDector.detecorMode = EDETECTOR_MODE.Click;

			// 기존 판 문제 해결하기 위해서 현재 최고 값을 저장하고 테마에 최고 인덱스보다 낮을 때만 사용할 수 있게 한다.
            int lastUpdateValue = -1;
            for (int i = 0; i < PanBase.pans.Length; i++)
            {
                for (int j = 0; j < PanBase.pans[i].pan.Length; j++)
                {
                    if (PanBase.pans[i][j].numTableIdx > lastUpdateValue)
                    {
                        lastUpdateValue = PanBase.pans[i][j].numTableIdx;
                    }
                }
            }


            SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(Global.userDataMgr.userSaveData.SelectThemaIdx);
			if(themaInfo.HasValue == false)
			{
				Debug.LogWarning("themaInof == null");
				return false;
			}
			int thema_MaxNumIndex = themaInfo.Value.ADRewardMax;



			// 테마별 끝 숫자를 선택하면 어차피 못올림 최대 블록에 최대치가 6이기 때문에 한개는 이벤트 넘버용으로 비워둘 수 있다.
			for(int i = 0; i < PanBase.pans.Length; i++)
			{
				for(int j = 0; j < PanBase.pans[i].pan.Length; j++)
				{
					// A cell is selectable when it is non-empty, at or below ADRewardMax and not
					// at the current top level. With ADRewardMax 5 and a top level of 7, levels 0
					// to 5 qualify; with a top level of 4, levels 0 to 3 and 5 qualify.
					if(PanBase.pans[i][j].numTableIdx > GlobalValue.INVALID_VALUE &&
						PanBase.pans[i][j].numTableIdx <= thema_MaxNumIndex &&
						PanBase.pans[i][j].numTableIdx != lastUpdateValue)
					{
						PanBase.pans[i][j].SelectMode(enable);
					}
				}
			}
		}
		else
		{
			TouchArea.enabled = true;
			swipeDector.detecorMode = EDETECTOR_MODE.Swipe;

			for(int i = 0; i < PanBase.pans.Length; i++)
			{
				for(int j = 0; j < PanBase.pans[i].pan.Length; j++)
				{
					if(PanBase.pans[i][j].numTableIdx > GlobalValue.INVALID_VALUE)
					{
						PanBase.pans[i][j].SelectMode(enable);
					}
				}
			}
		}
		return true;
	}


	public bool UseItemCleanMode()
	{
		// Removes every level 0 and 1 cell. With no Clean item, or no such cell on the board, it
		// returns false and spends nothing.
		int itemCount = Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Clean];
		if(itemCount <= 0)
		{
			return false;
		}

		bool foundNum = false;
		// First scan only checks that at least one level 0 or 1 cell exists, stopping at the first
		// one found.
		for(int i = 0; i < PanBase.pans.Length; i++)
		{
			for(int j = 0; j < PanBase.pans[i].pan.Length; j++)
			{
				if(PanBase.pans[i][j].numTableIdx == 0 || PanBase.pans[i][j].numTableIdx == 1)
				{
					foundNum = true;
					break;
				}
			}
			
			if(foundNum)
			{
				break;
			}
		}


		if(foundNum)
		{
			SaveCommitUseItemPan();


			for(int i = 0; i < PanBase.pans.Length; i++)
			{
				for(int j = 0; j < PanBase.pans[i].pan.Length; j++)
				{
					if(PanBase.pans[i][j].numTableIdx == 0 || PanBase.pans[i][j].numTableIdx == 1)
					{
						PanBase.pans[i][j].numTableIdx = GlobalValue.INVALID_VALUE;
						PanBase.pans[i][j].decoControl.ChangeModel(GlobalValue.INVALID_VALUE);
					}
				}
			}


			// 개수 차감
			itemCount--;
			Global.userDataMgr.userSaveData.Items[EITEM_TYPE.Clean] = itemCount;
			mPlayGameWindow.UpdateItemCount();
			// If the clean empties the board, one new cell is spawned.
			if(GetPanCount() == 0)
			{
				RandomCreateDeco();
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// Counts non-empty cells.
	/// </summary>
	public int GetPanCount()
	{
		int panCount = 0;

		for (int i = 0; i < PanBase.pans.Length; i++)
		{
			for (int j = 0; j < PanBase.pans[i].pan.Length; j++)
			{
				if (PanBase.pans[i][j].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					panCount += 1;
				}
			}
		}

		return panCount;
	}


	/// <summary>
	/// Empties every occupied cell and despawns its model, clears the undo snapshot, and calls
	/// SpawnPanBase, which replaces the board only if the background theme changed. It then
	/// force-deletes pooled objects, unloads unused assets and preloads decos for the selected
	/// theme.
	/// </summary>
	public void ResetModelAll()
	{
		for(int i = 0; i < PanBase.pans.Length; ++i)
		{
			for(int j = 0; j < PanBase.pans[i].pan.Length; ++j)
			{
				if (PanBase.pans[i][j].numTableIdx != GlobalValue.INVALID_VALUE)
				{
					PanBase.pans[i][j].numTableIdx = GlobalValue.INVALID_VALUE;
					PanBase.pans[i][j].decoControl.DespawnModel();
				}
			}
		}
		backupPan.ClearRestorePan();


		// 판 새로 소환
		SpawnPanBase();


		// 강제 디스폰
		Global.DynamicPoolMgr.ForceDelete();
		// BGResource Unload
		Resources.UnloadUnusedAssets();
		// 프리로드
		Global.DynamicPoolMgr.PreloadFromDeco(Global.userDataMgr.userSaveData.SelectThemaIdx);
	}


	public int GetPanLastNumTableIdx()
	{
		// Starts at -1 and keeps the highest numTableIdx found.
		int maxNumTable = -1;
		for(int row = 0; row < PanBase.pans.Length; ++row)
		{
			for(int col = 0; col < PanBase.pans[row].pan.Length; ++col)
			{
				if(PanBase.pans[row][col].numTableIdx > maxNumTable)
					maxNumTable = PanBase.pans[row][col].numTableIdx;
			}
		}
		return maxNumTable;
	}


	public int GetPanScoreBonus()
	{
		int totalBonusScore = 0;

		for(int row = 0; row < PanBase.pans.Length; ++row)
		{
			for(int col = 0; col < PanBase.pans[row].pan.Length; ++col)
			{
				// Every cell is passed, empty ones included with INVALID_VALUE.
				totalBonusScore += GlobalValue.GetScoreBonusTable(PanBase.pans[row][col].numTableIdx);
			}
		}
		
		return totalBonusScore;
	}


	/// <summary>
	/// Sets clearNumIndex from the selected theme, and spawns a new board prefab only when the
	/// theme's BGThemaIdx differs from LoadThemaIdx. If the theme has no info, it logs and returns
	/// with clearNumIndex unchanged.
	/// </summary>
	public void SpawnPanBase()
	{
		// 현재 테마 정보 가져와서 BGThemaIdx와 일치하는 지 확인.
		SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(Global.userDataMgr.userSaveData.SelectThemaIdx);
		if(themaInfo.HasValue == false)
		{
			Debug.LogErrorFormat("null ThemaIdx: {0}", Global.userDataMgr.userSaveData.SelectThemaIdx);
			return;
		}


		// 현재 판 최대 숫자 저장해두기
		clearNumIndex = themaInfo.Value.Max - 1;


		if(LoadThemaIdx != themaInfo.Value.BGThemaIdx)
		{
			DespawnPanBase();


			// 각 테마별 데이터를 가지고 판을 스폰한다.


			// BG에도 적용.
			Global.BGMgr.ChangeBG((EBG_THEMA)themaInfo.Value.BGThemaIdx);


			string panPrefabName = "";
			switch((EBG_THEMA)themaInfo.Value.BGThemaIdx)
			{
				// An unknown background theme returns after the old board is despawned and the
				// background changed, leaving PanBase null and LoadThemaIdx unchanged.
				default:
					Debug.LogWarningFormat("out of range... {0}", themaInfo.Value.BGThemaIdx);
					return;

				case EBG_THEMA.ANIMAL:
				{
					panPrefabName = "panAnimal";
				} break;

				case EBG_THEMA.CROP:
				{
					panPrefabName = "panCrop";
				} break;

				case EBG_THEMA.HOUSE:
				{
					panPrefabName = "panHouse";
				} break;
				
				case EBG_THEMA.TREE:
				{
					panPrefabName = "panTree";
				} break;
			}
			// Stored only after a known theme matched, so a failed spawn is retried on the next
			// call.
			LoadThemaIdx = themaInfo.Value.BGThemaIdx;


			// 현재 판 갱신
			GameObject panObject = Global.PoolMgr.Spawn(panPrefabName);
			PanBase = panObject.GetComponent<CPanBase>();
			// The new board is parented under this manager at its local origin.
			PanBase.transform.parent = this.transform;
			PanBase.transform.localPosition = Vector3.zero;
		}
		playGameWindow.UpdateDataScoreBest();


		// 해당하는 프로그래스 로드
		CMainMenuWindow mainMenuWindow = Global.WindowMgr.GetActiveWindow<CMainMenuWindow>(EWINDOW_ID.MainMenuWindow);
		if(mainMenuWindow)
		{
			mainMenuWindow.LoadThemaStepProgress();
		}
	}


	/// <summary>
	/// Returns the board to the pool, moves it under the pool's base transform if needed, and nulls
	/// the field.
	/// </summary>
	private void DespawnPanBase()
	{
		if(PanBase == null)
		{
			return;
		}

		Global.PoolMgr.Despawn(PanBase.gameObject);
		if(PanBase.transform.parent != Global.PoolMgr.BaseTransform)
		{
			PanBase.transform.parent = Global.PoolMgr.BaseTransform;
		}
		PanBase = null;
	}


	/// <summary>
	/// Reads and writes through the save data manager, so the score is kept with the saved board.
	/// </summary>
	public int Score
	{
		get
		{
			return mPanSaveDataMgr.Score;
		}
		set
		{
			mPanSaveDataMgr.Score = value;
		}
	}

	public void SavePanSaveData()
	{
		// Saves the grid together with the undo snapshot; PanBase must be non-null here.
		mPanSaveDataMgr.SaveData(PanBase.pans, backupPan.GetRestorePan());
	}
}
