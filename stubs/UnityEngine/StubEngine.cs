// Stand-in for the Unity engine's player loop, Time and Input (UnityEngine), written for this project: StubEngine steps frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each frame advances game time by a fixed 1/30 s times timeScale; Unity's deltaTime follows
	/// the real frame time instead. Run turns seconds into frames at this rate, so Run(10f) is 300
	/// frames.
	/// </summary>
	public static class StubEngine
	{
		const float FrameTime = 1f / 30f;
		public static bool quitRequested;

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		public static void Post(Action action) { posted.Enqueue(action); }
		public static void PressKey(KeyCode key) { lock (pressedKeys) pressedKeys.Add(key); }
		public static void Run(float seconds)
		{
			for (int i = 0, frames = (int)Math.Round(seconds * 30); i < frames; i++) Step();
		}

		public static void Step()
		{
			System.Threading.SpinWait.SpinUntil(() => WWW.pending == 0, 5000);
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameTime;
			lock (pressedKeys)
			{
				Input.keysDown = new HashSet<KeyCode>(pressedKeys);
				pressedKeys.Clear();
			}
			for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action action); n--) Run(action);
			List<MonoBehaviour> running = behaviours.ToList();
			foreach (MonoBehaviour b in running)
				if (!b.started && b.awoken && b.isActiveAndEnabled)
				{
					b.started = true;
					SendMessageToBehaviour(b, "Start");
				}
			if (Time.timeScale > 0)
			{
				// FixedUpdate and Physics2D.Simulate run once a frame with that frame's deltaTime,
				// and not at all while timeScale is 0; Unity runs FixedUpdate zero or more times a
				// frame on its own fixed timestep.
				Message(running, "FixedUpdate");
				Physics2D.Simulate(Time.deltaTime);
			}
			Message(running, "Update");
			foreach (Invocation invocation in invokes.Where(i => i.time <= Time.time).ToList())
			{
				if (invokes.Remove(invocation) && !invocation.owner.destroyed) SendMessageToBehaviour(invocation.owner, invocation.methodName);
			}
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && !(c.waitingFor is WaitForEndOfFrame) && c.yieldFrame < Time.frameCount && ready(c)) Advance(c);
			Message(running, "LateUpdate");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.waitingFor is WaitForEndOfFrame) Advance(c);
			List<Object> due = pendingDestroys.Where(p => p.Key <= Time.time).Select(p => p.Value).ToList();
			pendingDestroys.RemoveAll(p => p.Key <= Time.time);
			foreach (Object target in due) Object.DestroyImmediate(target);
			Input.keysDown.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject go in gameObjects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			posted.Clear();
			lock (pressedKeys) pressedKeys.Clear();
			Input.keysDown.Clear();
			Time.time = Time.deltaTime = Time.unscaledTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			quitRequested = false;
		}

		static void Message(List<MonoBehaviour> running, string message)
		{
			foreach (MonoBehaviour b in running)
				if (b.started && b.isActiveAndEnabled) SendMessageToBehaviour(b, message);
		}

		static bool ready(Coroutine c)
		{
			switch (c.waitingFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case WWW www: return www.isDone;
				case Coroutine other: return other.done;
				default: return true;
			}
		}

		internal static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitingFor = top.Current;
				c.yieldFrame = Time.frameCount;
				if (c.waitingFor is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
				return;
			}
		}
		internal static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			lock (methods)
			{
				if (methods.TryGetValue(key, out MethodInfo found)) return found;
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
				return methods[key] = found;
			}
		}

		internal static void SendMessageToBehaviour(MonoBehaviour target, string message)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 0);
			if (method != null) Call(target, method, null);
		}

		// Calls a message method as the engine does: an exception is logged and the frame goes on; a routine is started.
		internal static void Call(Component target, MethodInfo method, object[] args)
		{
			try
			{
				object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && target is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Run(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static bool IsEngineType(Type type) { return type.Namespace == "UnityEngine" || type.Namespace == "UnityEngine.UI"; }

		// As a loaded scene would: each public field of an engine object type that is still null gets a blank object (a child named after the field, reused if there).
		internal static void FillSceneReferences(Component component)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type type = field.FieldType;
				if (field.IsInitOnly || !IsEngineType(type) || type.IsAbstract || !(field.GetValue(component) is null)) continue;
				object blank = null;
				if (type == typeof(Sprite)) blank = Sprite.Blank(field.Name);
				else if (type == typeof(Texture) || type == typeof(Texture2D)) blank = new Texture2D(2, 2) { name = field.Name };
				else if (type == typeof(AudioClip)) blank = new AudioClip { name = field.Name };
				else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject child = component.transform.Find(field.Name)?.gameObject;
					if (child == null)
					{
						child = new GameObject(field.Name);
						child.transform.setParentRaw(component.transform, false);
					}
					blank = type == typeof(GameObject) ? child : (object)(child.GetComponent(type) ?? child.AddComponent(type));
				}
				// A scene's RawImage shows a placeholder texture; the code sizes downloads by it.
				if (blank is UI.RawImage raw && raw.texture == null) raw.texture = new Texture2D(2, 2);
				if (blank != null) field.SetValue(component, blank);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>
	/// Only None and Escape exist here, unlike Unity's KeyCode, which has a member for every key.
	/// </summary>
	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}
}
