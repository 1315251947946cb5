/*
 * Keeps small client settings in INI text files next to the application: the last server and the
 * last character per server, one [lastindun] record of character, time, token, id, port and ip,
 * and per-character option flags, dates and quest ids. Each struct follows the same cycle. Init
 * resolves its file path and creates or empties its dictionaries. LoadData reads the whole file
 * and hands the text to Parse, which overwrites only the fields whose keys are present. Save
 * rewrites the file from memory. Exceptions raised while writing lines are shown in a message box
 * instead of being rethrown.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Util;
using IniParser;
using IniParser.Model;

/// <summary>
/// Init, LoadData and Save cover m_GameInfo and m_IndunInfo only; m_CharacterOption is driven
/// through its own Init(CharacterIdx). The members are struct fields, so calls made through them
/// change this object's values in place. A copy taken out of a field gets its own value fields but
/// still shares the same dictionary instances.
/// </summary>
public class CGameConfig
{
	#region member variable
	public SGameInfo m_GameInfo;
	public SCharacterOption m_CharacterOption;
	public SIndunInfo m_IndunInfo;
	#endregion member variable
	
	#region Init
	/// <summary>
	/// Must run before LoadData and Save: it sets both file paths and creates the dictionary that
	/// SGameInfo.Parse adds into.
	/// </summary>
	public void Init()
	{
		m_GameInfo.Init ("GameConfig");
		m_IndunInfo.Init ("IndunInfo");
	}
	
	public void LoadData()
	{
		m_GameInfo.LoadData ();
		m_IndunInfo.LoadData ();
	}
	
	public void Save()
	{
		m_GameInfo.Save ();
		m_IndunInfo.Save ();
	}
	#endregion Init	

	#region struct
	/// <summary>
	/// Holds a single record stored in the [lastindun] section. Set replaces all six values in
	/// memory only; nothing reaches disk until Save.
	/// </summary>
	public struct SIndunInfo
	{
		public ulong m_CharacterIdx;
		public DateTime m_Time;
		public uint m_Token;
		public ushort m_Id;
		public ushort m_Port;
		public string m_Ip;

		/// <summary>
		/// Empty until Init; while it is empty, Save returns without writing.
		/// </summary>
		string m_FilePath;		
		
		public void Set(ulong _CharacterIdx, DateTime _Time, uint _Token, ushort _Id, ushort _Port, string _Ip)
		{
			m_CharacterIdx = _CharacterIdx;
			m_Time = _Time;
			m_Token = _Token;
			m_Id = _Id;
			m_Port = _Port;
			m_Ip = _Ip;
		}
		
		public void Init(string FileName)
		{
			m_FilePath = CFilePath.GetApplicationPathForFile(FileName);
		}
		
		/// <summary>
		/// A missing file leaves every field as it was. Otherwise the whole text is read and passed
		/// to Parse while the file is still open.
		/// </summary>
		public void LoadData()
		{
			if(File.Exists(m_FilePath))
			{
				using(FileStream TempFileStream = File.OpenRead(m_FilePath))
				{
					using(StreamReader TempReader = new StreamReader(TempFileStream))
					{
						string strFileText = TempReader.ReadToEnd();
						Parse(strFileText);
						TempReader.Close();
					}
					TempFileStream.Close();
				}
			}
		}
		
		/// <summary>
		/// Each numeric key is parsed only when its value is non-empty, so absent keys keep their
		/// previous values. A present but malformed value throws: for example, port=70000 overflows
		/// ushort (max 65535) and raises OverflowException out of LoadData.
		/// </summary>
		public void Parse(string text)
		{
			IniData TempIniData = (new IniParser.Parser.IniDataParser()).Parse(text);
			if(TempIniData["lastindun"] != null)
			{
				if(!string.IsNullOrEmpty(TempIniData["lastindun"]["cid"]))
				{
					m_CharacterIdx = ulong.Parse(TempIniData["lastindun"]["cid"]);
				}
				if(!string.IsNullOrEmpty(TempIniData["lastindun"]["time"]))
				{
					// Save writes the time with the current culture's default DateTime format, and
					// DateTime.Parse reads it back using that same culture.
					m_Time = DateTime.Parse(TempIniData["lastindun"]["time"]);
				}
				if(!string.IsNullOrEmpty(TempIniData["lastindun"]["token"]))
				{
					m_Token = uint.Parse(TempIniData["lastindun"]["token"]);
				}
				if(!string.IsNullOrEmpty(TempIniData["lastindun"]["id"]))
				{
					m_Id = ushort.Parse(TempIniData["lastindun"]["id"]);
				}
				if(!string.IsNullOrEmpty(TempIniData["lastindun"]["port"]))
				{
					m_Port = ushort.Parse(TempIniData["lastindun"]["port"]);
				}

				// Unlike the other keys, ip is copied without an emptiness check, so whatever the
				// section returns for this key replaces m_Ip.
				m_Ip = TempIniData["lastindun"]["ip"];
			}
		}
		
		/// <summary>
		/// Rewrites the whole file from the in-memory values. Each value uses its default ToString,
		/// so character 123 becomes the line "cid=123".
		/// </summary>
		public void Save()
		{
			if(string.IsNullOrEmpty(m_FilePath))
			{
				return;
			}

			using(var TempWriter = new StreamWriter(m_FilePath))
			{
				try
				{
					TempWriter.WriteLine("[lastindun]");
					TempWriter.WriteLine("cid={0}", m_CharacterIdx);
					TempWriter.WriteLine("time={0}", m_Time);
					TempWriter.WriteLine("token={0}", m_Token);
					TempWriter.WriteLine("id={0}", m_Id);
					TempWriter.WriteLine("port={0}", m_Port);
					TempWriter.WriteLine("ip={0}", m_Ip);
					
					TempWriter.Close();
				}
				catch(System.Exception e)
				{
					// Disk-full exceptions show the interface text with id 12144. Any other
					// exception shows its own message.
					if(GlobalUtill.IsDiskFull(e))
					{
						Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(12144), EMSG_BOX_STYLE.OK, null, null);
					}
					else
					{
						Global.WindowMgr.CreateMsgBox(e.Message, EMSG_BOX_STYLE.OK, null, null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores [lastserver] sid and a [lastinfo] section with one "serverId=characterIdx" line for
	/// each server that has a remembered character.
	/// </summary>
	public struct SGameInfo
	{
		public ushort m_ServerNum;
		public ushort m_LastServer;
		Dictionary<ushort, ulong> m_LastServerCharacter;

		string m_FilePath;

		public void SetLastServer(ushort _LastServer)
		{
			m_LastServer = _LastServer;
		}
		
		/// <summary>
		/// Inserts or overwrites the entry for ServerId. The dictionary exists only after Init, so
		/// calling this earlier throws NullReferenceException.
		/// </summary>
		public void SetLastCharacterIdx(ushort ServerId, ulong CharacterIdx)
		{
			if (m_LastServerCharacter.ContainsKey(ServerId))
			{
				m_LastServerCharacter[ServerId] = CharacterIdx;
			}
			else
			{
				m_LastServerCharacter.Add(ServerId, CharacterIdx);
			}			
		}

		/// <summary>
		/// Returns 0 when the server has no entry, so callers cannot tell a stored 0 from a missing
		/// entry.
		/// </summary>
		public ulong GetLastCharacterIdx(ushort ServerId)
		{
			if (m_LastServerCharacter.ContainsKey(ServerId) == true)
			{
				return m_LastServerCharacter [ServerId];					
			}
			else
			{
				return 0;
			}			
		}
		
		/// <summary>
		/// Reuses and clears an existing dictionary, so a second Init drops every per-server entry
		/// before the next LoadData.
		/// </summary>
		public void Init(string FileName)
		{
			m_FilePath = CFilePath.GetApplicationPathForFile(FileName);
			if(null == m_LastServerCharacter)
			{
				m_LastServerCharacter = new Dictionary<ushort, ulong>();
			}
			else
			{
				m_LastServerCharacter.Clear();
			}
		}

		public void LoadData()
		{
			if(File.Exists(m_FilePath))
			{
				using(FileStream TempFileStream = File.OpenRead(m_FilePath))
				{
					using(StreamReader TempReader = new StreamReader(TempFileStream))
					{
						string strFileText = TempReader.ReadToEnd();
						Parse(strFileText);
						TempReader.Close();
					}
					TempFileStream.Close();
				}
			}
		}

		/// <summary>
		/// sid is read only when it is present and non-empty. Each [lastinfo] key name is parsed as
		/// a ushort server id and each value as a ulong character index.
		/// </summary>
		public void Parse(string text)
		{
			IniData TempIniData = (new IniParser.Parser.IniDataParser()).Parse(text);
			if(TempIniData["lastserver"] != null && !string.IsNullOrEmpty(TempIniData["lastserver"]["sid"]))
			{
				m_LastServer = ushort.Parse(TempIniData["lastserver"]["sid"]);
			}

			if(TempIniData["lastinfo"] != null)
			{
				// KeyData is the extension at the end of this file; it builds a new name-keyed
				// dictionary from the section's keys.
				Dictionary<string, KeyData>.Enumerator itr = TempIniData["lastinfo"].KeyData.GetEnumerator();
				while(itr.MoveNext())
				{
					ushort serverId = ushort.Parse(itr.Current.Value.KeyName);
					// Save writes these lines with a trailing space, as in "3=42 ", and
					// ulong.Parse accepts trailing white space by default.
					ulong characterIdx = ulong.Parse(itr.Current.Value.Value);
					
					// Add throws ArgumentException if the server id is already present, so the
					// dictionary must be empty when parsing starts, which is what Init provides.
					m_LastServerCharacter.Add(serverId, characterIdx);
				}
			}
	
		}

		public void Save()
		{
			if(string.IsNullOrEmpty(m_FilePath)) return;

			using(TextWriter TempWriter = new StreamWriter(m_FilePath))
			{
				try
				{
					TempWriter.WriteLine("[lastserver]");
					TempWriter.WriteLine("sid={0}", m_LastServer);

					TempWriter.WriteLine("[lastinfo]");
					// Lines follow the dictionary's enumeration order; Parse does not depend on
					// that order.
					Dictionary<ushort,ulong>.Enumerator itr = m_LastServerCharacter.GetEnumerator();
					while(itr.MoveNext())
					{
						TempWriter.WriteLine("{0}={1} ", itr.Current.Key,  itr.Current.Value);
					}

					TempWriter.Close();
				}
				catch(System.Exception e)
				{
					if(GlobalUtill.IsDiskFull(e))
					{
						Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(12144), EMSG_BOX_STYLE.OK, null, null);
					}
					else
					{
						Global.WindowMgr.CreateMsgBox(e.Message, EMSG_BOX_STYLE.OK, null, null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Per-character options stored in "C_{CharacterIdx}.opt", so character 42 uses "C_42.opt". It
	/// holds two id-to-date maps, a quest type to quest id map, and a few flags. The IsTodayNotOpen
	/// checks compare stored dates against today's local calendar date.
	/// </summary>
	public struct SCharacterOption
	{
		public Dictionary<ushort, DateTime> m_PurchasingGuidanceData;
		Dictionary<ushort, DateTime> m_CashShopEvent;
		Dictionary<ushort, ushort> m_QuestSystemNoticePopup;

		public ulong m_CharacterIdx;		
		public bool m_bShowMaileage;
		/// <summary>
		/// DateTime.MinValue means no date is stored; IsTodayNotOpen_DungeonGearScore checks for it
		/// first.
		/// </summary>
		DateTime m_DungeonGearScoreNotice;

		public bool m_bGPGInit;

		string m_FilePath;

		/// <summary>
		/// Sets the path, empties all three dictionaries, clears the date and resets m_bGPGInit. It
		/// leaves m_bShowMaileage alone; SetDefault resets that. Must run before LoadData, Parse or
		/// Save because the dictionaries are created here.
		/// </summary>
		public void Init(ulong CharacterIdx)
		{
			m_CharacterIdx = CharacterIdx;
			m_bGPGInit = false;

			if(null == m_PurchasingGuidanceData)
			{
				m_PurchasingGuidanceData = new Dictionary<ushort, DateTime>();
			}
			else
			{
				m_PurchasingGuidanceData.Clear();
			}

			if(null == m_CashShopEvent)
			{
				m_CashShopEvent = new Dictionary<ushort, DateTime>();
			}
			else
			{
				m_CashShopEvent.Clear();
			}

			m_DungeonGearScoreNotice = DateTime.MinValue;

			if(null == m_QuestSystemNoticePopup)
			{
				m_QuestSystemNoticePopup = new Dictionary<ushort, ushort>();
			}
			else
			{
				m_QuestSystemNoticePopup.Clear();
			}

			string strFileName = string.Format("C_{0}.opt", CharacterIdx);
			m_FilePath = CFilePath.GetApplicationPathForFile(strFileName);
		}

		/// <summary>
		/// Resets only the two flags; the dictionaries and the stored date keep their contents.
		/// </summary>
		public void SetDefault()
		{
			m_bShowMaileage = false;
			m_bGPGInit = false;
		}

		public void LoadData()
		{
			if(File.Exists(m_FilePath))
			{
				using(FileStream TempFileStream = File.OpenRead(m_FilePath))
				{
					using(StreamReader TempReader = new StreamReader(TempFileStream))
					{
						string strFileText = TempReader.ReadToEnd();
						Parse(strFileText);
						TempReader.Close();
					}
					TempFileStream.Close();
				}
			}
		}
		
		/// <summary>
		/// Each section is optional, and a missing section keeps the current values. In the two
		/// date sections, a key with a null value is stored as DateTime.MinValue, and a repeated
		/// key overwrites the earlier one instead of throwing.
		/// </summary>
		public void Parse(string text)
		{
			IniData TempIniData = (new IniParser.Parser.IniDataParser()).Parse(text);
			if(TempIniData["PurchaseGuiding"] != null)
			{
				Dictionary<string, KeyData>.Enumerator itr = TempIniData["PurchaseGuiding"].KeyData.GetEnumerator();
				while(itr.MoveNext())
				{
					ushort PurchaseGuidingID;
					if(itr.Current.Value.KeyName != null)
					{
						PurchaseGuidingID = ushort.Parse(itr.Current.Value.KeyName);
						DateTime dataTime;
						if(itr.Current.Value.Value != null)
						{
							dataTime = DateTime.Parse(itr.Current.Value.Value);
						}
						else
						{
							dataTime = DateTime.MinValue;
						}

						if(m_PurchasingGuidanceData.ContainsKey(PurchaseGuidingID) == false)
						{
							m_PurchasingGuidanceData.Add(PurchaseGuidingID, dataTime);
						}
						else
						{
							m_PurchasingGuidanceData[PurchaseGuidingID] = dataTime;
						}
					}
				}
			}

			if(TempIniData["showMaileage"] != null && !string.IsNullOrEmpty(TempIniData["showMaileage"]["buy"]))
			{
				// Save writes bools as "True" or "False", which bool.Parse accepts without regard
				// to case.
				m_bShowMaileage = bool.Parse(TempIniData["showMaileage"]["buy"]);
			}

			if(TempIniData["GPG"] != null && !string.IsNullOrEmpty(TempIniData["GPG"]["init"]))
			{
				m_bGPGInit = bool.Parse(TempIniData["GPG"]["init"]);
			}

			if(TempIniData["cashshopevent"] != null)
			{
				Dictionary<string, KeyData>.Enumerator itr = TempIniData["cashshopevent"].KeyData.GetEnumerator();
				while(itr.MoveNext())
				{
					if(itr.Current.Value.KeyName != null)
					{
						ushort CashShopCategory = ushort.Parse(itr.Current.Value.KeyName);
						DateTime dataTime;
						if(itr.Current.Value.Value != null)
						{
							dataTime = DateTime.Parse(itr.Current.Value.Value);
						}
						else
						{
							dataTime = DateTime.MinValue;
						}
						
						if(m_CashShopEvent.ContainsKey(CashShopCategory) == false)
						{
							m_CashShopEvent.Add(CashShopCategory, dataTime);
						}
						else
						{
							m_CashShopEvent[CashShopCategory] = dataTime;
						}
					}
				}
			}

			if(TempIniData["DungeonGearScoreNotice"] != null && !string.IsNullOrEmpty(TempIniData["DungeonGearScoreNotice"]["NotOpenTime"]))
			{
				m_DungeonGearScoreNotice = DateTime.Parse(TempIniData["DungeonGearScoreNotice"]["NotOpenTime"]);
			}

			// This section name must match the one Save writes, character for character, or the
			// quest map is never reloaded.
			if(TempIniData["QyestSystemNoticePopup"] != null)
			{
				Dictionary<string, KeyData>.Enumerator itr = TempIniData["QyestSystemNoticePopup"].KeyData.GetEnumerator();
				while(itr.MoveNext())
				{
					if(itr.Current.Value.KeyName != null)
					{
						ushort QuestType = ushort.Parse(itr.Current.Value.KeyName);
						ushort QuestID = 0;
						if(itr.Current.Value.Value != null)
						{
							QuestID = ushort.Parse(itr.Current.Value.Value);
						}

						// Entries with a zero type or a zero id are not stored. For example, "3=0"
						// leaves type 3 with no entry.
						if(QuestType != 0 && QuestID != 0)
						{

							if(m_QuestSystemNoticePopup.ContainsKey(QuestType) == false)
							{
								m_QuestSystemNoticePopup.Add(QuestType, QuestID);
							}
							else
							{
								m_QuestSystemNoticePopup[QuestType] = QuestID;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Stamps the id with the current time, so IsTodayNotOpen_PurchaseGuiding returns true for
		/// it until local midnight.
		/// </summary>
		public void AddPurchaseGuiding(ushort id)
		{
			if(m_PurchasingGuidanceData.ContainsKey(id) == false)
			{
				m_PurchasingGuidanceData.Add(id, DateTime.Now);
			}
			else
			{
				m_PurchasingGuidanceData[id] = DateTime.Now;
			}
		}

		/// <summary>
		/// Writes an empty [cash] header first and then every section Parse reads. Map entries end
		/// with a trailing space, which DateTime.Parse and ushort.Parse both accept on reload.
		/// </summary>
		public void Save()
		{
			if(string.IsNullOrEmpty(m_FilePath)) return;
			
			using(TextWriter TempWriter = new StreamWriter(m_FilePath))
			{
				try
				{
					TempWriter.WriteLine("[cash]");

					TempWriter.WriteLine("[PurchaseGuiding]");
					Dictionary<ushort,DateTime>.Enumerator itr = m_PurchasingGuidanceData.GetEnumerator();
					while(itr.MoveNext())
					{
						TempWriter.WriteLine("{0}={1} ", itr.Current.Key,  itr.Current.Value);
					}

					TempWriter.WriteLine("[showMaileage]");
					TempWriter.WriteLine("buy={0}", m_bShowMaileage);

					TempWriter.WriteLine("[GPG]");
					TempWriter.WriteLine("init={0}", m_bGPGInit);

					TempWriter.WriteLine("[cashshopevent]");
					itr = m_CashShopEvent.GetEnumerator();
					while(itr.MoveNext())
					{
						TempWriter.WriteLine("{0}={1} ", itr.Current.Key,  itr.Current.Value);
					}

					TempWriter.WriteLine("[DungeonGearScoreNotice]");
					TempWriter.WriteLine("NotOpenTime={0}", m_DungeonGearScoreNotice);

					TempWriter.WriteLine("[QyestSystemNoticePopup]");
					Dictionary<ushort, ushort>.Enumerator enumet = m_QuestSystemNoticePopup.GetEnumerator();
					while(enumet.MoveNext())
					{
						TempWriter.WriteLine("{0}={1} ", enumet.Current.Key, enumet.Current.Value);
					}

					TempWriter.Close();
				}
				catch(System.Exception e)
				{
					if(GlobalUtill.IsDiskFull(e))
					{
						Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(12144), EMSG_BOX_STYLE.OK, null, null);
					}
					else
					{
						Global.WindowMgr.CreateMsgBox(e.Message, EMSG_BOX_STYLE.OK, null, null);
					}
				}
			}
		}

		/// <summary>
		/// Changes memory only; Save must be called to write the new time. Removing and then adding
		/// has the same effect as overwriting. Before Init, the call returns without doing
		/// anything.
		/// </summary>
		public void SaveCashShopEvent(ushort Category)
		{
			if(null == m_CashShopEvent) return;

			if(m_CashShopEvent.ContainsKey(Category))
			{
				m_CashShopEvent.Remove(Category);
			}

			m_CashShopEvent.Add(Category, DateTime.Now);
		}

		/// <summary>
		/// Records iQuestId as the newest id seen for the type. Like SaveCashShopEvent, it changes
		/// memory only and returns without doing anything before Init.
		/// </summary>
		public void SaveQuestSystemNoticePopup(ushort iQuestType, ushort iQuestId)
		{
			if(null == m_QuestSystemNoticePopup) return;

			if(m_QuestSystemNoticePopup.ContainsKey(iQuestType))
			{
				m_QuestSystemNoticePopup.Remove(iQuestType);
			}

			m_QuestSystemNoticePopup.Add(iQuestType, iQuestId);
		}

		public void SaveDungeonGearScoreNotice(DateTime time)
		{
			m_DungeonGearScoreNotice = time;
		}

		/// <summary>
		/// True only when the stored date has today's year, month and day. For example, a value
		/// saved at 23:50 gives false after midnight. Unlike the two checks below, it never clears
		/// the stored value.
		/// </summary>
		public bool IsTodayNotOpen_DungeonGearScore()
		{
			if(DateTime.MinValue == m_DungeonGearScoreNotice)
			{
				return false;
			}

			if( (m_DungeonGearScoreNotice.Year != System.DateTime.Now.Year) ||
			    (m_DungeonGearScoreNotice.Month != System.DateTime.Now.Month) ||
			    (m_DungeonGearScoreNotice.Day != System.DateTime.Now.Day)
			  )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// False if the id was never stamped. A stamp from an earlier day is removed as a side
		/// effect, so the next Save no longer writes it.
		/// </summary>
		public bool IsTodayNotOpen_PurchaseGuiding(ushort id)
		{
			if(null == m_PurchasingGuidanceData) return false;
			if(m_PurchasingGuidanceData.ContainsKey(id) == false) return false;

			if( (m_PurchasingGuidanceData[id].Year != System.DateTime.Now.Year) ||
			    (m_PurchasingGuidanceData[id].Month != System.DateTime.Now.Month) ||
			    (m_PurchasingGuidanceData[id].Day != System.DateTime.Now.Day)
			  )
			{
				m_PurchasingGuidanceData.Remove(id);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same rule as IsTodayNotOpen_PurchaseGuiding, applied to the cash shop category dates.
		/// </summary>
		public bool IsTodayNotOpen(ushort Category)
		{
			if(null == m_CashShopEvent) return false;
			if(m_CashShopEvent.ContainsKey(Category) == false) return false;

			if( (m_CashShopEvent[Category].Year != System.DateTime.Now.Year) ||
			    (m_CashShopEvent[Category].Month != System.DateTime.Now.Month) ||
			    (m_CashShopEvent[Category].Day != System.DateTime.Now.Day)
			  )
			{
				m_CashShopEvent.Remove(Category);
				return false;
			}
	
			return true;
		}

		/// <summary>
		/// True when the type has no entry or the stored id is lower than iQuestId. With 5 stored,
		/// asking about 7 gives true and asking about 5 or 3 gives false. Before Init it gives
		/// false.
		/// </summary>
		public bool IsQuestSystemPopupOpen(ushort iQuestType, ushort iQuestId)
		{
			if(null == m_QuestSystemNoticePopup) return false;
			if(m_QuestSystemNoticePopup.ContainsKey(iQuestType) == false) return true;

			if(m_QuestSystemNoticePopup[iQuestType] < iQuestId)
			{
				return true;
			}

			return false;
		}
	}
	#endregion struct
}

// IniParser 2.5.3 keeps a section's keys private; CGameConfig walks them by name through KeyData.
public static class KeyDataCollectionExtension
{
	/// <summary>
	/// Builds a new Dictionary from the section's keys on every access, keyed by KeyName.
	/// Enumerable.ToDictionary throws on duplicate key names.
	/// </summary>
	extension(KeyDataCollection Keys)
	{
		public Dictionary<string, KeyData> KeyData => System.Linq.Enumerable.ToDictionary(Keys, Key => Key.KeyName);
	}
}
