/*
 * Grows a marker's circle and shifts its ring and circle colours from pointColor to targetColor as
 * progress climbs toward 1 while the marker is looked at, and reverses when it is not. Progress
 * moves by Time.deltaTime, so a full transition takes about one second.
 */
using UnityEngine;

public class NavPoint : MonoBehaviour {

	public bool lookedAt, forcedLookedAt;
	public float progress;

	public GameObject circle, ring;

	public GameObject[] adjacentNavPoints;


	public Color pointColor, targetColor;


	void Start()
	{
		pointColor = new Color(131f/256f, 184f/256f, 26f/256f);
		targetColor = new Color(10f/256f, 124f/256f, 240f/256f);
		
	}

	/// <summary>
	/// Runs after every Update, so a lookedAt set earlier this frame is read before it is cleared
	/// at the end.
	/// </summary>
	void LateUpdate()
	{

		if(lookedAt || forcedLookedAt)	
		{
			if(progress < 1)
				progress += Time.deltaTime;
			else if(progress != 1)
				progress = 1;
		}
		else if(progress > 0)
		{
			progress -= Time.deltaTime;
		}
		else if(progress != 0)
		{
			progress = 0;
		}

		if(progress == 1) {
			// A forced highlight lasts only until progress is full; after that, real gaze must
			// keep it.
			forcedLookedAt = false;
		}

		circle.transform.localScale = Vector3.Lerp(new Vector3(.5f, .5f, .5f), new Vector3(1, 1, 1), Mathf.SmoothStep(0, 1, progress));

		ring.GetComponent<Renderer>().material.color = Color.Lerp(new Color(pointColor.r, pointColor.g, pointColor.b, 0), 
		                                                          new Color(targetColor.r, targetColor.g, targetColor.b, 1), 
		                                                          	Mathf.SmoothStep(0, 1, progress));

		circle.GetComponent<Renderer>().material.color = Color.Lerp(
			new Color(pointColor.r, pointColor.g, pointColor.b, 1), 
			new Color(targetColor.r, targetColor.g, targetColor.b, 1), Mathf.SmoothStep(0, 1, progress));

		lookedAt = false;
	}
}
