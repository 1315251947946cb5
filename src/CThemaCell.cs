/*
 * Shows one theme in a reusable scroll list and handles choosing it. UpdateData reads the theme
 * index from CThemaCellData. It shows the lock sprite when the theme is not open, takes the name
 * from interface text 500 plus the index, and highlights the saved selected theme. OnBtnSelect
 * reads the lock sprite's state as set by the last UpdateData. A locked theme gets an OK message
 * box. Any other theme apart from the current one gets a yes/no box, and a yes saves the choice
 * and refreshes the models, the play button and the theme list.
 */
using UnityEngine;

//选取主题界面，一个主题的cell
public class CThemaCell : UIReuseScrollViewCell
{
    /// <summary>
    /// Colour of unselected names: grey with each channel at 138/255, about 0.54.
    /// </summary>
    private static Color defColor = new Color(138.0f / 255.0f, 138.0f / 255.0f, 138.0f / 255.0f);
    private static Color selColor = new Color(1, 0.693f, 8 / 255.0f);

    public UIButton BtnIcon = null;
    public UISprite SprLock = null;
    public UISprite SprSelect = null;
    public UILabel ThemaName;

    //当前cell的主题序号
    int ThemaIdx = 0;


    public override void UpdateData(IReuseCellData CellData)
    {
        CThemaCellData _CellData = CellData as CThemaCellData;
        if (null == _CellData)
        {
            Debug.LogError("ThemaCellData == null");
            return;
        }

        ThemaIdx = _CellData.ThemaIndex;

        //判断该主题是否开放
        if (Global.userDataMgr.userSaveDataThemaStep.IsOpenThema(ThemaIdx))
        {
            // SetActive is called only when the state actually differs.
            if (SprLock.gameObject.activeSelf)
                SprLock.gameObject.SetActive(false);
        }
        else
        {
            if (!SprLock.gameObject.activeSelf)
                SprLock.gameObject.SetActive(true);
        }

        // For example, theme index 3 reads text ID 503.
        ThemaName.text = Global.DataMgr.GetInterFaceText(500+ThemaIdx);

        //显示当前选中项
        if (Global.userDataMgr.userSaveData.SelectThemaIdx == ThemaIdx)
        {
            ThemaName.color = selColor;
            if (!SprSelect.gameObject.activeSelf)
                SprSelect.gameObject.SetActive(true);
        }
        else
        {
            ThemaName.color = defColor;
            if (SprSelect.gameObject.activeSelf)
                SprSelect.gameObject.SetActive(false);
        }
    }

    public void OnBtnSelect()
    {
        if (SprLock.gameObject.activeSelf )
        {
            // Interface text 850 is a format string, and it receives the theme index as {0}.
            string str = string.Format(Global.DataMgr.GetInterFaceText(850), ThemaIdx); 
            Global.WindowMgr.CreateMsgBox(str, EMSG_BOX_STYLE.OK);
            return;
        }

        // Choosing the theme that is already selected does nothing.
        if (Global.userDataMgr.userSaveData.SelectThemaIdx != ThemaIdx)
        {
            string strText = Global.DataMgr.GetInterFaceText(851);

            Global.WindowMgr.CreateMsgBox(strText, EMSG_BOX_STYLE.YES_NO, null, (bYes) =>
            {
                if(bYes)
                {
                    Global.userDataMgr.userSaveData.SelectThemaIdx = ThemaIdx;
                    //刷新捕食者动画
                    Global.PanMgr.ResetModelAll();
                    //刷新游玩按钮广告动画 
                    Global.PanMgr.PlayGameAndShowRewardVideoMsgBox();
                    //刷新主题列表状态
                    CThemaWindow window = Global.WindowMgr.GetActiveWindow<CThemaWindow>(EWINDOW_ID.ThemaWindow);
                    // The theme window may be null here, and then the list is not refreshed.
                    if (window != null)
                        window.UpdateDataCell();
                }
            });
        }
    }
}
