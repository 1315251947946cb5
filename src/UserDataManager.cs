/*
 * Keeps player progress in two serializable objects: UserSaveData holds coins, items, per-theme
 * best scores and ad times, and UserSaveDataThemaStep holds which themes are open and how far each
 * has progressed. UserDataManager stores each one as a base64 BinaryFormatter blob under its own
 * PlayerPrefs key and can hand the same text to the cloud manager. LoadData must run first,
 * because both objects stay null until then.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

//사용자가 획득한 데이터를 저장한다.
[Serializable]
public class UserSaveDataThemaStep
{
    /// <summary>
    /// Maps a theme index to the furthest step reached in it. A theme counts as open when its key
    /// is present, and newly opened themes start at step 1.
    /// </summary>
    public Dictionary<int, int> OpenThemaStep = new Dictionary<int, int>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this only suits a new instance with an empty
    /// dictionary; ClearData clears first for that reason.
    /// </summary>
    public void InitFirstData()
    {
        //0번 쉬운 테마를 무조건 오픈한다.
        OpenThemaStep.Add(0, 1);
    }
    //ThemaIdx 현재 테마idx, numTableIdx 테마에서 진행중인 단계
    public void CheckThemaStep(int ThemaIdx, int numTableIdx)
    {
        // ThemaIdx must already be a key, or the indexer throws. The step only rises: a stored 3
        // with numTableIdx 5 becomes 5, while 3 or lower changes nothing.
        if (OpenThemaStep[ThemaIdx] < numTableIdx)
        {
            OpenThemaStep[ThemaIdx] = numTableIdx;
            //현재 메인창 테마의 단계를 업뎃시킨다.
            CMainMenuWindow MainMenu = Global.WindowMgr.GetActiveWindow<CMainMenuWindow>(EWINDOW_ID.MainMenuWindow);
            if (MainMenu != null)
                MainMenu.UpdateThemaStepProgress(numTableIdx);

            SThemaInfo? info = Global.DataMgr.GetThemaInfo(ThemaIdx);
            if (info != null)
            {
                // Reaching the second-to-last step or beyond counts as finishing the theme: with
                // Max 10, step 9 unlocks the achievement for this theme index, but only if the
                // game service is signed in at that moment.
                if (numTableIdx >= (info.Value.Max - 1))
                {
                    if (Global.GameServiceMgr.IsAuthenticated)
                        Global.GameServiceMgr.UnlockAchievment(ThemaIdx);
                }
            }
        }
    }

    public void ClearData()
    {
        OpenThemaStep.Clear();
        OpenThemaStep.Add(0, 1);
    }

    public bool IsOpenThema(int ThemaIdx)
    {
        if (OpenThemaStep.ContainsKey(ThemaIdx))
            return true;

        return false;
    }

    //SelectThemaIdx 현재 선택한 테마idx
    public bool CheckOpenThema(int SelectThemaIdx)
    {
        // Opens the theme after the selected one and returns true only when it is newly opened.
        // With ThemaMax 4, selecting 3 targets 4 and returns false; selecting 1 opens theme 2 and
        // returns true, and selecting 1 again returns false.
        int TargetThemaIdx = SelectThemaIdx + 1;
        if (TargetThemaIdx >= Global.DataMgr.ThemaMax)
            return false;

        if (OpenThemaStep.ContainsKey(TargetThemaIdx))
            return false;
        
            OpenThemaStep.Add(TargetThemaIdx, 1);
        return true;
    }
}

//사용자가 획득한 데이터를 저장한다.
[Serializable]
public class UserSaveData
{
    private static readonly float SAVE_DATA_VERSION = 0.1f;

    //! Private Data
    private string SaveTime;
    public int Coin;

    public bool IsTutorialComplete;

    public int SelectThemaIdx; // index of progress in thema page, defalt 0 start

    /// <summary>
    /// The ad cooldown end times are stored as DateTime.ToString text; LoadData parses them back
    /// with TryParse.
    /// </summary>
    public string ADinterstitialTime;
    public string ADrewardVideoTime;

    /// <summary>
    /// BinaryFormatter serializes a Dictionary together with its comparer, so this comparer must be
    /// Serializable or saving Items would throw.
    /// </summary>
    [Serializable]
    class ItemTypeComparer : IEqualityComparer<EITEM_TYPE>
    {
        public bool Equals(EITEM_TYPE x, EITEM_TYPE y)
        {
            return x == y;
        }

        public int GetHashCode(EITEM_TYPE obj)
        {
            return (int)obj;
        }
    }

    public float Version = SAVE_DATA_VERSION;
    public Dictionary<int, int> BestScores = new Dictionary<int, int>();
    public Dictionary<EITEM_TYPE, int> Items = new Dictionary<EITEM_TYPE, int>(new ItemTypeComparer());

    public void SaveDateTime()
    {
        SaveTime = DateTime.Now.ToString();
    }

    /// <summary>
    /// DateTime.Parse throws if SaveTime is null or is not date text, for example after ClearData
    /// and before the next save stamps it.
    /// </summary>
    public DateTime GetSaveDateTime()
    {
        return DateTime.Parse(SaveTime);
    }

    /// <summary>
    /// Ensures Items is not null after deserialization and rebuilds it with the same comparer.
    /// </summary>
    public void LoadCheckData()
    {
        if (Items == null)
            Items = new Dictionary<EITEM_TYPE, int>(new ItemTypeComparer());
    }

    /// <summary>
    /// Clears before adding so the three Add calls cannot hit duplicate keys. IsTutorialComplete
    /// and the ad time strings are left unchanged.
    /// </summary>
    public void ClearData()
    {
        SaveTime = "";
        Coin = 0; // 시작하면서 보상한다.
        SelectThemaIdx = 0;

        BestScores.Clear();
        Items.Clear();
        Items.Add(EITEM_TYPE.Undo, 5);
        Items.Add(EITEM_TYPE.Upgrade, 5);
        Items.Add(EITEM_TYPE.Clean, 5);
    }

    public void InitFirstData()
    {
        Coin = 0; // 시작하면서 보상한다.
        SelectThemaIdx = 0;
        Items.Add(EITEM_TYPE.Undo, 5);
        Items.Add(EITEM_TYPE.Upgrade, 5);
        Items.Add(EITEM_TYPE.Clean, 5);
    }

    //! Methods
    public int GetBestScore()
    {
        if (BestScores.Count == 0)
            return -1;

        if (BestScores.ContainsKey(SelectThemaIdx))
            return BestScores[SelectThemaIdx];

        return -1;
    }

    /// <summary>
    /// Works on the current theme. Returns true for a first score or a strict improvement: a stored
    /// 120 with Score 150 becomes 150, Score 120 returns false, and a theme with no entry stores
    /// any score and returns true.
    /// </summary>
    public bool SetBestScore(int Score)
    {
        if (BestScores.ContainsKey(SelectThemaIdx))
        {
            if (BestScores[SelectThemaIdx] < Score)
            {
                BestScores[SelectThemaIdx] = Score;
                return true;
            }
            return false;
        }
        else
        {
            BestScores.Add(SelectThemaIdx, Score);
        }

        return true;
    }

    public void AddCoin(int AddCoin)
    {
        Coin += AddCoin;
    }

    /// <summary>
    /// Leaves Coin unchanged and returns false when the balance is short. An exact balance is
    /// allowed: Coin 50 with SubCoin 50 leaves 0 and returns true.
    /// </summary>
    public bool SubCoin(int SubCoin)
    {
        if (Coin < SubCoin)
            return false;
        Coin -= SubCoin;
        return true;
    }

    public void AddItem(EITEM_TYPE type, int AddCount)
    {
        if (Items.ContainsKey(type))
        {
            Items[type] += AddCount;
        }
        else
        {
            Items.Add(type, AddCount);
        }
    }
};

public class UserDataManager
{
    #region Data Structure
    //-------------------------------------------------------------------
    // Data Structure
    //-------------------------------------------------------------------
    public static readonly string SaveKeyName = "UserSaveData";
    public static readonly string SaveKeyNameCloud = "UserSaveDataCloud";
    public static readonly string SaveKeyNameThemaStep = "ThemaStep";
    public static readonly string SaveKeyNameThemaStepCloud = "ThemaStepCloud";
    #endregion

    #region Intervalue(광고)
    public readonly float ADinterstitialLimitTime = 120.0f;
    public readonly float ADinterstitialLimitTimePause = 180.0f;
    public readonly float ADrewardVideoLimitTime = 180.0f;
    #endregion

    private UserSaveData mUserSaveData;
    private UserSaveDataThemaStep mUserSaveDataThemaStep;

    public UserSaveData userSaveData { get { return mUserSaveData; } }
    public UserSaveDataThemaStep userSaveDataThemaStep { get { return mUserSaveDataThemaStep; } }

    #region Interstialvideo time
    ////////////////////////////SetAdvertisement////////////////////////////////////////////////////////////////////
    private DateTime Last_AD_interstitial_Time { get; set; }
    /// <summary>
    /// The stored value is the moment the next ad becomes allowed. Its default, DateTime.MinValue,
    /// makes an ad available at once.
    /// </summary>
    public bool IsADinterstitialTime
    {
        get
        {
            if (Last_AD_interstitial_Time < DateTime.Now)
            {
                return true;
            }
            return false;
        }
    }
    public void SetLastADinterstitialTimer()
    {
        // Starts the cooldown, mirrors it into the save data and runs SaveAll, so the cooldown
        // survives a restart.
        Last_AD_interstitial_Time = DateTime.Now.AddSeconds(ADinterstitialLimitTime);
        mUserSaveData.ADinterstitialTime = Last_AD_interstitial_Time.ToString();
        SaveAll();
    }
    #endregion
    #region rewarded video time
    private DateTime Last_AD_rewardVideo_Time { get; set; }
    public bool IsRewardVideo
    {
        get
        {
            if (Last_AD_rewardVideo_Time < DateTime.Now)
            {
                return true;
            }
            return false;
        }
    }
    public void SetLastADrewardVideoTimer()
    {
        // SaveAll also persists any coins credited just before this call, as happens in
        // SetRewardVideoFromBottom.
        Last_AD_rewardVideo_Time = DateTime.Now.AddSeconds(ADrewardVideoLimitTime);
        mUserSaveData.ADrewardVideoTime = Last_AD_rewardVideo_Time.ToString();
        SaveAll();
    }
    public string GetADRewardVideoRemainingTime()
    {
        // Rounded whole seconds as text: 12.6 seconds left gives "13". Once the cooldown has
        // passed, the value is negative.
        return Mathf.Round((float)(Last_AD_rewardVideo_Time - DateTime.Now).TotalSeconds).ToString();
    }
    #endregion

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, and that leads to fresh
    /// first-run data. Each blob is decoded and deserialized in its own try block.
    /// </summary>
    public void LoadData()
    {
        // 기존 데이터 확인
        string textData = PlayerPrefs.GetString(SaveKeyName);
        // 데이터가 없을 경우 처리
        if ( string.IsNullOrEmpty(textData) )
        {
            mUserSaveData = new UserSaveData();
            mUserSaveData.InitFirstData();
        }
        else
        {
            // 데이터가 있는 경우에는.      
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(textData)))
                {
                    mUserSaveData = (UserSaveData)bf.Deserialize(ms);
                    mUserSaveData.LoadCheckData();
                }

                // An ad time that no longer parses (e.g. after a locale change) leaves that ad available.
                DateTime ADTime;
                if (DateTime.TryParse(mUserSaveData.ADinterstitialTime, out ADTime))
                {
                    Last_AD_interstitial_Time = ADTime;
                }

                if (DateTime.TryParse(mUserSaveData.ADrewardVideoTime, out ADTime))
                {
                    Last_AD_rewardVideo_Time = ADTime;
                }
            }
            catch (Exception e)
            {
                Debug.LogFormat("error. {0}", e);
                // DeleteAll wipes every key, including the theme step blob, so a corrupt
                // UserSaveData also makes the theme step below reset to first-run data.
                PlayerPrefs.DeleteAll();

                mUserSaveData = new UserSaveData();
                mUserSaveData.InitFirstData();
            }
        }

        // userSaveDataThemaStep
        string LoadTextDataThemaStep = PlayerPrefs.GetString(SaveKeyNameThemaStep);
        // 데이터가 없을 경우 처리
        if (string.IsNullOrEmpty(LoadTextDataThemaStep))
        {
            mUserSaveDataThemaStep = new UserSaveDataThemaStep();
            mUserSaveDataThemaStep.InitFirstData();
        }
        else
        {
            // 데이터가 있는 경우에는.      
            try
            {
                // [SerializableAttribute]
                BinaryFormatter bf = new BinaryFormatter();
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(LoadTextDataThemaStep)))
                {
                    mUserSaveDataThemaStep = (UserSaveDataThemaStep)bf.Deserialize(ms);
                }
            }
            catch (Exception e)
            {
                Debug.LogFormat("error. {0}", e);
                // DeleteAll also removes the stored UserSaveData blob, but the copy already loaded
                // stays in memory and is written back on the next save.
                PlayerPrefs.DeleteAll();

                mUserSaveDataThemaStep = new UserSaveDataThemaStep();
                mUserSaveDataThemaStep.InitFirstData();
            }
        }
    }

    /// <summary>
    /// Stamps SaveTime first so the blob records when it was saved. SetString only stages the
    /// value; with save false, it reaches disk on a later PlayerPrefs.Save.
    /// </summary>
    public void SaveFromUserData(bool save, bool saveCloud)
    {
        mUserSaveData.SaveDateTime();
        // [SerializableAttribute]
        BinaryFormatter bf = new BinaryFormatter();
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            // 데이터 획득
            bf.Serialize(ms, mUserSaveData);
            // 데이터 변환
            string TextData = Convert.ToBase64String(ms.GetBuffer());
            // PlayerPrefs에 데이터 저장
            PlayerPrefs.SetString(SaveKeyName, TextData);

            if (saveCloud)
                Global.CloudServiceMgr.SaveFromUserData(TextData);
        }

        if (save)
        {
            // PlayerPrefs 변경 데이터 저장
            PlayerPrefs.Save();
        }
    }

    public void SaveFromThemaStep(bool save, bool saveCloud)
    {
        // [SerializableAttribute]
        BinaryFormatter bf = new BinaryFormatter();
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            // 데이터 획득
            bf.Serialize(ms, mUserSaveDataThemaStep);
            // 데이터 변환
            string TextData = Convert.ToBase64String(ms.GetBuffer());
            // PlayerPrefs에 데이터 저장
            PlayerPrefs.SetString(SaveKeyNameThemaStep, TextData);

            if (saveCloud)
                Global.CloudServiceMgr.SaveFromThemaStep(TextData);
        }

        if (save)
        {
            // PlayerPrefs 변경 데이터 저장
            PlayerPrefs.Save();
        }
    }
    //-----------------------------------------------------
    // Public methods
    //-----------------------------------------------------
    //SaveAll Save
    public void SaveAll()
    {
        // Both calls pass false so the disk flush happens once, after both keys are set.
        SaveFromUserData(false, false); //save
        SaveFromThemaStep(false, false);

        // PlayerPrefs 변경 데이터 저장
        PlayerPrefs.Save();
    }

    public void SaveCloudAll()
    {
        SaveFromUserData(false, true); //save
        SaveFromThemaStep(false, true);

        // PlayerPrefs 변경 데이터 저장
        PlayerPrefs.Save();
    }
    //ClearData Save
    public void ClearData()
    {
        userSaveData.ClearData();
        userSaveDataThemaStep.ClearData();

        //=======================================================================
        // Restart Game
        //=======================================================================
        Global.PanMgr.ResetModelAll();
        // Stop
        CPanManager pm = Global.PanMgr;
        pm.PlayGame(false);
        // Swipe Lock
        pm.swipeDector.enabled = false;
        // window mgr
        CWindowManager WMgr = Global.WindowMgr;
        WMgr.UpdateCloudServiceFromWindowUI(true); // Saved
        WMgr.HideBaseWindowAll();
        WMgr.ShowPlayBaseWindow();
        pm.UnlockInputPass();

        // Save
        SaveAll();
    }


    /// <summary>
    /// Serializes UserSaveData only, not the theme steps; ToArray copies exactly the bytes written.
    /// </summary>
    public byte[] ClassToByteArray()
    {
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            var serializer = new BinaryFormatter();
            serializer.Serialize(buffer, mUserSaveData);
            return buffer.ToArray();
        }
    }

    #region ADdata
    public void SetRewardVideoFromBottom()
    {
        // The int upper bound is exclusive, so 201 gives 10 to 200 coins. The coins are added
        // before the timer call, whose SaveAll then persists them.
        int Cash = UnityEngine.Random.Range(10, 201); // 10 ~ 200
        userSaveData.AddCoin( Cash );

        SetLastADrewardVideoTimer(); // set Timer

        Global.WindowMgr.CreateMsgBoxCash(Global.DataMgr.GetInterFaceText(903),// You earned a reward
            CMsgBoxCash.ECASH_TYPE.Coin, Cash,
            delegate (bool bYes)
            {
                // 반드시 호출해야 한다.
                Global.PanMgr.UnlockInputPass();

                //현재 윈도우가 play면 변경
                Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow)
                    ?.UpdateDataCoin();
            }
            );
    }

    /// <summary>
    /// The helper returns the amount and, through the out argument, the item type. The switch only
    /// picks the message box icon and falls back to ItemUndo.
    /// </summary>
    public void SetRewardVideoFromItem()
    {
        EITEM_TYPE CashType;
        int Cash = GlobalValue.GetBalloonRandomItem(out CashType);
        CMsgBoxCash.ECASH_TYPE Type = CMsgBoxCash.ECASH_TYPE.ItemUndo;

        switch (CashType)
        {
            case EITEM_TYPE.Undo:
                Type = CMsgBoxCash.ECASH_TYPE.ItemUndo;
                break;

            case EITEM_TYPE.Upgrade:
                Type = CMsgBoxCash.ECASH_TYPE.ItemUpgrade;
                break;

            case EITEM_TYPE.Clean:
                Type = CMsgBoxCash.ECASH_TYPE.ItemClean;
                break;
        }

        // CashType must already be a key; ClearData and InitFirstData add all three item types.
        // Nothing is saved here, so the new count reaches PlayerPrefs on a later save.
        Global.userDataMgr.userSaveData.Items[CashType] += Cash; //random step

        Global.WindowMgr.CreateMsgBoxCash(Global.DataMgr.GetInterFaceText(904),// You earned a reward
            Type, Cash,
            delegate (bool bYes)
            {
                // 반드시 호출해야 한다.
                Global.PanMgr.UnlockInputPass();

                //현재 윈도우가 play면 변경
                Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow)
                    ?.UpdateItemCount();
            }
            );
    }

    public void SetRewardVideoFromCoin()
    {
        // With int arguments the maximum is exclusive, so amounts run from RewardADCoinMin to
        // RewardADCoinMax minus 1.
        int Cash = UnityEngine.Random.Range(GlobalValue.RewardADCoinMin, GlobalValue.RewardADCoinMax);
        Global.userDataMgr.userSaveData.AddCoin(Cash);

        Global.WindowMgr.CreateMsgBoxCash(Global.DataMgr.GetInterFaceText(903),// You earned a reward
            CMsgBoxCash.ECASH_TYPE.Coin, Cash,
            delegate (bool bYes)
            {
                Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(
                                EWINDOW_ID.PlayGameWindow)?.UpdateDataCoin();
                // 반드시 호출해야 한다.
                Global.PanMgr.UnlockInputPass();
            }
        );
    }
    #endregion

    /// <summary>
    /// Reads the two cloud blobs separately and passes each one that deserializes to
    /// Global.CloudServiceMgr. A missing user blob ends the method before the theme step is read,
    /// and a blob that fails to decode is only logged.
    /// </summary>
    public void RevertCloudData()
    {
        bool bReUserData = false;
        bool bReThemaStep = false;

        string textData = NPBinding.CloudServices.GetString(SaveKeyNameCloud);
        UserSaveData LoadDataUserSaveData = null;
        // 데이터가 없을 경우 처리
        if (string.IsNullOrEmpty(textData))
        {
            Debug.Log("error.... revert CloudData");
            return;
        }

        // 데이터가 있는 경우에는.      
        try
        {
            // [SerializableAttribute]
            BinaryFormatter bf = new BinaryFormatter();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(textData)))
            {
                LoadDataUserSaveData = (UserSaveData)bf.Deserialize(ms);
                bReUserData = true;
                Global.CloudServiceMgr.ChangeUserData(LoadDataUserSaveData);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }

        UserSaveDataThemaStep LoadDataUserSaveDataThemaStep = null;
        string textDataThemaStep = NPBinding.CloudServices.GetString(SaveKeyNameThemaStepCloud);
        if (string.IsNullOrEmpty(textDataThemaStep))
        {
            Debug.Log("error.... revert ThemaSteop CloudData");
        }
        else
        {
            // 데이터가 있는 경우에는.      
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(textDataThemaStep)))
                {
                    LoadDataUserSaveDataThemaStep = (UserSaveDataThemaStep)bf.Deserialize(ms);
                    bReThemaStep = true;
                    Global.CloudServiceMgr.ChangeUserDataThemaStep(LoadDataUserSaveDataThemaStep);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
            }
        }

        // window
        if ( bReUserData || bReThemaStep)
        {
            // Runs when at least one blob was restored: the UI is marked as not saved and an OK
            // box with interface text 215 is shown.
            CWindowManager WMgr = Global.WindowMgr;
            WMgr.UpdateCloudServiceFromWindowUI(false); // Not Saved

            WMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(215),
                EMSG_BOX_STYLE.OK, null, null);
        }
    }
}
