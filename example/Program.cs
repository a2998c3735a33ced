using System;

/// <summary>Plays the game as a player would, one printed line a step.</summary>
public static class Program
{
	public static void Main (string[] args)
	{
		string dataPath = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "voxie-run");
		Scenes.NewPlayer (dataPath);
		Scenes.Launch (dataPath);
		Scenes.Play (1f);
		Console.WriteLine ("menu loaded: " + Constants.control.menuDesination);
	}
}
