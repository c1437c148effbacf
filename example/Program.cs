// The start: plays Unity's part for the scripts. It loads the boot scene, which loads Main, then
// runs frames and reads one command a line from standard input (see README.md).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Reset(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json");
		MainScene.Register();
		Host.LoadScene("Boot");
		Commands.Wait(0.1f);
		string line;
		while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
			Console.Write(Commands.Run(line));
	}
}
