/*
 * Each frame hides every nav point, then re-enables the adjacent points of any nav point within 1
 * unit of the dive camera.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public Transform diveCamera;
	public Transform[] navPoints;
	public Transform[] bolFotos;
	
	void Update()
	{
		foreach (Transform navPoint in navPoints)
		{
			navPoint.gameObject.SetActive(false);
		}
		
		foreach (Transform navPoint in navPoints)
		{
			if (Vector3.Distance(navPoint.position,diveCamera.position) < 1f)
			{
				foreach (GameObject adjacentNavPoint in navPoint.GetComponent<NavPoint>().adjacentNavPoints)
				{
					adjacentNavPoint.SetActive(true);	
				}
			}
		}
	}
}
