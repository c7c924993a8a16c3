using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class CameraSize : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	void Start() {
	}
	void Update () {
	}
}
