// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: parts of a GameObject; MonoBehaviours get messages and run coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject == null ? null : m_GameObject.renderer; } }

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		// Turning a MonoBehaviour off or on runs its OnDisable / OnEnable (it keeps its coroutines).
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Live;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal List<Coroutine> m_Coroutines;

		// Runs the routine to its first yield at once, then on as its yields say.
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		// Stops only the coroutines that were started by that method name, and none is started by name here.
		public void StopCoroutine(string methodName) { }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}
}
