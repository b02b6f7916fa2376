// Stand-ins for the gallery plugins.
using UnityEngine;

public class ScreenshotManager : MonoBehaviour { }

public class RefreshGalleryWrapper : MonoBehaviour
{
	public void RefreshGallery(string path) { Debug.Log("Gallery: told of " + path); }
}
