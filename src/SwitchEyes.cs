using UnityEngine;

public class SwitchEyes : MonoBehaviour {
	public Transform bolRight, bolLeft;

	public bool inverted = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Return)) {
			// Any layer other than Right on bolRight counts as unswapped, so the else branch
			// resets both.
			if(bolRight.gameObject.layer == LayerMask.NameToLayer("Right")) {
				bolRight.gameObject.layer = LayerMask.NameToLayer("Left");
				bolLeft.gameObject.layer = LayerMask.NameToLayer("Right");
			} else {
				bolRight.gameObject.layer = LayerMask.NameToLayer("Right");
				bolLeft.gameObject.layer = LayerMask.NameToLayer("Left");
			}
		}

		if(Input.GetKeyDown(KeyCode.I)) {
			if(!inverted) {
				bolRight.transform.localScale = new Vector3(-1,1,1);
				bolLeft.transform.localScale = new Vector3(-1,1,1);

				inverted = true;
			} else {
				bolLeft.transform.localScale = new Vector3 (1, 1, 1);
				bolRight.transform.localScale = new Vector3 (1, 1, 1);

				inverted = false;
			}

		}




	}
}
