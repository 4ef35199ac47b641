// Unity engine stand-in: Instantiate (hierarchy clone with serialized field values, references inside the clone remapped)
// and Placeholders.Fill (blank stand-ins for serialized references a scene would have set).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly FieldInfo s_Enabled = typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// Fields Unity would serialize (engine types: all their own fields).
		internal static FieldInfo[] Fields(Type t)
		{
			FieldInfo[] r;
			if (s_Fields.TryGetValue(t, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsEngine(b) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType)))
						l.Add(f);
			return s_Fields[t] = l.ToArray();
		}

		static bool Serializable(Type t)
		{
			// Nested arrays and lists pass this check, because each level is tested alone, though
			// Unity serializes neither; such fields are still copied by Instantiate.
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (IsEngine(t) && !typeof(Delegate).IsAssignableFrom(t))
				|| Custom(t);
		}

		// A [Serializable] class or struct of the game's own (not a system type, delegate or collection).
		internal static bool Custom(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System")
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		internal static Object Clone(Object o, Vector3? pos, Quaternion? rot)
		{
			if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (src == null)
			{
				// An object that is neither a GameObject nor a component, such as a
				// ScriptableObject, is a memberwise copy, so its arrays, lists and nested objects
				// stay shared with the original, where Unity's Instantiate gives the copy its own.
				Object c = (Object)CopyObject(o);
				c.m_Id = new Object().m_Id;
				c.name = o.name + "(Clone)";
				return c;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool lAsset = Engine.s_BuildingAsset;
			Engine.s_BuildingAsset = false;
			GameObject root = Make(src, null, map);
			Engine.s_BuildingAsset = lAsset;
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component && !(p.Key is Transform))
				{
					foreach (FieldInfo f in Fields(p.Key.GetType())) f.SetValue(p.Value, Value(f.GetValue(p.Key), map, 0));
					if (p.Key is Behaviour) s_Enabled.SetValue(p.Value, s_Enabled.GetValue(p.Key));
					if (p.Key is Renderer) ((Renderer)p.Value).Cloned();
				}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = pos ?? src.transform.position;
			root.transform.localRotation = rot ?? src.transform.rotation;
			Engine.Activate(root);
			return (Object)map[o];
		}

		static GameObject Make(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.m_Active = src.m_Active;
			g.tag = src.tag; g.layer = src.layer;
			map[src] = g; map[src.transform] = g.transform;
			Transform t = g.transform, s = src.transform;
			if (parent != null) { parent.m_Children.Add(t); SetParentField(t, parent); }
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				Engine.Attach(g, n);
				map[c] = n;
			}
			foreach (Transform ch in s.m_Children) Make(ch.gameObject, t, map);
			return g;
		}

		static readonly FieldInfo s_Parent = typeof(Transform).GetField("m_Parent", BindingFlags.Instance | BindingFlags.NonPublic);
		static void SetParentField(Transform t, Transform p) { s_Parent.SetValue(t, p); }

		static object Value(object v, Dictionary<object, object> map, int depth)
		{
			// Structs come back unchanged, so object references inside a serializable struct still
			// point into the original hierarchy, where Unity remaps them to the clone.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Value(a.GetValue(i), map, depth), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Value(e, map, depth));
				return l;
			}
			if (v is IDictionary && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
			// Past seven nested levels the clone keeps the original's object itself instead of a
			// copy, unlike Unity, whose clone gets its own serialized data.
			if (depth < 7 && (v is AnimationCurve || Custom(v.GetType())))
			{
				object c = CopyObject(v);
				foreach (FieldInfo f in Fields(v.GetType())) f.SetValue(c, Value(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}

		static readonly MethodInfo s_Memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CopyObject(object o) { return s_Memberwise.Invoke(o, null); }
	}

	// Gives each still-null serialized reference of a scene's (or prefab's) MonoBehaviours a blank placeholder: a game
	// component of a type already in the scene is that instance, otherwise a new child object (named after the field)
	// with a component of the field's type. Null arrays and lists become empty, null strings "", curves blank.
	// LeaveNull names fields that stay null: "Type.field", or a field type name (e.g. "DeathGroup"); a prefab
	// description's explicit null also stays.
	public static class Placeholders
	{
		public static HashSet<string> LeaveNull = new HashSet<string>();
		internal static HashSet<(int, string)> s_Explicit = new HashSet<(int, string)>();
		public static void Fill(IEnumerable<GameObject> objects)
		{
			Queue<MonoBehaviour> q = new Queue<MonoBehaviour>();
			foreach (GameObject g in objects) foreach (Component c in g.m_Components) if (c is MonoBehaviour) q.Enqueue((MonoBehaviour)c);
			while (q.Count > 0)
			{
				MonoBehaviour m = q.Dequeue();
				if (m.m_Destroyed) continue;
				foreach (FieldInfo f in Cloner.Fields(m.GetType()))
				{
					object v = f.GetValue(m);
					if (v != null && (!(v is Object) || (Object)v)) continue;
					if (LeaveNull.Contains(f.FieldType.Name) || LeaveNull.Contains(f.DeclaringType.Name + "." + f.Name) || s_Explicit.Contains((m.m_Id, f.Name))) continue;
					object n = Blank(m, f, q);
					if (n != null) f.SetValue(m, n);
				}
			}
		}
		public static void Fill(GameObject root) { Fill(root.GetComponentsInChildren<Transform>(true).Select()); }
		static IEnumerable<GameObject> Select(this Transform[] ts) { foreach (Transform t in ts) yield return t.gameObject; }

		static object Blank(MonoBehaviour m, FieldInfo f, Queue<MonoBehaviour> q)
		{
			Type t = f.FieldType;
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t == typeof(string)) return "";
			if (t == typeof(AnimationCurve)) return new AnimationCurve();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t == typeof(Collider)) t = typeof(BoxCollider);
			if (t == typeof(Renderer)) t = typeof(SpriteRenderer);
			if (t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)))
			{
				if (typeof(MonoBehaviour).IsAssignableFrom(t) && !Cloner.IsEngine(t) && t.Assembly.GetName().Name != "Stubs")
				{
					if (m.gameObject.m_Asset) { Component c = m.transform.root.gameObject.GetComponentInChildren(t, true); if (c != null) return c; }
					else foreach (Component c in Engine.Live(t, true)) return c;
				}
				bool lAsset = Engine.s_BuildingAsset;
				Engine.s_BuildingAsset = m.gameObject.m_Asset;
				GameObject g = new GameObject(f.Name);
				g.transform.SetParent(m.transform, false);
				Engine.s_BuildingAsset = lAsset;
				if (t == typeof(GameObject)) return g;
				if (t == typeof(Transform)) return g.transform;
				Component n = g.AddComponent(t);
				if (n is MonoBehaviour) q.Enqueue((MonoBehaviour)n);
				return n;
			}
			if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && Cloner.Custom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}
	}
}
