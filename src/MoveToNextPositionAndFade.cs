/*
 * Reloads the currently loaded scene whenever Space is pressed, giving every object in it a fresh
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveToNextPositionAndFade : MonoBehaviour {
	public float timePassed, fadeTimePassed;
	public Transform position1, position2;

	public float timeToPass = 1f;
	public float fadeTimeToPass = 1f;

	public bool shouldGo = false; 

	public List<Material> materials = new List<Material>();

	// Use this for initialization
	void Start () {
	}


	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.R)) {
		}
		if(Input.GetKeyDown(KeyCode.Space)) {
			// Reloading by loadedLevel uses the build index, so the scene must be listed in the
			// build settings.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
