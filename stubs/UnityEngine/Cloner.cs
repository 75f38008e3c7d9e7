// Stand-in for Object.Instantiate: a deep copy of a GameObject tree with its components. Public
// and [SerializeField] fields of the scripts are copied (arrays, lists and [Serializable] classes
// too); references into the copied tree point at the copies; private fields keep their
// initializers. Awake and OnEnable of the copy run before Instantiate returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component component = original as Component;
			if (component != null) source = component.gameObject;
			// Any other object gets a shallow member copy here, which keeps the name and shares
			// reference fields; Unity copies its serialized data and adds (Clone) to the name.
			if (source == null) return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!copy.m_prefab && copy.activeInHierarchy) Engine.ActivateTree(copy);
			return component != null ? (Object)map[component] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			Transform t = copy.transform;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = copy;
				copy.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.m_children) CopyTree(child.m_gameObject, t, map);
			return copy;
		}

		static bool IsEngineType(Type t)
		{
			return t.Namespace == "UnityEngine";
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			Type type = from.GetType();
			bool engine = IsEngineType(type);
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v = CloneValue(f.GetValue(from), f.FieldType, map, 0, engine);
					if (v != Skip) f.SetValue(to, v);
				}
			}
			Behaviour fb = from as Behaviour;
			if (fb != null) ((Behaviour)to).m_enabled = fb.m_enabled;
		}

		static object CloneValue(object value, Type type, Dictionary<object, object> map, int depth, bool engine)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				if (map.TryGetValue(o, out mapped)) return mapped;
				return o;
			}
			Type vt = value.GetType();
			// Any struct is copied whole, even one not marked [Serializable], which Unity would
			// leave at its default in the copy.
			if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return value;
			if (depth > 7) return Skip;
			Array array = value as Array;
			if (array != null)
			{
				Type et = vt.GetElementType();
				Array copy = Array.CreateInstance(et, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object e = CloneValue(array.GetValue(i), et, map, depth + 1, engine);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
				{
					object e = CloneValue(item, et, map, depth + 1, engine);
					list.Add(e == Skip ? null : e);
				}
				return list;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(copy, null);
				CopyPlain(value, copy, map, depth + 1);
				return copy;
			}
			return engine ? value : Skip;
		}

		static void CopyPlain(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v = CloneValue(f.GetValue(from), f.FieldType, map, depth, false);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}
	}
}
