using UnityEngine;

/// <summary>
/// Plays the outro after the prestige building is completed.
/// </summary>
public class OutroController : MonoBehaviour {
	private static OutroController _instance;
	public static OutroController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<OutroController>();
			}
			return _instance;
		}
	}

	public delegate void OutroEvent();
	public event OutroEvent OnOutroStarted = delegate { };
	public event OutroEvent OnOutroCompleted = delegate { };

	public static void PlayOutro() {
	}
}
