using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The engine-side parts that the jobs rest on, on the booted game: the waiting window, the
/// scene load, the model pools and the swipe detector.</summary>
public class RuntimeTests
{
	[Fact]
	public void TheWaitingWindowStopsAfterItsDelayUnlessPlayedAgainAndItsCloseTimerClosesIt()
	{
		GameRun.BootInProcess();
		CWaitingWindow wait = Global.WindowMgr.WaitingWindow;
		try
		{
			wait.Play();
			wait.Stop(1f);
			Host.Run(0.5f);
			Assert.True(wait.gameObject.activeSelf);
			Host.Run(0.7f);
			Assert.False(wait.gameObject.activeSelf);

			wait.Play();
			wait.Stop(1f);
			wait.Play();
			Host.Run(1.5f);
			Assert.True(wait.gameObject.activeSelf);

			wait.PlayCloseTimer(CloseTime: 1f);
			Host.Run(0.5f);
			Assert.True(wait.gameObject.activeSelf);
			Host.Run(0.7f);
			Assert.False(wait.gameObject.activeSelf);
		}
		finally
		{
			wait.Stop();
		}
	}

	[Fact]
	public void LoadingThePlaySceneAgainBuildsItThenItsSceneSetupPreloadsTheThemeModels()
	{
		GameRun.BootInProcess();
		CPanManager before = Global.PanMgr;
		Global.GameControlMgr.LoadPlay();
		Host.Run(3f);
		Assert.True(before == null);
		Assert.Equal(EMAP.play, Global.SceneMgr.CurrentFieldID);
		Assert.IsType<CSceneGame>(Global.SceneMgr.CurSceneBase);
		Assert.False(Global.IsLoading);
		Assert.False(Global.WindowMgr.WaitingWindow.gameObject.activeSelf);
		// the board's tiles show models from the new scene's pools
		var tiles = Global.PanMgr.PanBase.pans.SelectMany(row => row.pan).Where(p => p.numTableIdx >= 0).ToList();
		Assert.NotEmpty(tiles);
		Assert.All(tiles, t => Assert.Same(t.decoControl.transform, t.decoControl.model.transform.parent));
	}

	[Fact]
	public void ThemePoolsHoldAModelPerStepReuseDespawnedOnesAndAThemeChangeDropsTheOldPools()
	{
		WithPools(pools =>
		{
			pools.PreloadFromDeco(1); // Black Bear: 9 steps
			for (int n = 0; n < 9; n++)
				Assert.NotNull(pools.Spawn("deco_model_" + n));
			Assert.Null(pools.Spawn("deco_model_9"));
			GameObject a = pools.Spawn("deco_model_3"), b = pools.Spawn("deco_model_3"), top = pools.Spawn("deco_model_8");
			Assert.NotSame(a, b);
			Assert.True(a.activeSelf);
			Assert.NotNull(a.GetComponent<CModel>());
			pools.Despawn(a);
			Assert.False(a.activeSelf);
			Assert.Same(pools.BaseTransform, a.transform.parent);
			Assert.Same(a, pools.Spawn("deco_model_3"));

			pools.ForceDelecte();
			pools.PreloadFromDeco(0); // Flower: 8 steps
			Assert.Null(pools.Spawn("deco_model_8"));
			pools.Despawn(top);
			Host.Frame();
			Assert.True(top == null);
		});
	}

	[Fact]
	public void ASwipeGoesTheMainWayFarEnoughOnTheTouchAreaAndTheUpgradeModePicksOnlyMarkedTiles()
	{
		GameRun.BootInProcess();
		var swipes = new List<SwipeDirection>();
		var clicks = new List<CPanObject>();
		Action<SwipeData> onSwipe = s => swipes.Add(s.Direction);
		Action<CPanObject> onClick = p => clicks.Add(p);
		SwipeDetector.OnSwipe += onSwipe;
		SwipeDetector.OnClick += onClick;
		CPanManager game = Global.PanMgr;
		Vector3 at = Camera.main.WorldToScreenPoint(game.TouchArea.transform.position);
		try
		{
			Press(at, at + new Vector3(150f, -60f, 0f));
			Press(at, at + new Vector3(-40f, 120f, 0f));
			Press(at, at + new Vector3(15f, -10f, 0f));
			Press(at + new Vector3(3000f, 0f, 0f), at + new Vector3(3200f, 0f, 0f));
			game.swipeDector.enabled = false;
			Press(at, at + new Vector3(200f, 0f, 0f));
			game.swipeDector.enabled = true;
			Assert.Equal(new[] { SwipeDirection.Right, SwipeDirection.Up }, swipes);
			Host.Run(1f);

			// upgrade mode: a 2 below the highest tile is marked; an empty cell is not
			CPanObject[] pans = game.PanBase.pans.SelectMany(row => row.pan).ToArray();
			foreach (CPanObject pan in pans)
				pan.decoControl.ChangeModel(pan.numTableIdx = pan == pans[0] ? 3 : pan == pans[6] ? 0 : GlobalValue.INVALID_VALUE);
			Assert.True(game.UseItemMagicMode(true));
			Press(at, at + new Vector3(200f, 0f, 0f));
			Press(Screen(pans[5]), Screen(pans[5]));
			Assert.Empty(clicks);
			Press(Screen(pans[6]), Screen(pans[6]));
			Assert.Equal(new[] { pans[6] }, clicks);
			Assert.Equal(EDETECTOR_MODE.Swipe, game.swipeDector.detecorMode);
			Assert.Equal(2, swipes.Count);
		}
		finally
		{
			SwipeDetector.OnSwipe -= onSwipe;
			SwipeDetector.OnClick -= onClick;
			game.swipeDector.enabled = true;
			Host.Run(1f);
		}
	}

	static Vector3 Screen(CPanObject pan) => Camera.main.WorldToScreenPoint(pan.transform.position);

	static void Press(Vector3 down, Vector3 up)
	{
		Host.MouseDown(down);
		Host.Frame();
		Host.MouseUp(up);
		Host.Frame();
	}

	/// <summary>Runs the test on a pool manager of its own, then puts back the game's.</summary>
	static void WithPools(Action<DynamicPoolManager> test)
	{
		GameRun.BootInProcess();
		DynamicPoolManager game = Global.DynamicPoolMgr;
		var pools = new GameObject("TestPools").AddComponent<DynamicPoolManager>();
		try
		{
			test(pools);
		}
		finally
		{
			Global.DynamicPoolMgr = game;
			UnityEngine.Object.Destroy(pools.gameObject);
			Host.Frame();
		}
	}
}
