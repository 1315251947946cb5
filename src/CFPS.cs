/*
 * Shows a smoothed frame rate every frame; HideFps and ShowFps toggle both the display and these
 * updates.
 */
using UnityEngine;

public class CFPS : MonoBehaviour
{
	public GameObject m_FpsUI;
	public UILabel m_LabelFPS;

	private float deltaTime = 0.0f;
	private float fps = 0.0f;

	void Update()
	{
		if (m_LabelFPS != null)
		{
			// Moves the average 10% toward this frame's time: 0.02 and 0.03 give 0.021, which is
			// shown as 48.
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
			fps = 1.0f / deltaTime;

			m_LabelFPS.text = string.Format("{0:0.}", fps);
		}
	}

	public void HideFps()
	{
		enabled = false;

		if (m_FpsUI && m_FpsUI.activeSelf)
		{
			m_FpsUI.SetActive(false);
		}
	}

	public void ShowFps()
	{
		enabled = true;

		if (m_FpsUI && !m_FpsUI.activeSelf)
		{
			m_FpsUI.SetActive(true);
		}
	}
}
