// Stand-in for Unity's UI, audio mixer, scene manager, ads and purchasing enums: plain records,
// a Slider that keeps its value in range, a SceneManager that runs the host's scene builders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour { public int sortingOrder; }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1f;
		public void SetAlpha (float alpha) { this.alpha = alpha; }
		public float GetAlpha () { return alpha; }
	}

	public class RectTransform : Component { public Vector2 sizeDelta; }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic { public Sprite overrideSprite; }

	public class Button : Behaviour {}

	public class Toggle : Behaviour { public bool isOn = true; }

	public class Slider : Behaviour
	{
		public bool interactable = true;
		float min, max = 1f, current;
		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		/// <summary>Kept between minValue and maxValue, as Unity's Slider does.</summary>
		public float value { get { return current; } set { current = Math.Max (min, Math.Min (max, value)); } }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object {}

	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float> ();
		public bool SetFloat (string name, float value) { values [name] = value; return true; }
		public bool GetFloat (string name, out float value) { return values.TryGetValue (name, out value); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static string pending;

		/// <summary>The host's builder of a scene, in build order.</summary>
		public static void AddScene (string sceneName, Action build)
		{
			scenes.RemoveAll (s => s.Key == sceneName);
			scenes.Add (new KeyValuePair<string, Action> (sceneName, build));
		}

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene (string sceneName)
		{
			pending = sceneName;
		}

		internal static void LoadPending ()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			int index = scenes.FindIndex (s => s.Key == name);
			PlayerLoop.Load (scenes [index].Value, index);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	/// <summary>Ad service stand-in: always ready, and every ad is watched to the end.</summary>
	public static class Advertisement
	{
		public static bool isShowing { get { return false; } }
		public static bool IsReady (string placementId) { return true; }
		public static void Show (string placementId, ShowOptions options) { options.resultCallback (ShowResult.Finished); }
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
}
