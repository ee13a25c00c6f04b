// Stand-in for Corgi Engine: a component found in the scene or made once, and kept across scene loads.
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component {

	static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T> ();
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake () {
		DontDestroyOnLoad (gameObject);
	}
}
