using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's typed commands: wait, tap, swipe, drag, show, quit. Each returns what it prints.
/// </summary>
public static class Commands
{
	// The pointer works in screen pixels; swipes and drags start at the screen's centre.
	static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }

	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		switch (words[0])
		{
		case "wait":
			Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return string.Empty;
		case "tap":
			return Tap(words[1], words.Length > 2 ? words[2] : null);
		case "swipe":
			return Swipe(words[1]);
		case "drag":
			return Drag(float.Parse(words[1], CultureInfo.InvariantCulture));
		case "show":
			return Show();
		case "quit":
			Host.Quit();
			return string.Empty;
		}
		return "unknown command: " + words[0] + " (wait SECONDS, tap METHOD [ARG], swipe up|down|left|right, drag DX, show, quit)";
	}

	/// <summary>
	/// A button: the public method of that name on an open window or on the HUD.
	/// </summary>
	static string Tap(string method, string arg)
	{
		Collider collider;
		if (Scene.ButtonColliders.TryGetValue(method, out collider) && !(collider.enabled && collider.gameObject.activeInHierarchy))
			return method + " is not active now";
		foreach (MonoBehaviour target in OnScreen())
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (info == null || info.DeclaringType != target.GetType() || info.GetParameters().Length > 1)
				continue;
			object[] args = new object[info.GetParameters().Length];
			if (args.Length == 1)
			{
				Type type = info.GetParameters()[0].ParameterType;
				args[0] = type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
			}
			try
			{
				info.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return string.Empty;
		}
		return "no button " + method + " on screen";
	}

	static IEnumerable<MonoBehaviour> OnScreen()
	{
		foreach (WindowBase window in Singleton<WindowManager>.GetInstance().Windows)
			if (window.gameObject.activeInHierarchy)
				yield return window;
		UI_Manager hud = Singleton<UI_Manager>.GetInstance();
		if (hud.HUD.activeInHierarchy)
			yield return hud;
	}

	static string Swipe(string way)
	{
		Vector3[] ways = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };
		int index = Array.IndexOf(new[] { "up", "down", "left", "right" }, way);
		if (index < 0)
			return "swipe up|down|left|right";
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
		List<string> open = OnScreen().OfType<WindowBase>().Select(w => w.myWindowType.ToString()).ToList();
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
			// The entry nearest the strip's centre, as the picker snaps to it.
			int index = Mathf.Clamp(Mathf.RoundToInt(-pick.ScrollParentObj.localPosition.x / 150f), 0, pick.mL_Chars.Count - 1);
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
