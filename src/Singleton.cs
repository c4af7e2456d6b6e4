/*
 * Gives each derived MonoBehaviour a static Instance set in Awake. A second instance logs an error
 * and leaves Instance unchanged, and Instance is cleared when the registered object is destroyed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		if (Singleton<T>.Instance != null)
		{
			Debug.LogErrorFormat("Trying to instantiate a second instance of singleton class {0}", GetType().Name);
		}
		else
		{
			Instance = (T) this;
		}
	}

	protected virtual void OnDestroy()
	{
		// Only the registered instance clears it, so destroying a rejected duplicate keeps the
		// original reachable.
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
