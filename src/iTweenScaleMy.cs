/*
 * Only carries an isshow flag, which the scene sets and tests toggle.
 */
using UnityEngine;

public class iTweenScaleMy : MonoBehaviour {
	public bool isshow;
}
