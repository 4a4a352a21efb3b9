using UnityEngine;

/// <summary>
/// Instance is the last T that woke up. Subclasses that override Awake call base.Awake first.
/// </summary>
public class TTSingletonMonoBehaviour<T> : MonoBehaviour where T : TTSingletonMonoBehaviour<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = (T)this;
	}
}
