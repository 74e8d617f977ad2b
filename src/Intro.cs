/*
 * Plays an intro sequence: it keeps the screen awake and starts loading the ChooseMode scene
 * asynchronously with activation held back. The first Update starts a coroutine that plays a
 * full-screen movie and then sets doneMovie. After that, each logo moves from zStart to zEnd over
 * logoTime seconds, fading in and out. Once the logos finish, the plane shows laadText while scene
 * activation is allowed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Intro : MonoBehaviour {
	
	public float progress;
	
	
	[System.Serializable]
	public class logo
	{
		public Texture2D logoSquare;
		public float sizeScale= 1f;
	}
	
	int logoIndex;
	public float logoTime = 5;
	public List<logo>logos = new List<logo>();
	
	bool introDone;
	bool loaded;
	bool startedMovie;
	bool doneMovie;
	
	public int zStart;
	public int zEnd;
	public bool start;
	
	public GameObject logoPlane;
	
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}
	
	// Use this for initialization
	void Start () {
		
		logoPlane.transform.position = new Vector3(0,0,zStart);
		logoIndex = 0;
	
		StartCoroutine(LoadExperience());
		
		logoPlane.GetComponent<Renderer>().material.mainTexture = startText;
		logoPlane.GetComponent<Renderer>().material.color = new Color(1,1,1,1);
	}
	
	public Texture2D startText;
	public Texture2D laadText;
	
	public GameObject camera;
	
	public AsyncOperation asyncOperation;
	
	IEnumerator LoadExperience()
	{
		// With allowSceneActivation false, loading proceeds but the scene does not switch until
		// the flag is set true later in Update.
		asyncOperation = Application.LoadLevelAsync("ChooseMode");       
		asyncOperation.allowSceneActivation = false;
	
		yield return null;
	}
	// Update is called once per frame
	void Update () {
	
	if (start)
	{
		if(!introDone)
			{
			if (doneMovie)
			{
				// StartMovie leaves progress at 0.98, so logo 0's pass ends within about 0.02 ×
				// logoTime seconds. The frame after progress exceeds 1, it resets to 0 and the
				// next logo starts.
				if (progress < 1)
				{
					progress += Time.deltaTime/logoTime;	
				}
				else if (progress != 1)
				{
					progress = 0;
					logoIndex++;
					if (logoIndex >= logos.Count)
					{
						introDone = true;
						logoPlane.GetComponent<Renderer>().material.mainTexture = laadText;
						logoPlane.GetComponent<Renderer>().material.SetTexture("_EmissionMap",laadText);
					}
					else
					{
						logoPlane.GetComponent<Renderer>().material.mainTexture = logos[logoIndex].logoSquare;
						logoPlane.GetComponent<Renderer>().material.SetTexture("_EmissionMap",logos[logoIndex].logoSquare);
						logoPlane.transform.position = new Vector3(0,0,zStart);
					}
				}
				// Colour fades in over the first quarter and out over the last. At progress 0.1
				// the factor is 0.4, and at 0.9 it is (0.9−0.75)×4 = 0.6 toward transparent.
				logoPlane.transform.position = Vector3.Lerp(new Vector3(0,0,zStart),new Vector3(0,0,zEnd),progress);
				
				if (progress <= 0.25f)
				{
					logoPlane.GetComponent<Renderer>().material.color = Color.Lerp(new Color(0,0,0,0),new Color(1,1,1,1),progress*4);
				}
				else if ( progress > 0.75f)
				{
					logoPlane.GetComponent<Renderer>().material.color = Color.Lerp(new Color(1,1,1,1),new Color(0,0,0,0),(progress-0.75f)*4);
				}
			}
		}
		else if(doneMovie)
		{
			// progress is 0 when introDone is set, so the +1 puts it at 1 in one frame. The scene
			// counts as loaded once the async progress reaches 0.8, after which the text fades
			// over about three seconds.
			if (!loaded)
			{
				asyncOperation.allowSceneActivation=true;
				if (progress < 1)
				{
					progress += 1;	
				}
				else if (progress != 1)
				{
					progress = 1;
				}
				else if (asyncOperation.progress >= 0.8)
				{
					loaded = true;
				}
				
			}
			else
			{if (progress > 0)
				{
					progress-=Time.deltaTime/3;	
				}
				else if (progress != 0)
				{
					progress = 0;
				}
				else if(asyncOperation.allowSceneActivation == false)
				{
					asyncOperation.allowSceneActivation = true;
					
				}	
				
			}
			
			logoPlane.GetComponent<Renderer>().material.color = Color.Lerp(new Color(0,0,0,0),new Color(1,1,1,1),progress);
		}
		
	}
	else
	{
		// Runs on the first Update only: it starts the movie coroutine and shows logo 0 fully
		// transparent until StartMovie makes it opaque.
		start = true;
		StartCoroutine(StartMovie());
		logoPlane.GetComponent<Renderer>().material.color = new Color(0,0,0,0);
		logoPlane.GetComponent<Renderer>().material.mainTexture = logos[logoIndex].logoSquare;
	}
	}
	
	/// <summary>
	/// Waits one second and makes the plane opaque before the movie. After four more seconds it
	/// sets doneMovie and progress, which lets Update start the logo cycle.
	/// </summary>
	IEnumerator StartMovie()
	{
		yield return new WaitForSeconds(1f);
		logoPlane.GetComponent<Renderer>().material.color = new Color(1,1,1,1);
		Handheld.PlayFullScreenMovie("SelreLixIntroAndroid.mp4", Color.black, FullScreenMovieControlMode.Hidden);

		yield return new WaitForSeconds(4f);
		doneMovie = true;
		progress = 0.98f;
	}
}
