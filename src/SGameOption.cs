/*
 * Player options kept in PlayerPrefs as ints, each under its EPREF_NAME member's name. LoadData
 * reads them with defaults (sounds on, device-ID account, sync off) and passes the language to
 * GlobalLocal; each Save method writes only its own keys. CheckSystem then silences
 * Global.SoundAction for switches that are off. Being a struct, a copy holds its own values, so
 * changes on a copy don't reach the original.
 */
using UnityEngine;

public struct SGameOption
{
    public enum EPREF_NAME
    {
        AccountType = 0,
        BGM = 1,
        SE = 2,
        ResolutionIdx,
        ResolutionWidthDEF,
        ResolutionHeightDEF,
        ResolutionWidth,
        ResolutionHeight,
        Language,
        CloudSync,
    }

    public bool BGM;
    public bool SE;
    int                 m_Language;

    EACCOUNT_TYPE       m_AccountType;

    bool                m_CloudSync;


    /// <summary>
    /// Clears the memory level so DeviceMemoryLevel measures the device again on its next read.
    /// </summary>
    public void SetDefault()
    {
        m_DeviceMemoryLevel = EDEVICE_MEMORY_LEVEL.NONE;

        BGM = true;
        SE = true;
    }

    public void LoadData()
    {   
        m_AccountType = (EACCOUNT_TYPE)PlayerPrefs.GetInt(EPREF_NAME.AccountType.ToString(), (int)EACCOUNT_TYPE.DEVICEID);
        // Only a stored 1 counts as on; a missing key means off here but on for BGM and SE.
        if (PlayerPrefs.GetInt(EPREF_NAME.CloudSync.ToString(), 0) == 1)
        {
            IsCloudSync = true;
        }
        else
        {
            IsCloudSync = false;
        }
        if (PlayerPrefs.GetInt(EPREF_NAME.BGM.ToString(), 1) == 1)
        {
            BGM = true;
        }
        else
        {
            BGM = false;
        }
        if (PlayerPrefs.GetInt(EPREF_NAME.SE.ToString(), 1) == 1)
        {
            SE = true;
        }
        else
        {
            SE = false;
        }
        Application.targetFrameRate = 30;

        // A missing key gives none, which picks the system language; that choice is not saved
        // until SaveLanguage.
        Language = PlayerPrefs.GetInt(EPREF_NAME.Language.ToString(), (int)ELANGUAGE_TYPE.none);
        if (Language == (int)ELANGUAGE_TYPE.none) 
        {
            SetDefaultLanguage();
        }
        GlobalLocal.SetSelectLanguage((ELANGUAGE_TYPE)Language);
    }

    /// <summary>
    /// Any system language other than these four, e.g. Japanese, falls back to English.
    /// </summary>
    public void SetDefaultLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                Language = (int)ELANGUAGE_TYPE.eng;
                break;
            case SystemLanguage.French:
                Language = (int)ELANGUAGE_TYPE.fra;
                break;
            case SystemLanguage.German:
                Language = (int)ELANGUAGE_TYPE.ger;
                break;
            case SystemLanguage.Korean:
                Language = (int)ELANGUAGE_TYPE.kor;
                break;
            default:
                Language = (int)ELANGUAGE_TYPE.eng;
                break;
        }
    }

    /// <summary>
    /// Measured once: systemMemorySize is in megabytes, so 1024 or less is LOW, up to 2048 MIDDLE;
    /// e.g. 3072 gives HIGH.
    /// </summary>
    public EDEVICE_MEMORY_LEVEL DeviceMemoryLevel
    {
        get 
        {
            if (m_DeviceMemoryLevel == EDEVICE_MEMORY_LEVEL.NONE)
            {
                if (SystemInfo.systemMemorySize <= 1024)
                {
                    m_DeviceMemoryLevel = EDEVICE_MEMORY_LEVEL.LOW;
                }
                else if (SystemInfo.systemMemorySize <= 2048)
                {
                    m_DeviceMemoryLevel = EDEVICE_MEMORY_LEVEL.MIDDLE;
                }
                else
                {
                    m_DeviceMemoryLevel = EDEVICE_MEMORY_LEVEL.HIGH;
                }
            }
            return m_DeviceMemoryLevel;
        }
    }
    EDEVICE_MEMORY_LEVEL    m_DeviceMemoryLevel;

    public int Language { get { return m_Language; } set { m_Language = value; } }

    /// <summary>
    /// With Save false the key stays pending until a later PlayerPrefs.Save.
    /// </summary>
    public void SaveDataAccountType(EACCOUNT_TYPE type, bool Save = true)
    {
        m_AccountType = type;
        PlayerPrefs.SetInt(EPREF_NAME.AccountType.ToString(), (int)m_AccountType);
        if (true == Save)
        {
            PlayerPrefs.Save();
        }
    }
    public EACCOUNT_TYPE AccountType { get { return m_AccountType; } }

    /// <summary>
    /// Writes the current IsCloudSync, so set that property first.
    /// </summary>
    public void SaveDataCloudSync(bool Save = true)
    {
        PlayerPrefs.SetInt(EPREF_NAME.CloudSync.ToString(), IsCloudSync ? 1 : 0);
        if (true == Save)
        {
            PlayerPrefs.Save();
        }
    }
    public bool IsCloudSync { get { return m_CloudSync; } set { m_CloudSync = value; } }

    /// <summary>
    /// The flush also writes keys left pending by the other Save methods.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt(EPREF_NAME.BGM.ToString(), BGM ? 1 : 0);
        PlayerPrefs.SetInt(EPREF_NAME.SE.ToString(), SE ? 1 : 0);
        PlayerPrefs.Save();
    }
    public void SaveLanguage()
    {
        PlayerPrefs.SetInt(EPREF_NAME.Language.ToString(), Language);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Acts only on switches that are off; a switch that is on leaves SoundAction as it is.
    /// </summary>
    public void CheckSystem()
    {
        if (!BGM)
        {
            Global.SoundAction.StopBGM();
            Global.SoundAction.ClearBGM();
            Global.SoundAction.IsBGM = BGM;
        }
        if (!SE)
        {
            Global.SoundAction.IsSE = SE;
        }
    }
}
