/*
 * Bundles the score, the board grid (vertical index first) and the restore boards into one
 * serializable object.
 */
using System;
using UnityEngine;
[System.Serializable]
public class CPanSaveData{
    public int mScore;
    public int[,] Pan = new int[GlobalValue.MaxVerticalLine,GlobalValue.MaxHorizontalLine];
    public CRestorePan[] RestorePan;
}
