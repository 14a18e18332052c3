using UnityEngine;

/// <summary>
/// One shared instance of T: the live one, else the one in the scene, else a new GameObject with
/// it. Once the application is quitting it gives null, so nothing is recreated on shutdown.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
	public static bool applicationIsQuitting;

	public static T Instance {
		get {
			if (applicationIsQuitting) {
				return null;
			}
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null) {
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return instance;
		}
	}
}
