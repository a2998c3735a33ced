using System.IO;
using UnityEngine;
using MadLevelManager;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Launches the game through the example's start, with a new player's save folder.</summary>
static class Game
{
	public static string Start ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "voxie-tests", Path.GetRandomFileName ());
		Scenes.NewPlayer (dir);
		Scenes.Launch (dir);
		Scenes.Play (0.1f);
		return dir;
	}

	public static LevelMainMenu Menu { get { return GameObject.FindGameObjectWithTag ("Manager").GetComponent<LevelMainMenu> (); } }

	public static ItemManager Items { get { return GameObject.FindGameObjectWithTag ("Manager").GetComponent<ItemManager> (); } }

	/// <summary>A new game, then the level's scene and its first frame.</summary>
	public static ItemManager Level (string name)
	{
		Start ();
		MadLevel.LoadLevelByName (name);
		Scenes.Load ();
		return Items;
	}

	public static T Find<T> () where T : Object
	{
		return Object.FindObjectOfType<T> ();
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public static bool Until (System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition (); t += 0.05f) {
			PlayerLoop.Step (0.05f);
		}
		return condition ();
	}

	/// <summary>Puts a copy of the level's enemy prefab, landed and walking, at a point.</summary>
	public static EnemyMovement Enemy (float x, float z)
	{
		GameObject prefab = Items.spawners [0].enemy [0];
		EnemyMovement enemy = ((GameObject)Object.Instantiate (prefab, new Vector3 (x, 0.3f, z), Quaternion.Euler (0, 180, 0))).GetComponent<EnemyMovement> ();
		Items.enemiesRemaining++;
		Scenes.Play (0.15f);
		return enemy;
	}
}
