// Replacement for the Mad Level Manager asset: the level list that the host configures, the current
// level, loading a level's scene, the next level in a group, and the levels' saved properties.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type { Other, Level }

		public class Level
		{
			public string name;
			public string group;
			public Type type;
			public string sceneName;
			public string arguments = "";
		}

		/// <summary>The configured levels, in order.</summary>
		public static List<Level> levels = new List<Level> ();

		public static string currentLevelName;

		public static string currentGroupName { get { return Find (currentLevelName).group; } }

		static Level Find (string levelName) { return levels.Find (l => l.name == levelName); }

		public static void LoadLevelByName (string levelName)
		{
			currentLevelName = levelName;
			SceneManager.LoadScene (Find (levelName).sceneName);
		}

		public static void ReloadCurrent () { LoadLevelByName (currentLevelName); }

		public static void LoadNext () { LoadLevelByName (GetNextLevelName ()); }

		public static bool HasNextInGroup (Type levelType)
		{
			Level next = Next (Find (currentLevelName), levelType);
			return next != null && next.group == currentGroupName;
		}

		public static string GetNextLevelName ()
		{
			Level next = Next (Find (currentLevelName), Type.Level);
			return next == null ? null : next.name;
		}

		static Level Next (Level level, Type levelType)
		{
			for (int i = levels.IndexOf (level) + 1; i < levels.Count; i++) if (levels [i].type == levelType) return levels [i];
			return null;
		}

		/// <summary>The level that comes before this one in its group, or null for the group's first.</summary>
		internal static Level Previous (string levelName)
		{
			Level level = Find (levelName);
			for (int i = levels.IndexOf (level) - 1; i >= 0; i--)
				if (levels [i].type == Type.Level) return levels [i].group == level.group ? levels [i] : null;
			return null;
		}
	}

	/// <summary>Level properties (booleans and integers) and completion, kept for the run.</summary>
	public static class MadLevelProfile
	{
		static Dictionary<string, object> properties = new Dictionary<string, object> ();

		static string Key (string levelName, string property) { return levelName + "/" + property; }

		public static bool IsLevelPropertySet (string levelName, string property) { return properties.ContainsKey (Key (levelName, property)); }

		public static bool GetLevelBoolean (string levelName, string property)
		{
			return IsLevelPropertySet (levelName, property) && (bool)properties [Key (levelName, property)];
		}

		public static void SetLevelBoolean (string levelName, string property, bool value) { properties [Key (levelName, property)] = value; }

		public static int GetLevelInteger (string levelName, string property)
		{
			return IsLevelPropertySet (levelName, property) ? (int)properties [Key (levelName, property)] : 0;
		}

		public static void SetLevelInteger (string levelName, string property, int value) { properties [Key (levelName, property)] = value; }

		public static void SetCompleted (string levelName, bool completed) { SetLevelBoolean (levelName, "completed", completed); }

		/// <summary>The first level of a group is open; another opens when the one before it is completed.</summary>
		public static bool IsLocked (string levelName)
		{
			MadLevel.Level previous = MadLevel.Previous (levelName);
			return previous != null && !GetLevelBoolean (previous.name, "completed");
		}
	}

	public class MadLevelIcon : MonoBehaviour
	{
		public int levelIndex;
		public MadLevel.Level level;
	}
}
