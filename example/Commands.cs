using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's typed commands: wait, tap, swipe, drag, show, quit. Each returns what it prints.
/// </summary>
public static class Commands
{
	// The pointer works in screen pixels; swipes and drags start at the screen's centre.
	static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }

	const string Usage = "wait SECONDS, tap METHOD [ARG], swipe up|down|left|right, drag DX, show, quit";

	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		float number = 0f;
		bool hasNumber = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words[0])
		{
		case "wait":
			if (!hasNumber)
				return "usage: " + Usage;
			Host.Run(number);
			return string.Empty;
		case "tap":
			return words.Length > 1 ? Tap(words[1], words.Length > 2 ? words[2] : null) : "usage: " + Usage;
		case "swipe":
			return Swipe(words.Length > 1 ? words[1] : null);
		case "drag":
			return hasNumber ? Drag(number) : "usage: " + Usage;
		case "show":
			return Show();
		case "quit":
			Host.Quit();
			return string.Empty;
		}
		return "unknown command: " + words[0] + " (" + Usage + ")";
	}

	/// <summary>
	/// Presses the button on screen whose onClick calls that method (with that argument), as NGUI's
	/// UICamera does: OnPress(true), the click, then OnPress(false).
	/// </summary>
	static string Tap(string method, string arg)
	{
		foreach (GameObject go in Host.Objects)
		{
			UIButton button = go.GetComponent<UIButton>();
			if (button == null || !CanHit(go) || !button.onClick.Exists(click => click.methodName == method && string.Equals(Argument(click), arg, StringComparison.OrdinalIgnoreCase)))
				continue;
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnClick", null);
			UICamera.Notify(go, "OnPress", false);
			return string.Empty;
		}
		return "no button " + method + (arg == null ? "" : " " + arg) + " on screen";
	}

	static string Argument(EventDelegate click)
	{
		return click.parameters.Length > 0 ? click.parameters[0].value.ToString() : null;
	}

	/// <summary>
	/// Only an active object, not scaled to nothing, with its collider on can be hit.
	/// </summary>
	static bool CanHit(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (!go.activeInHierarchy || collider == null || !collider.enabled)
			return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.localScale.x == 0f || t.localScale.y == 0f)
				return false;
		return true;
	}

	static string Swipe(string way)
	{
		Vector3[] ways = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };
		int index = Array.IndexOf(new[] { "up", "down", "left", "right" }, way);
		if (index < 0)
			return "usage: " + Usage;
		Host.Press(Centre);
		Host.Frame();
		Host.Move(Centre + ways[index] * 200f);
		Host.Release();
		Host.Frame();
		return string.Empty;
	}

	/// <summary>
	/// Drags the pointer DX pixels sideways over ten frames, then lets go.
	/// </summary>
	static string Drag(float dx)
	{
		Host.Press(Centre);
		Host.Frame();
		for (int i = 1; i <= 10; i++)
		{
			Host.Move(Centre + Vector3.right * (dx * i / 10f));
			Host.Frame();
		}
		Host.Release();
		Host.Frame();
		return string.Empty;
	}

	/// <summary>
	/// What a player sees and hears: the open windows, their labels and button sprites, the run and
	/// the doors of the room the player is in, and the music playing.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		List<string> open = Singleton<WindowManager>.GetInstance().Windows.Where(w => w.gameObject.activeInHierarchy).Select(w => w.myWindowType.ToString()).ToList();
		text.AppendLine("windows: " + (open.Count > 0 ? string.Join(", ", open) : "none"));
		foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				text.AppendLine("  " + go.name + ": " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				text.AppendLine("  " + go.name + " shows " + sprite.spriteName);
		}
		PickCharacter_Window pick = Singleton<WindowManager>.GetInstance().AllCharactersWindow;
		if (pick.gameObject.activeInHierarchy && pick.mL_Chars.Count > 0)
		{
			int index = pick.mI_CharIndex;
			text.AppendLine("character strip: " + pick.mA_AllCharactersSprites[index].name + (pick.mL_Chars[index].mB_IsEnabled ? "" : " (locked)"));
		}
		IngameManager ingame = Singleton<IngameManager>.GetInstance();
		text.AppendLine("run: " + (ingame.mB_isPlaying ? "playing" : "not playing") + ", score " + ingame.mI_Score + ", coins " + ingame.mI_Coins
			+ ", best " + ingame.mI_HighScore + ", player " + ingame.playerController.myAnimator.CurrentState);
		RoomInfo room = ingame.worldGenerator.currentRoom;
		if (ingame.mB_isPlaying && room != null)
		{
			List<string> doors = new List<string>();
			for (int i = 0; i < 4; i++)
				doors.Add((DIRECTION)i + " " + (room.mA_Doors[i].gameObject.activeSelf ? room.mA_Doors[i].CurrentState : "wall"));
			text.AppendLine("room " + room.name + ": " + string.Join(", ", doors));
			ObstacleHandler obstacle = ingame.worldGenerator.mC_ActiveHandler;
			if (obstacle != null && obstacle.gameObject.activeInHierarchy)
				text.AppendLine("obstacle " + obstacle.mS_EntityKey + ", " + obstacle.transform.position.magnitude.ToString("0.0", CultureInfo.InvariantCulture) + " from the player");
			Vector3 lava = ingame.worldGenerator.mC_Lava.transform.position;
			text.AppendLine("lava " + (ingame.worldGenerator.mC_Lava.mB_Moving ? "moving" : "still") + ", " + lava.magnitude.ToString("0.0", CultureInfo.InvariantCulture) + " from the player");
		}
		foreach (AudioSource source in Singleton<SwapAudio>.GetInstance().Sources.Where(s => s.isPlaying && s.loop))
			text.AppendLine("music: " + source.name + " at volume " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
		return text.ToString().TrimEnd();
	}
}
