// A plain stand-in for the Unity engine (no rendering, physics or sound): log, time, screen, input, saved prefs, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public enum LogType { Error, Assert, Warning, Log, Exception }

public static class Debug
{
    public static void Log(object message) => Write(LogType.Log, "", message);
    public static void LogWarning(object message) => Write(LogType.Warning, "[Warning] ", message);
    public static void LogError(object message) => Write(LogType.Error, "[Error] ", message);
    public static void LogException(Exception exception)
    {
        string condition = exception.GetType().Name + ": " + exception.Message, trace = exception.StackTrace ?? "";
        Console.Out.WriteLine("[Exception] " + condition + (trace.Length > 0 ? "\n" + trace : ""));
        Application.Raise(condition, trace, LogType.Exception);
    }
    static void Write(LogType type, string prefix, object message)
    {
        string s = message == null ? "Null" : message.ToString();
        Console.Out.WriteLine(prefix + s);
        Application.Raise(s, "", type);
    }
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void Raise(string condition, string stackTrace, LogType type) { if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type); }
    /// <summary>
    /// Only logs the link, unlike Unity, which opens it in the system browser.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
}

// A frame is 1/30 s; the host moves the clock.
public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime => 1f / 30f;
}

public static class Screen
{
    /// <summary>
    /// Settable here, unlike Unity, where Screen.width and Screen.height are read-only.
    /// </summary>
    public static int width { get; set; } = 640;
    public static int height { get; set; } = 1136;
}

// Set by Host.Press / Move / Release; Down and Up last one frame.
public static class Input
{
    internal static Vector3 pos;
    internal static bool down, held, up;
    public static Vector3 mousePosition => pos;
    /// <summary>
    /// Only button 0 is ever reported; Unity also reports buttons 1 and 2, which here always give
    /// false.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;
}

// Kept in a JSON file: the path in UNITY_PLAYERPREFS, else playerprefs.json in the working folder.
public static class PlayerPrefs
{
    static Dictionary<string, string> data;
    static string path;

    static Dictionary<string, string> Data
    {
        get
        {
            if (data != null) return data;
            path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            if (string.IsNullOrEmpty(path)) path = "playerprefs.json";
            try { data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : null; }
            catch (JsonException) { data = null; }
            return data = data ?? new Dictionary<string, string>();
        }
    }
    internal static void Forget() { data = null; }

    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) ? v : defaultValue;
    /// <summary>
    /// Each SetString writes the file at once, unlike Unity, which writes prefs to disk only on
    /// Save or when the application quits.
    /// </summary>
    public static void SetString(string key, string value) { Data[key] = value; Save(); }
    public static void Save()
    {
        var d = Data;
        File.WriteAllText(path, JsonSerializer.Serialize(d, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }
