// A stand-in for NGUI's widgets: a label's text, and a sprite shown while enabled.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour { }
