// Stand-in for Unity's Instantiate: copies an object tree with its components' serialized field values,
// pointing references inside the copied tree at the copies, then wakes the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if (Object.IsNull(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			// Only a GameObject can be cloned in this stub, because any other Object fails this
			// cast, whereas Unity also clones a component (returning the copy's matching
			// component) or any other Object.
			GameObject go = (GameObject)original;
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CopyObjects(go, null, map, pairs);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) {
				CopyFields(p.Key, p.Value, map);
				Object parts;
				if (p.Key is Transform && p.Key.gameObject.m_parts != null && map.TryGetValue(p.Key.gameObject.m_parts, out parts)) {
					p.Value.gameObject.m_parts = (Transform)parts;
				}
			}
			Transform t = clone.transform;
			t.m_localPosition = position.HasValue ? position.Value : go.transform.position;
			t.m_localRotation = position.HasValue ? rotation : go.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs) {
				if (p.Value.IsAlive) {
					PlayerLoop.ComponentAdded(p.Value);
				}
			}
			return clone;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(original.name);
			clone.m_activeSelf = original.m_activeSelf;
			clone.m_blank = original.m_blank;
			clone.m_absent = original.m_absent;
			clone.layer = original.layer;
			if (parent != null) {
				clone.transform.AttachLocal(parent);
			}
			map[original] = clone;
			map[original.transform] = clone.transform;
			pairs.Add(new KeyValuePair<Component, Component>(original.transform, clone.transform));
			foreach (Component c in original.m_components.ToArray()) {
				if (c is Transform || !c.IsAlive) {
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in original.transform.m_children.ToArray()) {
				CopyObjects(child.gameObject, clone.transform, map, pairs);
			}
			return clone;
		}

		// The engine's own state is copied whole; the game's fields as Unity serializes them (public or [SerializeField]).
		static void CopyFields(object source, object target, Dictionary<object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(FieldFlags)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) {
						continue;
					}
					if (!engine && !IsSerialized(f)) {
						continue;
					}
					object value;
					if (TryCopyValue(f.GetValue(source), f.FieldType, map, 0, out value)) {
						f.SetValue(target, value);
					}
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// False when Unity would not serialize a field of this type (the copy keeps its own value).
		static bool TryCopyValue(object value, Type type, Dictionary<object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (typeof(Object).IsAssignableFrom(type)) {
				Object o = value as Object;
				Object mapped;
				if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) {
					copy = mapped;
				}
				return true;
			}
			if (type == typeof(string) || type.IsValueType) {
				return true;
			}
			// A null stays null here, whereas Unity's serializer gives a null array, List or
			// serializable-class field an empty or new value in the copy.
			if (value == null) {
				return true;
			}
			if (depth > 7) {
				copy = null;
				return true;
			}
			if (type.IsArray && type.GetArrayRank() == 1) {
				Type element = type.GetElementType();
				Array source = (Array)value;
				Array array = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++) {
					object item;
					if (!TryCopyValue(source.GetValue(i), element, map, depth + 1, out item)) {
						return false;
					}
					array.SetValue(item, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) {
					object item;
					if (!TryCopyValue(e, element, map, depth + 1, out item)) {
						return false;
					}
					list.Add(item);
				}
				copy = list;
				return true;
			}
			if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)) {
				// The copy takes the value's runtime type, whereas Unity's serializer builds the
				// field's declared type.
				object target = SerializedJson.New(value.GetType());
				for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(FieldFlags)) {
						if (!IsSerialized(f)) {
							continue;
						}
						object item;
						if (TryCopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out item)) {
							f.SetValue(target, item);
						}
					}
				}
				copy = target;
				return true;
			}
			return false;
		}
	}
}
