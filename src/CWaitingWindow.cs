/*
 * Drives the single lobby waiting overlay. Each Play variant shows it and sets the spinner, the
 * input-blocking collider, the backdrop and an optional notice, and Stop hides it either now or
 * after a delay. The timed variants share m_WaitingTime and run polled coroutines. PlayWaitTime
 * stores a callback that, at the deadline, is either invoked directly or handed to a message box
 * instead of hiding the window. StopWaitingTime clears that callback and stops every coroutine on
 * this component, so Play, PlayCloseTimer, Stop and a new PlayWaitTime cancel any pending timeout.
 * Stop restores the panel depth that InitWindow records.
 */
using System.Collections;
using UnityEngine;

public class CWaitingWindow : CWindow
{
	public float m_fClientEndTime = 0f;
	
	public UISprite m_Circle;
	public GameObject m_Collider;
	public GameObject m_Back;
	public UILabel m_Label;

	private MsgBoxEvent m_CallEndWaiting;
	/// <summary>
	/// Holds a duration in PlayCloseTimer but an absolute Time.time deadline in PlayWaitTime and in
	/// delayed Stop.
	/// </summary>
	private float m_WaitingTime;
	private EMSG_BOX_STYLE m_MsgBoxStyle;

	public UIPanel m_Panel;
	private int m_DefaultDepth;

	protected override void InitWindow()
	{
		// Only the first instance registers itself and records its default depth; later instances
		// leave the registered one in place.
		if (Global.WindowMgr.WaitingWindow != null)
            return;

		Global.WindowMgr.WaitingWindow = this;

		m_DefaultDepth = m_Panel.depth;
	}

	protected override void Start()
	{
		Stop();

		StopCoroutine("Coroutine_ClientEndTime");
	}

	public void Play(bool bCircleActive = true, bool bCollider = true, bool bBack = false, string StrNotice = null)
	{
		gameObject.SetActive(true);
		m_Circle.gameObject.SetActive(bCircleActive);
		m_Collider.SetActive(bCollider);

		if (m_Label != null)
		{
			if (StrNotice != null)
			{
				m_Label.text = StrNotice;

				if (m_Label.gameObject.activeSelf == false)
				{
					m_Label.gameObject.SetActive(true);
				}
			}
			else
			{
				m_Label.text = "";

				if (m_Label.gameObject.activeSelf == true)
				{
					m_Label.gameObject.SetActive(false);
				}
            }
        }


        GlobalUtill.GameObjectActive(m_Back, bBack);

		// Runs after the overlay is set up, cancelling any earlier timeout, close timer or delayed
		// stop.
		StopWaitingTime();
	}

	public void PlayCloseTimer(bool bCircleActive = true, bool bCollider = true, bool bBack = false, string StrNotice = null, float CloseTime = 0)
	{
		gameObject.SetActive(true);
		m_Circle.gameObject.SetActive(bCircleActive);
		m_Collider.SetActive(bCollider);

		if (m_Label != null)
		{
			if (StrNotice != null)
			{
				m_Label.text = StrNotice;

				if (m_Label.gameObject.activeSelf == false)
				{
					m_Label.gameObject.SetActive(true);
				}
			}
			else
			{
				m_Label.text = "";

				if (m_Label.gameObject.activeSelf == true)
				{
					m_Label.gameObject.SetActive(false);
				}
			}
		}


		// Cancels any earlier timeout or delayed stop, as Play does. A CloseTime of 0 starts no
		// timer, so the overlay stays until something stops it.
		StopWaitingTime();
		m_WaitingTime = CloseTime;
		if(m_WaitingTime != 0)
		{
			StartCoroutine("Co_CloseTimer");
		}
		GlobalUtill.GameObjectActive(m_Back, bBack);
	}
	IEnumerator Co_CloseTimer()
	{
		// The delay is read as soon as the coroutine starts, so a later change to m_WaitingTime
		// does not alter it.
		yield return new WaitForSeconds(m_WaitingTime);

		if(gameObject.activeSelf == true)
		{
			Stop();
		}
	}

	public void SetDepth(int Depth)
	{
		m_Panel.depth = Depth;
	}
	public void SetDefaultDepth()
	{
		m_Panel.depth = m_DefaultDepth;
	}
	public void PlayWaitTime(MsgBoxEvent CallEndWaiting, EMSG_BOX_STYLE MsgBoxStyle, float WaitingTime = 10.0f)
	{
		StopWaitingTime();

		gameObject.SetActive(true);

		m_CallEndWaiting = CallEndWaiting;
		m_MsgBoxStyle = MsgBoxStyle;
		// For example, a call at Time.time 5 with the default 10 gives a deadline of 15, checked
		// every 0.1 seconds.
		m_WaitingTime = Time.time + WaitingTime;
		StartCoroutine("Co_WaitingTime");
	}

	public void PlayWaitTime(MsgBoxEvent CallEndWaiting, bool bCircleActive = true, bool bCollider = true, string StrNotice = null, float MinWaitingTime = 10.0f, float MaxWaitingTime = 10.0f)
	{
		StopWaitingTime();

		gameObject.SetActive(true);
		m_Circle.gameObject.SetActive(bCircleActive);
		m_Collider.SetActive(bCollider);

		if (StrNotice != null)
		{
			m_Label.text = StrNotice;

			if (m_Label.gameObject.activeSelf == false)
			{
				m_Label.gameObject.SetActive(true);
			}
		}
		else
		{
			m_Label.text = "";

			if (m_Label.gameObject.activeSelf == true)
			{
				m_Label.gameObject.SetActive(false);
			}
		}

		m_CallEndWaiting = CallEndWaiting;
		m_MsgBoxStyle = EMSG_BOX_STYLE.UNKNOWN;
		// With both defaults at 10 the deadline is fixed; otherwise it falls anywhere in the
		// range, both ends included.
		m_WaitingTime = Time.time + Random.Range(MinWaitingTime, MaxWaitingTime);
		StartCoroutine("Co_WaitingTime");
	}

	public void Stop(float WaitingTime = 0.0f)
	{
		if (0.0f == WaitingTime)
		{
			gameObject.SetActive(false);

			StopWaitingTime();
		}
		else
		{
			StopWaitingTime();
			m_WaitingTime = Time.time + WaitingTime;
			StartCoroutine("Co_Stop_WaitingTime");
		}
		// Depth is reset at once, even when hiding is delayed.
		m_Panel.depth = m_DefaultDepth;
    }

	private void StopWaitingTime()
	{
		if (m_CallEndWaiting != null)
		{
			m_CallEndWaiting = null;
		}

		StopAllCoroutines();
	}

	private IEnumerator Co_WaitingTime()
	{
		WaitForSeconds Wait = new WaitForSeconds(0.1f);

		while (true)
		{
			if (m_WaitingTime <= Time.time)
			{
				// When a callback is set the overlay stays visible, and the message box or the
				// callback decides what follows.
				if (m_CallEndWaiting != null)
				{
					if(m_MsgBoxStyle != EMSG_BOX_STYLE.UNKNOWN)
					{
						Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(1200), m_MsgBoxStyle, this, m_CallEndWaiting);
					}
                    else
                    {
                        m_CallEndWaiting.Invoke(true);
                    }
				}
				else
				{
					gameObject.SetActive(false);

					StopWaitingTime();
				}

				break;
			}

			yield return Wait;
		}
	}

	private IEnumerator Co_Stop_WaitingTime()
	{
		WaitForSeconds Wait = new WaitForSeconds(0.1f);

		while (true)
		{
			if (m_WaitingTime <= Time.time)
			{
				gameObject.SetActive(false);

				StopWaitingTime();
				break;
			}

			yield return Wait;
		}
	}
}
