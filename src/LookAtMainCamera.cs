/*
 * On its first LateUpdate, stores its parent in originalParent and detaches from it; every frame
 * it then turns to face Dive_Camera.
 */
using UnityEngine;

public class LookAtMainCamera : MonoBehaviour {
    public Transform originalParent;
    public bool firstTime = true;

    // Update is called once per frame
    void LateUpdate () {
        if(firstTime)
        {
            firstTime = false;
            originalParent = transform.parent;
            this.transform.parent = null;
        }

        this.transform.LookAt(GameObject.Find("Dive_Camera").transform.position, Vector3.up);
    }
}
