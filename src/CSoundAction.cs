/*
 * Plays background music and sound effects through two AudioSources on this object. Each source is
 * created the first time it is needed. The IsBGM and IsSE flags gate playback and enable or
 * disable existing sources. Volumes are stored even before a source exists, so a source created
 * later picks them up. PlayBGM records the requested file name until the clip actually changes,
 * and RePlayBGM plays that pending name first.
 */
using UnityEngine;
using System;

public class CSoundAction : MonoBehaviour
{
    public bool IsBGM
    {
        // With no source yet, only the flag is stored. CreateBGM does not read the flag, so a
        // source created later starts out enabled.
        set { m_EnableBGM = value; if(m_BGMSource)m_BGMSource.enabled = value; }
        get { return m_EnableBGM; }
    }


    public bool IsSE
    {
        set { m_EnableSE = value; if (m_SESource)m_SESource.enabled = value; }
        get { return m_EnableSE; }
    }

    public float BGMVolume 
    {
        set {
            // The value is kept before the null check so that CreateBGM can apply it later.
            m_BGMVolume = value;

            if (null == m_BGMSource)
                return;
            m_BGMSource.volume = value;
        }
    }
    public float SEVolume
    {
        set {
            m_SEVolume = value;
            if(null == m_SESource)
                return;
            m_SESource.volume = value;
        }
    }

    public bool m_EnableBGM = true;
    public bool m_EnableSE = true;

    public AudioSource m_BGMSource = null;
    public AudioSource m_SESource = null;
    float m_SEVolume = 1.0f;
    float m_BGMVolume = 0.7f;
    private string m_PlayBGMFileName = null;

    //================================================
    void Awake()
    {
        // A second instance leaves the registered one in place and does not register itself.
        if (Global.SoundAction != null)
        {
            return;
        }
        Global.SoundAction = this;
    }

    private void CreateBGM()
    {
        if (null == m_BGMSource)
            m_BGMSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource.loop = true;
        m_BGMSource.volume = m_BGMVolume;
    }

    private void CreateSE()
    {
        if (null == m_SESource)
            m_SESource = gameObject.AddComponent<AudioSource>();
        m_SESource.volume = m_SEVolume;
    }

    /// <summary>
    /// Sources whose flag is off are left alone. Disabling also stops the sources whose flags are
    /// on.
    /// </summary>
    public void Enable(bool bEnable)
    {
        if (IsBGM && m_BGMSource != null)
            m_BGMSource.enabled = bEnable;

        if (IsSE && m_SESource != null)
            m_SESource.enabled = bEnable;

        if (false == bEnable)
        {
            if (IsBGM)
                StopBGM();
            if (IsSE)
                StopSFX();
        }
    }

    public void StopBGM()
    {
        if (false == IsBGM)
            return;

        if (null == m_BGMSource)
            return;
        m_BGMSource.Stop();
    }

    public void PauseBGM()
    {
        if (false == IsBGM)
            return;

        if (null == m_BGMSource)
            return;
        m_BGMSource.Pause();
    }


    public void RestartBGM()
    {
        if (false == IsBGM)
            return;

        if (null == m_BGMSource)
            return;
        m_BGMSource.Play();
    }

    /// <summary>
    /// Unlike the BGM methods, this does not check IsSE.
    /// </summary>
    public void StopSFX()
    {
        if (null == m_SESource)
            return;
        m_SESource.Stop();
    }

    public void ClearSFX()
    {
        if (null == m_SESource)
            return;
        if(null != m_SESource.clip)
            m_SESource.clip = null;
    }

    public void ClearBGM()
    {
        if (null == m_BGMSource)
            return;
        if (null != m_BGMSource.clip)
            m_BGMSource.clip = null;
    }

    /// <summary>
    /// 重置背景音
    /// </summary>
    public void RePlayBGM(string CurFieldSoundFileID)
    {
        // Priority order: a pending name from PlayBGM, then the current clip, then the field's
        // sound file. If none applies, nothing plays.
        if (null == m_BGMSource)
            CreateBGM();

        //m_PlayBGMFileName@！=null 說明 之前的BGM被其他音樂佔用
        if (!string.IsNullOrEmpty(m_PlayBGMFileName))
        {
            PlayBGM(m_PlayBGMFileName);
        }
        else if (null != m_BGMSource.clip)//背景音不等于空
        {
            m_BGMSource.Play();
        }
        //當状态从待机状态(PredaterStatus_Rest)跳转到其他状态时CurFieldSoundFileID != null
        //並且clip==null 说明场景中还没有加载背景音
        else if (!string.IsNullOrEmpty(CurFieldSoundFileID))
        {
            PlayBGM(CurFieldSoundFileID);
        }
    }

    public void PlayBGM(string FilePath)
    {
        // The name is recorded before the IsBGM check. A request made while BGM is off therefore
        // stays pending for RePlayBGM.
        m_PlayBGMFileName = FilePath;

        if (false == IsBGM)
            return;

        if (null == m_BGMSource)
            CreateBGM();
        AudioClip clip = Global.ResMgr.LoadAudioSource(FilePath);
        // The name is cleared only when the clip changes. Requesting the clip that is already set
        // leaves the name recorded, and the source restarts from Play.
        if (m_BGMSource.clip != clip)
        {
            m_BGMSource.clip = clip;
            m_PlayBGMFileName = null;
        }
        m_BGMSource.Play();
    }

    public void PlaySFX(string assetName,float Speed = 1f)
    {
        if (false == IsSE)
            return;

        if (null == m_SESource)
            CreateSE();
        AudioClip clip = Global.ResMgr.LoadAudioSource(assetName);
        if (null == clip)
            return;
        // Pitch stays on the source, so a later call without Speed resets it to 1. PlayOneShot
        // lets effects overlap.
        if(Speed != m_SESource.pitch)
            m_SESource.pitch = Speed;
        m_SESource.PlayOneShot(clip);
    }

    public void PlaySFX(int FileId)    
    {
       if (false == IsSE)
            return;
        if(null == m_SESource)
            CreateSE();

        // The ID resolves to a path through the file list. An empty path plays nothing, and the
        // string overload checks IsSE again.
        String strPath = Global.DataMgr.GetFileListPath(FileId);
        if (!string.IsNullOrEmpty(strPath))
        {
            //播放音效
            PlaySFX(strPath);
        }
    }



}
