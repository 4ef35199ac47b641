using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{

	private static T m_Instance = default(T);
	public static T Instance
	{
		get
		{
			return m_Instance;
		}
	}
	protected GameObject m_GameObject;
	protected Transform m_Transform;

	public virtual void Awake()
	{
		// A second instance logs and destroys itself, so it never becomes Instance and is not kept
		// across scenes.
		if (null != m_Instance && (this as T) != m_Instance)
		{
			Debug.LogWarning("[Singleton]" + GetType().Name + ".Awake DEFINED");
			Destroy(gameObject);
			return;
		}

		m_Instance = this as T;
		m_Transform = transform;
		m_GameObject = gameObject;
		
		GameObject.DontDestroyOnLoad(gameObject);
	}
}
