// Stand-in for the in-app log viewer (Reporter) that ReporterGUI draws. There is no screen to draw on: it
// keeps what Debug logs and prints, on each OnGUIDraw, the lines not drawn yet.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public readonly List<string> logs = new List<string>();
    int drawn;

    void OnEnable() { Application.logMessageReceived += Keep; }
    void OnDisable() { Application.logMessageReceived -= Keep; }

    void Keep(string condition, string stackTrace, LogType type) { logs.Add(type + ": " + condition); }

    public void OnGUIDraw()
    {
        for (; drawn < logs.Count; drawn++) System.Console.WriteLine("[Reporter] " + logs[drawn]);
    }
}
