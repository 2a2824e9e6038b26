// Stand-in for the Unity engine (UnityEngine): only the members that the stage scripts call, doing
// just what lets them run outside Unity. Nothing here renders; the frame driver is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Object, == is not overridden here, so a destroyed object still compares
	/// unequal to null.
	/// </summary>
	public class Object
	{
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// Gives the bare name; Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value)
			{
				// Only Awake runs here; Unity also calls OnEnable on each enabled script when the
				// object becomes active.
				foreach (var c in components.ToList()) Engine.Awake(c);
			}
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		/// <summary>
		/// Inactive objects are searched too, unlike Unity, whose default returns a component only
		/// from an active GameObject.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (active) Engine.Awake(c);
			return c;
		}

		/// <summary>As in Unity, reaches a method of that name on every component, public or not.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToList())
			{
				var m = Engine.FindMethod(c.GetType(), methodName, 1);
				// A message with no receiver passes silently; Unity by default logs an error then.
				if (m != null) Engine.Invoke(c, m, new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;
		internal bool started;
		internal Coroutine startRoutine;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		/// <summary>
		/// Always (0, 0, 1), whatever the rotation; in Unity it is the object's own forward in
		/// world space.
		/// </summary>
		public Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
	}

	/// <summary>Keeps the state it was told to play; the animation's end events are called by the host.</summary>
	public class Animator : Behaviour
	{
		public string state = "";
		public void Play(string stateName)
		{
			state = stateName;
			Console.WriteLine("[anim] " + name + " " + stateName);
		}
	}

	/// <summary>An orthographic camera at the origin: screen points are world points.</summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class ScriptableObject : Object { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FrameTime;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal float wakeAt;
		internal bool done;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers; Unity seeds it differently at each
		/// launch.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
	}

	public static class Application
	{
		/// <summary>The last address opened, kept for whoever checks it.</summary>
		public static string openedURL;
		public static void OpenURL(string url)
		{
			openedURL = url;
			Console.WriteLine("[open url] " + url);
		}
	}

	/// <summary>Kept in a file between launches, as Unity keeps them; PLAYERPREFS_FILE sets its path.</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stage-scripts", "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (var line in File.ReadAllLines(path))
						{
							var tab = line.IndexOf('\t');
							if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return prefs;
			}
		}

		public static IEnumerable<KeyValuePair<string, string>> All { get { return Prefs.ToList(); } }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : ""; }
		/// <summary>
		/// Writes the file at every call; Unity writes PlayerPrefs on Save or when the application
		/// quits.
		/// </summary>
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	/// <summary>Posts the form for real; a coroutine that yields it waits until it is done.</summary>
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static List<Task> sent = new List<Task>();
		CancellationTokenSource cancel = new CancellationTokenSource();
		Task task;
		public string text;
		public string error;

		public WWW(string url, WWWForm form)
		{
			task = Send(url, form);
			sent.Add(task);
		}

		/// <summary>For the host: waits for the posts still in flight before the program exits.</summary>
		public static void WaitSent() { Task.WaitAll(sent.ToArray()); }

		async Task Send(string url, WWWForm form)
		{
			try
			{
				var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		/// <summary>Ends the request if it is still in flight.</summary>
		public void Dispose() { cancel.Cancel(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static string active = "";

		public static Scene GetActiveScene() { return new Scene { name = active }; }

		/// <summary>Ends the old scene's objects; the host builds the scene of the new name.</summary>
		public static void LoadScene(string sceneName)
		{
			// The old objects end inside this call; Unity finishes a single-mode load during the
			// next frame.
			Engine.Unload();
			active = sceneName;
			Console.WriteLine("[scene] " + sceneName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour { }
}

namespace UnityEngine.Networking
{
	/// <summary>Not used by the scripts; here so that their using compiles.</summary>
	public class UnityWebRequest { }
}
