/*
 * On a tap or Space, shows a loading texture on this renderer and waits three end-of-frame yields
 * so it can be drawn. It then loads the mono scene for a touch on the left half of the screen, or
 * the dual scene for the right half.
 */
using UnityEngine;
using System.Collections;

public class CameraSetter : MonoBehaviour {

	public Texture2D loadingSceneTexture;
	
void Update ()
{	
	if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetKeyDown(KeyCode.Space))
	{
		StartCoroutine(LoadScene());
	}
}

IEnumerator LoadScene()
{
    // With Space and no touch, a default Touch at x 0 picks the mono scene; x exactly at
    // mid-screen loads neither.
    Touch touch  = Input.touchCount > 0 ? Input.GetTouch(0) : new Touch();
    GetComponent<Renderer>().material.mainTexture = loadingSceneTexture;
    GetComponent<Renderer>().material.SetTexture("_EmissionMap",loadingSceneTexture);
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    if (touch.position.x < Screen.width/2)
    {
        Application.LoadLevel("BolfotoShowerMono");
    }
    else if (touch.position.x > Screen.width/2)
    {
        Application.LoadLevel("BolfotoShowerDual");
    }
}
}
