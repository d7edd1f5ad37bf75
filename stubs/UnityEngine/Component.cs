// Stand-in for the Unity engine's Component, Behaviour, Transform and RectTransform (UnityEngine), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

		internal void markDestroyed()
		{
			if (this is MonoBehaviour behaviour) StubEngine.behaviours.Remove(behaviour);
			destroyed = true;
		}
		internal void destroyComponent()
		{
			if (this is MonoBehaviour behaviour) behaviour.destroying(gameObject.activeInHierarchy);
			gameObject.components.Remove(this);
			markDestroyed();
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour behaviour) behaviour.enabledChanged();
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
		public Vector3 position
		{
			// Only the parent's position and scale are used and localEulerAngles is ignored,
			// unlike Unity, where a parent's rotation also turns the child's position.
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set { localPosition = parentValue == null ? value : Vector3.InverseScale(value - parentValue.position, parentValue.lossyScale); }
		}

		public Transform parent { get { return parentValue; } set { SetParent(value); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			GameObject.ChangeActivation(gameObject, () => setParentRaw(parent, worldPositionStays));
		}
		internal void setParentRaw(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				localScale = parent == null ? worldScale : Vector3.InverseScale(worldScale, parent.lossyScale);
			}
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// An object with no parent keeps its place in this stub, unlike Unity, where
			// SetSiblingIndex also reorders the root objects of a scene.
			if (parentValue == null) return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(Math.Max(0, Math.Min(index, parentValue.children.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		// Finds a child (inactive ones too) by name or by a path like "A/B".
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}
		public Transform FindChild(string path) { return Find(path); }
	}

	public class RectTransform : Transform
	{
		// Nothing sets a size, so each has the default 100 x 100 around its centre.
		public Rect rect { get { return new Rect(-50, -50, 100, 100); } }
	}
}
