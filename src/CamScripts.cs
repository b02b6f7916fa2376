using UnityEngine;


/// <summary>
/// Start and Update are empty, so attaching this component changes no behaviour.
/// </summary>
public class CamScripts : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
