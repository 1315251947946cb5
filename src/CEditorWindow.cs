/*
 * A CWindow subclass that holds a popup list and its label, and whose public handler methods all
 * have empty bodies, so calling them has no effect.
 */
using UnityEngine;


public class CEditorWindow : CWindow
{
	public UIPopupList m_Popup;
	public UILabel m_PopupLabel;

	private int SelectNumber;

	protected override void InitWindow()
    {

	}
	public void OnWindowClose()
	{
	}
	public void OnPopupOnValueChange()
	{
	}

    public void OnCreate()
    {
    }	

    public void OnGameOver()
    {
    }

    public void OnClear()
    {
    }

	public void OnGoldUp()
	{
	}

}
