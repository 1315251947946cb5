/*
 * Abstract base for UI windows. InitWindow runs once, on Awake or on the first SetActiveWindow
 * call, whichever comes first. SetActiveWindow shows or hides the GameObject and calls the
 * OnActive hook. A window also tracks the box windows added to it, and hiding it hides and
 * destroys them. Subclasses implement InitWindow and may override OnActive and AndroidBackBtn. An
 * override of OnActive has to call the base version to keep the box cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CWindow:MonoBehaviour
{
    List<CWindow> m_BoxWindows = null;
    //是否显示
    protected bool m_bActive = false;

    private bool m_bInit = false;

    private bool m_bDestroy = false;

    protected abstract void InitWindow();

    public bool bDestroy
    {
        set { m_bDestroy = value; }
        get {return m_bDestroy;}
    }

    /// <summary>
    /// The flag lets InitWindow run at most once, even though Awake and SetActiveWindow both call
    /// this method.
    /// </summary>
    public void Initialization()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            InitWindow();
        }
    }

    protected virtual void Awake()
    {
        Initialization();
    }
    protected virtual void Start()
    {
    }
    
    public virtual void OnActive(bool bActive)
    {
        //如果窗口隐藏，关闭所有创建的Box窗口
        if (!bActive)
        {
            CloseBox();
        }
    }

    public virtual void SetActiveWindow(bool bActive)
    {
        if (gameObject != null)
        {
            if (bActive)
            {
                // When showing, the object is activated before OnActive runs. When hiding,
                // OnActive runs while the object is still active, and only then is the object
                // deactivated.
                gameObject.SetActive(true);
                Initialization();
                OnActive(true);
            }
            else
            {
                Initialization();
                OnActive(false);
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 窗口是否已经激活
    /// </summary>
    public virtual bool IsActive()
    {
        if (gameObject == null)
            return false;
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 增加Box窗口，窗口隐藏时隐藏所有Box窗口
    /// </summary>
    public void AddBox(CWindow Box)
    {
        // The list is created on first use. Adding the same box twice stores it twice.
        if (m_BoxWindows == null)
        {
            m_BoxWindows = new List<CWindow>();
        }
        m_BoxWindows.Add(Box);
    }

    /// <summary>
    /// 移除Box窗口
    /// </summary>
    public void RemoveBox(CWindow Box)
    {
        if (m_BoxWindows != null)
        {
            m_BoxWindows.Remove(Box);
        }
    }

    public void CloseBox()
    {
        if (m_BoxWindows == null)
        {
            return;
        }

        for (int i = 0; i < m_BoxWindows.Count; i++)
        {
            if (m_BoxWindows[i] != null)
            {
                // Hiding a box runs its own OnActive(false), which in turn closes any boxes
                // attached to it.
                if (m_BoxWindows[i].IsActive())
                {
                    m_BoxWindows[i].SetActiveWindow(false);
                }
                //after。销毁窗口在隐藏语句之后销毁
                if (m_BoxWindows[i].gameObject != null)
                {
                    NGUITools.Destroy(m_BoxWindows[i].gameObject);
                }
            }
        }
        // The list is cleared after the loop, so null entries are dropped as well.
        m_BoxWindows.Clear();
    }

    //安卓收到返回键响应，子对象需要重写
    public virtual bool AndroidBackBtn()
    {
        Debug.LogWarning("override me");
        // By default the press is reported as handled (true) after the warning.
        return true;
    }


}
