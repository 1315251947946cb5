/*
 * Stores the NPC roster and each NPC's abilities in a binary file, "user.usd", next to the
 * application. LoadFirstData builds a default roster, LoadData replaces it from the file when the
 * file exists, and SaveData writes it back in the same field order. GetNpcData and MaxNpcData read
 * the roster through m_SaveData, which stays null until one of the two loaders runs.
 */
using UnityEngine;
using System.Collections.Generic;
using IniParser;
using IniParser.Model;
using System.IO;
using Util;

public class CSaveDataManager
{
	//파일 이름
	private string m_SaveDataFileName = "user.usd";
	public SaveData m_SaveData;

	/// <summary>
	/// Fixed number of abilities per NPC. The reader always consumes exactly this many, so every
	/// NPC's list must hold this many when saved.
	/// </summary>
	public const int MaxNPCAbility = 4;

	// 파일에서 정보를 읽어온다
	public void LoadData()
	{
		// A missing file leaves m_SaveData as it was. The layout is an Int32 count, then for each
		// NPC a UInt16 id followed by four abilities, each a UInt16 id, an Int32 level and an
		// Int32 exp. Each NPC takes 2 + 4 × 10 = 42 bytes, so four NPCs come to 4 + 168 = 172
		// bytes.
		string strFilePath = CFilePath.GetApplicationPathForFile(m_SaveDataFileName);
		if (File.Exists(strFilePath))
		{
			using ( var TempFileStream = File.OpenRead(strFilePath))
			{
				using(var TempBinaryReader = new BinaryReader(TempFileStream))
				{
					m_SaveData = new SaveData();
					// This count decides how many NPC records are read, so SaveData must write a
					// count equal to the number of NPCs in the list.
					m_SaveData.MaxNPCMember = TempBinaryReader.ReadInt32();
					m_SaveData.Npcs = new List<SNPCData>();
					for (int i = 0; i < m_SaveData.MaxNPCMember; ++i)
					{
						SNPCData NpcData = new SNPCData();
						NpcData.id = TempBinaryReader.ReadUInt16();
						NpcData.Abillitys = new List<SNPCAbility>();
						for (int j = 0; j < MaxNPCAbility; ++j)
						{
							SNPCAbility Ability = new SNPCAbility();
							Ability.Id = TempBinaryReader.ReadUInt16();
							Ability.Level = TempBinaryReader.ReadInt32();
							Ability.Exp = TempBinaryReader.ReadInt32();
							NpcData.Abillitys.Add(Ability);
						}

						m_SaveData.Npcs.Add(NpcData);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds four NPCs with ids 1 to 4, each with ability ids 1 to 4 at level 1 and 0 exp.
	/// </summary>
	public void LoadFirstData()
	{
		m_SaveData = new SaveData();
		m_SaveData.MaxNPCMember = 4;
		m_SaveData.Npcs = new List<SNPCData>();
		for (ushort i = 0; i < m_SaveData.MaxNPCMember; ++i)
		{
			SNPCData NpcData = new SNPCData();
			NpcData.id = (ushort)(i + 1);
			NpcData.Abillitys = new List<SNPCAbility>();
			for (int j = 0; j < MaxNPCAbility; ++j)
			{
				SNPCAbility Ability = new SNPCAbility();
				Ability.Exp = 0;
				Ability.Id = (ushort)(j + 1);
				Ability.Level = 1;
				NpcData.Abillitys.Add(Ability);
			}

			m_SaveData.Npcs.Add(NpcData);
		}
	}
	
	// 데이터를 파일에 기록한다.
	public void SaveData ()
	{
		// FileMode.Create truncates any existing file, so the file holds only this write.
		using( var TempFileStream = new FileStream(CFilePath.GetApplicationPathForFile(m_SaveDataFileName), FileMode.Create, FileAccess.Write))
		{
			using(var TempBinaryWriter = new BinaryWriter(TempFileStream))
			{
				TempBinaryWriter.Write(m_SaveData.MaxNPCMember);
				foreach (SNPCData NpcData in m_SaveData.Npcs)
				{
					TempBinaryWriter.Write(NpcData.id);
					foreach (SNPCAbility Ability in NpcData.Abillitys)
					{
						TempBinaryWriter.Write(Ability.Id);
						TempBinaryWriter.Write(Ability.Level);
						TempBinaryWriter.Write(Ability.Exp);
					}
				}
			}
		}
	}

	/// <summary>
	/// idx is a list position, not an NPC id: in the default roster, index 0 holds NPC id 1.
	/// </summary>
	public SNPCData GetNpcData(int idx)
	{
		return m_SaveData.Npcs[idx];
	}

	public int MaxNpcData { get { return m_SaveData.Npcs.Count; } }
}
