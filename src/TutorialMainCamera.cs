using UnityEngine;

/// <summary>
/// Both handlers are empty, so the component adds nothing.
/// </summary>
public class TutorialMainCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
