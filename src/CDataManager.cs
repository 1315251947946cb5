/*
 * Loads the game's data tables from packaged assets and answers lookups by integer Id. LoadAsset
 * starts four asynchronous loads: one binary table of fixed-size theme records and three
 * tab-separated text tables. Each finished load goes through LoadAssetCallBackComplete, and the
 * fourth raises the caller's callback and sets m_bIsLoad. Interface text loads separately per
 * language and replaces the previous text. Unknown Ids give null or an empty nullable.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Util;

public class CDataManager
{
    /// <summary>
    /// Set only after all four startup loads finish, and reset by Clear; CGameManager ignores
    /// Escape until it is true.
    /// </summary>
    public bool m_bIsLoad = false;

    private Dictionary<int, SFileList> m_FileList = new Dictionary<int, SFileList>();
    private Dictionary<int, SModelFileList> m_ModelFileList = new Dictionary<int, SModelFileList>();
    private Dictionary<int, SAtlasFileList> m_AtlasFileList = new Dictionary<int, SAtlasFileList>();
    private Dictionary<int, SText> m_InterFaceTextList = new Dictionary<int, SText>();
    private Dictionary<int, SThemaInfo> m_ThemaInfo = new Dictionary<int, SThemaInfo>();


    /// <summary>
    /// Copies the bytes into unmanaged memory and marshals a new instance of type from them.
    /// Returns null when the marshaled size differs from the array length: a 12-byte array read as
    /// a 12-byte struct succeeds, while a 16-byte array read as that struct returns null.
    /// </summary>
    public static object ByteArrToStruct(byte[] arr, System.Type type)
    {
        IntPtr IntPtrBuff = Marshal.AllocHGlobal(arr.Length);   // 포인터주소할당 
        Marshal.Copy(arr, 0, IntPtrBuff, arr.Length);   // 포인터에 arr을 복사
        object obj = Marshal.PtrToStructure(IntPtrBuff, type); // obj에 복사된 IntPrtBudd에 있는 데이터를 type 크기만큼 캐스팅
        Marshal.FreeHGlobal(IntPtrBuff);                        // 할당된 포인터 해제. 메모리누수 방지
        if(Marshal.SizeOf(obj) != arr.Length)
        {
            return null;
        }

        return obj;
    }

    private void MultiplexClear(System.Collections.IDictionary Collection)
    {
        System.Collections.IDictionaryEnumerator iter = Collection.GetEnumerator();  
        while(iter.MoveNext())
        {
            if(iter.Value is IList)
            {
                (iter.Value as IList).Clear();
            }
            if(iter.Value is IDictionary)
            {
                (iter.Value as IDictionary).Clear();
            }
        }
        Collection.Clear();
    }

    private void MultiplexClear(System.Collections.IList Collection)
    {
        System.Collections.IEnumerator enumer = Collection.GetEnumerator();
        while(enumer.MoveNext())
        {
            if(enumer.Current is IList)
            {
                (enumer.Current as IList).Clear();
            }
            if(enumer.Current is IDictionary)
            {
                (enumer.Current as IDictionary).Clear();
            }
        }
        Collection.Clear();
    }


    /// <summary>
    /// LoadAsset calls this before a reload so the old records cannot clash with incoming Ids.
    /// </summary>
    public void Clear()
    {
		m_FileList.Clear();
        m_AtlasFileList.Clear();
        m_InterFaceTextList.Clear();
        m_ModelFileList.Clear();
        m_ThemaInfo.Clear();

        m_bIsLoad = false;
    }

    //---------------------------------------------------------------------------------------------------
    private void BinaryReaderCall<T>(BinaryReader Reader, Action<T> LoadCall)
    {
        // Reads the stream as back-to-back records of T's marshaled size and passes each to
        // LoadCall, until the consumed count reaches the stream length; a 48-byte asset with a
        // 12-byte record gives four calls.
        long nSize_File = Reader.BaseStream.Length;
        long nSize_Struct = Marshal.SizeOf(typeof(T));
        byte[] aBinary = new byte[nSize_Struct];

        long nLoadedIndex = 0;
        while (nSize_File > nLoadedIndex)
        {
            Reader.Read(aBinary, 0, (int)nSize_Struct);
            T Data = (T)ByteArrToStruct(aBinary, typeof(T));
            LoadCall(Data);

            nLoadedIndex += nSize_Struct;
        }
    }

    //---------------------------------------------------------------------------------------------------
    private void LoadThemaInfo(BinaryReader Reader)
    {
        // Keys each theme record by its Id; a repeated Id makes Add throw, which stops the
        // remaining records.
        BinaryReaderCall<SThemaInfo>(Reader, (SThemaInfo Data) => { m_ThemaInfo.Add(Data.Id, Data);
        });
    }

    /// <summary>
    /// Builds one record per parsed tab-separated row from the Id, PathType and FileName columns; a
    /// repeated Id is logged and the later row is skipped, so the first row with that Id wins.
    /// </summary>
    public void LoadFileList(StreamReader Reader)
    {
        CTxtParser Parser = new CTxtParser(Reader, '\t');
        for (int line = 0; line < Parser.Count; line++)
        {
            SFileList Data = new SFileList();
            Data.Id = Parser[line].ToUI16("Id");
            Data.PathType = Parser[line].ToUI16("PathType");
            Data.FileName = Parser[line].ToS("FileName");

            if(m_FileList.ContainsKey(Data.Id)) {
                Debug.LogError("Same Key : " + Data.Id);
                continue;
            }

            m_FileList.Add(Data.Id, Data);
        }
    }

    /// <summary>
    /// Builds model records from the Id and FileName columns; unlike LoadFileList, a repeated Id
    /// makes Add throw instead of being skipped.
    /// </summary>
    public void LoadModelFileList(StreamReader Reader)
    {
        CTxtParser Parser = new CTxtParser(Reader, '\t');
        for (int line = 0; line < Parser.Count; line++)
        {
            SModelFileList Data = new SModelFileList();
            Data.Id = Parser[line].ToI32("Id");
            Data.FileName = Parser[line].ToS("FileName");

            m_ModelFileList.Add(Data.Id, Data);
        }
    }

    /// <summary>
    /// Builds atlas records from the Id, Type, AtlasPrefab and SpriteName columns; Type later
    /// decides whether SetAtlasSprite or SetAtlasSprite2D accepts the entry.
    /// </summary>
    public void LoadAtlasFileList(StreamReader Reader)
    {
        CTxtParser Parser = new CTxtParser(Reader, '\t');
        for (int line = 0; line < Parser.Count; line++)
        {
            SAtlasFileList Data = new SAtlasFileList();
            Data.Id = Parser[line].ToI32("Id");
            Data.Type = Parser[line].ToUI16("Type");
            Data.AtlasPrefab = Parser[line].ToS("AtlasPrefab");
            Data.SpriteName = Parser[line].ToS("SpriteName");

            m_AtlasFileList.Add(Data.Id, Data);
        }
    }
    public void LoadInterFaceTextList(StreamReader Reader)
    {
		// Cleared first because each language file replaces the previous text rather than merging
		// with it.
		m_InterFaceTextList.Clear();

        CTxtParser Parser = new CTxtParser(Reader, '\t');

        for (int line = 0; line< Parser.Count; line++)
        {
			SText Data = new SText();
			try
            {
				Data.Id = Parser[line].ToI32("Id");
				Data.Text = Parser[line].ToS("Text").Replace("\\n", "\n");

				m_InterFaceTextList.Add(Data.Id, Data);
			}
			catch (Exception ex)
			{
				// A bad column or a repeated Id only loses that row; the warning gives the Id read
				// so far and the row index, and loading continues with the next row.
				Debug.LogWarning(string.Format("LoadInterFaceTextList Id: {0}, Line: {1}", Data.Id, line));
				Debug.LogException(ex);
			}
        }

    }

    public SThemaInfo? GetThemaInfo(int Id)
    {
        if(m_ThemaInfo.ContainsKey(Id) == false)
            return null;
        return m_ThemaInfo[Id];
    }

    public int ThemaMax
    {
        get
        {
            return m_ThemaInfo.Values.Count;
        }
    }

    public SFileList? GetFileList(int Id)
    {
        if (m_FileList.ContainsKey(Id) == false)
            return null;
        return m_FileList[Id];
    }

    /// <summary>
    /// Returns null for an unknown Id; entries whose PathType is the prefab path or
    /// ERESOURCE_PATH_ALTAS give FilePath, and every other path type gives the bare FileName.
    /// </summary>
    public string GetFileListPath(int Id)
    {
        if (m_FileList.ContainsKey(Id) == false)
            return null;

        if (m_FileList[Id].PathType == (ushort)ERESOURCE_PATH.ERESOURCE_PATH_PREFABS)
        {
            return m_FileList[Id].FilePath;
        }
        else
        {
            switch((ERESOURCE_PATH)m_FileList[Id].PathType)
            {
            case ERESOURCE_PATH.ERESOURCE_PATH_ALTAS:
                return m_FileList[Id].FilePath;

            case ERESOURCE_PATH.ERESOURCE_PATH_NGUI_ATLAS_MOBILE:
            case ERESOURCE_PATH.ERESOURCE_PATH_MATERIAL_INGAME:
            case ERESOURCE_PATH.ERESOURCE_PATH_MATERIAL_UI:
                {
                    return m_FileList[Id].FileName;
                }

            default:
                {
                    return m_FileList[Id].FileName;
                }
            }
        }
    }

    public SModelFileList? GetModelFileList(int Id)
    {
        if (m_ModelFileList.ContainsKey(Id) == false)
            return null;
        return m_ModelFileList[Id];
    }

    /// <summary>
    /// Returns null when the Id is unknown or its FileName is empty; with Extension false the
    /// directory and extension are stripped, so "Models/Hero.fbx" becomes "Hero".
    /// </summary>
    public string GetModelFileName(int modelId, bool Extension = true)
    {
        SModelFileList info;
        if (m_ModelFileList.TryGetValue(modelId, out info))
        {
            if (string.IsNullOrEmpty(info.FileName))
            {
                return null;
            }
            else
            {
                if (Extension)
                {
                    return info.FileName;
                }
                else
                {
                    return Path.GetFileNameWithoutExtension(info.FileName);
                }
            }
        }

        return null;
    }
	
    public SAtlasFileList? GetAtlasFileList(int Id)
    {
        if (m_AtlasFileList.ContainsKey(Id) == false)
            return null;
        return m_AtlasFileList[Id];
    }

    /// <summary>
    /// Id 0 yields null; an Id missing from the loaded table, including before any text file has
    /// loaded, yields a visible marker instead, so Id 7 gives "Err-INTERFACE-7".
    /// </summary>
    public string GetInterFaceText(int Id)
    {
		if (Id == 0)
			return null;
		if (m_InterFaceTextList.ContainsKey(Id) == false)
		{
			return string.Format("Err-INTERFACE-{0}", Id);
		}
        return m_InterFaceTextList[Id].Text;
    }

    /// <summary>
    /// Accepts only TEXTURE entries. The SpriteName is loaded from the texture resource path and
    /// assigned as a Sprite, which is null if the asset is not a Sprite. Returns true once the
    /// entry passes these checks, even when the load fails and only a warning is logged.
    /// </summary>
    public bool SetAtlasSprite2D(int Id, UI2DSprite sprite2D, bool textureMark = true)
    {
        if (sprite2D == null)
        {
            Debug.LogWarning("sprite==null");
            return false;
        }

        SAtlasFileList? info = Global.DataMgr.GetAtlasFileList(Id);
        if (!info.HasValue)
            return false;
        if (info.Value.Type != (ushort)EATLAS_TYPE.TEXTURE)
            return false;
        
		string AssetName = info.Value.SpriteName;
		UnityEngine.Object obj = Global.ResMgr.Load (ERESOURCE_PATH.ERESOURCE_PATH_TEXTURE, AssetName);		// Mark - Texture명 TO Sprite
		if (sprite2D != null && obj != null)
		{
			sprite2D.sprite2D = obj as Sprite;
		}
		else
		{
			if (sprite2D == null)
			{
				Debug.LogWarning("sprite2D is null AssetName: " + AssetName);
			}
			if (obj == null)
			{
				Debug.LogWarning("obj is null AssetName: " + AssetName);
			}
		}

        return true;
    }
	
	/// <summary>
	/// Same lookup and load as the component overload, but hands the result to CallBack with the
	/// Id, passing null when nothing was loaded; the callback runs before this method returns.
	/// </summary>
	public bool SetAtlasSprite2D(int Id, System.Action<int, Sprite> CallBack)
	{
        if (CallBack == null)
        {
            Debug.LogWarning("sprite==null");
            return false;
        }

        SAtlasFileList? info = Global.DataMgr.GetAtlasFileList(Id);
        if (!info.HasValue)
            return false;
        if (info.Value.Type != (ushort)EATLAS_TYPE.TEXTURE)
            return false;

		string AssetName = info.Value.SpriteName;
		UnityEngine.Object obj = Global.ResMgr.Load (ERESOURCE_PATH.ERESOURCE_PATH_TEXTURE, AssetName);		// Mark - Texture명 TO Sprite
		if (obj != null)
		{
			CallBack.Invoke(Id, obj as Sprite);
		}
		else
		{
			CallBack.Invoke(Id, null);
		}

		return true;
	}

    public bool SetAtlasSprite(int Id, UISprite sprite)
    {
        if (sprite == null)
        {
            Debug.LogWarning("sprite==null");
            return false;
        }

        SAtlasFileList? info = Global.DataMgr.GetAtlasFileList(Id);
        if (!info.HasValue)
            return false;
        if (info.Value.Type != (ushort)EATLAS_TYPE.SPRITE)
            return false;

        // Accepts only SPRITE entries. The atlas is reloaded only when the component has none or
        // its atlas material name differs from AtlasPrefab, so repeated calls for sprites in the
        // same atlas keep the loaded atlas.
        if (sprite.atlas == null || sprite.atlas.spriteMaterial.name != info.Value.AtlasPrefab)
        {
            sprite.atlas = Global.ResMgr.LoadUIAtlas(info.Value.AtlasPrefab);
        }

        {
            sprite.spriteName = info.Value.SpriteName;
        }

        return true;
        
    }

	//---------------------------------------------------------------------------------------------
    private void LoadAssetCallBackComplete()
    {
        // 4 matches the loops in LoadAsset, one binary table plus three common tables, so the
        // fourth successful load invokes the stored callback.
        if (++IGlobal.LoadCounter.CurLoadCnt >= 4)
        {
            IGlobal.LoadCounter.Complete();
            m_bIsLoad = true;
        }
    }

	//---------------------------------------------------------------------------------------------
	public void LoadAsset(Action Complete)
	{
		// A call after a finished load wipes the tables first, since the loaders add records and
		// reject Ids already present.
		if (m_bIsLoad)
		{
			Clear();
			m_bIsLoad = false;
			Debug.LogWarning("Check System");
		}
		IGlobal.LoadCounter.CurLoadCnt = 0;
		IGlobal.LoadCounter.Complete = Complete;

		for(int cnt = 0; cnt < 1; ++cnt)
		{
			LoadAssetDataBinary((EDATA_IN_ASSET_NAME)cnt, LoadAssetCallBackComplete);
		}
		for(int cnt = 0; cnt < 3; ++cnt)
		{
			LoadAssetCommonData((EDATA_IN_COMMON_ASSET_NAME)cnt, LoadAssetCallBackComplete);
		}
	}

	private void LoadAssetDataBinary(EDATA_IN_ASSET_NAME inAssetName, Action Complete)
	{
		// The asset is found by the enum member's name; Complete runs only after the table was
		// read, so a missing asset does not advance the load counter.
		Global.ResMgr.LoadAsync(ERESOURCE_PATH.ERESOURCE_PATH_DATA_BINARY, inAssetName.ToString(), (res) =>
		{
			TextAsset file = res as TextAsset;
			if (file != null)
			{
				using (MemoryStream memory = new MemoryStream(file.bytes))
				{
					using (BinaryReader reader = new BinaryReader(memory))
					{
						switch (inAssetName)
						{
							case EDATA_IN_ASSET_NAME.THEMA_INFO: LoadThemaInfo(reader); break;
						}
					}
				}

				Complete();
			}
			else
			{
				Debug.LogError("TextAsset == null " + inAssetName);
			}
		});
	}

	/// <summary>
	/// Reads a tab-separated table by enum name; an enum value without a case logs a warning but
	/// still calls Complete, so it still counts toward the four.
	/// </summary>
	private void LoadAssetCommonData(EDATA_IN_COMMON_ASSET_NAME inAssetName, Action Complete)
	{
		Global.ResMgr.LoadAsync(ERESOURCE_PATH.ERESOURCE_PATH_DATA_COMMON, inAssetName.ToString(), (res) =>
		{
			TextAsset file = res as TextAsset;
			if (file != null)
			{
				using (MemoryStream memory = new MemoryStream(file.bytes))
				{
					using (StreamReader reader = new StreamReader(memory))
					{
						switch (inAssetName)
						{
							case EDATA_IN_COMMON_ASSET_NAME.ATLASLIST: LoadAtlasFileList(reader); break;
							case EDATA_IN_COMMON_ASSET_NAME.FILELIST: LoadFileList(reader); break;
							case EDATA_IN_COMMON_ASSET_NAME.MODELFILELIST: LoadModelFileList(reader); break;
							default:
								Debug.LogWarning("Out of Range");
								break;
						}
					}
				}

				Complete();
			}
			else
			{
				Debug.LogError("TextAsset == null " + inAssetName);
			}
		});
	}

    /// <summary>
    /// Loads the language-specific file named "{AssetName}_{Type}" from the language data path; it
    /// is not counted by LoadAsset, so it can be called again to swap the interface text.
    /// </summary>
    public void LoadAssetDynamicText(EDATA_IN_ASSET_NAME AssetName, ELANGUAGE_TYPE Type)
    {
        string filename = string.Format("{0}_{1}", AssetName.ToString(), Type.ToString());
		if (filename == null)
			return;
        Global.ResMgr.LoadAsync(ERESOURCE_PATH.ERESOURCE_PATH_DATA_LANGUAGE, filename, (res) =>
        {
            TextAsset file = res as TextAsset;
            if (file != null)
            {
                using (MemoryStream memory = new MemoryStream(file.bytes))
                {
                    using (StreamReader reader = new StreamReader(memory))
                    {
                        switch (AssetName)
                        {
						case EDATA_IN_ASSET_NAME.INTERFACETEXT: LoadInterFaceTextList(reader); break;
                        default:
                            Debug.LogWarning("LoadAssetDynamicText2 - Out of Range");
                            break;

                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("TextAsset == null : " + AssetName);
            }
        });
    }

    public void LoadAssetDynamicText_All()
    {
        LoadAssetDynamicText(EDATA_IN_ASSET_NAME.INTERFACETEXT, GlobalLocal.SelectLanguage);
    }

    /// <summary>
    /// Loads "{AssetName}_{Type}" from the common data path and passes the asset's whole text to
    /// LoadCallBack without parsing; with a null callback the result is dropped, and a missing
    /// asset only logs a warning.
    /// </summary>
    public void LoadAssetDynamicTOS_Text(string AssetName, ELANGUAGE_TYPE Type, Action<string> LoadCallBack)
    {
        string filename = string.Format("{0}_{1}", AssetName, Type.ToString());
        if (string.IsNullOrEmpty(filename))
            return;
        Global.ResMgr.LoadAsync(ERESOURCE_PATH.ERESOURCE_PATH_DATA_COMMON, filename, (res) =>
        {
            TextAsset file = res as TextAsset;
            if (file != null)
            {
                if(LoadCallBack !=null)
                {
                    LoadCallBack(file.ToString());
                }
            }
            else
            {
                Debug.LogWarning("TextAsset == null : " + AssetName);
            }
        });
    }
}
