using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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
	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>
	/// What the game logged since the last launch.
	/// </summary>
	public static readonly List<string> Log = new List<string>();

	static Play()
	{
		Application.logMessageReceived += (text, trace, type) => Log.Add(text);
	}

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
		Log.Clear();
		// Invoking a type initializer again does nothing in .NET, so the first values are kept.
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters || type.Name.Contains("<"))
					continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly)
						firstStatics[field] = field.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstStatics)
			first.Key.SetValue(null, first.Value);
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
	/// Waits for the current room's doors to open, then swipes into a trap door.
	/// </summary>
	public static void TakeTrapDoor()
	{
		RoomInfo room = Run.worldGenerator.currentRoom;
		for (int side = 0; side < 4; side++)
			if (room.mA_Doors[side].gameObject.activeSelf && room.IsDoorTrap((DIRECTION)side))
			{
				Do("wait 1", "swipe " + Way((DIRECTION)side));
				return;
			}
	}

	/// <summary>
	/// From the main menu: a run through one room, a trap, and the game-over window with its
	/// tweens played to the end.
	/// </summary>
	public static void PlayToGameOver()
	{
		StartRun();
		TakeRealDoor();
		TakeTrapDoor();
		Do("wait 7");
	}

	/// <summary>
	/// The same from the game-over window's Replay.
	/// </summary>
	public static void ReplayToGameOver()
	{
		Do("tap Replay", "wait 0.5");
		TakeRealDoor();
		TakeTrapDoor();
		Do("wait 7");
	}

	/// <summary>
	/// Writes a PlayerPrefs value into the file, as an earlier version of the game left it.
	/// </summary>
	public static void WriteSave(string key, string value)
	{
		Dictionary<string, string> prefs = File.Exists(PrefsFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile)) : new Dictionary<string, string>();
		prefs[key] = value;
		File.WriteAllText(PrefsFile, JsonSerializer.Serialize(prefs));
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
