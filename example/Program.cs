// The start: plays Unity's part for the scripts. It loads the boot scene, which loads Main, then
// runs frames and reads one command a line from standard input (see README.md).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Reset(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json");
		string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
		if (seed != null)
			UnityEngine.Random.InitState(int.Parse(seed));
		MainScene.Register();
		Host.LoadScene("Boot");
		Commands.Wait(0.1f);
		string line;
		while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Commands.Run(line));
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("unknown command: " + line);
			}
		}
	}
}
