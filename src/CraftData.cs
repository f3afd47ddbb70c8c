using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; it keeps no craft data.
/// </summary>
public class CraftData : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
