// Unity engine stand-in: Object, GameObject, Component, Behaviour, MonoBehaviour and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_Destroyed); }
		public override int GetHashCode() { return m_Id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (!IsNull(o)) Engine.QueueDestroy(o, t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}
		public static Object Instantiate(Object o) { return Cloner.Clone(o, null, null); }
		public static T Instantiate<T>(T o) where T : Object { return (T)Cloner.Clone(o, null, null); }
		public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object { return (T)Cloner.Clone(o, pos, rot); }
		public static Object FindObjectOfType(Type t) { foreach (Component c in Engine.Live(t, false)) return c; return null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type t) { return new List<Component>(Engine.Live(t, false)).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { List<T> l = new List<T>(); foreach (Component c in Engine.Live(typeof(T), false)) l.Add((T)(object)c); return l.ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_DontDestroy, m_Asset;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			m_Asset = Engine.s_BuildingAsset;
			transform = new Transform();
			Engine.Attach(this, transform);
			Engine.Register(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { for (Transform t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_Active || t.m_GameObject.m_Destroyed) return false; return true; } }
		public void SetActive(bool v)
		{
			if (m_Active == v || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_Active = v;
			Engine.ActiveChanged(this, was);
		}

		public Component AddComponent(Type t) { return Engine.AddComponent(this, t); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type t) { foreach (Component c in m_Components) if (t.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) return (T)(object)c; return default(T); }
		public Component[] GetComponents(Type t) { return m_Components.FindAll(c => t.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
		public Component GetComponentInChildren(Type t, bool inactive = false)
		{
			if (!inactive && !activeInHierarchy) return null;
			Component c = GetComponent(t);
			if (c != null) return c;
			foreach (Transform ch in transform.m_Children) { c = ch.gameObject.GetComponentInChildren(t, inactive); if (c != null) return c; }
			return null;
		}
		public T GetComponentInChildren<T>(bool inactive = false) { return (T)(object)GetComponentInChildren(typeof(T), inactive); }
		public Component[] GetComponentsInChildren(Type t, bool inactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(t, inactive, l);
			return l.ToArray();
		}
		void Collect(Type t, bool inactive, List<Component> l)
		{
			if (!inactive && !activeInHierarchy) return;
			l.AddRange(GetComponents(t));
			foreach (Transform ch in transform.m_Children) ch.gameObject.Collect(t, inactive, l);
		}
		public T[] GetComponentsInChildren<T>(bool inactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), inactive), c => (T)(object)c); }
		public Component GetComponentInParent(Type t)
		{
			for (Transform p = transform; p != null; p = p.parent) { Component c = p.gameObject.GetComponent(t); if (c != null) return c; }
			return null;
		}

		public void SendMessage(string m, object arg = null) { Engine.SendMessage(this, m, arg, false); }

		public static GameObject Find(string n)
		{
			foreach (GameObject g in Engine.s_Objects)
			{
				if (g.m_Destroyed || !g.activeInHierarchy) continue;
				if (n.IndexOf('/') < 0 ? g.name == n : (Transform.PathOf(g.transform) == n.TrimStart('/') || (n[0] != '/' && Transform.PathOf(g.transform).EndsWith("/" + n)))) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string t) { foreach (GameObject g in Engine.s_Objects) if (!g.m_Destroyed && g.tag == t && g.activeInHierarchy) return g; return null; }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		/// <summary>
		/// Only a getter here, unlike Unity, where the tag can also be set through the component.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } }
		public bool CompareTag(string t) { return m_GameObject.tag == t; }
		public Component GetComponent(Type t) { return m_GameObject.GetComponent(t); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool inactive = false) { return m_GameObject.GetComponentsInChildren<T>(inactive); }
		public void SendMessage(string m, object arg = null) { m_GameObject.SendMessage(m, arg); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Engine.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnabled;
		public Coroutine StartCoroutine(IEnumerator e) { return Engine.StartCoroutine(this, e); }
		public Coroutine StartCoroutine(string method, object arg = null) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, method, arg, true)); }
		public void StopCoroutine(Coroutine co) { Engine.StopCoroutines(this, c => c == co); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The menu name is dropped in this stub, unlike Unity, which keeps it in menuItem.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string s) { } }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// The header text is dropped in this stub, unlike Unity, which keeps it in header.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string h) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute(int l = 3) { } }
	public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }
}
