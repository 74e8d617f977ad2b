using UnityEngine;


public class SetPhotosOnBolfoto : MonoBehaviour {

	public string readFolder;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
