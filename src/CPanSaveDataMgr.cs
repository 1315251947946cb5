/*
 * Keeps the board and its restore snapshots between sessions, as a BinaryFormatter blob in Base64
 * stored in PlayerPrefs under PanSaveData. LoadData creates mPanSaveData, which the accessors and
 * SaveData then use, so it has to run first; empty or unreadable saved text gives a fresh record
 * with score 0 and returns false. SaveData copies every board cell and every snapshot into the
 * record and stores it, but does nothing after EndGame until PlayGame clears the flag. EndGame
 * marks all cells INVALID_VALUE, drops the snapshots and stores an empty string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

/// <summary>
/// Marked Serializable so BinaryFormatter can write it inside CPanSaveData; one snapshot of the
/// board, indexed [row, column].
/// </summary>
[Serializable]
public class CRestorePan
{
	public int[,] restorePan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];
}

public class CPanSaveDataMgr
{
    public static readonly string SaveKeyName = "PanSaveData";

    private CPanSaveData mPanSaveData = null;

    // 점수
    public int Score
    {
        get { return mPanSaveData.mScore; }
        set { mPanSaveData.mScore = value; }
    }

    // 이전 판 상태 가져오기
    public int GetNumTableIdx(int y, int x)
    {
        // Row first, then column, matching how SaveData fills Pan.
        return mPanSaveData.Pan[y, x];
    }

    // 이전 판 복원 가져오기
    public CRestorePan[] GetRestorePan()
    {
        return mPanSaveData.RestorePan;
    }

    // 이전 판 복원 데이터 읽기
    public bool LoadData()
    {
        // 처음 데이터가 하나도 없는지 체크
        var saveDataText = PlayerPrefs.GetString(SaveKeyName);

        // EndGame stores an empty string, so a finished game also loads as a fresh record and
        // returns false.
        if (string.IsNullOrEmpty(saveDataText)) // 데이터가 저장되어 있지 않는경우
        {
            mPanSaveData = new CPanSaveData();
            mPanSaveData.mScore = 0;

            return false;
        }

        try
        {
            var binaryFormatter = new BinaryFormatter();
            // Text that is not Base64 makes FromBase64String throw, which the catch below handles
            // like missing data.
            using (var memStream = new MemoryStream(Convert.FromBase64String(saveDataText)))
            {
                mPanSaveData = (CPanSaveData)binaryFormatter.Deserialize(memStream);
            }
        }
        catch (Exception e)
        {
            Debug.LogFormat("LoadData... {0}", e.Message);
            mPanSaveData = new CPanSaveData();
            mPanSaveData.mScore = 0;
            return false;
        }

        return true;
    }

    // 이전 판 복원 상태 저장
    public void SaveData(CPanArray[] pans, List<int[,]> listRestorePan)
    {
        // After EndGame the board is not stored again until PlayGame runs.
        if(IsClearState) { return; }

        for (var i = 0; i < GlobalValue.MaxVerticalLine; ++i)
        {
            for (var k = 0; k < GlobalValue.MaxHorizontalLine; ++k)
            {
                // pans must have MaxVerticalLine rows of at least MaxHorizontalLine cells, or the
                // index throws.
                mPanSaveData.Pan[i, k] = pans[i][k].numTableIdx;
            }
        }

        // The snapshot array is rebuilt on each save with one entry per list item; an empty list
        // stores an empty array.
        mPanSaveData.RestorePan = new CRestorePan[listRestorePan.Count];

        for (var i = 0; i < listRestorePan.Count; ++i)
        {
            mPanSaveData.RestorePan[i] = new CRestorePan();

            for (var k = 0; k < GlobalValue.MaxVerticalLine; ++k)
            {
                for (var h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
                {
                    mPanSaveData.RestorePan[i].restorePan[k, h] = listRestorePan[i][k, h];
                }
            }
        }

        // 바이너리화 및 base64 변환. - 바이너리 직렬화 및 직렬화
        // 바이너리때문에 바이너리 인코딩 타입으로 변경 - UTF8, ASCII or 인코딩 타입 변경 원인이 바이너리 바이트를 캐스팅하다 데이터가 틀어지는 문제 발생
        try
        {
            var binaryFormatter = new BinaryFormatter();

            using (var memStream = new MemoryStream())
            {
                binaryFormatter.Serialize(memStream, mPanSaveData);

                var base64Data = Convert.ToBase64String(memStream.GetBuffer());

                PlayerPrefs.SetString(SaveKeyName, base64Data);
                PlayerPrefs.Save();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogFormat("RestorePan SaveData {0}", e.Message);
        }
    }

    // -----
    // 이전 판 복원 데이터 저장
    // -----
    #region SaveData

    bool IsClearState { get; set; }

    // 게임 실행
    public void PlayGame()
    {
        // Allows SaveData to store again after an EndGame.
        IsClearState = false;
    }

    // 끝난 상태 기록
    public void EndGame()
    {
        for (var i = 0; i < GlobalValue.MaxVerticalLine; ++i)
        {
            for (var k = 0; k < GlobalValue.MaxHorizontalLine; ++k)
            {
                mPanSaveData.Pan[i, k] = GlobalValue.INVALID_VALUE;
            }
        }

        mPanSaveData.RestorePan = null;

        // The empty string sends the next LoadData down its no-data path.
        PlayerPrefs.SetString(SaveKeyName, "");
        PlayerPrefs.Save();

        IsClearState = true;
    }

    #endregion
}
