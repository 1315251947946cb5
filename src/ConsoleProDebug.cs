/*
 * Logging helpers append a tagged command line to an ordinary Debug.Log message. A console that
 * reads these tags uses it to file the entry under a named filter or watch entry, while the
 * message still reaches the normal log; Clear does nothing.
 */
using UnityEngine;

public static class ConsoleProDebug
{
	public static void Clear ()
	{}
	
	/// <summary>
	/// Writes a message to the applications debug output and adds it to the specified
	/// log filter (creating the filter if neccessary).
	/// </summary>
	public static void LogToFilter (string inLog, string inFilterName)
	{
		Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\""+ inFilterName + "\"}");
	}
	
	/// <summary>
	/// Writes a formatted name:value pair to the Watch section of the in-game console.<br />
	/// Examples:
	/// <code>
	/// ConsoleProDebug.Watch("state", m_FSM.State.ToString());
	/// ConsoleProDebug.Watch("score", m_ScoreSystem.DisplayScore.ToString());
	/// </code>
	/// </summary>
	public static void Watch (string inName, string inValue)
	{
		Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\""+ inName + "\"}");
	}

}
