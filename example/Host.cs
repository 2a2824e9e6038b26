using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Ad.Adfurikun;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part for a stage: builds the scene StageNN as its scene file would (the manager,
/// its puzzles, the promotion web view and the reward movie, their fields filled with new
/// objects), runs frames, and turns typed commands into taps.
/// </summary>
public static class Host
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly Assembly game = typeof(GameManager).Assembly;

	public static GameManager manager;
	public static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static string built;

	public static T Script<T>() where T : MonoBehaviour
	{
		return scripts.OfType<T>().First();
	}

	/// <summary>Loads scene StageNN, builds it and runs frames until the stage's Start has ended.</summary>
	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Build(scene);
	}

	static void Build(string scene)
	{
		built = scene;
		var type = game.GetType("Manager" + scene.Substring("Stage".Length));
		var types = new List<Type> { type };
		types.AddRange(game.GetTypes().Where(t => t.GetField("mana") != null && t.GetField("mana").FieldType == type));
		types.Add(typeof(ActPackage));
		types.Add(typeof(AdfurikunMovie));
		if (scene == "Stage02") types.Add(typeof(DragCotton));
		scripts = new List<MonoBehaviour>();
		foreach (var t in types)
		{
			var go = new GameObject(t.Name);
			go.SetActive(false);
			scripts.Add((MonoBehaviour)go.AddComponent(t));
		}
		foreach (var s in scripts) Fill(s, s.GetType().Name);
		manager = (GameManager)scripts[0];
		Listen(Script<AdfurikunMovie>(), (appid, key, log) => Console.WriteLine("[movie] " + log));
		// Awake runs once the fields are set, as when Unity loads the scene.
		foreach (var s in scripts) s.gameObject.SetActive(true);
		for (int i = 0; i < 600 && !Engine.Started(manager); i++) Engine.Frame();
		shown.Clear();
		Print();
	}

	/// <summary>Hands every status event of the reward movie to the handler.</summary>
	public static void Listen(AdfurikunMovie movie, AdfurikunMovie.MoveEvent handler)
	{
		movie.OnNotPrepared += handler;
		movie.OnPrepareSuccess += handler;
		movie.OnStartPlaying += handler;
		movie.OnFinishedPlaying += handler;
		movie.OnFailedPlaying += handler;
		movie.OnAdClose += handler;
	}

	/// <summary>Fills the serialized fields as the scene file would.</summary>
	static void Fill(object target, string path)
	{
		for (var t = target.GetType(); t != null && t.Assembly == game; t = t.BaseType)
		{
			foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				var ft = f.FieldType;
				var value = f.GetValue(target);
				if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
				{
					if (value == null) f.SetValue(target, Make(ft, f.Name));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					var et = ft.GetGenericArguments()[0];
					var list = (IList)value;
					if ((et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et)) || (list != null && list.Count > 0)) continue;
					list = (IList)Activator.CreateInstance(ft);
					int count = path + "." + f.Name == "Manager02.candys" ? 4 : 11;
					for (int i = 0; i < count; i++) list.Add(Make(et, f.Name + "[" + i + "]"));
					f.SetValue(target, list);
				}
				else if (ft.Assembly == game && ft.IsClass && ft.IsSerializable)
				{
					if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft));
					Fill(value, path + "." + f.Name);
				}
			}
		}
	}

	/// <summary>
	/// A prop: a new object of that name carrying what the scripts look up on such objects. A
	/// GameObject starts inactive; a component field takes the scene's script of that type, or the
	/// component on a new active object.
	/// </summary>
	static object Make(Type type, string name)
	{
		var script = scripts.FirstOrDefault(s => s.GetType() == type);
		if (script != null) return script;
		var go = new GameObject(name);
		go.AddComponent<Collider>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<SpriteController>().sprite = Enumerable.Range(0, 11).Select(i => new Sprite { name = name + " sprite " + i }).ToList();
		go.AddComponent<Animator>();
		go.AddComponent<TweenAlpha>();
		go.AddComponent<TweenPosition>();
		go.AddComponent<Camera>();
		if (type == typeof(GameObject))
		{
			go.SetActive(false);
			return go;
		}
		return go.GetComponent(type) ?? go.AddComponent(type);
	}

	/// <summary>
	/// Runs one command and then one frame, and prints what changed. False once an ending scene is
	/// loaded.
	/// </summary>
	public static bool Run(string line)
	{
		var parts = line.Split(new[] { ' ' }, 2);
		var arg = parts.Length > 1 ? parts[1].Trim() : null;
		if (parts[0] == "wait")
		{
			float seconds;
			if (arg != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
			else Console.WriteLine("wait takes a number of seconds");
		}
		else if (parts[0] == "pointer")
		{
			var xy = (arg ?? "").Split(' ');
			float x, y;
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				Input.mousePosition = new Vector3(x, y, 0);
			}
			else Console.WriteLine("pointer takes X Y");
			Engine.Frame();
		}
		else
		{
			Call(parts[0], arg);
			Engine.Frame();
		}
		var scene = SceneManager.GetActiveScene().name;
		if (!scene.StartsWith("Stage")) return false;
		if (scene != built) Build(scene);
		else Print();
		return true;
	}

	/// <summary>A tap: calls that handler of a scene component, public or not; a property prints its value.</summary>
	static void Call(string command, string arg)
	{
		var dot = command.LastIndexOf('.');
		var typeName = dot < 0 ? null : command.Substring(0, dot);
		var member = command.Substring(dot + 1);
		var targets = typeName == null ? scripts.Cast<Component>() : Engine.Components().Where(c => c.GetType().Name == typeName);
		foreach (var target in targets)
		{
			var property = target.GetType().GetProperty(member, Members);
			if (property != null)
			{
				Console.WriteLine("  " + command + " = " + property.GetValue(target));
				return;
			}
			var methods = new List<MethodInfo>();
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				methods.AddRange(t.GetMethods(Members | BindingFlags.DeclaredOnly).Where(m => m.Name == member));
			}
			int given = arg == null ? 0 : 1;
			var method = methods.FirstOrDefault(m => m.GetParameters().Length == given)
				?? methods.FirstOrDefault(m => m.GetParameters().Count(p => !p.HasDefaultValue) <= given && m.GetParameters().Length >= given);
			if (method == null)
			{
				if (methods.Count > 0)
				{
					Console.WriteLine("bad argument for " + command + ": " + (arg ?? "(none)"));
					return;
				}
				continue;
			}
			var ps = method.GetParameters();
			var values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				if (i < given)
				{
					values[i] = Convert(ps[i].ParameterType, arg);
					if (values[i] == null)
					{
						Console.WriteLine("bad argument for " + command + ": " + arg);
						return;
					}
				}
				else values[i] = ps[i].DefaultValue;
			}
			var result = Engine.Invoke(target, method, values);
			if (result is IEnumerator) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return;
		}
		Console.WriteLine("unknown command: " + command);
	}

	static object Convert(Type type, string arg)
	{
		if (type == typeof(string)) return arg;
		if (type == typeof(int))
		{
			int i;
			return int.TryParse(arg, out i) ? (object)i : null;
		}
		if (type == typeof(float))
		{
			float f;
			return float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : null;
		}
		if (type == typeof(bool))
		{
			bool b;
			return bool.TryParse(arg, out b) ? (object)b : null;
		}
		if (type == typeof(Collider))
		{
			return Engine.Components().OfType<Collider>().FirstOrDefault(c => c.name == arg) ?? new GameObject(arg).AddComponent<Collider>();
		}
		return null;
	}

	/// <summary>Prints each part of the screen that changed since the last print.</summary>
	static void Print()
	{
		var ui = manager.ui.tool;
		var now = new Dictionary<string, string>
		{
			{ "scene", SceneManager.GetActiveScene().name },
			{ "screen", manager.screen_num.ToString() },
			{ "up screen", manager.up_screen.now_up == "" ? "(none)" : manager.up_screen.now_up },
			{ "text", manager.text_window == "" ? "(closed)" : manager.text_window },
			{ "items", manager.item.item_state.Count == 0 ? "(none)" : string.Join(", ", manager.item.item_state) },
			{ "tool bars", "top " + OnOff(ui.top.obj) + ", move " + OnOff(ui.move.obj) + ", action " + OnOff(ui.action.obj) },
			{ "blockers", "screen " + OnOff(manager.screen.blocker) + ", up screen " + OnOff(manager.up_screen.blocker) },
		};
		foreach (var pref in PlayerPrefs.All) now["PlayerPrefs " + pref.Key] = pref.Value;
		foreach (var pair in now)
		{
			string before;
			if (!shown.TryGetValue(pair.Key, out before) || before != pair.Value) Console.WriteLine("  " + pair.Key + ": " + pair.Value);
		}
		shown = now;
	}

	static string OnOff(GameObject go)
	{
		return go.activeSelf ? "on" : "off";
	}
}
