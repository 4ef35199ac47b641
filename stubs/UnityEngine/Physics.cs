// Unity engine stand-in: colliders as world-space boxes, trigger enter/exit checked once a frame, RaycastAll.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

	public class Rigidbody : Component { }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return (Rigidbody)gameObject.GetComponentInParent(typeof(Rigidbody)); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				// The box's centre and half-axes carried up the hierarchy; the world box holds the axes' absolute sums.
				Vector3 o = LocalCenter, h = LocalSize * 0.5f, x = new Vector3(h.x, 0, 0), y = new Vector3(0, h.y, 0), z = new Vector3(0, 0, h.z);
				for (Transform t = transform; t != null; t = t.parent)
				{
					Quaternion q = t.localRotation; Vector3 s = t.localScale;
					o = t.localPosition + q * Vector3.Scale(s, o); x = q * Vector3.Scale(s, x); y = q * Vector3.Scale(s, y); z = q * Vector3.Scale(s, z);
				}
				return new Bounds(o, 2 * new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z)));
			}
		}
		public bool Raycast(Ray r, out RaycastHit hit, float max)
		{
			float d;
			hit = default(RaycastHit);
			if (!bounds.IntersectRay(r, out d) || d > max) return false;
			hit = new RaycastHit { collider = this, point = r.GetPoint(d) };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public static class Physics
	{
		static List<Collider> Active()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Engine.s_Colliders) if (c.enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) l.Add(c);
			return l;
		}

		public static RaycastHit[] RaycastAll(Ray r, float max = float.PositiveInfinity, int mask = -5)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			RaycastHit h;
			foreach (Collider c in Active()) if (c.Raycast(r, out h, max)) l.Add(h);
			return l.ToArray();
		}
		// Box sweep along the direction; enough for the debugging helper that calls it.
		public static RaycastHit[] CapsuleCastAll(Vector3 p1, Vector3 p2, float radius, Vector3 dir, float max = float.PositiveInfinity, int mask = -5)
		{
			return RaycastAll(new Ray((p1 + p2) * 0.5f, dir), max, mask);
		}
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 dir, out RaycastHit hit, float max = float.PositiveInfinity, int mask = -5)
		{
			RaycastHit[] all = CapsuleCastAll(p1, p2, radius, dir, max, mask);
			hit = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}

		// Sends OnTriggerEnter(Collider) once to both sides when a pair with a trigger starts to overlap, OnTriggerExit when it stops.
		internal static void CheckTriggers(HashSet<long> pairs)
		{
			List<Collider> l = Active();
			int n = l.Count;
			int[] next = new int[n + 1];
			next[n] = n;
			for (int k = n - 1; k >= 0; k--) next[k] = l[k].isTrigger ? k : next[k + 1];
			Bounds[] b = next[0] < n ? l.ConvertAll(c => c.bounds).ToArray() : new Bounds[0];
			HashSet<long> now = new HashSet<long>();
			Dictionary<int, Collider> byId = new Dictionary<int, Collider>();
			foreach (Collider c in l) byId[c.m_Id] = c;
			// Pairs (i, j > i) in order; after a collider that is no trigger, only the triggers (next[]) are tried.
			for (int i = 0; i < b.Length; i++)
				for (int j = l[i].isTrigger ? i + 1 : next[i + 1]; j < n; j = l[i].isTrigger ? j + 1 : next[j + 1])
				{
					Collider a = l[i], c = l[j];
					if (a.gameObject == c.gameObject || !b[i].Intersects(b[j])) continue;
					long key = Math.Min(a.m_Id, c.m_Id) * 0x100000000L + Math.Max(a.m_Id, c.m_Id);
					now.Add(key);
					if (!pairs.Contains(key)) { Send(a, c, "OnTriggerEnter"); Send(c, a, "OnTriggerEnter"); }
				}
			foreach (long key in pairs)
			{
				Collider a, c;
				if (!now.Contains(key) && byId.TryGetValue((int)(key >> 32), out a) && byId.TryGetValue((int)(key & 0xffffffff), out c)) { Send(a, c, "OnTriggerExit"); Send(c, a, "OnTriggerExit"); }
			}
			pairs.Clear();
			pairs.UnionWith(now);
		}
		static void Send(Collider to, Collider other, string m)
		{
			if (!to || !other) return;
			Engine.SendMessage(to.gameObject, m, other, false);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) Engine.SendMessage(rb.gameObject, m, other, false);
		}
	}
}
