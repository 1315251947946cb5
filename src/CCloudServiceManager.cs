/*
 * Links the VoxelBusters cloud key-value store to the game's save data. Init and Synchronise store
 * a callback that the matching store event invokes once and then clears. SaveFromUserData and
 * SaveFromThemaStep write encoded strings under two fixed keys. On an initial sync from outside,
 * OnKeyValueStoreChanged either pushes local data (when the first-load flag is set) or imports the
 * changed keys. Importing Base64-decodes and BinaryFormatter-deserializes each value and copies it
 * into the live save objects.
 */
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using eCDSReason = VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason;

public class CCloudServiceManager : MonoBehaviour
{
    /// <summary>
    /// Init callback, invoked once by the initialised event and then cleared.
    /// </summary>
    private Action<bool> mCallback;

    /// <summary>
    /// Set by Synchronise and consumed by the first INITIAL_SYNC change; while set, local data is
    /// kept instead of cloud data.
    /// </summary>
    private bool m_FirstLoadPassSync = false;

    /// <summary>
    /// Synchronise callback, invoked once by the synchronise event and then cleared.
    /// </summary>
    private Action<bool> mCallBackSync;

    public void Awake()
    {
        Global.CloudServiceMgr = this;

        // Kept across scene loads so the store events stay subscribed.
        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        // Subscriptions are paired with OnDisable so a disabled object receives no store events.
        CloudServices.KeyValueStoreDidInitialiseEvent += OnKeyValueStoreInitialised;
        CloudServices.KeyValueStoreDidChangeExternallyEvent += OnKeyValueStoreChanged;
        CloudServices.KeyValueStoreDidSynchroniseEvent += OnKeyValueStoreDidSynchronise;
    }

    private void OnDisable()
    {
        CloudServices.KeyValueStoreDidInitialiseEvent -= OnKeyValueStoreInitialised;
        CloudServices.KeyValueStoreDidChangeExternallyEvent -= OnKeyValueStoreChanged;
        CloudServices.KeyValueStoreDidSynchroniseEvent -= OnKeyValueStoreDidSynchronise;
    }
    #region Init
    public void Init(System.Action<bool> callback)
    {
        // If the store is already initialised, the callback gets false at once and no initialised
        // event is awaited.
        if (NPBinding.CloudServices.IsInitialised())
        {
            Debug.Log("Init... true...");

            if (callback != null)
                callback(false);

            return;
        }

        Debug.Log("[Cloud Service]Init... Start");

        // The callback is stored before Initialise so the initialised event can find it.
        mCallback = callback;
        NPBinding.CloudServices.Initialise();
    }

    private void OnKeyValueStoreInitialised(bool _success)
    {
        if (_success)
        {
            Debug.Log("Successfully Initialised keys and values.");
        }
        else
        {
            Debug.Log("Failed initialising keys and values.");
        }

        if (mCallback != null)
        {
            mCallback(_success);
            mCallback = null;
        }
    }
    #endregion
    #region SaveData
    public void SaveFromUserData(string saveData)
    {
        Debug.Log("[ SaveData CloudServices - userSaveData ]");
        // The user save string goes under UserDataManager.SaveKeyNameCloud, the key ChangeNewData
        // looks for when importing.
        NPBinding.CloudServices.SetString(UserDataManager.SaveKeyNameCloud, saveData);
    }
    public void SaveFromThemaStep(string saveData)
    {
        Debug.Log("[ SaveData CloudServices - themaStep ]");
        NPBinding.CloudServices.SetString(UserDataManager.SaveKeyNameThemaStepCloud, saveData);
    }
    #endregion
    #region Synchronise
    public void Synchronise(bool FirstLoadPassSync, Action<bool> callback)
    {
        // Without game service authentication, nothing is synchronised and the callback is never
        // invoked.
        if (Global.GameServiceMgr.IsAuthenticated == false)
            return;

        m_FirstLoadPassSync = FirstLoadPassSync;

        mCallBackSync = callback;

        NPBinding.CloudServices.Synchronise();
    }
    #endregion
    #region Cloud message
    void OnKeyValueStoreChanged(eCDSReason _reason, string[] _changedKeys)
    {
        Debug.Log(string.Format("[Cloud Message] Cloud key-value store has been changed. Reason: {0}. FirstLoadPassSync: {1}", _reason, m_FirstLoadPassSync));

        // The waiting window is closed for every change reason.
        Global.WindowMgr.WaitingWindow.Stop(0f);

        switch (_reason)
        {
            case eCDSReason.INITIAL_SYNC:
                // Handle initial sync change (external change)
                Global.WindowMgr.WaitingWindow.Stop(0f);
                // On a first load pass, the local data is saved with the sync flag instead of
                // importing, and the flag is cleared so only one change is handled this way.
                if (m_FirstLoadPassSync)
                {
                    m_FirstLoadPassSync = false;
                    Global.GameMgr.m_Option.SaveDataCloudSync(true);
                }
                else
                {
                    // Otherwise the cloud values replace local data.
                    ChangeNewData(_changedKeys, true);
                }
                break;
            case eCDSReason.QUOTA_VIOLATION:
                // Handle quota violation
                Global.WindowMgr.CreateMsgBox("Cloud Service : error. QUOTA_VIOLATION", EMSG_BOX_STYLE.OK);
                break;
            case eCDSReason.STORE_ACCOUNT:
                // Handle account change
                Global.WindowMgr.WaitingWindow.Stop(0f);
                break;
            default:
                break;
        }
    }
    #endregion
    #region Sync OK
    /// <summary>
    /// A null key list does nothing. Keys other than the two save keys are removed from the store.
    /// If a value fails to decode or deserialize, the method returns at once, skipping the
    /// remaining keys, the sync save, the UI refresh and the message.
    /// </summary>
    private void ChangeNewData(string[] _changedKeys, bool Initial)
    {
        if (_changedKeys != null)
        {
            //Update in-memory data with values recieved from the cloud.
            Debug.Log(string.Format("Total keys changed: {0}.", _changedKeys.Length));

            Debug.Log(string.Format("Pick a value from old and new and set the value to cloud for resolving conflict."));

            foreach (string key in _changedKeys)
            {
                Debug.LogFormat("KeyName: {0}", key);

                if (key.Equals(UserDataManager.SaveKeyNameCloud))
                {
                    string Value = NPBinding.CloudServices.GetString(UserDataManager.SaveKeyNameCloud);

                    if (string.IsNullOrEmpty(Value) == false)
                    {
                        try
                        {
                            BinaryFormatter bf = new BinaryFormatter();
                            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(Value)))
                            {
                                UserSaveData newUserSaveData = (UserSaveData)bf.Deserialize(ms);
                                ChangeUserData(newUserSaveData);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogFormat("error Sync msg:{0}", e.Message);
                            return;
                        }

                        // The leaderboard check only runs after an initial import of user data
                        // succeeds.
                        if (Initial)
                        {
                            Global.GameServiceMgr.CheckLeaderboard(null);
                        }
                    }    
                }
                else if (key.Equals(UserDataManager.SaveKeyNameThemaStepCloud))
                {
                    string Value = NPBinding.CloudServices.GetString(UserDataManager.SaveKeyNameThemaStepCloud);

                    if (string.IsNullOrEmpty(Value) == false)
                    {
                        try
                        {
                            BinaryFormatter bf = new BinaryFormatter();
                            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(Value)))
                            {
                                UserSaveDataThemaStep newUserSaveDataTS = (UserSaveDataThemaStep)bf.Deserialize(ms);
                                ChangeUserDataThemaStep(newUserSaveDataTS);
                            }

                            if (Initial)
                            {
                                // Likewise, achievements are checked only after the theme-step
                                // data imports during an initial sync.
                                Global.GameServiceMgr.LoadAndCheckAchievments(null);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogFormat("error Sync msg:{0}", e.Message);
                            return;
                        }
                    }
                }
                else
                {
                    //Remove all other value
                    NPBinding.CloudServices.RemoveKey(key);
                }
            }

            // After all keys are processed, the local sync save, the cloud UI refresh and the
            // confirmation box (interface text 241) follow.
            Global.GameMgr.m_Option.SaveDataCloudSync(true);

            Global.WindowMgr.UpdateCloudServiceFromWindowUI(false);

            Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(241), EMSG_BOX_STYLE.OK);
        }
    }

    /// <summary>
    /// Copies coin, best scores and items into the object already held by userDataMgr, so existing
    /// references see the new values. The dictionaries are rebuilt as copies, and other fields such
    /// as SelectThemaIdx are kept.
    /// </summary>
    public void ChangeUserData(UserSaveData newUserSaveData)
    {
        UserSaveData userSaveData = Global.userDataMgr.userSaveData;

        Debug.LogFormat("coin: cur {0} -> new {1}", userSaveData.Coin, newUserSaveData.Coin);

        userSaveData.Coin = newUserSaveData.Coin;
        userSaveData.BestScores.Clear();
        userSaveData.BestScores = new Dictionary<int, int>(newUserSaveData.BestScores);

        userSaveData.Items.Clear();
        userSaveData.Items = new Dictionary<EITEM_TYPE, int>(newUserSaveData.Items);
    }

    public void ChangeUserDataThemaStep(UserSaveDataThemaStep newUserSaveDataTS)
    {
        Debug.Log("ChangeUserDataThemaStep");
        UserSaveDataThemaStep userSaveDataTS = Global.userDataMgr.userSaveDataThemaStep;

        userSaveDataTS.OpenThemaStep.Clear();
        userSaveDataTS.OpenThemaStep = new Dictionary<int, int>(newUserSaveDataTS.OpenThemaStep);

        // If the selected theme is not open in the imported data, selection returns to theme 0,
        // models are reset and the game restarts.
        if (userSaveDataTS.IsOpenThema(Global.userDataMgr.userSaveData.SelectThemaIdx) == false)
        {
            Global.userDataMgr.userSaveData.SelectThemaIdx = 0;
            Global.PanMgr.ResetModelAll();
            Global.PanMgr.PlayGame(false);
        }
    }
    #endregion
    #region Synchronise
    private void OnKeyValueStoreDidSynchronise(bool _success)
    {
        if (_success)
        {
            Debug.Log("Successfully synchronised in-memory keys and values.");
        }
        else
        {
            Debug.Log("Failed to synchronise in-memory keys and values.");
        }

        if (mCallBackSync != null)
        {
            // Reports the sync result to whoever called Synchronise, then clears the callback so
            // it fires once.
            mCallBackSync(_success);
            mCallBackSync = null;
        }
    }
    #endregion
}
