/*
 * Moves a camera rig between spheres in response to gaze or touch. Start attaches this object to
 * Dive_Camera so its forward ray follows the view. Each Update either looks for a new NavPoint
 * target, with a touched point taking precedence over gaze, or advances the current move. A move
 * lerps ovrCameraSetup from previousPosition to the target and cross-fades the new sphere in and
 * the old one out through LoadTexturesSphere. It then holds for a pause before another target is
 * accepted.
 */
using UnityEngine;
using System.Collections;

public class RayCastCheck : MonoBehaviour {

    public Transform currentTarget, currentSphere, ovrCameraSetup, targetSphere, forcedSphere, forcedNavPoint, extraLooker;
    public Camera mainCamera;
    public Vector3 targetPosition, previousPosition;
    public float progress, waitTime;
    public bool shouldGoOnTouch;

    private bool moving, waitnow, forcedAPoint;
    private bool firstTime = true;

    // Use this for initialization
    void Start () {
        // Zero local rotation and position make this object's forward match the camera's, so the
        // gaze ray in Update follows the viewer.
        this.transform.parent = GameObject.Find("Dive_Camera").transform;
        this.transform.localRotation = Quaternion.identity;
        this.transform.localPosition = new Vector3(0f, 0f, 0f);
        previousPosition = ovrCameraSetup.localPosition;
    }
    
    // Update is called once per frame
    void Update () {
        // Runs once, on the first frame in which an object named "1" exists: makes its left and
        // right children opaque and places the rig on it.
        if (firstTime && GameObject.Find("1"))
        {
            firstTime = false;

            foreach(Transform child in GameObject.Find("1").transform)
            {
                if(child.name.Contains("left"))
                {
                    Color col = child.gameObject.GetComponent<Renderer>().material.color;
                    col.a = 1;
                    child.gameObject.GetComponent<Renderer>().material.color = col;
                }
                else if(child.name.Contains("right"))
                {
                    Color col = child.gameObject.GetComponent<Renderer>().material.color;
                    col.a = 1;
                    child.gameObject.GetComponent<Renderer>().material.color = col;
                }
            }
        
            ovrCameraSetup.position = GameObject.Find("1").transform.position;
            progress = 0f;
        }

        if (!moving)
        {
            if (shouldGoOnTouch)
            {
                if (forcedAPoint)
                {
                    // A touched point triggers a move only once its NavPoint progress reaches
                    // exactly 1; meanwhile forcedNavPoint blocks the gaze ray below.
                    if (forcedNavPoint.GetComponent<NavPoint>().progress == 1f)
                    {
                        if (currentTarget)
                        {
                            // The loop leaves currentSphere equal to currentTarget when the target
                            // has at least one child, and unchanged otherwise.
                            foreach (Transform tempTarget in currentTarget)
                            {
                                currentSphere = tempTarget.parent;
                            }

                            // The old sphere is deactivated 1.25 s later, after its fade-out,
                            // which lasts about one second of progress, has finished.
                            StartCoroutine(DisableObjectAfterSeconds(currentTarget.gameObject));
                        }
                        currentTarget = forcedNavPoint.GetComponent<LookAtMainCamera>().originalParent;
                        targetSphere = forcedNavPoint.GetComponent<LookAtMainCamera>().originalParent;
                        targetPosition = currentTarget.position;
                        forcedNavPoint.GetComponent<LookAtMainCamera>().originalParent.gameObject.SetActive(true);
                        progress = 0f;
                        moving = true;
                        forcedAPoint = false;
                        forcedSphere = null;
                        forcedNavPoint = null;
                    }
                }

                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        RaycastHit hit2 = new RaycastHit();
                        Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
                        if (Physics.Raycast(ray, out hit2, 1000) && hit2.transform.tag.Equals("Identifiers"))
                        {
                            forcedSphere = hit2.transform.GetComponent<LookAtMainCamera>().originalParent;
                            previousPosition = ovrCameraSetup.position;
                            forcedAPoint = true;
                            forcedNavPoint = hit2.transform;
                            forcedNavPoint.GetComponent<NavPoint>().forcedLookedAt = true;
                        }
                    }
                }
            }
            RaycastHit hit;
            // The ray starts 0.05 units ahead of this object and reaches 15 units; it is ignored
            // while a touched point is pending.
            if (Physics.Raycast(this.transform.position + this.transform.forward * 0.05f, this.transform.forward, out hit, 15f) && !forcedNavPoint && hit.transform.tag.Equals("Identifiers"))
            {
                    // Looking at the point already travelled to does nothing. previousPosition is
                    // saved so a move starts from the rig's current place.
                    if (!currentTarget || currentTarget != hit.transform.GetComponent<LookAtMainCamera>().originalParent)
                    {
                            previousPosition = ovrCameraSetup.position;

                            hit.transform.GetComponent<NavPoint>().lookedAt = true;

                            // Gazing only sets lookedAt; the move starts on a later frame, once
                            // that NavPoint reports progress of exactly 1.
                            if (hit.transform.GetComponent<NavPoint>().progress == 1f)
                            {
                                    if (currentTarget)
                                    {
                                            foreach (Transform tempTarget in currentTarget)
                                            {
                                                    currentSphere = tempTarget.parent;
                                            }

                                            StartCoroutine(DisableObjectAfterSeconds(currentTarget.gameObject));
                                    }
                                    currentTarget = hit.transform.GetComponent<LookAtMainCamera>().originalParent;
                                    targetSphere = hit.transform.GetComponent<LookAtMainCamera>().originalParent;
                                    targetPosition = currentTarget.position;
                                    hit.transform.GetComponent<LookAtMainCamera>().originalParent.gameObject.SetActive(true);
                                    progress = 0f;
                                    moving = true;
                            }
                    }
            }
        }
        else
        {
            if (progress < 1f)
            {
                // progress grows by frame time, so travel takes about one second.
                progress += Time.deltaTime;
            }
            else if (progress != 1)
            {
                progress = 1f;
                waitnow = true;
            }
            
            if (currentTarget)
            {
                // SmoothStep eases the travel: progress 0.5 gives the midpoint, while 0.25 gives
                // 0.15625 of the way.
                ovrCameraSetup.position = Vector3.Lerp(previousPosition, currentTarget.position, Mathf.SmoothStep(0f, 1f, progress));
            }
            
        }

        if (waitnow)
        {
            if (waitTime < 1f)
            {
                // Halving the step makes the pause about two seconds; moving stays true until it
                // ends, so no new target is taken meanwhile.
                waitTime += Time.deltaTime / 2;
            }
            else if (waitTime != 1)
            {
                waitTime = 0f;
                waitnow = false;
                moving = false;
                
            }
        }

        // targetSphere fades in as progress goes from 0 to 1, while currentSphere below fades out
        // with 1 - progress; at progress 0.5 both have alpha 0.5.
        if (targetSphere)
        {
            targetSphere.GetComponent<LoadTexturesSphere>().ChangeTransparency(Color.Lerp(new Color(1,1,1,0), new Color(1,1,1,1), Mathf.SmoothStep(0f, 1f, progress)));
        }

        // currentSphere is read with no null check, so it must be assigned before the first frame.
        currentSphere.GetComponent<LoadTexturesSphere>().ChangeTransparency(Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), Mathf.SmoothStep(0f, 1f, 1f - progress)));
    }

    IEnumerator DisableObjectAfterSeconds(GameObject go)
    {
        yield return new WaitForSeconds(1.25f);
        go.SetActive(false);
    }
}
