/*
 * Registers itself as Global.ScoreAction, builds a CScoreRun for the chosen mode, and forwards
 * game start, sum scoring and end checks to it.
 */
using UnityEngine;

public sealed class CScoreAction : MonoBehaviour
{

    public CScoreRun m_Run;
    /// <summary>
    /// 得点計算モード
    /// </summary>
    public ESCORE_RUN_TYPE m_RunType;

    /// <summary>
    /// 起動時
    /// </summary>
    void Awake()
    {
        Global.ScoreAction = this;
        // Until Awake runs, m_Run is null, so PlayGame, AddScoreFromSum and EndGame must come
        // after it.
        m_Run = CScoreRun.Create(
            //ゲームの得点計算種類
            m_RunType,
            //RUNに渡す
            this
            );
    }
    /// <summary>
    /// 終了時
    /// </summary>
    void OnDestroy()
    {
        // Clearing the shared reference keeps it from pointing at this destroyed component.
        Global.ScoreAction = null;

    }
    /// <summary>
    /// ゲームのスタート
    /// </summary>
    public void PlayGame()
    {
        m_Run.Init();
    }
    /// <summary>
    /// 得点の取得（プログレスより）
    /// </summary>
    /// <param name="PanNumIdx">グリッドから見るパネル配列の番号</param>
    public int AddScoreFromSum(int PanNumIdx)
    {
        return m_Run.AddScoreFromSum(PanNumIdx);
    }
    /// <summary>
    /// ゲーム終了のお知らせ
    /// </summary>
    public bool EndGame()
    {
       return m_Run.EndGame();
    }
}
