using UnityEngine;

public class MoviePlayer : MonoBehaviour {
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
