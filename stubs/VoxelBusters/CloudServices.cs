/*
 * Stands in for the native plugins' cloud key-value store (VoxelBusters.NativePlugins.CloudServices):
 * the store is a file in the folder CloudServices.StorePath (set by the host; default
 * Application.persistentDataPath/cloud), so two data folders can share one cloud; it is read when
 * first used. Initialise raises initialised; Synchronise writes the file and raises synchronised;
 * the keys the store held at Initialise are reported as an INITIAL_SYNC external change a second
 * later, as a device cloud does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class CloudServices
	{
		public const float InitialSyncDelay = 1f;

		static string storePath;

		/// <summary>The folder that holds the store's file.</summary>
		public static string StorePath
		{
			get { return storePath ?? Path.Combine(Application.persistentDataPath, "cloud"); }
			set { storePath = value; }
		}

		static string StoreFile { get { return Path.Combine(StorePath, "keyvalues.json"); } }

		public static event Action<bool> KeyValueStoreDidInitialiseEvent;
		public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;
		public static event Action<bool> KeyValueStoreDidSynchroniseEvent;

		Dictionary<string, string> values;
		bool initialised;

		// The device's copy of the store, read from the file when first needed.
		Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(StoreFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(StoreFile))
						: new Dictionary<string, string>();
				return values;
			}
		}

		public bool IsInitialised() { return initialised; }

		public void Initialise()
		{
			initialised = true;
			string[] held = Values.Keys.ToArray();
			KeyValueStoreDidInitialiseEvent?.Invoke(true);
			if (held.Length > 0)
			{
				NPBinding.After(InitialSyncDelay, () =>
					KeyValueStoreDidChangeExternallyEvent?.Invoke(eCloudDataStoreValueChangeReason.INITIAL_SYNC, held.Where(Values.ContainsKey).ToArray()));
			}
		}

		public void Synchronise()
		{
			if (initialised)
			{
				Directory.CreateDirectory(StorePath);
				File.WriteAllText(StoreFile, JsonSerializer.Serialize(Values));
			}
			KeyValueStoreDidSynchroniseEvent?.Invoke(initialised);
		}

		public string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : null;
		}

		public void SetString(string key, string value) { Values[key] = value; }

		public void RemoveKey(string key) { Values.Remove(key); }
	}
}
