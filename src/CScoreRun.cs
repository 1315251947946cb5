/*
 * Base class for scoring rules. Create returns CScoreRunDef for DEF; for any other type it logs a
 * warning and returns null, so callers must check the result.
 */
using UnityEngine;

public abstract class CScoreRun
{
    #region Member Variables
    protected CScoreAction       m_ParentScoreAction;
    #endregion

    public abstract void Init();
    public abstract int AddScoreFromSum(int PanNumIdx);
    public abstract bool EndGame();


    public static CScoreRun Create(ESCORE_RUN_TYPE eType, CScoreAction Parent)
    {
        if (ESCORE_RUN_TYPE.DEF == eType) {
            return new CScoreRunDef(Parent);
        }
        Debug.LogWarning("Out of Range... ESCORE_RUN_TYPE: " + eType.ToString());
        return null;
    }    
}
