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
		bool android = Array.IndexOf(args, "Android") > 0 && Array.IndexOf(args, "--platform") >= 0;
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
