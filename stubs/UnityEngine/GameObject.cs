// Stand-in for the Unity engine's GameObject (UnityEngine), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's components in a list and registers the object with StubEngine. An
	/// activation change collects the subtree and compares activeInHierarchy before and after.
	/// MonoBehaviours whose state flipped then get Awake and OnEnable, or OnDisable. Destruction
	/// handles the children first.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type type in components) AddComponent(type);
		}
		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeSelfValue = active;
			// Every object gets a RectTransform here, while Unity gives a plain Transform to
			// objects that are not part of a UI.
			transform = new RectTransform();
			attach(transform, false);
			StubEngine.gameObjects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value) ChangeActivation(this, () => activeSelfValue = value);
		}

		// Runs a change that may activate or deactivate the tree under root and sends the life-cycle messages.
		internal static void ChangeActivation(GameObject root, Action change)
		{
			var tree = new List<GameObject>();
			root.collect(tree);
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].components.ToList())
					if (c is MonoBehaviour behaviour && !c.destroyed && tree[i].activeInHierarchy == now)
					{
						if (now) behaviour.activated();
						else behaviour.deactivated();
					}
			}
		}

		void collect(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in transform.children) child.gameObject.collect(tree);
		}

		internal Component attach(Component component, bool lifeCycle)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				StubEngine.behaviours.Add(behaviour);
				if (lifeCycle && activeInHierarchy) behaviour.activated();
			}
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(required.type) == null) AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			StubEngine.FillSceneReferences(component);
			return attach(component, true);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToList())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo method = StubEngine.FindMethod(c.GetType(), methodName, 1) ?? StubEngine.FindMethod(c.GetType(), methodName, 0);
					if (method == null) continue;
					received = true;
					StubEngine.Call(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in StubEngine.gameObjects)
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && parts[i] == t.name) { t = t.parent; i--; }
				if (i < 0 || (i == 0 && parts[0] == "" && t == null))
					if (!fromRoot || t == null) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return StubEngine.gameObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		internal void destroyTree()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToList()) child.gameObject.destroyTree();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour behaviour) behaviour.destroying(wasActive);
			if (transform.parent != null) transform.parent.children.Remove(transform);
			StubEngine.gameObjects.Remove(this);
			foreach (Component c in components) c.markDestroyed();
			destroyed = true;
		}
	}
}
