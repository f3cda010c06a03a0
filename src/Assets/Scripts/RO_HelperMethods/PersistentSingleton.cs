using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component {

	static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake() {
		if (_instance == null || _instance == this) {
			_instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}
}
