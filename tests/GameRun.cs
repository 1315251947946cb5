using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the start (example/) as a process with typed commands and returns what it printed.</summary>
public static class GameRun
{
	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Writes a board to continue into the data folder, the way CPanSaveDataMgr saves it.</summary>
	public static string SavedBoard(int score, params int[] cells)
	{
		string data = NewFolder();
		UnityEngine.Host.DataPath = data;
		var save = new CPanSaveData { mScore = score, RestorePan = new CRestorePan[0] };
		for (int i = 0; i < cells.Length; i++)
			save.Pan[i / 4, i % 4] = cells[i];
		using (var stream = new MemoryStream())
		{
#pragma warning disable SYSLIB0011
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, save);
#pragma warning restore SYSLIB0011
			UnityEngine.PlayerPrefs.SetString(CPanSaveDataMgr.SaveKeyName, Convert.ToBase64String(stream.ToArray()));
		}
		UnityEngine.PlayerPrefs.Save();
		return data;
	}

	/// <summary>Boots the game once in this process, on the example's scenes, for the tests that need it here.</summary>
	public static void BootInProcess()
	{
		if (Global.DataMgr.m_bIsLoad)
			return;
		Program.Boot(NewFolder(), null);
	}

	public static string Play(string data, params string[] commands) => PlayWith("--data " + data, commands);

	public static string PlayWith(string options, params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " --seed 1 " + options)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		using var process = Process.Start(info);
		process.ErrorDataReceived += (s, e) => { };
		process.BeginErrorReadLine();
		foreach (string command in commands)
			process.StandardInput.WriteLine(command);
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit(120000);
		return output;
	}

	/// <summary>The board rows of a screen, cells split by one space ("8 . . .").</summary>
	public static string[] Rows(string screen)
	{
		return screen.Split('\n').Where(l => l.StartsWith("board |"))
			.Select(l => string.Join(" ", l.Substring(7).Split(' ', StringSplitOptions.RemoveEmptyEntries))).ToArray();
	}

	/// <summary>The 16 cells of the first board on a screen, row by row.</summary>
	public static string[] Cells(string screen) => Rows(screen).Take(4).SelectMany(r => r.Split(' ')).ToArray();

	/// <summary>The last screen printed after the command given (or the last one).</summary>
	public static string LastScreen(string output)
	{
		int at = output.LastIndexOf("=== screen", StringComparison.Ordinal);
		return at < 0 ? "" : output.Substring(at);
	}
}
