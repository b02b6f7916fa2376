using UnityEngine;

public class CamFocus : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so continuous autofocus is requested again each frame.
		CameraDevice.Instance.SetFocusMode (
							CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
}
