/*
 * Shows a modal message with either an OK button or a Yes/No pair, reports the choice through a
 * MsgBoxEvent callback and then destroys itself. Activation takes a panel depth and a
 * display-stack slot from Global.WindowMgr, and deactivation gives both back. When a cool time is
 * set, a once-per-second coroutine appends the remaining whole seconds to the text. When that
 * reaches zero, the coroutine closes the box as if No had been chosen.
 */
using UnityEngine;
using System.Collections;

public class CMsgBox : CWindow
{
	public UIButton m_YesButton;
	public UIButton m_NoButton;
	public UIButton m_OkButton;
	public UILabel m_TextLable;
    private UIPanel m_WindowPanel;

    private MsgBoxEvent m_BoxEvent;
    private float m_CoolTime;
    private float m_CoolStartTime;
    private string m_BoxText;
    private bool m_bPopDisplayStack;

    /// <summary>
    /// ResizeHeight subtracts the font size from this ceiling to get the label height above which
    /// the background grows.
    /// </summary>
    private int m_iMaxTextLabelSize = 182;

	protected override void InitWindow()
	{
        m_WindowPanel = GetComponent<UIPanel>();
    }

    private void PopDisplayStack()
    {
        // The flag limits the display-stack pop to one per box, however many times deactivation is
        // reported.
        if (m_bPopDisplayStack == false)
        {
            Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.MsgBox);
            m_bPopDisplayStack = true;
        }
    }

    /// <summary>
    /// The back key counts as a refusal: the callback gets false and is then cleared, and returning
    /// true reports the key as handled.
    /// </summary>
    public override bool AndroidBackBtn()
    {
        // callback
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
            PopDisplayStack();
        }
        else
        {
            m_WindowPanel.depth = Global.WindowMgr.IncPopupCount(this);
            Global.WindowMgr.AddDisplayPopup(EWINDOW_ID.MsgBox, this);
            // A zero cool time means no countdown; the three-argument CreateMsgBox leaves it at
            // its default of zero.
            if (m_CoolTime != 0.0f)
            {
                StartCoroutine("Coroutine_Time");
            }
        }
    }

    public int GetDepth()
    {
        return m_WindowPanel.depth;
    }

    public void SetDepth(int Depth)
    {
        m_WindowPanel.depth = Depth;
    }

    public void CreateMsgBox(string BoxText,EMSG_BOX_STYLE BoxStyle, MsgBoxEvent BoxEvent)
    {
        m_TextLable.text = BoxText;
        m_BoxEvent = BoxEvent;
        m_YesButton.gameObject.SetActive(false);
        m_NoButton.gameObject.SetActive(false);
        m_OkButton.gameObject.SetActive(false);
        if (BoxStyle == EMSG_BOX_STYLE.OK)
        {
            m_OkButton.gameObject.SetActive(true);
        }
        else
        {
            m_YesButton.gameObject.SetActive(true);
            m_NoButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Also stores the undecorated text and the start time so the countdown can rebuild the label
    /// on each tick. If the box is already active, the countdown restarts and measures from this
    /// call.
    /// </summary>
    public void CreateMsgBox(string BoxText, float CoolTime, EMSG_BOX_STYLE BoxStyle, MsgBoxEvent BoxEvent)
    {
        m_BoxText =BoxText;
        m_TextLable.text = BoxText;
        m_BoxEvent = BoxEvent;
        m_YesButton.gameObject.SetActive(false);
        m_NoButton.gameObject.SetActive(false);
        m_OkButton.gameObject.SetActive(false);
        m_CoolTime = CoolTime;
        m_CoolStartTime = Time.time;

        if (BoxStyle == EMSG_BOX_STYLE.OK)
        {
            m_OkButton.gameObject.SetActive(true);
        }
        else
        {
            m_YesButton.gameObject.SetActive(true);
            m_NoButton.gameObject.SetActive(true);
        }

        if (IsActive())
        {
            StopCoroutine("Coroutine_Time");
            StartCoroutine("Coroutine_Time");
        }

	}


    public void OnBtnYes()
    {
		// Each button hides the box, runs the callback and then destroys the box; Yes and OK both
		// pass true.
		SetActiveWindow(false);
        if (m_BoxEvent != null)
        {
            m_BoxEvent(true);
        }
        NGUITools.Destroy(gameObject);
    }

    public void OnBtnNo()
    {

        SetActiveWindow(false);
        if (m_BoxEvent != null)
        {
            m_BoxEvent(false);
        }
        NGUITools.Destroy(gameObject);
    }

    public void OnBtnOK()
    {
        SetActiveWindow(false);
        if (m_BoxEvent != null)
        {
            m_BoxEvent(true);
        }
        NGUITools.Destroy(gameObject);
    }


    IEnumerator Coroutine_Time()
	{
        WaitForSeconds Wait = new WaitForSeconds(1);
        while (true){
            // With a cool time of 10 set at time 100, the label at time 103.4 ends in "(6)". Once
            // the time reaches 110, the box closes and the callback gets false.
            float LeftTime = m_CoolTime - (Time.time - m_CoolStartTime);
			m_TextLable.text = string.Format("{0} ({1})", m_BoxText, Mathf.FloorToInt(LeftTime));
            if (LeftTime <= 0.0f)
            {
                SetActiveWindow(false);
                if (m_BoxEvent != null)
                {
                    m_BoxEvent(false);
                }
                NGUITools.Destroy(this.gameObject);
                yield break;
            }
            yield return Wait;
        }
	}

    public void ResizeHeight()
    {
        // With fontSize 30 the threshold is 182 - 30 = 152. A label whose height and localSize.y
        // are 200 exceeds it, so the sprite grows by (200 - 152) + 30 = 78.
        var iresizevalue = m_iMaxTextLabelSize - m_TextLable.fontSize;
        if (m_TextLable.height > iresizevalue)
        {
            var sub = m_TextLable.localSize.y - iresizevalue;
            // Only the first UISprite found among the children is resized; without one, nothing
            // changes.
            var sprite = this.GetComponentInChildren<UISprite>();
            if (null != sprite)
            {
                sprite.height = (int)(sprite.height + sub + m_TextLable.fontSize);
            }
        }
    }

}
