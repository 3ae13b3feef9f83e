using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance returns the live component of type T, finding one in the
/// scene or creating it on a new GameObject when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));

				if (_instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					_instance = obj.AddComponent<T>();
				}
			}

			return _instance;
		}
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}
