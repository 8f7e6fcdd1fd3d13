using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays on a fresh persistentDataPath and starts the game as a new start of the program
/// would, then drives it with the player's own commands.
/// </summary>
public abstract class Play : IDisposable
{
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringBuilder log = new StringBuilder();

	protected Play()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Output = line => log.AppendLine(line);
		Engine.Reset();
	}

	public void Dispose() { Fresh(); }

	/// <summary>Forgets everything, the saved preferences too, as on a new device.</summary>
	protected void Fresh()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>Saves these keys as an earlier session would have left them: int, float or string values.</summary>
	protected static void Saved(params object[] keysAndValues)
	{
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			string key = (string)keysAndValues[i];
			object value = keysAndValues[i + 1];
			if (value is int n) PlayerPrefs.SetInt(key, n);
			else if (value is float f) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, value.ToString());
		}
		PlayerPrefs.Save();
	}

	/// <summary>A returning player: the first launch done, with these keys besides.</summary>
	protected static void Returning(params object[] keysAndValues)
	{
		Saved("isFirst", 1f, "closedTime", DateTime.Now.ToString());
		Saved(keysAndValues);
	}

	protected static string Ago(double hours) { return DateTime.Now.AddHours(-hours).ToString(); }

	protected void Start(string scene = "Title", bool android = false) { Host.Start(scene, android); }

	protected void Do(params string[] commands)
	{
		foreach (var command in commands) Host.Execute(command);
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string text = log.ToString();
		log.Clear();
		return text;
	}

	protected string Screen()
	{
		Printed();
		Do("show");
		return Printed();
	}

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static Idol Idol { get { return Find<Idol>("Idol"); } }
	/// <summary>The object of that name, active or not.</summary>
	protected static GameObject Any(string name) { return Engine.Objects.Find(go => go.name == name); }
	protected static int Men { get { return Any("Spawner").transform.childCount; } }
}
