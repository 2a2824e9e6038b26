// Stand-in for Unity's player loop (not a Unity API): Awake, Start, Update and coroutines on a
// fixed frame time of 1/60 s, so runs repeat exactly. The host and the tests call it to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static long frames;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Every component of the scene's objects.</summary>
		public static List<Component> Components()
		{
			return objects.SelectMany(o => o.components).ToList();
		}

		/// <summary>The most derived method of that name and parameter count, public or not.</summary>
		public static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) methods[key] = found = Search(type, name, parameters);
			return found;
		}

		static MethodInfo Search(Type type, string name, int parameters)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				var m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a script method as Unity does: an exception is logged and play goes on.</summary>
		public static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("[exception] " + e.InnerException);
				return null;
			}
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || !c.gameObject.activeSelf) return;
			c.awoken = true;
			var m = FindMethod(c.GetType(), "Awake", 0);
			if (m != null) Invoke(c, m, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine("[exception] " + e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waiting = co.routine.Current;
			var wait = co.waiting as WaitForSeconds;
			if (wait != null) co.wakeAt = Time.time + wait.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.waiting is WaitForSeconds) return Time.time + 0.0001f >= co.wakeAt;
			if (co.waiting is Coroutine) return ((Coroutine)co.waiting).done;
			if (co.waiting is WWW) return ((WWW)co.waiting).isDone;
			return true;
		}

		static bool Live(Component c)
		{
			var b = c as Behaviour;
			return !c.gameObject.destroyed && c.gameObject.activeSelf && (b == null || b.enabled);
		}

		/// <summary>One frame: Start on components new to it, Update on enabled ones, then coroutines.</summary>
		public static void Frame()
		{
			frames++;
			Time.time = frames * FrameTime;
			var live = objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var c in live.Where(c => !c.started && Live(c)))
			{
				c.started = true;
				var start = FindMethod(c.GetType(), "Start", 0);
				if (start == null) continue;
				var routine = Invoke(c, start, null) as IEnumerator;
				if (routine != null) c.startRoutine = c.StartCoroutine(routine);
			}
			foreach (var c in live.Where(c => c.started && Live(c)))
			{
				var update = FindMethod(c.GetType(), "Update", 0);
				if (update != null) Invoke(c, update, null);
			}
			foreach (var co in coroutines.ToList())
			{
				if (!co.done && !co.owner.gameObject.destroyed && Ready(co)) Step(co);
			}
		}

		/// <summary>Runs frames until that much time has passed.</summary>
		public static void Run(float seconds)
		{
			for (var end = Time.time + seconds - 0.0001f; Time.time < end;) Frame();
		}

		/// <summary>Whether the component's Start, a coroutine or not, has run to its end.</summary>
		public static bool Started(MonoBehaviour c)
		{
			return c.started && (c.startRoutine == null || c.startRoutine.done);
		}

		/// <summary>Ends every object of the scene: OnDestroy runs and their coroutines stop.</summary>
		internal static void Unload()
		{
			foreach (var o in objects.ToList())
			{
				o.destroyed = true;
				foreach (var c in o.components)
				{
					var m = FindMethod(c.GetType(), "OnDestroy", 0);
					if (m != null && c.awoken) Invoke(c, m, null);
				}
			}
			objects.Clear();
			foreach (var co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}
}
