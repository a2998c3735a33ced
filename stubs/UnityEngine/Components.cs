// Stand-in for Unity's built-in components: rendering, sound and light as plain records; Animator
// with a host-filled table of animation events; ParticleSystem bursts; straight-line NavMeshAgent;
// Rigidbody velocity; colliders as world-space boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object {}
	public class Sprite : Object {}
	public class AudioClip : Object {}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object> ();
		public Material () {}
		public Material (Material source) { properties = new Dictionary<string, object> (source.properties); name = source.name; }
		public Color color { get { return properties.ContainsKey ("_Color") ? (Color)properties ["_Color"] : Color.white; } set { properties ["_Color"] = value; } }
		public void SetColor (string propertyName, Color value) { properties [propertyName] = value; }
		public void SetTexture (string propertyName, Texture value) { properties [propertyName] = value; }
		public Texture GetTexture (string propertyName) { return properties.ContainsKey (propertyName) ? (Texture)properties [propertyName] : null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared = new Material ();
		[NonSerialized] bool instanced;
		/// <summary>Each renderer gets its own copy of the material on first use, as in Unity.</summary>
		public Material material {
			get { if (!instanced) { shared = new Material (shared); instanced = true; } return shared; }
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer {}
	public class TrailRenderer : Renderer { public float time; }

	public class Light : Behaviour {}

	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag ("MainCamera"); return go == null ? null : go.GetComponent<Camera> (); } }
		/// <summary>A top-down camera: screen x and y are world x and z, and the ray points down.</summary>
		public Ray ScreenPointToRay (Vector3 position) { return new Ray (new Vector3 (position.x, 100f, position.y), -Vector3.up); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying;
		/// <summary>
		/// In this stub, Play sets isPlaying even when there is no clip, and only Pause clears it.
		/// In Unity, a source without a clip does not play, and isPlaying turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip) { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public int particleCount;
		public bool enableEmission = true;
		public float startSpeed;
		/// <summary>Each Play emits a burst of ten particles; Stop clears them.</summary>
		public void Play () { particleCount += 10; }
		/// <summary>
		/// Here Stop clears the particles at once, and nothing else ever removes them. Unity's
		/// default Stop only stops emitting and lets the live particles die out.
		/// </summary>
		public void Stop () { particleCount = 0; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>The host's table of the clips' animation events: state ("Entry", or a trigger's name) to the methods sent to this GameObject when that state is entered.</summary>
		public Dictionary<string, string[]> events = new Dictionary<string, string[]> ();
		Dictionary<string, bool> parameters = new Dictionary<string, bool> ();
		[NonSerialized] List<string> entered = new List<string> { "Entry" };

		public void SetTrigger (string name) { parameters [name] = true; entered.Add (name); }
		public void SetBool (string name, bool value) { parameters [name] = value; }
		/// <summary>A trigger reads true once it has been set.</summary>
		public bool GetBool (string name) { return parameters.ContainsKey (name) && parameters [name]; }

		[NonSerialized] bool ready;

		/// <summary>States entered since the last frame send their events; a new animator waits one frame, until its object has started.</summary>
		internal void Tick ()
		{
			if (!ready) { ready = true; return; }
			string[] states = entered.ToArray ();
			entered.Clear ();
			foreach (string state in states)
				if (events.ContainsKey (state)) foreach (string method in events [state]) gameObject.SendMessage (method);
		}
	}

	public class NavMeshObstacle : Behaviour { public bool carving = true; }

	/// <summary>Moves straight toward its destination at speed while enabled.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public int avoidancePriority = 50;
		[NonSerialized] Vector3 destination;
		[NonSerialized] bool path;
		[NonSerialized] Vector3 moved;

		public bool hasPath { get { return enabled && path; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance (transform.position, destination) : 0f; } }
		public Vector3 velocity { get { return moved; } }

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			path = Vector3.Distance (transform.position, target) > 0.01f;
			return true;
		}

		internal void Move ()
		{
			moved = Vector3.zero;
			if (!path || Time.deltaTime <= 0) return;
			Vector3 to = destination - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= step) { transform.position = destination; path = false; }
			else transform.position = transform.position + to.normalized * step;
			if (step > 0) moved = to.normalized * speed;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool detectCollisions = true;
		public float drag;

		/// <summary>Moves by velocity unless kinematic or steered by an enabled agent.</summary>
		internal void Move ()
		{
			NavMeshAgent agent = GetComponent<NavMeshAgent> ();
			if (isKinematic || (agent != null && agent.enabled)) return;
			// No gravity is applied here, unlike Unity, where a non-kinematic body falls unless
			// useGravity is off.
			transform.position = transform.position + velocity * Time.deltaTime;
			velocity = velocity * Mathf.Clamp01 (1f - drag * Time.deltaTime);
		}

		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude > explosionRadius) return;
			velocity = velocity + (away.normalized + Vector3.up * upwardsModifier * 0.1f).normalized * explosionForce * 0.1f;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }

		internal Vector3 Min { get { Vector3 s = transform.lossyScale; return transform.position - Abs (Vector3.Scale (s, Extents)); } }
		internal Vector3 Max { get { Vector3 s = transform.lossyScale; return transform.position + Abs (Vector3.Scale (s, Extents)); } }
		static Vector3 Abs (Vector3 v) { return new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z)); }

		internal bool Overlaps (Collider o)
		{
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// The sphere is tested as its bounding cube, so near the cube's corners it overlaps
		/// colliders that Unity's sphere would miss. OverlapSphere uses the same box test.
		/// </summary>
		internal override Vector3 Extents { get { return Vector3.one * radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 Extents { get { return new Vector3 (radius, Math.Max (radius, height / 2), radius); } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			GameObject probe = new GameObject ("OverlapSphere", true);
			probe.Attach (new Transform { localPosition = position });
			SphereCollider sphere = new SphereCollider { radius = radius };
			probe.Attach (sphere);
			return All ().FindAll (c => c.Overlaps (sphere)).ToArray ();
		}

		static List<Collider> All ()
		{
			List<Collider> list = new List<Collider> ();
			foreach (GameObject go in PlayerLoop.objects)
				if (!go.destroyed && !go.asset && go.activeInHierarchy)
					foreach (Component c in go.components) {
						Rigidbody rb = go.GetComponent<Rigidbody> ();
						if (c is Collider && ((Collider)c).enabled && !c.destroyed && (rb == null || rb.detectCollisions)) list.Add ((Collider)c);
					}
			return list;
		}

		static long Key (Collider a, Collider b)
		{
			return a.instanceId < b.instanceId ? ((long)a.instanceId << 32) | (uint)b.instanceId : ((long)b.instanceId << 32) | (uint)a.instanceId;
		}

		static bool Moving (Collider c)
		{
			Rigidbody rb = c.GetComponentInParent<Rigidbody> ();
			return rb != null && !rb.isKinematic;
		}

		/// <summary>Sends the enter and exit messages of the pairs of colliders that began or ended to overlap.</summary>
		internal static void Contacts (Dictionary<long, Collider[]> touching)
		{
			List<Collider> all = All ();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]> ();
			List<Collider[]> began = new List<Collider[]> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					if (all [i].gameObject == all [j].gameObject || !all [i].Overlaps (all [j])) continue;
					long key = Key (all [i], all [j]);
					now [key] = new Collider[] { all [i], all [j] };
					if (!touching.ContainsKey (key)) began.Add (now [key]);
				}
			foreach (KeyValuePair<long, Collider[]> pair in touching) {
				Collider a = pair.Value [0], b = pair.Value [1];
				// Only trigger pairs get an exit message here. Solid pairs that separate send no
				// OnCollisionExit, unlike Unity.
				if (now.ContainsKey (pair.Key) || !(a.isTrigger || b.isTrigger)) continue;
				if (a.gameObject) a.gameObject.SendMessage ("OnTriggerExit", b);
				if (b.gameObject) b.gameObject.SendMessage ("OnTriggerExit", a);
			}
			touching.Clear ();
			foreach (KeyValuePair<long, Collider[]> pair in now) touching [pair.Key] = pair.Value;
			foreach (Collider[] pair in began) {
				Collider a = pair [0], b = pair [1];
				if (!a.enabled || !b.enabled || a.destroyed || b.destroyed) continue;
				// Trigger messages go to any overlapping pair, even two colliders without a
				// Rigidbody, which Unity would not report.
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.SendMessage ("OnTriggerEnter", b);
					b.gameObject.SendMessage ("OnTriggerEnter", a);
				} else if (Moving (a) || Moving (b)) {
					a.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = a });
				}
			}
		}
	}
}
