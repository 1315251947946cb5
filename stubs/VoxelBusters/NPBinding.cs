/*
 * Stands in for the native plugins' entry points: NPBinding (the services, kept by one hidden
 * object that lives across scenes and runs their delayed answers) and NPSettings (the plugin's
 * settings: the store's coin packs and the game service's achievements).
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : MonoBehaviour
{
	static NPBinding instance;

	public static Billing Billing { get; } = new Billing();
	public static CloudServices CloudServices { get; } = new CloudServices();
	public static GameServices GameServices { get; } = new GameServices();
	public static Utility Utility { get; } = new Utility();

	/// <summary>Runs the action after that much game time, as a device answers a while later.</summary>
	internal static void After(float seconds, Action action)
	{
		if (instance == null)
		{
			var go = new GameObject("NPBinding");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<NPBinding>();
		}
		instance.StartCoroutine(Wait(seconds, action));
	}

	static IEnumerator Wait(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}

public static class NPSettings
{
	public static BillingSettings Billing { get; } = new BillingSettings
	{
		Products = new[]
		{
			new BillingProduct("coin_1", "$0.99"),
			new BillingProduct("coin_2", "$2.99"),
			new BillingProduct("coin_3", "$4.99"),
		}
	};

	public static GameServicesSettings GameServices { get; } = new GameServicesSettings
	{
		AchievementIDs = Enumerable.Range(1, 11).Select(i => "achievementThema" + i + "clear").ToArray()
	};
}

namespace VoxelBusters.NativePlugins
{
	public class BillingSettings
	{
		public BillingProduct[] Products { get; set; }
	}

	public class GameServicesSettings
	{
		public string[] AchievementIDs { get; set; }
	}
}
