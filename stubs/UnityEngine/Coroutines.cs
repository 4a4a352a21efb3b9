// Stand-in for UnityEngine's coroutine types (Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate) and the engine's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// In Unity, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate and Coroutine all derive
	/// from YieldInstruction; none of these does here, and Step tells them apart by their own
	/// types.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public sealed class Coroutine
	{
		internal enum Wait { Running, Frame, Seconds, EndOfFrame, Fixed, Routine }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_Frame;
		internal double m_Until;
		internal int m_Fixed;
		internal List<Coroutine> m_Waiters;

		internal Coroutine() { }
	}

	public static partial class Engine
	{
		static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static bool s_InEndOfFrame;
		static bool s_InFixedStep;
		static int s_FixedCount;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// A null routine gives null here, unlike Unity's StartCoroutine, which throws a
			// NullReferenceException.
			if (routine == null) return null;
			if (Object.IsNull(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.gameObject.IsAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			if (owner.m_Coroutines == null) owner.m_Coroutines = new List<Coroutine>();
			owner.m_Coroutines.Add(co);
			s_Routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner.m_Coroutines == null) return;
			foreach (Coroutine co in owner.m_Coroutines.ToArray()) Stop(co);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.m_Coroutines == null) return;
			foreach (Coroutine co in owner.m_Coroutines.ToArray())
				if (co.m_Routine == routine) Stop(co);
		}

		static void Stop(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			if (co.m_Owner.m_Coroutines != null) co.m_Owner.m_Coroutines.Remove(co);
			// A coroutine that waited on this one goes on at the next frame.
			if (co.m_Waiters != null)
				foreach (Coroutine w in co.m_Waiters)
					if (!w.m_Done) { w.m_Wait = Coroutine.Wait.Frame; w.m_Frame = Time.s_FrameCount + 1; }
			co.m_Waiters = null;
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			if (co.m_Owner.m_Coroutines != null) co.m_Owner.m_Coroutines.Remove(co);
			List<Coroutine> waiters = co.m_Waiters;
			co.m_Waiters = null;
			// A coroutine that yielded this one goes on at once.
			if (waiters != null)
				foreach (Coroutine w in waiters)
					if (!w.m_Done) Step(w);
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				co.m_Wait = Coroutine.Wait.Running;
				object yielded;
				try
				{
					if (!co.m_Routine.MoveNext()) { Finish(co); return; }
					yielded = co.m_Routine.Current;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					Finish(co);
					return;
				}
				if (co.m_Done) return;
				if (yielded is WaitForSeconds)
				{
					co.m_Wait = Coroutine.Wait.Seconds;
					co.m_Until = Time.s_Time + ((WaitForSeconds)yielded).m_Seconds;
					co.m_Frame = Time.s_FrameCount + 1;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					co.m_Wait = Coroutine.Wait.EndOfFrame;
					co.m_Frame = InFrame && !s_InEndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					co.m_Wait = Coroutine.Wait.Fixed;
					co.m_Fixed = s_InFixedStep ? s_FixedCount : s_FixedCount + 1;
				}
				else if (yielded is Coroutine || yielded is IEnumerator)
				{
					Coroutine target = yielded as Coroutine ?? StartCoroutine(co.m_Owner, (IEnumerator)yielded);
					if (target == null || target.m_Done) continue;
					co.m_Wait = Coroutine.Wait.Routine;
					if (target.m_Waiters == null) target.m_Waiters = new List<Coroutine>();
					target.m_Waiters.Add(co);
				}
				else
				{
					// null, or anything else: one frame.
					co.m_Wait = Coroutine.Wait.Frame;
					co.m_Frame = Time.s_FrameCount + 1;
				}
				return;
			}
		}

		static void Resume(Coroutine.Wait kind)
		{
			if (s_Routines.Count == 0) return;
			foreach (Coroutine co in s_Routines.ToArray())
			{
				if (co.m_Done || co.m_Wait != kind) continue;
				bool ready;
				switch (kind)
				{
					case Coroutine.Wait.Frame: ready = co.m_Frame <= Time.s_FrameCount; break;
					case Coroutine.Wait.Seconds: ready = co.m_Frame <= Time.s_FrameCount && Time.s_Time >= co.m_Until - 1e-5; break;
					case Coroutine.Wait.EndOfFrame: ready = co.m_Frame <= Time.s_FrameCount; break;
					case Coroutine.Wait.Fixed: ready = co.m_Fixed <= s_FixedCount; break;
					default: ready = false; break;
				}
				if (!ready) continue;
				GameObject go = co.m_Owner.m_GameObject;
				if (co.m_Owner.m_Destroyed || go == null || !go.activeInHierarchy) { Stop(co); continue; }
				Step(co);
			}
			s_Routines.RemoveAll(c => c.m_Done);
		}
	}
}
