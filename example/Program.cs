// The host example: builds the scene, starts the game and prints the screen, then takes one key
// name a line from standard input ("left", "right", "up", "down") and prints the screen after it.
using System;

public static class Program
{
	public static void Main()
	{
		Game game = Scene.Build();
		Scene.Start();
		Console.WriteLine(Scene.Screen(game));
		string key;
		while ((key = Console.ReadLine()) != null)
		{
			Scene.Press(key.Trim());
			Console.WriteLine();
			Console.WriteLine(Scene.Screen(game));
		}
	}
}
