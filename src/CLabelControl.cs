/*
 * Fills the attached UILabel with interface text looked up by a numeric text ID. A label with a
 * nonzero ID in the inspector is filled once in Start, and then this component removes itself. A
 * label with ID 0 keeps the component, so SetInterFaceText and UpdateText can still be called on
 * it later.
 */
using UnityEngine;

public class CLabelControl : MonoBehaviour
{
    private UILabel     m_Label;
    
    public int          m_InterfaceTextID = 0;
	// Use this for initialization
	void Start () 
    {
        m_Label = gameObject.GetComponent < UILabel>();
        if (m_Label != null)
        {
            // The text is set even when the ID is 0. Only a nonzero ID destroys the component, so
            // a label left at 0 stays controllable.
            m_Label.text = Global.DataMgr.GetInterFaceText(m_InterfaceTextID);
            if(m_InterfaceTextID != 0)
                Destroy(GetComponent<CLabelControl>());
        }
        else
        {
            Debug.LogError("m_Label == null");
        }
	}

    public void SetInterFaceText(int InterfaceTextID)
    {
        m_InterfaceTextID = InterfaceTextID;

        if (m_Label == null)
        {
            m_Label = gameObject.GetComponent<UILabel>();
        }

        // An ID of 0 is stored but leaves the current text unchanged.
        if (m_Label != null && m_InterfaceTextID != 0)
        {
            m_Label.text = Global.DataMgr.GetInterFaceText(InterfaceTextID);
        }
    }

    /// <summary>
    /// 刷新文本（适配语言本地化字体不同）
    /// </summary>
    public void UpdateText()
    {
        if (m_Label != null)
        {
            m_Label.text = Global.DataMgr.GetInterFaceText(m_InterfaceTextID);
        }
    }

}
