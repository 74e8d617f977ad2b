/*
 * Gathers renderer materials from grandchildren on wake so ChangeTransparency can recolour them
 * together; objects not named "2" then deactivate.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadTexturesSphere : MonoBehaviour {

	public List<Material> materials = new List<Material>();

	// Use this for initialization
	void Awake () {
		foreach(Transform t in transform) {
			foreach(Transform t2 in t) {
				if(t2.GetComponent<Renderer>() != null) {
					materials.Add(t2.GetComponent<Renderer>().material);
				}
			}
		}


		// Awake has already run here, so deactivated objects keep their material lists for later
		// calls.
		if(this.transform.name != "2") {
			this.gameObject.SetActive(false);
		}
	}

	public void ChangeTransparency(Color col) {
		foreach(Material m in materials) {
			m.color = col;		
		}
	}



}
