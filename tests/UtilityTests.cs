/*
 * Most tests write through one instance and read through a fresh one, so what is checked is what
 * reached the files under Host.DataPath rather than in-memory state. The key generator, the cipher
 * and the coroutine Task need no folder.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Util;
using Xunit;

/// <summary>The script utilities, called as scripts call them; their files go to a new data folder each test.</summary>
public class UtilityTests
{
	/// <summary>
	/// Sets Host.DataPath as well as returning the folder, so the code under test writes into it.
	/// </summary>
	static string NewData() { string data = GameRun.NewFolder(); Host.DataPath = data; return data; }

	[Fact]
	public void GameConfigIniFilesRoundTrip()
	{
		string data = NewData();
		var config = new CGameConfig();
		config.Init();
		config.m_GameInfo.SetLastServer(7);
		// 12345678901 is larger than 32 bits can hold, so the round trip shows that the value
		// keeps all 64 bits.
		config.m_GameInfo.SetLastCharacterIdx(3, 12345678901);
		config.m_IndunInfo.Set(99, new DateTime(2026, 5, 6, 7, 8, 9), 11, 12, 13, "127.0.0.1");
		config.m_CharacterOption.Init(42);
		config.m_CharacterOption.AddPurchaseGuiding(5);
		config.m_CharacterOption.SaveCashShopEvent(2);
		config.m_CharacterOption.SaveQuestSystemNoticePopup(1, 10);
		config.Save();
		// The character option is saved by its own call, and is read back below by its own
		// LoadData after Init with the same 42.
		config.m_CharacterOption.Save();
		Assert.True(File.Exists(Path.Combine(data, "GameConfig")));

		var loaded = new CGameConfig();
		loaded.Init();
		loaded.LoadData();
		loaded.m_CharacterOption.Init(42);
		loaded.m_CharacterOption.LoadData();
		Assert.Equal(7, loaded.m_GameInfo.m_LastServer);
		Assert.Equal(12345678901UL, loaded.m_GameInfo.GetLastCharacterIdx(3));
		// An index that was never set reads back as 0.
		Assert.Equal(0UL, loaded.m_GameInfo.GetLastCharacterIdx(4));
		var indun = loaded.m_IndunInfo;
		Assert.Equal((99UL, new DateTime(2026, 5, 6, 7, 8, 9), 11U, (ushort)12, (ushort)13, "127.0.0.1"),
			(indun.m_CharacterIdx, indun.m_Time, indun.m_Token, indun.m_Id, indun.m_Port, indun.m_Ip));
		var option = loaded.m_CharacterOption;
		// Only purchase guiding 5 was marked, so 6 stays open.
		Assert.True(option.IsTodayNotOpen_PurchaseGuiding(5));
		Assert.False(option.IsTodayNotOpen_PurchaseGuiding(6));
		Assert.True(option.IsTodayNotOpen(2));
		Assert.False(option.IsTodayNotOpen_DungeonGearScore());
		// The saved quest popup 1 at 10 is closed, while 11 is still open.
		Assert.False(option.IsQuestSystemPopupOpen(1, 10));
		Assert.True(option.IsQuestSystemPopupOpen(1, 11));
	}

	[Fact]
	public void PayloadFileKeepsOnlyFinishedPurchases()
	{
		NewData();
		var payloads = new CPayLoader("payload");
		payloads.Load();
		payloads.CreatePayload("p1", "coin1");
		payloads.Add("p1", "tx1", "receipt1");
		payloads.CreatePayload("p2", "coin2");
		payloads.CreatePayload("p3", "coin3", "tx3");
		// p1 got a transaction and a receipt through Add, p2 got neither, and p3 got a transaction
		// only.
		Assert.Equal(EPAYLOAD_SAVE_RTN_TYPE.OK, payloads.Save());

		var loaded = new CPayLoader("payload");
		loaded.Load();
		// Only p1 comes back from the file, so coin2 and coin3 are unknown.
		Assert.Equal("p1", loaded.GetPayload());
		Assert.Equal("receipt1", loaded.GetData("p1")?.receipt);
		Assert.False(loaded.IsProductId("coin2"));
		Assert.False(loaded.IsProductId("coin3"));

		loaded.CreatePayload("p4", "coin4");
		// A payload created but never given a receipt does not count for its product.
		Assert.False(loaded.IsProductId("coin4"));
		loaded.Remove("p1");
		Assert.False(loaded.IsPayload());
		// Removing p1 from the loaded copy leaves the first instance unchanged.
		Assert.True(payloads.IsProductId("coin1"));
	}

	[Fact]
	public void FreedKeysAreReusedBeforeNewOnes()
	{
		var keys = new CKeyGenerator(2);
		Assert.Equal(new uint[] { 1, 2, 3 }, new[] { keys.Alloc(), keys.Alloc(), keys.Alloc() });
		keys.Free(2);
		// The freed key 2 is handed out first, and after it the count goes on at 4.
		Assert.Equal(new uint[] { 2, 4 }, new[] { keys.Alloc(), keys.Alloc() });
	}

	[Fact]
	public void ParserSkipsCommentLinesAndNamesCellsByTheHeader()
	{
		string data = NewData();
		// the last line ends with a delimiter: a cell past the header's columns is left out
		File.WriteAllText(Path.Combine(data, "table.txt"),
			"// a note\nid\tname\trate\n//1\tskipped\t0\n1\tfirst\t2.5\n2\tsecond\t-3\t\n", System.Text.Encoding.Unicode);
		var parser = new CTxtParser("table.txt", '\t');
		// The "//" note line and the "//1" row are skipped and the header line names the columns,
		// which leaves two rows.
		Assert.Equal(2, parser.Count);
		Assert.Equal((ushort)1, parser[0].ToUI16("id"));
		Assert.Equal("first", parser[0].ToS("name"));
		Assert.Equal(2.5f, parser[0].ToF("rate"));
		Assert.Equal(-3, parser[1].ToI("rate"));
	}

	[Fact]
	public void CryptRoundTripGivesTheTextBack()
	{
		// The text mixes ASCII with non-ASCII characters, so the round trip covers both.
		string secret = "coins=120 단계";
		string cypher = CryptorEngine.Encrypt(secret, true);
		Assert.NotEqual(secret, cypher);
		Assert.Equal(secret, CryptorEngine.Decrypt(cypher, true));
	}

	[Fact]
	public void SavedDataLoadsBackIntoANewManager()
	{
		NewData();
		var saved = new CSaveDataManager();
		saved.LoadFirstData();
		SNPCAbility ability = saved.GetNpcData(2).Abillitys[1];
		ability.Level = 7;
		ability.Exp = 345;
		// The changed ability is written back into the array before saving.
		saved.GetNpcData(2).Abillitys[1] = ability;
		saved.SaveData();

		var loaded = new CSaveDataManager();
		loaded.LoadData();
		Assert.Equal(4, loaded.MaxNpcData);
		// The entry at index 2 carries id 3.
		Assert.Equal((ushort)3, loaded.GetNpcData(2).id);
		Assert.Equal((ushort)2, loaded.GetNpcData(2).Abillitys[1].Id);
		Assert.Equal((7, 345), (loaded.GetNpcData(2).Abillitys[1].Level, loaded.GetNpcData(2).Abillitys[1].Exp));
		// An ability that was never changed loads with level 1.
		Assert.Equal(1, loaded.GetNpcData(3).Abillitys[3].Level);
	}

	/// <summary>
	/// The counter is shared by every task started from Counting, which adds one per frame it runs.
	/// </summary>
	static int s_Steps;
	static IEnumerator Counting() { while (true) { s_Steps++; yield return null; } }

	static void Frames(int count) { for (int i = 0; i < count; i++) Host.Frame(); }

	[Fact]
	public void StoppedTaskRunsNoMoreAndReportsAManualFinish()
	{
		bool? manual = null;
		var task = new Task("count", Counting());
		// The handler gets the task name and whether the finish was by hand.
		task.Finished += (name, byHand) => manual = byHand;
		Frames(3);
		Assert.True(task.Running);
		task.Pause();
		// While paused the count stays fixed through three frames.
		int steps = s_Steps;
		Frames(3);
		Assert.Equal(steps, s_Steps);
		task.Unpause();
		Frames(2);
		Assert.True(s_Steps > steps);
		// After Stop the count stays fixed, Running is false and Finished reports true.
		task.Stop();
		steps = s_Steps;
		Frames(3);
		Assert.Equal(steps, s_Steps);
		Assert.False(task.Running);
		Assert.True(manual);
	}
}
