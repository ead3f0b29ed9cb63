using System;

/// <summary>
/// The start: builds the scene, starts it through the host and reads the player's commands, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Commands.Run(line);
			if (output.Length > 0)
				Console.WriteLine(output);
			if (line.Trim() == "quit")
				break;
		}
	}
}
