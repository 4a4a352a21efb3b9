// Stand-in for UnityEngine's 2D physics (Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D): only trigger overlaps,
// checked each fixed step between every pair of enabled colliders of active objects (no layers, no rigidbodies needed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		/// <summary>
		/// isTrigger is stored but never read: any two overlapping circle or box colliders get
		/// OnTrigger messages even when neither is a trigger, unlike Unity, where such a pair sends
		/// OnCollision messages instead.
		/// </summary>
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
	}

	// Kept only as a component type; it has no effect on triggers.
	public class Rigidbody2D : Component
	{
	}

	// The trigger pass: OnTriggerEnter2D when two colliders start to overlap, OnTriggerStay2D while they do,
	// OnTriggerExit2D when they part; sent to every MonoBehaviour of both objects, each getting the other collider.
	internal static class Triggers
	{
		struct Shape
		{
			public Collider2D col;
			public bool circle;
			public Vector2 c, ax, ay, half;
			public float r;
			public bool listens;
		}

		static Dictionary<long, Collider2D[]> s_Touching = new Dictionary<long, Collider2D[]>();
		static readonly Dictionary<Type, bool> s_Listens = new Dictionary<Type, bool>();

		internal static void Reset() { s_Touching.Clear(); }

		static bool Valid(Collider2D c)
		{
			return !c.m_Destroyed && c.m_Enabled && c.m_GameObject != null && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsAsset;
		}

		static bool Listens(GameObject go)
		{
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				Type t = mb.GetType();
				bool listens;
				if (!s_Listens.TryGetValue(t, out listens))
				{
					listens = Engine.FindMethod(t, "OnTriggerEnter2D", true) != null || Engine.FindMethod(t, "OnTriggerStay2D", true) != null
						|| Engine.FindMethod(t, "OnTriggerExit2D", true) != null;
					s_Listens[t] = listens;
				}
				if (listens) return true;
			}
			return false;
		}

		static Shape ShapeOf(Collider2D col)
		{
			Transform tr = col.transform;
			Vector3 s = tr.lossyScale;
			Vector3 c = tr.position;
			Shape sh = new Shape();
			sh.col = col;
			// The shape is centred on the transform's position, since these colliders have no
			// offset, unlike Unity's Collider2D.
			sh.c = new Vector2(c.x, c.y);
			CircleCollider2D cc = col as CircleCollider2D;
			if (cc != null)
			{
				sh.circle = true;
				sh.r = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
			else
			{
				Vector2 size = ((BoxCollider2D)col).size;
				Quaternion q = tr.rotation;
				sh.ax = Unit(q * Vector3.right, new Vector2(1f, 0f));
				sh.ay = Unit(q * Vector3.up, new Vector2(0f, 1f));
				sh.half = new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
			}
			return sh;
		}

		static Vector2 Unit(Vector3 v, Vector2 fallback)
		{
			Vector2 u = new Vector2(v.x, v.y);
			return u.sqrMagnitude < 1e-8f ? fallback : u.normalized;
		}

		static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

		static bool Overlap(ref Shape a, ref Shape b)
		{
			Vector2 d = b.c - a.c;
			if (a.circle && b.circle)
			{
				float r = a.r + b.r;
				return d.sqrMagnitude < r * r;
			}
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 rel = circle.c - box.c;
				float lx = Mathf.Clamp(Dot(rel, box.ax), -box.half.x, box.half.x);
				float ly = Mathf.Clamp(Dot(rel, box.ay), -box.half.y, box.half.y);
				Vector2 closest = box.c + box.ax * lx + box.ay * ly;
				return (circle.c - closest).sqrMagnitude < circle.r * circle.r;
			}
			Vector2[] axes = { a.ax, a.ay, b.ax, b.ay };
			foreach (Vector2 axis in axes)
			{
				float ra = a.half.x * Math.Abs(Dot(a.ax, axis)) + a.half.y * Math.Abs(Dot(a.ay, axis));
				float rb = b.half.x * Math.Abs(Dot(b.ax, axis)) + b.half.y * Math.Abs(Dot(b.ay, axis));
				if (Math.Abs(Dot(d, axis)) >= ra + rb) return false;
			}
			return true;
		}

		internal static void Pass()
		{
			List<Shape> shapes = new List<Shape>();
			foreach (Component c in Engine.AllComponents())
			{
				Collider2D col = c as Collider2D;
				if (col == null || !(col is CircleCollider2D || col is BoxCollider2D) || !Valid(col)) continue;
				Shape sh = ShapeOf(col);
				sh.listens = Listens(col.m_GameObject);
				shapes.Add(sh);
			}
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			List<Collider2D[]> pairs = new List<Collider2D[]>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape b = shapes[j];
					if (!a.listens && !b.listens) continue;
					if (a.col.m_GameObject == b.col.m_GameObject) continue;
					if (!Overlap(ref a, ref b)) continue;
					Collider2D[] pair = { a.col, b.col };
					now[Key(a.col, b.col)] = pair;
					pairs.Add(pair);
				}
			}
			Dictionary<long, Collider2D[]> before = s_Touching;
			s_Touching = now;
			foreach (Collider2D[] p in pairs)
			{
				string msg = before.ContainsKey(Key(p[0], p[1])) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(p[0], p[1], msg);
				Send(p[1], p[0], msg);
			}
			foreach (KeyValuePair<long, Collider2D[]> kv in before)
			{
				if (now.ContainsKey(kv.Key)) continue;
				Collider2D a = kv.Value[0], b = kv.Value[1];
				// A disabled, deactivated or destroyed side gets no exit, as in Unity.
				if (!Valid(a) || !Valid(b)) continue;
				Send(a, b, "OnTriggerExit2D");
				Send(b, a, "OnTriggerExit2D");
			}
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int x = Math.Min(a.m_Id, b.m_Id), y = Math.Max(a.m_Id, b.m_Id);
			return ((long)x << 32) | (uint)y;
		}

		static void Send(Collider2D to, Collider2D other, string message)
		{
			GameObject go = to.m_GameObject;
			if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				Engine.Message(mb, message, other, true);
			}
		}
	}
}
