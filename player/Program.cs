using System;
using UnityEngine;

/// <summary>
/// Starts the game at Title and reads one command a line from standard input; end of input or
/// quit saves PlayerPrefs and ends. Option: --platform Android.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		int platform = Array.IndexOf(args, "--platform");
		bool android = platform >= 0 && platform + 1 < args.Length && args[platform + 1] == "Android";
		Host.Start("Title", android, Environment.TickCount);
		if (!Console.IsInputRedirected) Console.WriteLine(Host.Help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Host.Execute(line)) break;
		}
		PlayerPrefs.Save();
	}
}
