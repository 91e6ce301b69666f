// Stand-in for the game engine's core (UnityEngine): objects, components, messages, coroutines
// and the player loop. The engine itself is not rebuilt; the host (example/) registers the
// scenes and drives the frames and taps through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>As in the engine, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b) {
			return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static GameObject Instantiate(GameObject original) {
			var copy = new GameObject(original.name + "(Clone)");
			copy.activeSelf = original.activeSelf;
			foreach (var component in original.components.Where(c => !(c is Transform))) {
				copy.Attach((Component)component.MemberwiseClone());
			}
			return copy;
		}

		public static void Destroy(Object obj) {
			if (obj is GameObject gameObject) {
				gameObject.transform.parent = null;
				Engine.Remove(gameObject);
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(GameObject obj) {
			obj.keepOnLoad = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		public GameObject(string name) {
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Attach(new T());
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				Engine.Awaken(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf)
				.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		/// <summary>Active objects only; "a/b" starts at an active "a" and walks on as Transform.Find.</summary>
		public static GameObject Find(string name) {
			string[] parts = name.Split('/', 2);
			GameObject found = Engine.Active().FirstOrDefault(o => o.name == parts[0]);
			return parts.Length == 1 || found == null ? found : found.transform.Find(parts[1])?.gameObject;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>A direct child by name, inactive ones included; "a/b" walks down.</summary>
		public Transform Find(string name) {
			Transform found = this;
			foreach (string part in name.Split('/')) {
				found = found?.children.FirstOrDefault(c => c.name == part);
			}
			return found;
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	/// <summary>
	/// The player loop. One Frame call a frame: game time, queued taps, Start, Update, FixedUpdate,
	/// coroutines, then a pending scene load.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> taps = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static List<MonoBehaviour> sleeping;
		static int frameCount;
		internal static string pendingScene;

		/// <summary>A fresh start: no objects, no coroutines, no taps, game time zero.</summary>
		public static void Reset() {
			objects.Clear();
			coroutines.Clear();
			taps.Clear();
			scenes.Clear();
			pendingScene = null;
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.tapped = false;
		}

		/// <summary>What the host builds when SceneManager.LoadScene(name) is called.</summary>
		public static void AddScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>Root objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

		/// <summary>Every active object, parents before their children.</summary>
		public static IEnumerable<GameObject> Active() {
			return Roots.SelectMany(Below).Where(o => o.activeInHierarchy);
		}

		static IEnumerable<GameObject> Below(GameObject obj) {
			return new[] { obj }.Concat(obj.transform.children.ToList().SelectMany(c => Below(c.gameObject)));
		}

		/// <summary>Queues a tap on the object, or on empty space when null, for the next frame.</summary>
		public static void Tap(GameObject target) {
			taps.Add(target);
		}

		public static void Frame(float deltaTime) {
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			Input.tapped = taps.Count > 0;
			foreach (GameObject target in taps.ToList()) {
				if (target == null || !target.activeInHierarchy) {
					continue;
				}
				BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
				if (collider != null && collider.enabled) {
					foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) {
						Send(behaviour, "OnMouseDown");
					}
				}
				target.GetComponent<UI.Button>()?.onClick.Invoke();
			}
			taps.Clear();

			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Send(behaviour, "Update");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				Send(behaviour, "FixedUpdate");
			}

			foreach (Coroutine coroutine in coroutines.ToList()) {
				if (coroutine.owner.gameObject.destroyed) {
					coroutine.done = true;
				} else if (!coroutine.done && Ready(coroutine)) {
					Step(coroutine);
				}
			}
			coroutines.RemoveAll(c => c.done);

			if (pendingScene != null) {
				LoadPendingScene();
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void LoadPendingScene() {
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in Roots.Where(o => !o.keepOnLoad)) {
				Object.Destroy(root);
			}

			// Awake waits until the whole scene is built, as the engine's scenes are loaded whole.
			sleeping = new List<MonoBehaviour>();
			scenes[name]();
			List<MonoBehaviour> built = sleeping;
			sleeping = null;
			foreach (MonoBehaviour behaviour in built) {
				Send(behaviour, "Awake");
			}
		}

		internal static void Awaken(MonoBehaviour behaviour) {
			if (sleeping != null) {
				sleeping.Add(behaviour);
			} else {
				Send(behaviour, "Awake");
			}
		}

		internal static void Remove(GameObject obj) {
			foreach (GameObject gone in Below(obj)) {
				gone.destroyed = true;
				objects.Remove(gone);
			}
		}

		/// <summary>Each script type is looked up once a message, since Update and FixedUpdate go out every frame.</summary>
		static void Send(MonoBehaviour behaviour, string message) {
			var key = (behaviour.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method)) {
				method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			method?.Invoke(behaviour, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var coroutine = new Coroutine { owner = owner, routine = routine };
			Step(coroutine);
			if (!coroutine.done) {
				coroutines.Add(coroutine);
			}
			return coroutine;
		}

		static void Step(Coroutine coroutine) {
			if (!coroutine.routine.MoveNext()) {
				coroutine.done = true;
				return;
			}
			coroutine.wait = coroutine.routine.Current;
			coroutine.frame = frameCount;
			if (coroutine.wait is WaitForSeconds wait) {
				coroutine.resumeAt = Time.time + wait.seconds;
			}
		}

		static bool Ready(Coroutine coroutine) {
			switch (coroutine.wait) {
				case WaitForSeconds _:
					return Time.time >= coroutine.resumeAt;
				case Coroutine other:
					return other.done;
				case WaitForEndOfFrame _:
					return true;
				default:
					return frameCount > coroutine.frame;
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		internal static bool tapped;

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && tapped;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application {
		static string dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "code-breaker");

		/// <summary>The folder for saved files, created on first use; tests set their own.</summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		/// <summary>False: the game runs as on the phone.</summary>
		public static bool isEditor => false;

		/// <summary>The phone's browser is not rebuilt: the address is logged.</summary>
		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>The renderer is not rebuilt: writes a blank placeholder PNG.</summary>
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(persistentDataPath + filename, new Texture2D(1, 1, TextureFormat.ARGB32, false).EncodeToPNG());
			Debug.Log("CaptureScreenshot: " + persistentDataPath + filename);
		}
	}
}
