// Stand-in for Unity's player loop, which the host steps one frame at a time: Awake, Start, Update,
// Invoke timers, coroutines, animator events, physics, navigation, delayed Destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		internal static bool loading;
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]> ();

		/// <summary>Marks a built object and its children as an asset: out of the scene until Instantiate copies it.</summary>
		public static GameObject Prefab (GameObject root)
		{
			foreach (GameObject go in Hierarchy (root)) go.asset = true;
			return root;
		}

		/// <summary>Ends the run: every object goes, those kept by DontDestroyOnLoad too.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) Kill (go);
			objects.Clear ();
			destroyQueue.Clear ();
			touching.Clear ();
			Time.timeScale = 1;
		}

		internal static IEnumerable<GameObject> Hierarchy (GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray ())
				foreach (GameObject go in Hierarchy (child.gameObject)) yield return go;
		}

		static bool Live (GameObject go) { return !go.destroyed && !go.asset && go.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ())
				if (Live (go)) foreach (Component c in go.components) if (c is MonoBehaviour && !c.destroyed) list.Add ((MonoBehaviour)c);
			return list;
		}

		/// <summary>Awake for the components of these objects that come alive; held back while a scene is built.</summary>
		internal static void AwakeAll (IEnumerable<GameObject> scope)
		{
			if (loading) return;
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in scope) foreach (Component c in go.components) if (c is MonoBehaviour) list.Add ((MonoBehaviour)c);
			foreach (MonoBehaviour b in list)
				if (!b.awoken && !b.destroyed && Live (b.gameObject)) { b.awoken = true; b.Call ("Awake"); }
		}

		internal static Object Copy (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<GameObject> made = new List<GameObject> ();
			foreach (GameObject go in Hierarchy (source)) {
				GameObject copy = new GameObject (go.name, true);
				copy.tag = go.tag; copy.layer = go.layer; copy.active = go.active;
				map [go] = copy;
				made.Add (copy);
				foreach (Component c in go.components) {
					if (c.destroyed) continue;
					Component cc = (Component)Activator.CreateInstance (c.GetType ());
					copy.Attach (cc);
					map [c] = cc;
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (!(pair.Key is Component)) continue;
				for (Type t = pair.Key.GetType (); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						bool engine = t.Assembly == typeof(Object).Assembly;
						if (f.IsNotSerialized || !(engine || f.IsPublic || f.IsDefined (typeof(SerializeField)))) continue;
						f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
					}
			}
			foreach (GameObject go in Hierarchy (source)) {
				Transform t = ((GameObject)map [go]).transform;
				if (go != source) {
					t.parentTransform = ((GameObject)map [go.transform.parent.gameObject]).transform;
					t.parentTransform.children.Add (t);
				}
			}
			GameObject root = (GameObject)map [source];
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			objects.AddRange (made);
			AwakeAll (made);
			return map [original];
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) return map.ContainsKey (o) ? map [o] : o;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null) {
				IList copy = (IList)Activator.CreateInstance (list.GetType ());
				foreach (object item in list) copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}

		static void Kill (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) { obj.destroyed = true; return; }
			foreach (GameObject g in Hierarchy (go)) {
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove (go.transform);
		}

		internal static void Destroys (float dt)
		{
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>> ();
			for (int i = destroyQueue.Count - 1; i >= 0; i--) {
				KeyValuePair<Object, float> entry = destroyQueue [i];
				if (entry.Value - dt <= 0) { due.Add (entry); destroyQueue.RemoveAt (i); }
				else destroyQueue [i] = new KeyValuePair<Object, float> (entry.Key, entry.Value - dt);
			}
			foreach (KeyValuePair<Object, float> entry in due) Kill (entry.Key);
			objects.RemoveAll (go => go.destroyed);
		}

		/// <summary>One frame: Start, physics and navigation, Update, Invoke timers, coroutines, animator events, then Destroys and a pending scene load.</summary>
		public static void Step (float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ())
				if (b.enabled && b.awoken && !b.started && !b.destroyed) { b.started = true; b.Call ("Start"); }
			foreach (GameObject go in objects.ToArray ())
				if (Live (go)) foreach (Component c in go.components.ToArray ()) {
					if (c is NavMeshAgent && ((NavMeshAgent)c).enabled) ((NavMeshAgent)c).Move ();
					if (c is Rigidbody) ((Rigidbody)c).Move ();
				}
			Physics.Contacts (touching);
			foreach (MonoBehaviour b in Behaviours ())
				if (b.enabled && b.started && !b.destroyed && Live (b.gameObject)) b.Call ("Update");
			foreach (MonoBehaviour b in Behaviours ()) {
				foreach (MonoBehaviour.Invocation i in b.invokes.ToArray ()) {
					if (b.destroyed || i.time > Time.time) continue;
					if (i.repeat < 0) b.invokes.Remove (i); else i.time += Math.Max (i.repeat, 1e-3f);
					b.Call (i.method);
				}
				foreach (IEnumerator routine in b.coroutines.ToArray ())
					if (!b.destroyed && !routine.MoveNext ()) b.coroutines.Remove (routine);
			}
			foreach (GameObject go in objects.ToArray ())
				if (Live (go)) foreach (Component c in go.components.ToArray ())
					if (c is Animator && ((Animator)c).enabled) ((Animator)c).Tick ();
			Destroys (Time.deltaTime);
			Input.EndFrame ();
			SceneManagement.SceneManager.LoadPending ();
		}

		/// <summary>Runs a scene's builder with Awake held back, then wakes the whole scene.</summary>
		internal static void Load (Action build, int index)
		{
			foreach (GameObject go in objects.ToArray ()) if (!go.transform.root.gameObject.keep) Kill (go);
			objects.RemoveAll (go => go.destroyed);
			loading = true;
			try { build (); } finally { loading = false; }
			AwakeAll (objects.ToArray ());
			foreach (MonoBehaviour b in Behaviours ()) b.Call ("OnLevelWasLoaded", index);
			Destroys (0);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float time;
	}

	public enum KeyCode { None, Escape }

	/// <summary>The mouse as the host sets it; a button down or up lasts one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;

		public static void PressMouse () { down = true; }
		public static void ReleaseMouse () { up = true; }

		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		/// <summary>No keyboard here: no key is held.</summary>
		public static bool GetKey (KeyCode key) { return false; }
		internal static void EndFrame () { down = false; up = false; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			if (Environment.GetEnvironmentVariable ("UNITY_LOG") != null) Console.Error.WriteLine (message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>The host registers a prefab under the name the scripts load.</summary>
		public static void Add (string name, GameObject prefab) { assets [name] = PlayerLoop.Prefab (prefab); }

		public static Object Load (string path)
		{
			Object asset;
			return assets.TryGetValue (path, out asset) ? asset : null;
		}

		public static Object Load (string path, Type systemTypeInstance) { return Load (path); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) {}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {}
}
