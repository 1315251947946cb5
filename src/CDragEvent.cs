/*
 * Forwards drag and click events on this object to the parent window as messages that the parent
 * may leave unhandled.
 */
using UnityEngine;

public class CDragEvent : MonoBehaviour 
{
    public CWindow      m_Parent;
    
    void OnDrag(Vector2 delta)
    {
        m_Parent.SendMessage("OnDragChild", delta,SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 点击按钮事件转发
    /// </summary>
    void OnClick()
    {
        m_Parent.SendMessage("OnOnClickChild", SendMessageOptions.DontRequireReceiver);
    }
}
