using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host program's part of the engine: it starts the game at a scene, takes the user's taps as
/// typed commands, runs frames in simulated time and prints what the screen shows.
/// </summary>
public static class Host
{
	public const string Help = "commands: wait S | tap NAME | press NAME | release NAME | type TEXT | key escape | answer LABEL | pause | resume | show | prefs | quit";

	/// <summary>A new start of the program: nothing kept in memory, the saved preferences read again.</summary>
	public static void Start(string scene = "Title", bool android = false, int seed = 0)
	{
		Engine.Reset(seed);
		if (android) Application.platform = RuntimePlatform.Android;
		DialogManager.Instance = new DialogManager();
		typeof(Scenario_Controller).GetField("RoundnumFlag", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Scenes.Register();
		Engine.LoadSceneNow(scene);
	}

	/// <summary>Runs one command; false once the game should end.</summary>
	public static bool Execute(string line)
	{
		line = line.Trim();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "": return true;
			case "wait":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
				else Engine.Output("wait takes seconds, e.g. wait 5");
				break;
			case "tap": Touch(arg, true, true); break;
			case "press": Touch(arg, true, false); break;
			case "release": Touch(arg, false, true); break;
			case "type":
				var field = Engine.Objects.Select(go => go.GetComponent<InputField>()).FirstOrDefault(f => f != null && Visible(f.gameObject));
				if (field == null) { Engine.Output("no input field is open"); break; }
				field.text = arg;
				Engine.Guard("onValueChanged", () => field.onValueChanged.Invoke(arg));
				Engine.Guard("onEndEdit", () => field.onEndEdit.Invoke(arg));
				Engine.Frame();
				break;
			case "key":
				if (arg != "escape") { Engine.Output("only key escape is known"); break; }
				Input.QueueEscape();
				Engine.Frame();
				break;
			case "answer":
				Engine.Guard("dialog", () => DialogManager.Instance.Answer(arg));
				Engine.Frame();
				break;
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Engine.SendToAll("OnApplicationFocus", false);
				break;
			case "resume":
				Engine.SendToAll("OnApplicationPause", false);
				Engine.SendToAll("OnApplicationFocus", true);
				Engine.Frame();
				break;
			case "show": Show(); break;
			case "prefs": foreach (var l in PlayerPrefs.Lines()) Engine.Output(l); break;
			case "quit": return false;
			default: Engine.Output(Help); break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>A tap on an enabled Button clicks it; on anything else it reaches the scripts' OnMouseDown and OnMouseUp.</summary>
	static void Touch(string name, bool down, bool up)
	{
		Engine.RunStarts();
		var target = Engine.Objects.FirstOrDefault(go => go.name == name && Visible(go));
		if (target == null) { Engine.Output("nothing named " + name + " is on the screen"); return; }
		var button = target.GetComponent<Button>();
		if (down && up) Input.QueueMouseUp();
		if (down && up && button != null && button.enabled) Engine.Guard(name + " onClick", () => button.onClick.Invoke());
		else
			foreach (var mb in Engine.Behaviours().Where(b => b.gameObject == target).ToList())
			{
				if (down) Engine.Send(mb, "OnMouseDown");
				if (up) Engine.Send(mb, "OnMouseUp");
			}
		// A finger can't tap again at once: a tap or a release is followed by 0.1 s of game time.
		if (up) Engine.Run(0.1f);
		else Engine.Frame();
	}

	/// <summary>Active, not under a disabled Canvas, not scaled to nothing and not off the screen.</summary>
	public static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy || Math.Abs(go.transform.position.x) > 10) return false;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var canvas = t.gameObject.GetComponent<Canvas>();
			if ((canvas != null && !canvas.enabled) || t.localScale.x == 0 || t.localScale.y == 0) return false;
		}
		return true;
	}

	static void Show()
	{
		Engine.RunStarts();
		Engine.Output("== " + Engine.ActiveScene + " (" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s) ==");
		foreach (var go in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Show(go, 0);
	}

	static void Show(GameObject go, int depth)
	{
		if (!Visible(go)) return;
		var parts = new List<string>();
		var text = go.GetComponent<Text>();
		if (text != null && text.enabled && text.text.Length > 0) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"" + Alpha(text.color));
		var image = go.GetComponent<Image>();
		if (image != null && image.enabled && image.sprite != null) parts.Add(image.sprite.name + Alpha(image.color) + (image.fillAmount < 1 ? " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty));
		var sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.enabled && sprite.sprite != null) parts.Add(sprite.sprite.name + Alpha(sprite.color));
		var button = go.GetComponent<Button>();
		if (button != null && button.enabled) parts.Add("[button]");
		if (parts.Count > 0) Engine.Output(new string(' ', depth * 2) + go.name + ": " + string.Join(" ", parts));
		foreach (var child in Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList())
			Show(child, parts.Count > 0 ? depth + 1 : depth);
	}

	static string Alpha(Color c)
	{
		return c.a < 1 ? " (alpha " + Math.Max(c.a, 0).ToString("0.00", CultureInfo.InvariantCulture) + ")" : string.Empty;
	}
}
