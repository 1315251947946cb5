/*
 * Keeps an in-memory map from payload strings to SPayloadData records (product id, transaction id
 * and receipt) and stores it as a binary file at the path CFilePath resolves. Load must run first,
 * because until it does m_Dic is null and most members return early or give a neutral value.
 * CreatePayload opens an entry, the Add overloads fill in its transaction fields later, and Save
 * rewrites the whole file. On reading, Load keeps only records whose transaction id and receipt
 * are both non-empty.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace Util
{
    public class CPayLoader
    {
        string m_FileName;
        /// <summary>
        /// Stays null until Load runs; the guards in the other methods test for this state.
        /// </summary>
        Dictionary<string, SPayloadData> m_Dic = null;

        public CPayLoader(string FileName)
        {
            m_FileName = FileName;
        }

        public void CreatePayload(string payload, string productId)
        {
            if (m_Dic == null)
            {
                return;
            }

            SPayloadData data = new SPayloadData();
            data.productId = productId;
            // Empty txId and receipt mark the purchase as unfinished: IsProductId removes such an
            // entry, and Load drops it from the file.
            data.txId = "";
            data.receipt = "";
            // Dictionary.Add throws if this payload is already present.
            m_Dic.Add(payload, data);
        }

        public void Add(string payload, string txId, string receipt)
        {
            if (m_Dic == null)
            {
                return;
            }

            SPayloadData data;
            if (m_Dic.TryGetValue(payload, out data ))
            {
                data.txId = txId;
                data.receipt = receipt;
                // SPayloadData is a value type (it is used as SPayloadData?), so TryGetValue
                // returns a copy and the changed copy must be written back to update the stored
                // entry.
                m_Dic[payload] = data;
            }
            else
            {
                Debug.LogWarning("serach not found... payload:"+payload);
            }
        }

        public void CreatePayload(string payload, string productId, string price)
        { 
            if (m_Dic == null)
            {
                return;
            }

            SPayloadData data = new SPayloadData();
            data.productId = productId;
            // This overload stores price in the txId field, so after a receipt is added the entry
            // counts as complete.
            data.txId = price;
            data.receipt = "";
            m_Dic.Add(payload, data);
        }

        /// <summary>
        /// Sets only the receipt and keeps whatever txId, or stored price, the entry already has.
        /// </summary>
        public void Add( string payload, string receipt)
        {
            if (m_Dic == null)
            {
                return;
            }

            SPayloadData data;
            if (m_Dic.TryGetValue(payload, out data))
            {
                data.receipt = receipt;
                m_Dic[payload] = data;
            }
            else
            {
                Debug.LogWarning("serach not found... payload:" + payload);
            }
        }

        public void Remove(string payload)
        {
            if (m_Dic != null)
            {
                m_Dic.Remove(payload);
            }
        }

        public bool IsPayload()
        {
            if (m_Dic == null)
            {
                return false;
            }

            if ( m_Dic.Count > 0 )
            {
                return true;
            }
            return false;
        }

        public string GetPayload()
        {
            if (IsPayload())
            {
                // Returns whichever key the dictionary enumerates first; Dictionary does not
                // guarantee that order.
                var e = m_Dic.GetEnumerator();
                if ( e.MoveNext() )
                {
                    return e.Current.Key;
                }
            }
            return null;
        }

        public SPayloadData? GetData( string payload )
        {
            if (m_Dic == null)
            {
                return null;
            }

            // A payload that is not in the map makes the indexer throw KeyNotFoundException
            // instead of returning null.
            return m_Dic[payload];
        }

        public bool IsProductId( string productId )
        {
            var e = m_Dic.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.productId == productId )
                {
                    // Only the first entry with a matching product id is examined; if it lacks
                    // txId or receipt it is removed and reported as not purchased.
                    if (string.IsNullOrEmpty(e.Current.Value.txId) || string.IsNullOrEmpty(e.Current.Value.receipt))
                    {
                        // Returning right after Remove means the changed dictionary is not
                        // enumerated any further.
                        m_Dic.Remove(e.Current.Key);
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public EPAYLOAD_SAVE_RTN_TYPE Save()
        {
            if (m_Dic == null)
            {
                return EPAYLOAD_SAVE_RTN_TYPE.OK;
            }


            // FileMode.Create truncates the file, so the saved map fully replaces the previous
            // contents.
            using (FileStream StreamFile = new FileStream(CFilePath.GetApplicationPathForFile(m_FileName), FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter StreamWriter = new BinaryWriter(StreamFile))
                {
                    var e = m_Dic.GetEnumerator();
                    while (e.MoveNext())
                    {
                        try
                        {
                            // Each record is four length-prefixed strings in the order key,
                            // productId, txId, receipt, which is the order Load reads them back.
                            StreamWriter.Write(e.Current.Key);
                            StreamWriter.Write(e.Current.Value.productId);
                            StreamWriter.Write(e.Current.Value.txId);
                            StreamWriter.Write(e.Current.Value.receipt);
                        }
                        catch (Exception Ex)
                        {
                            // Only the low 16 bits of the HRESULT are compared; 0x27 and 0x70 are
                            // reported as OK but end the save at once, leaving later records
                            // unwritten.
                            int Hr = System.Runtime.InteropServices.Marshal.GetHRForException(Ex) & 0xFFFF;
                            if ((Hr == 0x27) || (Hr == 0x70))
                            {
                                return EPAYLOAD_SAVE_RTN_TYPE.OK;
                            }
                            else
                            {
                                Debug.LogException(Ex);
                                return EPAYLOAD_SAVE_RTN_TYPE.OtherError;
                            }
                        }
                    }
                }
            }

            return EPAYLOAD_SAVE_RTN_TYPE.OK;
        }
        public void Load()
        {
            // A second Load is ignored, so entries changed in memory since the first call are kept
            // as they are.
            if (m_Dic != null)
            {
                return;
            }

            m_Dic = new Dictionary<string,SPayloadData>();

            string ConfigFilePath = CFilePath.GetApplicationPathForFile(m_FileName);

            if (File.Exists(ConfigFilePath))
            {
                var key = "";
                var data = new SPayloadData();

                using (var ConfigFileSt = File.OpenRead(ConfigFilePath))
                {
                    using (var ConfigFileSr = new BinaryReader(ConfigFileSt))
                    {
                        // PeekChar returns -1 at the end of the stream, which ends the loop once
                        // every record has been read.
                        while (ConfigFileSr.PeekChar() != -1)
                        {
                            key = ConfigFileSr.ReadString();
                            data.productId = ConfigFileSr.ReadString();
                            // If both key and productId are empty, txId and receipt are not read
                            // and the next string is taken as the following key.
                            if (!string.IsNullOrEmpty(key) || !string.IsNullOrEmpty(data.productId))
                            {
                                data.txId = ConfigFileSr.ReadString();
                                data.receipt = ConfigFileSr.ReadString();
                                // A record with a repeated key would make Add throw here.
                                if ( !string.IsNullOrEmpty(data.txId) && !string.IsNullOrEmpty(data.receipt))
                                {
                                    m_Dic.Add( key, data );
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
