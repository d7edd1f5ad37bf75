// Stand-in for the Unity engine's Object base class and its static helpers (UnityEngine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives every engine object a destroyed flag that the equality operators and the bool
	/// conversion treat as null, and queues Destroy calls in StubEngine. Instantiate rebuilds a
	/// hierarchy with fresh components and maps each original to its copy. It then copies the
	/// fields, so references into the cloned tree point at the copies.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float delay)
		{
			if (obj is null || obj.destroyed) return;
			StubEngine.pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go) go.destroyTree();
			else if (obj is Transform t) t.gameObject.destroyTree();
			else if (obj is Component c) c.destroyComponent();
			else obj.destroyed = true;
		}
		/// <summary>
		/// Does nothing here, while Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			return StubEngine.gameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		// Clones a whole hierarchy; references inside it are remapped to the copy.
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object asset = (Object)original.MemberwiseClone();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.transform.localPosition = source.transform.position;
			copy.activeSelfValue = false;
			GameObject.ChangeActivation(copy, () => copy.activeSelfValue = source.activeSelf);
			return original is Component c ? map[c] : copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.activeSelf);
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.attach((Component)Activator.CreateInstance(c.GetType()), false);
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.setParentRaw(copy.transform, false);
			return copy;
		}

		static readonly HashSet<Type> bookkeepingTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

		// Copies what Unity would serialize: every field of engine components, public fields of project components.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != null && !bookkeepingTypes.Contains(type); type = type.BaseType)
			{
				bool engineType = StubEngine.IsEngineType(type);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(engineType || field.IsPublic)) continue;
					object value = field.GetValue(from);
					if (CopyValue(field.FieldType, ref value, map)) field.SetValue(to, value);
				}
			}
		}

		static bool CopyValue(Type type, ref object value, Dictionary<Object, Object> map)
		{
			if (type.IsValueType || type == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
				return true;
			}
			if (value == null) return true;
			bool array = type.IsArray;
			if (array || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = array ? type.GetElementType() : type.GetGenericArguments()[0];
				var source = (IList)value;
				IList copy = array ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < source.Count; i++)
				{
					object item = source[i];
					if (!CopyValue(element, ref item, map)) return false;
					if (array) copy[i] = item;
					else copy.Add(item);
				}
				value = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				// Unity copies a serializable class field by field in depth, but this clone is
				// shallow, so any reference fields inside it stay shared with the source.
				value = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				return true;
			}
			return false;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
	public class ScriptableObject : Object { }
}
