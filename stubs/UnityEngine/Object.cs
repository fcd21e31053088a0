// Stand-in for the Unity engine (UnityEngine.Object): names, deferred Destroy, Instantiate that copies
// a whole object tree, and Unity's null comparison for destroyed objects. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal virtual bool IsDestroyed
		{
			get { return m_Destroyed; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.IsDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Takes effect at the end of the frame, when OnDestroy runs.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Player.QueueDestroy(obj);
		}

		/// <summary>
		/// A copy of a GameObject lands in the scene as a root; other objects are returned as they are.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return original is GameObject go ? Instantiate(go, null) : original;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T) Instantiate((Object) original);
		}

		/// <summary>
		/// Copies the tree under parent (a scene root when null); fields that point inside the tree point
		/// at the copy, the rest are shared.
		/// </summary>
		internal static GameObject Instantiate(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> originals = new List<Component>();
			GameObject copy = CloneTree(original, map, originals);
			foreach (Component component in originals)
			{
				CopyFields(component, (Component) map[component], map);
			}
			copy.transform.SetParent(parent, true);
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Dictionary<object, object> map, List<Component> originals)
		{
			GameObject copy = new GameObject(original.name);
			copy.m_ActiveSelf = original.m_ActiveSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.m_Components)
			{
				Component clone = (Component) Activator.CreateInstance(component.GetType(), true);
				copy.Attach(clone);
				map[component] = clone;
				originals.Add(component);
			}
			foreach (Transform child in original.transform)
			{
				CloneTree(child.gameObject, map, originals).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		/// <summary>
		/// Public and [SerializeField] fields are copied, as Unity serializes them.
		/// </summary>
		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type type = source.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false)) || field.IsDefined(typeof(SerializeField), false);
					if (serialized && !field.IsInitOnly)
					{
						field.SetValue(target, MapValue(field.GetValue(source), map));
					}
				}
			}
		}

		private static object MapValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string)
			{
				return value;
			}
			if (value is Object || map.ContainsKey(value))
			{
				return map.TryGetValue(value, out object mapped) ? mapped : value;
			}
			if (value is Delegate del)
			{
				Delegate result = null;
				foreach (Delegate one in del.GetInvocationList())
				{
					object target = one.Target != null && map.TryGetValue(one.Target, out object t) ? t : one.Target;
					result = Delegate.Combine(result, target == one.Target ? one : Delegate.CreateDelegate(one.GetType(), target, one.Method));
				}
				return result;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(MapValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList) Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(MapValue(item, map));
				}
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					field.SetValue(copy, MapValue(field.GetValue(value), map));
				}
				return copy;
			}
			return value;
		}
	}
}
