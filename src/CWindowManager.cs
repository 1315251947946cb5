/*
 * Keeps the game's windows: a cache from window id to created window, a display stack that the
 * back button unwinds, the list of open message boxes, and references to the root, waiting and
 * login windows. GetDynamicWindow loads a window from ResMgr the first time an id inside one of
 * three id ranges is asked for and caches it; the show, hide and bulk loops act only on cached
 * windows. Each display stack entry holds one window and, above it, an optional stack of popups.
 * PopDisplayStack either removes a given id anywhere in that stack, or closes the topmost popup or
 * window through its AndroidBackBtn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CWindowManager
{
    /// <summary>
    /// Holds at most one window per id; WindowIdComparer compares ids directly and hashes each as
    /// its int value.
    /// </summary>
    private Dictionary<EWINDOW_ID, CWindow> m_Windows = new Dictionary<EWINDOW_ID, CWindow>(new WindowIdComparer());
    private CWindowRoot m_WindowRoot;
    private CWaitingWindow m_WaitingWindow;
    /// <summary>
    /// Open message boxes, counted by IncPopupCount and DecPopupCount.
    /// </summary>
    private List<CWindow> m_BoxWindows = new List<CWindow>();
    private CLoginWindowN m_LoginWindow;
    private bool m_bSystemUIHide;
    private int m_nScreenModeIndex;
    /// <summary>
    /// Zero means no event mask is saved; see UIEventBlockAll.
    /// </summary>
    private LayerMask m_BackupLayerMask = 0;
    private Stack<SDisplayStack> m_DisplayStack = new Stack<SDisplayStack>();

    public EWINDOW_SELECT WindowSelect { get; set; }

    /// <summary>
    /// Pushes a new entry with no popups on top of the display stack.
    /// </summary>
    public void AddDisplayWindow(EWINDOW_ID id, CWindow win = null)
    {
        SDisplayStack sds = new SDisplayStack();
        sds.Win.WinID = id;
        sds.Win.Windows = win;
        sds.Popups = null;
        m_DisplayStack.Push(sds);
    }

    /// <summary>
    /// With an empty stack the popup becomes a window entry; otherwise it goes onto the top entry's
    /// popup stack, created on first use. SDisplayStack is a class, so the entry from Peek is
    /// changed in place.
    /// </summary>
    public void AddDisplayPopup(EWINDOW_ID id, CWindow win = null)
    {
        if (m_DisplayStack.Count == 0)
        {
            AddDisplayWindow(id, win);
        }
        else
        {
            SDisplayStack sds = m_DisplayStack.Peek();
            if (sds.Popups == null)
            {
                sds.Popups = new Stack<SDisplayStackPopup>();
            }
            SDisplayStackPopup addPopup;
            addPopup.WinID = id;
            addPopup.Windows = win;
            sds.Popups.Push(addPopup);
        }
    }

    /// <summary>
    /// Drops the top entry with all its popups and calls no back handler; does nothing on an empty
    /// stack.
    /// </summary>
    public void RemoveDisplayStack()
    {
        if (m_DisplayStack.Count == 0)
        {
            return;
        }

        m_DisplayStack.Pop();
    }

    public bool PopDisplayStack(bool isAndroidBackBtn, EWINDOW_ID PopWindowId = EWINDOW_ID.NONE)
    {
        // Nothing is popped while the waiting window is active.
        if (m_WaitingWindow != null && m_WaitingWindow.IsActive())
        {
            return false;
        }

        if (m_DisplayStack.Count == 0)
        {
            return true;
        }

        SDisplayStack sds = m_DisplayStack.Peek();
        // A given id that is not the top window: the whole stack is rebuilt without it, and no
        // back handler is called.
        if (PopWindowId != EWINDOW_ID.NONE && sds.Win.WinID != PopWindowId)
        {
            List<SDisplayStack> _addStack = new List<SDisplayStack>();

            // Pops every entry, drops entries whose window is the id, and removes the id from the
            // popups of the others.
            int loop = m_DisplayStack.Count;
            for (int i = 0; i < loop; ++i)
            {
                SDisplayStack work = m_DisplayStack.Pop();
                if (work.Win.WinID != PopWindowId)
                {
                    if (work.Popups != null && work.Popups.Count > 0)
                    {
                        // A single popup is removed only if it has the id; with several, all are
                        // popped and the kept ones are pushed back in reverse so their order
                        // stays.
                        if (work.Popups.Count == 1)
                        {
                            if (work.Popups.Peek().WinID == PopWindowId)
                            {
                                work.Popups.Pop();
                            }
                        }
                        else
                        {
                            List<SDisplayStackPopup> _addStackPopup = new List<SDisplayStackPopup>();
                            int loop2 = work.Popups.Count;
                            for (int j = 0; j < loop2; ++j)
                            {
                                SDisplayStackPopup popup = work.Popups.Pop();
                                if (popup.WinID != PopWindowId)
                                {
                                    _addStackPopup.Add(popup);
                                }
                            }
                            
                            for (int j = _addStackPopup.Count - 1; j >= 0; --j)
                            {
                                work.Popups.Push(_addStackPopup[j]);
                            }
                        }
                    }

                    _addStack.Add(work);
                }
            }

            // Pushing back in reverse keeps the order: top to bottom A, B(id), C leaves the list
            // [A, C], pushed as C then A, so A is on top again.
            for (int i = _addStack.Count - 1; i >= 0; --i)
            {
                m_DisplayStack.Push(_addStack[i]);
            }

            return true;
        }

        // The top entry has no popups, so the window itself is closed.
        if (sds.Popups == null || (sds.Popups != null && sds.Popups.Count == 0))
        {
            // Ids up to Max are popped and their back handler is called whether or not the back
            // button caused the call.
            if (sds.Win.WinID <= EWINDOW_ID.Max)
            {
                m_DisplayStack.Pop();
                sds.Win.Windows.AndroidBackBtn();
            }
            else
            {
                // Message box ids are popped, but their back handler runs only for the back
                // button.
                if (sds.Win.WinID >= EWINDOW_ID.MsgBox_UI_Begin && sds.Win.WinID < EWINDOW_ID.MsgBox_UI_End)
                {
                    m_DisplayStack.Pop();
                    if (sds.Win.Windows != null)
                    {
                        if (isAndroidBackBtn)
                        {
                            sds.Win.Windows.AndroidBackBtn();
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Window == null");
                    }
                }
                else
                {
                    // Any other id is popped with a warning.
                    m_DisplayStack.Pop();
                    Debug.LogWarning("PDS Out of Range");
                }
            }
        }
        else
        {
            // The top window has the given id but holds popups: its entry is removed and its other
            // popups are re-added through AddDisplayPopup, which attaches them to the entry now on
            // top.
            if (PopWindowId != EWINDOW_ID.NONE && sds.Win.WinID == PopWindowId)
            {
                if (sds.Popups.Count == 1)
                {
                    // Popping the entry first lets AddDisplayPopup see the entry below; if the
                    // stack is then empty, the popup becomes a window entry.
                    m_DisplayStack.Pop();
                    SDisplayStackPopup work = sds.Popups.Pop();
                    AddDisplayPopup(work.WinID, work.Windows);
                }
                else
                {
                    // Top entry W(id) with popups P1 over P2 fills the list [P1, P2]; after W is
                    // popped they are re-added as P2 then P1, so P1 stays on top.
                    List<SDisplayStackPopup> _addStack = new List<SDisplayStackPopup>();

                    int loop = sds.Popups.Count;
                    for (int i = 0; i < loop; ++i)
                    {
                        SDisplayStackPopup work = sds.Popups.Pop();
                        if (work.WinID != PopWindowId)
                        {
                            _addStack.Add(work);
                        }
                    }

                    m_DisplayStack.Pop();

                    for(int i = _addStack.Count - 1; i >= 0; --i)
                    {
                        AddDisplayPopup(_addStack[i].WinID, _addStack[i].Windows);
                    }
                }

                return true;
            }

            // Otherwise the top popup is closed: ids above Max get their back handler only for the
            // back button, the rest always.
            SDisplayStackPopup spop = sds.Popups.Pop();
            if (spop.WinID > EWINDOW_ID.Max)
            {
                if (isAndroidBackBtn && spop.Windows != null)
                {
                    spop.Windows.AndroidBackBtn();
                }
            }
            else
            {
                spop.Windows.AndroidBackBtn();
            }
        }

        // False after an ordinary close; true comes only from an empty stack or a removal by id.
        return false;
    }

    public void ClearWindowID()
    {
        m_Windows.Clear();
    }
    
    public CWindowRoot Win_Root
    {
        get { return m_WindowRoot; }
        set { m_WindowRoot = value; }
    }

    /// <summary>
    /// The same object as the main UI root; a null root makes this throw.
    /// </summary>
    public GameObject PopUp_Root
    {
        get { return m_WindowRoot.m_MainUIRoot; }
    }
    
    public CWaitingWindow WaitingWindow
    {
        get { return m_WaitingWindow; }
        set { m_WaitingWindow = value; }
    }

    public CLoginWindowN LoginWindow
    {
        get { return m_LoginWindow; }
        set { m_LoginWindow = value; }
    }
    /// <summary>
    /// An automatic property separate from LoginWindow; CLoginWindowN sets this one.
    /// </summary>
    public CLoginWindowN LoginWindowN { get; set; }

    /// <summary>
    /// The first window registered for an id is kept; later ones are ignored.
    /// </summary>
    public void AddWindows(EWINDOW_ID ID, CWindow Win)
    {
        if (m_Windows.ContainsKey(ID) == false)
        {
            m_Windows.Add(ID, Win);
        }
    }

    public T GetDynamicWindow<T>(EWINDOW_ID ID) where T : CWindow
    {
        return GetDynamicWindow<T>(ID, true);
    }

    /// <summary>
    /// A cached id is returned at once, as null if its window is not a T. Each range check excludes
    /// its Begin and End markers, and an id in none of the ranges gives null.
    /// </summary>
    public T GetDynamicWindow<T>(EWINDOW_ID ID, bool bActive) where T : CWindow
    {
        if (m_Windows.ContainsKey(ID))
        {
            return m_Windows[ID] as T;
        }

        GameObject Obj = null;
        if (ID > EWINDOW_ID.Main_UI_Begin && ID < EWINDOW_ID.Main_UI_End)
        {
            Obj = Global.ResMgr.LoadWindow(ID, Win_Root.m_MainUIRoot) as GameObject;
        }
        else if (ID > EWINDOW_ID.Base_UI_Begin && ID < EWINDOW_ID.Base_UI_End)
        {
            Obj = Global.ResMgr.LoadWindow(ID, Win_Root.m_MainUIRoot) as GameObject;
        }
        else if(ID > EWINDOW_ID.PopUp_Base_UI_Begin && ID < EWINDOW_ID.PopUp_Base_UI_End)
        {
            Obj = Global.ResMgr.LoadWindow(ID, PopUp_Root) as GameObject;
        }
        
        if (Obj == null)
        {
            return null;
        }

        // If the loaded object has no T component, null is returned and nothing is cached.
        T Win = Obj.GetComponent<T>();
        if (Win != null)
        {
            m_Windows.Add(ID, Win);
            // A new window is activated or not as bActive says; the one-argument overload passes
            // true.
            Win.SetActiveWindow(bActive);
        }

        return Win;
    }

    /// <summary>
    /// Message boxes default to the play window as their parent.
    /// </summary>
    public CWindow GetMsgBoxDefWindow()
    {
        return GetActiveWindow<CWindow>(EWINDOW_ID.PlayGameWindow);
    }

    /// <summary>
    /// Returns the cached window for the id whether it is active or not, and null if it is uncached
    /// or not a T.
    /// </summary>
    public T GetActiveWindow<T>(EWINDOW_ID ID) where T : CWindow
    {
        if (m_Windows.ContainsKey(ID))
        {
            return m_Windows[ID] as T;
        }

        return null;
    }

    /// <summary>
    /// Sets bDestroy before deactivating and destroying; if it is already set the call returns at
    /// once, so a nested call during OnActive(false) does nothing. A null entry is just removed.
    /// </summary>
    public void DestroyDynamicWindow(EWINDOW_ID ID)
    {
        if(m_Windows.ContainsKey(ID) == false)
        {
            return;
        }

        if (m_Windows[ID] != null)
        {
            if(m_Windows[ID].bDestroy)
            {
                return;
            }

            m_Windows[ID].bDestroy = true;
            m_Windows[ID].OnActive(false);
            UnityEngine.Object.Destroy(m_Windows[ID].gameObject);
        }

        m_Windows.Remove(ID);
    }

    /// <summary>
    /// Activates only a window that is inactive; with bCreate false, only a cached window is used.
    /// </summary>
    public void ShowWindow(EWINDOW_ID ID, bool bCreate = true)
    {
        CWindow win = GetActiveWindow<CWindow>(ID);
        if (bCreate)
        {
            if (win == null)
            {
                win = GetDynamicWindow<CWindow>(ID);
            }
        }

        if (win != null && win.IsActive() == false)
        {
            win.SetActiveWindow(true);
        }
    }

    /// <summary>
    /// Unlike ShowWindow, calls SetActiveWindow(true) even when the window is already active.
    /// </summary>
    public void ActiveWindow(EWINDOW_ID ID, bool bCreate = true)
    {
        CWindow win = GetActiveWindow<CWindow>(ID);
        if (bCreate)
        {
            if (win == null)
            {
                win = GetDynamicWindow<CWindow>(ID);
            }
        }

        if (win != null)
        {
            win.SetActiveWindow(true);
        }
    }

    public void HideWindow(EWINDOW_ID ID)
    {
        CWindow win = GetActiveWindow<CWindow>(ID);
        if (win != null)
        {
            win.SetActiveWindow(false);
        }
    }

    public void HideBaseWindowAll()
    {
        // Runs from Base_UI_Begin inclusive to Base_UI_End exclusive and hides only cached, active
        // windows.
        for (int i = (int)EWINDOW_ID.Base_UI_Begin; i < (int)EWINDOW_ID.Base_UI_End; ++i)
        {
            EWINDOW_ID ID = (EWINDOW_ID)i;
            CWindow win = GetActiveWindow<CWindow>(ID);
            if (win != null && win.IsActive())
            {
                win.SetActiveWindow(false);
            }
        }
    }

    public void HideWindowAll(EWINDOW_ID[] caller = null)
    {
        // Ids 0 to Max minus 1, skipping any listed in caller; a null caller hides every active
        // cached window.
        for (int i = 0; i < (int)EWINDOW_ID.Max; ++i)
        {
            if (caller != null)
            {
                bool IsCheck = true;
                for (int j = 0; j < caller.Length; ++j)
                {
                    if (caller[j] == (EWINDOW_ID)i)
                    {
                        IsCheck = false;
                        break;
                    }
                }

                if (IsCheck == false)
                {
                    continue;
                }
            }
            
            EWINDOW_ID ID = (EWINDOW_ID)i;
            CWindow win = GetActiveWindow<CWindow>(ID);
            if (win != null && win.IsActive())
            {
                win.SetActiveWindow(false);
            }
        }
    }

    public void DestroyWindowAll(EWINDOW_ID[] caller)
    {
        // Same id filter as HideWindowAll; only active windows are destroyed, so inactive ones
        // stay cached.
        for (int i = 0; i < (int)EWINDOW_ID.Max; ++i)
        {
            if (caller != null)
            {
                bool IsCheck = true;
                for (int j = 0; j < caller.Length; ++j)
                {
                    if (caller[j] == (EWINDOW_ID)i)
                    {
                        IsCheck = false;
                        break;
                    }
                }

                if (IsCheck == false)
                {
                    continue;
                }
            }

            EWINDOW_ID ID = (EWINDOW_ID)i;
            CWindow win = GetActiveWindow<CWindow>(ID);
            if (win != null && win.IsActive())
            {
                DestroyDynamicWindow((EWINDOW_ID)i);
            }
        }
    }

    public void ShowPlayBaseWindow()
    {
        ShowWindow(EWINDOW_ID.PlayGameWindow, true);
        ShowWindow(EWINDOW_ID.ThemaWindow, true);
    }

    public void ShowPlayGameWindow()
    {
        ShowWindow(EWINDOW_ID.PlayGameWindow, true);
        ShowWindow(EWINDOW_ID.MainMenuWindow, true);
        ShowWindow(EWINDOW_ID.ThemaWindow, true);
    }

    public bool IsActiveWindow(EWINDOW_ID ID)
    {
        CWindow win = GetActiveWindow<CWindow>(ID);

        return win != null && win.IsActive();
    }

    public CMsgBox CreateMsgBox(string BoxText, EMSG_BOX_STYLE BoxStyle, CWindow Parent = null, MsgBoxEvent BoxEvent = null)
    {
        // The box is instantiated under PopUp_Root, then Initialization, CreateMsgBox and
        // OnActive(true) run in that order; a parent, if given, gets the box through AddBox.
        GameObject Obj = m_WindowRoot.m_MsgBox_Prefab;
        if (Obj != null)
        {
            Obj = NGUITools.AddChild(PopUp_Root, Obj);

            CMsgBox MsgBox = Obj.GetComponent<CMsgBox>();
            MsgBox.Initialization();
            MsgBox.CreateMsgBox(BoxText, BoxStyle, BoxEvent);
            MsgBox.OnActive(true);

            if (Parent != null)
            {
                Parent.AddBox(MsgBox);
            }

            return MsgBox;
        }

        Debug.LogWarning("Prefab == null");
        return null;
    }

    /// <summary>
    /// The same steps, with CloseTime also passed to the box.
    /// </summary>
    public CMsgBox CreateMsgBox(string BoxText, float CloseTime, EMSG_BOX_STYLE BoxStyle, CWindow Parent, MsgBoxEvent BoxEvent)
    {
        GameObject Obj = m_WindowRoot.m_MsgBox_Prefab;
        if (Obj != null)
        {
            Obj = NGUITools.AddChild(PopUp_Root, Obj);

            CMsgBox MsgBox = Obj.GetComponent<CMsgBox>();
            MsgBox.Initialization();
            MsgBox.CreateMsgBox(BoxText, CloseTime, BoxStyle, BoxEvent);
            MsgBox.OnActive(true);

            if (Parent != null)
            {
                Parent.AddBox(MsgBox);
            }

            return MsgBox;
        }

        Debug.LogWarning("Prefab == null");
        return null;
    }

    /// <summary>
    /// A cash box is not attached to any parent window.
    /// </summary>
    public CMsgBoxCash CreateMsgBoxCash(string BoxText, CMsgBoxCash.ECASH_TYPE cashType, int value, MsgBoxEvent BoxEvent)
    {
        GameObject Obj = m_WindowRoot.m_MsgBoxCash;
        if (Obj != null)
        {
            Obj = NGUITools.AddChild(PopUp_Root, Obj);

            CMsgBoxCash MsgBoxCash = Obj.GetComponent<CMsgBoxCash>();
            MsgBoxCash.Initialization();
            MsgBoxCash.CreateMsgBox(BoxText, cashType, value, BoxEvent);
            MsgBoxCash.OnActive(true);

            return MsgBoxCash;
        }

        Debug.LogWarning("Prefab == null");
        return null;
    }
    
    /// <summary>
    /// Removes the window's first entry in the list, if any.
    /// </summary>
    public void DecPopupCount(CWindow Win)
    {
        if (Win != null)
        {
            m_BoxWindows.Remove(Win);
        }
    }

    /// <summary>
    /// Returns the count after adding plus 200: with two boxes open, adding a third returns 203. A
    /// null window is not added but the value is still returned.
    /// </summary>
    public int IncPopupCount(CWindow Win)
    {
        if (Win != null)
        {
            m_BoxWindows.Add(Win);
        }

        return m_BoxWindows.Count + 200;
    }
    
    public int GetPopupCount()
    {
        return m_BoxWindows.Count;
    }

    public void AnsEnterMap()
    {
        ShowPlayGameWindow();
    }

    /// <summary>
    /// With Active true, the loading window is loaded once, activated if inactive and its component
    /// returned, or null without one. With false it is deactivated, destroyed and its reference
    /// cleared, and null is returned.
    /// </summary>
    public CLoadingWindow OpenLoadingWindow(bool Active)
    {
        if (Active)
        {
            if (Win_Root.m_LoadingWindow == null)
            {
                Win_Root.m_LoadingWindow = Global.ResMgr.LoadWindow(EWINDOW_ID.LoadingWindow, Win_Root.m_MainUIRoot) as GameObject;
            }

            CLoadingWindow tempWindow = Win_Root.m_LoadingWindow.GetComponent<CLoadingWindow>();
            if (tempWindow != null)
            {
                if (Win_Root.m_LoadingWindow.activeSelf == false)
                {
                    tempWindow.SetActiveWindow(true);
                }

                return tempWindow;
            }

            return null;
        }

        if (Win_Root.m_LoadingWindow != null)
        {
            CLoadingWindow tempWindow = Win_Root.m_LoadingWindow.GetComponent<CLoadingWindow>();
            if (tempWindow != null)
            {
                tempWindow.SetActiveWindow(false);
            }

            UnityEngine.Object.Destroy(Win_Root.m_LoadingWindow.gameObject);
            Win_Root.m_LoadingWindow = null;
        }
        return null;
    }


    /// <summary>
    /// The copy is parented to the main UI root with local position zero and scale one.
    /// </summary>
    public GameObject CreateBlackScreen(GameObject Prefab)
    {
        GameObject obj = GameObject.Instantiate(Prefab);
        obj.transform.parent = m_WindowRoot.m_MainUIRoot.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        return obj;
    }

    public void SetScreenShotMode(int Index)
    {
        m_nScreenModeIndex = Index;
    }

    public int ScreenModeIndex
    {
        get { return m_nScreenModeIndex; }
    }

    /// <summary>
    /// Blocking saves the camera's event mask only when no mask is saved yet, so a second block
    /// does not overwrite the original with 0; unblocking restores it and clears the saved value.
    /// </summary>
    public void UIEventBlockAll(bool Block)
    {
        if (Block)
        {
            if (m_BackupLayerMask == 0)
            {
                m_BackupLayerMask = Global.WindowMgr.Win_Root.m_UICamera.eventReceiverMask;
            }
            Global.WindowMgr.Win_Root.m_UICamera.eventReceiverMask = 0;
        }
        else
        {
            Global.WindowMgr.Win_Root.m_UICamera.eventReceiverMask = m_BackupLayerMask;
            m_BackupLayerMask = 0;
        }
    }

    /// <summary>
    /// Refreshes whichever of the play, theme and main menu windows are cached; themaClose also
    /// makes the theme window run CheckCloseUI.
    /// </summary>
    public void UpdateCloudServiceFromWindowUI(bool themaClose)
    {
        CPlayGameWindow playWindow = GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
        if (playWindow != null)
        {
            playWindow.UpdateDataCoin();
            playWindow.UpdateItemCount();
            playWindow.UpdateDataScoreBest();
        }

        CThemaWindow themaWindow = GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
        if (themaWindow != null)
        {
            themaWindow.UpdateDataCell();
            if (themaClose)
                themaWindow.CheckCloseUI();
        }

        CMainMenuWindow mainmenuWindow = GetActiveWindow<CMainMenuWindow>(EWINDOW_ID.MainMenuWindow);
        if (mainmenuWindow != null)
        {
            mainmenuWindow.UpdateThemaStep();
        }
    }

    private class WindowIdComparer : IEqualityComparer<EWINDOW_ID>
    {
        bool IEqualityComparer<EWINDOW_ID>.Equals(EWINDOW_ID x, EWINDOW_ID y)
        {
            return x == y;
        }
        int IEqualityComparer<EWINDOW_ID>.GetHashCode(EWINDOW_ID obj)
        {
            return (int)obj;
        }
    }

    /// <summary>
    /// A class, so entries returned by Peek are changed in place; SDisplayStackPopup is a struct
    /// and is copied by value.
    /// </summary>
    public class SDisplayStack
    {
        public SDisplayStackPopup Win;
        public Stack<SDisplayStackPopup> Popups;
    }

    public struct SDisplayStackPopup
    {
        public EWINDOW_ID WinID;
        public CWindow Windows;
    }
}
