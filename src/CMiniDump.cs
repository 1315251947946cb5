using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}

public class CMiniDump : MonoBehaviour
{
    public bool IncludeDebugLogCalls = true;
    public bool IncludeDebugLogWarningCalls = true;
    public bool IncludeDebugLogErrorCalls = true;

    public int AmountOfLogCallsToDisplay = 5;

    private List<string> OutputList = new List<string>();
    private StringBuilder SB = new StringBuilder();

    // You can only submit these many debug calls within reportTimeThreshold:
    private int reportAmountThreshold = 3;

    // Set overall amount of time in seconds:
    private float reportTimeThreshold = 5f;


    public void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }
    private void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private int reportsSent = 0;

    // Get log information
    private void HandleLog(string logString, string stackTrace, LogType logType)
    {
        if (Application.isEditor)
            return;

        if (logType == LogType.Log && !IncludeDebugLogCalls ||
            logType == LogType.Warning && !IncludeDebugLogWarningCalls ||
            logType == LogType.Error && !IncludeDebugLogErrorCalls)
            return;

        SB.Length = 0;
        SB.Append("---------------------------------------------------");
        SB.AppendLine();

        SB.AppendFormat("{0} at {1} s", logType.ToString(), Time.realtimeSinceStartup);
        SB.AppendLine();

        SB.Append(logString);
        SB.AppendLine();

        SB.Append(stackTrace);
        SB.AppendLine();

        OutputList.Insert(0, SB.ToString());

        // remove extra output debug logs:
        if (OutputList.Count > AmountOfLogCallsToDisplay)
        {
            OutputList.RemoveAt(OutputList.Count - 1);
        }

        // if error then send to server (if cooldown hasn't been engaged):
        if (logType == LogType.Exception)
        {
            // increment sent reports (for cooldown): (i.e. spamming counter)
            reportsSent++;

            if (reportsSent < reportAmountThreshold)
            {
                //  (re)start cooldown:
                StopCoroutine("StartReportCooldown");
                StartCoroutine("StartReportCooldown");


                // Send to server
                StartCoroutine(SendDebugToServer());
            }
            else
            {
                // engage cooldown:
                StopCoroutine("StartReportCooldown");
                StopCoroutine("StartReportTimeout");
                StartCoroutine("StartReportTimeout");
            }
        }
    }

    IEnumerator StartReportCooldown()
    {
        // wait for time threshold:
        yield return new WaitForSeconds(this.reportTimeThreshold);

        // clear sent reports:
        this.reportsSent = 0;
    }

    /// <summary>
    /// Starts the report timeout.
    /// </summary>
    IEnumerator StartReportTimeout()
    {
        // wait for timeout:
        yield return new WaitForSeconds(this.timeout);

        // clear sent reports:
        this.reportsSent = 0;
    }

    private float timeout = 30f; // 30s

    IEnumerator SendDebugToServer()
    {
        if (string.IsNullOrEmpty(GlobalLocal.DumpUrl))
        {
            yield break;
        }

        SB.Append("---------------------------------------------------");
        SB.AppendLine();
    }
}
