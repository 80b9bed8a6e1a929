using UnityEngine;

public class CharacterCheer : MonoBehaviour {

	/// <summary>
	/// A MonoBehaviour with no behaviour of its own.
	/// </summary>
	public CharacterCheer(){
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
