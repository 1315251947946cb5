/*
 * Maps each ERESOURCE_PATH category to a folder prefix under Unity's Resources and loads assets by
 * appending a relative path to that prefix. Awake fills the map and publishes the instance as
 * Global.ResMgr, so loads through it have to wait until Awake has run. An unmapped category makes
 * Load return null and makes LoadAsync return without ever calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CResourcesManager : MonoBehaviour 
{	
	private Dictionary<ERESOURCE_PATH, string> m_Paths = new Dictionary<ERESOURCE_PATH, string>(new ResourcePathComparer());

	/// <summary>
	/// Compares enum values with == and hashes them by their underlying int, so the dictionary
	/// never uses the default comparer.
	/// </summary>
	private class ResourcePathComparer : IEqualityComparer<ERESOURCE_PATH>
	{
		bool IEqualityComparer<ERESOURCE_PATH>.Equals (ERESOURCE_PATH x, ERESOURCE_PATH y)
		{
			return x == y;
		}

		int IEqualityComparer<ERESOURCE_PATH>.GetHashCode (ERESOURCE_PATH obj)
		{
			return (int)obj;
		}
	}
	
	/// <summary>
	/// Same lookup as GetResourcePath: returns null instead of throwing for a category with no
	/// prefix.
	/// </summary>
	public string this[ERESOURCE_PATH key]
	{
		get {
			if (!m_Paths.ContainsKey (key)) {
				return null;
			}
			return m_Paths [key];
				}
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so Awake can fill the map only once per instance.
	/// </summary>
	void Awake ()
	{
		Global.ResMgr = this;

		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_DATA_BINARY, "Data/binary/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_DATA_COMMON, "Data/common/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_DATA_LANGUAGE, "Data/language/");

		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_TEXTURE, "Textures/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_PREFABS, "Prefabs/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_PREFABS_SYSTEM, "Prefabs/System/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_PREFABS_MAPOBJECT, "Prefabs/MapObject/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_SOUNDS, "Sounds/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_SOUNDS_BGM, "Sounds/BGM/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_SOUNDS_SFX, "Sounds/SFX/");            
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_ALTAS, "Atlas/");
		m_Paths.Add(ERESOURCE_PATH.ERESOURCE_PATH_WINDOWS, "Windows/");
	}

	public string GetResourcePath (ERESOURCE_PATH Type)
	{
		if (!m_Paths.ContainsKey (Type)) {
			return null;
		}
		return m_Paths [Type];
	}

	public UnityEngine.Object Load (ERESOURCE_PATH Type, string PrefabPath)
	{
		string path = GetResourcePath (Type);
		if (string.IsNullOrEmpty(path)) {
			return null;
		}

		// The prefix and the relative path are joined as given: TEXTURE with "Icon/Sword" loads
		// "Textures/Icon/Sword". The prefixes already end in '/', so PrefabPath should not start
		// with one.
		UnityEngine.Object TempObj = UnityEngine.Resources.Load (path + PrefabPath);

	if (null == TempObj) {
			Debug.Log ("PrefabPath: " + PrefabPath);
		}

		return TempObj;
	}

	public void LoadAsync (ERESOURCE_PATH Type, string PrefabPath, Action<UnityEngine.Object> callback)
	{
		string path = GetResourcePath (Type);
		if (string.IsNullOrEmpty(path)) {
			return;
		}

		string fullpath = path + PrefabPath;

		StartCoroutine (Co_LoadAsync (fullpath, callback));
	}

	/// <summary>
	/// Yields once per frame until the request finishes, then passes request.asset to callback. The
	/// asset is null when nothing exists at the path. The coroutine runs on this component, so it
	/// stops if the GameObject is deactivated or destroyed.
	/// </summary>
	IEnumerator Co_LoadAsync (string path, Action<UnityEngine.Object> callback)
	{
		ResourceRequest request = Resources.LoadAsync (path);
		while (!request.isDone) {
			yield return 0;
		}
		callback (request.asset);
	}

	/// <summary>
	/// No prefix is added here; FileName must be the complete path under Resources, such as
	/// "Sounds/BGM/" followed by the clip name.
	/// </summary>
	public AudioClip LoadAudioSource (string FileName)
	{
		AudioClip myAudioSource = Resources.Load (FileName) as AudioClip;

		if (myAudioSource == null) {
			Debug.Log ("AudioSource: " + FileName);
		}

		return myAudioSource;
	}

	public UIAtlas LoadUIAtlas (string FileName)
	{
		return Resources.Load (m_Paths [ERESOURCE_PATH.ERESOURCE_PATH_ALTAS] + FileName, typeof(UIAtlas)) as UIAtlas;
	}

	public UnityEngine.Object LoadWindow (EWINDOW_ID id, UnityEngine.GameObject parent)
	{
		// The prefab is named after the enum member, so id.ToString() must match a prefab under
		// "Windows/". NGUITools.AddChild then instantiates it under parent.
		GameObject TempObj = Resources.Load (m_Paths[ERESOURCE_PATH.ERESOURCE_PATH_WINDOWS] + id.ToString()) as GameObject;
		if (TempObj != null) 
		{
			return NGUITools.AddChild (parent, TempObj);
		}

		return null;
	}
}
