// A stand-in for Vuforia's AR camera device: it keeps the focus mode it is set to.
using UnityEngine;

public class CameraDevice
{
	public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

	public static readonly CameraDevice Instance = new CameraDevice();
	public FocusMode focusMode;

	public bool SetFocusMode(FocusMode mode)
	{
		if (mode != focusMode)
			Debug.Log("Camera: focus mode " + mode);
		focusMode = mode;
		return true;
	}
}
