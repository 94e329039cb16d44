using UnityEngine;

/// <summary>
/// This behaviour has no logic; it exists only as a component.
/// </summary>
public class PlayBt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
