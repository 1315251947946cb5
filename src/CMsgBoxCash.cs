/*
 * Shows a one-button notice with a title and a single icon-and-count row for a coin or item
 * amount, then reports through a MsgBoxEvent callback and destroys itself. As in the plain message
 * box, activation takes a panel depth and a display-stack slot from Global.WindowMgr, and
 * deactivation returns them. OK sends true; the Android back key sends false.
 */
using UnityEngine;
using System;

public class CMsgBoxCash : CWindow
{
    /// <summary>
    /// CreateMsgBox gives each value its own atlas sprite index, and all four use the first row
    /// layout.
    /// </summary>
    public enum ECASH_TYPE
    {
        Coin = 0,
        ItemUndo,     
        ItemUpgrade,
        ItemClean
    }

    public UILabel      m_TextLabel;
    public GameObject   m_Type1;
    public GameObject   m_Type2;
    public UISprite     m_Type1Icon;
    public UILabel      m_Type1Count;
    public UISprite     m_Type2Icon;


    private UIPanel m_WindowPanel;

    private MsgBoxEvent m_BoxEvent;


    protected override void InitWindow()
    {
        m_WindowPanel = GetComponent<UIPanel>();
    }

    
    /// <summary>
    /// Sends false, clears the callback and destroys the box, returning true so the back key counts
    /// as handled.
    /// </summary>
    public override bool AndroidBackBtn()
    {
        if (m_BoxEvent != null)
        {
            m_BoxEvent(false);
        }
        m_BoxEvent = null;

        Global.WindowMgr.DecPopupCount(this);
        NGUITools.Destroy(gameObject);
        return true;
    }

    public override void OnActive(bool bActive)
    {
        base.OnActive(bActive);

        if (bActive == false)
        {
            Global.WindowMgr.DecPopupCount(this);
            Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.MsgBoxCash);
        }
        else
        {
            m_WindowPanel.depth = Global.WindowMgr.IncPopupCount(this);
            Global.WindowMgr.AddDisplayPopup(EWINDOW_ID.MsgBoxCash, this);
        }
    }

	public void CreateMsgBox (string TitleText, ECASH_TYPE cashType, int value, MsgBoxEvent BoxEvent)
	{
        m_TextLabel.text = TitleText;

        // An unknown type only logs an error and leaves the rows and icon as they were, while the
        // callback is still stored below.
        switch(cashType)
        {
            case ECASH_TYPE.Coin:
                CheckType(1);
                // MakePixelPerfect after each sprite swap sizes the icon to the new sprite.
                Global.DataMgr.SetAtlasSprite(1, m_Type1Icon);
                m_Type1Icon.MakePixelPerfect();
                m_Type1Count.text = value.ToString();            
                break;

            case ECASH_TYPE.ItemUndo:
                CheckType(1);
                Global.DataMgr.SetAtlasSprite(3, m_Type1Icon);
                m_Type1Icon.MakePixelPerfect();
                m_Type1Count.text = value.ToString();
                break;

            case ECASH_TYPE.ItemUpgrade:
                CheckType(1);
                Global.DataMgr.SetAtlasSprite(4, m_Type1Icon);
                m_Type1Icon.MakePixelPerfect();
                m_Type1Count.text = value.ToString();
                break;

            case ECASH_TYPE.ItemClean:
                CheckType(1);
                Global.DataMgr.SetAtlasSprite(5, m_Type1Icon);
                m_Type1Icon.MakePixelPerfect();
                m_Type1Count.text = value.ToString();
                break;

            default:
                Debug.LogErrorFormat("out of range... cashtype: {0}", cashType.ToString());
                break;
        }


        m_BoxEvent = BoxEvent;
    }

    /// <summary>
    /// Type 1 shows the first row and hides the second, 2 does the reverse, 3 hides both, and any
    /// other value changes nothing. Checking activeSelf means SetActive runs only when the state
    /// actually changes.
    /// </summary>
    public void CheckType(int Type)
    {
        switch (Type)
        {
            case 1:
                if (m_Type1.activeSelf == false)
                {
                    m_Type1.SetActive(true);
                }
                if (m_Type2.activeSelf)
                {
                    m_Type2.SetActive(false);
                }
                break;
            case 2:
                if (m_Type1.activeSelf)
                {
                    m_Type1.SetActive(false);
                }
                if (m_Type2.activeSelf == false)
                {
                    m_Type2.SetActive(true);
                }
                break;
            case 3:
                if (m_Type1.activeSelf)
                {
                    m_Type1.SetActive(false);
                }
                if (m_Type2.activeSelf)
                {
                    m_Type2.SetActive(false);
                }
                break;
        }
    }

    public void OnBtnOK ()
	{

        SetActiveWindow(false);
        if (m_BoxEvent != null)
        {
            m_BoxEvent(true);
        }
        // As in AndroidBackBtn, the callback is cleared after its call, so the box keeps no
        // reference to it once it has reported.
        m_BoxEvent = null;
        NGUITools.Destroy(gameObject);
	}
}
