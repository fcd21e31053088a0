using UnityEngine;

/// <summary>
/// No behaviour of its own; it only marks the object made from the chick sound prefab.
/// </summary>
public class ChickSound : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
