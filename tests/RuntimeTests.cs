/*
 * Every test boots the game in process and advances it with Host.Run and Host.Frame, so each delay
 * is simulated play time. WithPools gives a test a DynamicPoolManager of its own and afterwards
 * writes the game's manager back into Global.DynamicPoolMgr. The swipe test subscribes to
 * SwipeDetector.OnSwipe and unsubscribes in finally, so later tests see no extra handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The engine-side parts that the jobs rest on, on the booted game: the waiting window, the
/// model pools and the swipe detector.</summary>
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
			// Stop(1f) delays the hide, so the window is still shown after 0.5 s and is hidden
			// once 1.2 s have passed.
			Host.Run(0.5f);
			Assert.True(wait.gameObject.activeSelf);
			Host.Run(0.7f);
			Assert.False(wait.gameObject.activeSelf);

			wait.Play();
			wait.Stop(1f);
			// Playing again drops the pending delayed stop, so the window is still up after 1.5 s.
			wait.Play();
			Host.Run(1.5f);
			Assert.True(wait.gameObject.activeSelf);

			// a timed stop or a close timer takes the place of a pending timeout, whose callback never runs
			int timeouts = 0;
			wait.PlayWaitTime(b => timeouts++);
			wait.Stop(1f);
			Host.Run(1.2f);
			Assert.False(wait.gameObject.activeSelf);
			wait.PlayWaitTime(b => timeouts++);
			wait.PlayCloseTimer(CloseTime: 1f);
			Host.Run(0.5f);
			Assert.True(wait.gameObject.activeSelf);
			Host.Run(0.7f);
			Assert.False(wait.gameObject.activeSelf);
			Assert.Equal(0, timeouts);
		}
		finally
		{
			// A stop with no delay runs even when an assertion fails, so the window is not left
			// open for later tests.
			wait.Stop();
		}
	}

	[Fact]
	public void ThemePoolsHoldAModelPerStepReuseDespawnedOnesAndAThemeChangeDropsTheOldPools()
	{
		WithPools(pools =>
		{
			pools.PreloadFromDeco(1); // Black Bear: 9 steps
			// There is one pool per step, so the nine names deco_model_0 to deco_model_8 spawn and
			// the tenth name has none.
			for (int n = 0; n < 9; n++)
				Assert.NotNull(pools.Spawn("deco_model_" + n));
			Assert.Null(pools.Spawn("deco_model_9"));
			// Two spawns of one name give two distinct live objects, and top is kept to be
			// despawned after the theme change.
			GameObject a = pools.Spawn("deco_model_3"), b = pools.Spawn("deco_model_3"), top = pools.Spawn("deco_model_8");
			Assert.NotSame(a, b);
			Assert.True(a.activeSelf);
			Assert.NotNull(a.GetComponent<CModel>());
			// Despawn deactivates the object and reparents it under BaseTransform, and the next
			// spawn of that name hands the same object back.
			pools.Despawn(a);
			Assert.False(a.activeSelf);
			Assert.Same(pools.BaseTransform, a.transform.parent);
			Assert.Same(a, pools.Spawn("deco_model_3"));

			// After ForceDelete a Flower preload builds only 8 pools, so deco_model_8 no longer
			// exists.
			pools.ForceDelete();
			pools.PreloadFromDeco(0); // Flower: 8 steps
			Assert.Null(pools.Spawn("deco_model_8"));
			// The pool for top was dropped, so despawning destroys it, and Unity's overloaded ==
			// reports it as null one frame later.
			pools.Despawn(top);
			Host.Frame();
			Assert.True(top == null);
		});
	}

	[Fact]
	public void ATileModelChangeGivesItsAttachedEffectBackToThePool()
	{
		WithPools(pools =>
		{
			pools.PreloadFromDeco(10); // Dessert: the tiles above step 11 carry an effect
			var tile = new GameObject("Tile");
			tile.AddComponent<BoxCollider>();
			var deco = tile.AddComponent<CDecoControl>();
			// Model 12 is above step 11, so its model carries an effect transform.
			deco.ChangeModel(12);
			Transform effect = deco.model.transEffect;
			deco.ChangeModel(GlobalValue.INVALID_VALUE); // the tile merged away
			Assert.False(effect.gameObject.activeSelf);
			// The effect goes back under Global.PoolMgr, a different manager from the test's
			// DynamicPoolManager.
			Assert.Same(Global.PoolMgr.BaseTransform, effect.parent);
			UnityEngine.Object.Destroy(tile);
		});
	}

	[Fact]
	public void ASwipeGoesTheMainWayFarEnoughOnTheTouchArea()
	{
		GameRun.BootInProcess();
		var swipes = new List<SwipeDirection>();
		Action<SwipeData> onSwipe = s => swipes.Add(s.Direction);
		SwipeDetector.OnSwipe += onSwipe;
		Vector3 at = Camera.main.WorldToScreenPoint(Global.PanMgr.TouchArea.transform.position);
		try
		{
			// The offset is 150 right and 60 down, so the horizontal part dominates and the swipe
			// counts as Right.
			Press(at, at + new Vector3(150f, -60f, 0f));
			// The offset is 40 left and 120 up, and screen y grows upward, so the swipe counts as
			// Up.
			Press(at, at + new Vector3(-40f, 120f, 0f));
			// This swipe is too short to count, and the next one starts 3000 px off the touch
			// area, so neither is reported.
			Press(at, at + new Vector3(15f, -10f, 0f));
			Press(at + new Vector3(3000f, 0f, 0f), at + new Vector3(3200f, 0f, 0f));
			Assert.Equal(new[] { SwipeDirection.Right, SwipeDirection.Up }, swipes);
		}
		finally
		{
			SwipeDetector.OnSwipe -= onSwipe;
			Host.Run(1f);
		}
	}

	/// <summary>
	/// Each press and each release is followed by a frame, so the detector sees both events.
	/// </summary>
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
			// The global is restored before the destroy so that it never points at a destroyed
			// manager, and the frame lets the destroy complete.
			Global.DynamicPoolMgr = game;
			UnityEngine.Object.Destroy(pools.gameObject);
			Host.Frame();
		}
	}
}
