/*
 * Registers the first-created root in Global.WindowMgr.Win_Root during Awake and destroys later
 * copies, so the references below come from one instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 窗口接入
/// </summary>
public class CWindowRoot : MonoBehaviour
{
    //整体UI根节点
    public UIRoot m_UiRoot;
    //非UI的渲染UI相机
    public UICamera m_UICamera;
    //UI相机
    public Camera m_UICamera2D;
    //除去必然渲染的主UI之外UI根节点
    public GameObject m_MainUIRoot;
    //loading窗口
    public GameObject m_LoadingWindow;
    //信息提示框
    public GameObject m_MsgBox_Prefab;
    //信息提示框缓存
    public GameObject m_MsgBoxCash;

    void Awake()
    {
        //处理根窗口
        if (Global.WindowMgr.Win_Root != null)
        {
            // Later copy: its whole GameObject goes, and return keeps the existing registration.
            GameObject.Destroy(this.gameObject);
            return;
        }
        // Registering here is what makes later copies destroy themselves.
        Global.WindowMgr.Win_Root = this;
        DontDestroyOnLoad(this);
    }
}
