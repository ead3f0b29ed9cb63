using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as the example does and plays it with the player's commands.
/// </summary>
public static class Play
{
	public static string PrefsFile;

	/// <summary>
	/// A first launch with its own, empty PlayerPrefs file.
	/// </summary>
	public static void Launch()
	{
		PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Relaunch();
	}

	/// <summary>
	/// The app started again on the same PlayerPrefs file: the game's statics start afresh, as in a
	/// new process.
	/// </summary>
	public static void Relaunch()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		Host.Clear();
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters || type.Name.Contains("<"))
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			if (type.TypeInitializer != null)
				type.TypeInitializer.Invoke(null, null);
		}
		Scene.Start();
	}

	/// <summary>
	/// Runs each command line as typed, and returns what the last one printed.
	/// </summary>
	public static string Do(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
			output = Commands.Run(line);
		return output;
	}

	public static string Show()
	{
		return Commands.Run("show");
	}

	public static GameManager Game { get { return Singleton<GameManager>.GetInstance(); } }
	public static IngameManager Run { get { return Singleton<IngameManager>.GetInstance(); } }

	/// <summary>
	/// Starts a run from the main menu.
	/// </summary>
	public static void StartRun()
	{
		Do("wait 2", "tap PlayGame", "wait 0.5");
	}

	static readonly string[] Ways = { "up", "right", "down", "left" };

	/// <summary>
	/// The swipe word for a side (NORTH is up).
	/// </summary>
	public static string Way(DIRECTION side)
	{
		return Ways[(int)side];
	}

	/// <summary>
	/// Waits for the current room's real door to open, then swipes through it.
	/// </summary>
	public static void TakeRealDoor()
	{
		Do("wait 1", "swipe " + Way(Run.worldGenerator.currentRoom.doorDirection), "wait 0.6");
	}

	/// <summary>
	/// The value saved under a PlayerPrefs key, read back from the JSON file the game writes.
	/// </summary>
	public static Dictionary<string, JsonElement> Saved(string key)
	{
		Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile));
		return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(prefs[key]);
	}
}
