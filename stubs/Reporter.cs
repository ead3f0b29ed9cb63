// Stands in for the Reporter in-game log viewer: keeps the logged lines and "draws" them (no output).
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // Lines drawn by the last OnGUIDraw.
    public int drawnLines;
    List<string> lines = new List<string>();

    void Awake() { Application.logMessageReceived += OnLog; }

    void OnDestroy() { Application.logMessageReceived -= OnLog; }

    void OnLog(string condition, string stackTrace, LogType type) { lines.Add(type + ": " + condition); }

    public void OnGUIDraw() { drawnLines = lines.Count; }
}
