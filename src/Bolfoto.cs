/*
 * Shows a stereo photo on the child renderers whose names contain "left" or "right", driving their
 * shader through the _LeftTex, _RightTex, _FadeTex, _Transition and _FadeCutoff properties. When
 * downloadImages is set, Start first loads left.JPG and right.JPG from the data folder, and Update
 * does nothing until that coroutine clears the flag. The first active Update assigns textures and
 * caches both materials, and later frames reuse those cached materials. After that, each frame
 * ramps _Transition from a timer, Space swaps in the next pair from bolfotoTextures, and FadeOut
 * counts _FadeCutoff down before the object deactivates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Bolfoto : MonoBehaviour {
	
	public List<Texture2D> bolfotoTextures = new List<Texture2D>();
	public bool mirrorImage = true;
	public Transform centerEye;
	
	public Texture2D leftEye;
	public Texture2D rightEye;
	public Texture2D fadeRamp;
    
    /// <summary>
    /// Index of the texture shown as _RightTex after a Space press; _LeftTex gets the one after it,
    /// wrapping to 0.
    /// </summary>
    public int currentBolfotoIndex;
    Material leftMaterial;
    Material rightMaterial;
	public bool invertEyes;
    public bool dontFlip;
	/// <summary>
	/// Blend value from 0 to 1, rewritten every frame from timePassed divided by timeToPass.
	/// </summary>
	float transition;
	public bool fadeOut;
	public int stitchAngle = 40;
	/// <summary>
	/// Starts at 1 and is sent as _FadeCutoff every frame; it only falls once fadeOut is set.
	/// </summary>
	float fadeProgress = 1;
	public float fadeTime = 2;
	public float timePassed = 0;
	public bool downloadImages;
	public bool fadeOnReturn;
    

	/// <summary>
	/// Both the length of the _Transition ramp and the minimum gap between accepted Space presses.
	/// </summary>
	public float timeToPass = 2;
	
	void Start()
	{
		if (downloadImages)
		{
			StartCoroutine(getImages());
		}
	}
	
	/// <summary>
	/// Loads the two files one after the other, and only clears downloadImages once both are done,
	/// which releases Update.
	/// </summary>
	IEnumerator getImages()
	{
		WWW www = new WWW("file://"+Application.dataPath+"/left.JPG");
		Debug.Log("Downloading left.JPG from: " + Application.dataPath + "/left.JPG");
		yield return www;
		
		leftEye = www.texture;
		
		WWW www2 = new WWW("file://"+Application.dataPath+"/right.JPG");
		Debug.Log("Downloading right.JPG from: " + Application.dataPath + "/right.JPG");
		yield return www2;
		
		rightEye = www2.texture;
		
		downloadImages = false;
	}
	
    // Update is called once per frame
	bool imageSet;
	Vector3 startScale;
    void Update () {
	if (!downloadImages)
	{
		// Runs once: the cached leftMaterial and rightMaterial are used for every SetFloat below,
		// so a frame cannot run before this block has found both children.
		if (!imageSet)
		{
	        foreach (Transform i in this.transform)
	        {
	            if (i.gameObject.name.Contains("left"))
	            {	
		
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",leftEye);
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",rightEye);
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_FadeTex",fadeRamp);
	                leftMaterial = i.gameObject.GetComponent<Renderer>().material;
	            }
	            else if (i.gameObject.name.Contains("right"))
	            {
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",leftEye);
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",rightEye);
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_FadeTex",fadeRamp);
	                rightMaterial = i.gameObject.GetComponent<Renderer>().material;
	            }
	        }
			
			if (invertEyes)
			{
				transition = 1-transition;
			}
			
			leftMaterial.SetFloat("_Transition",transition);
			rightMaterial.SetFloat("_Transition",transition);
			startScale = transform.localScale;
			
	        if (mirrorImage)
	        {
				
	            // A scale of -1 flips each texture horizontally, and 0.5 samples half its height.
	            leftMaterial.SetTextureScale("_LeftTex",new Vector2(-1, 0.5f));
	            leftMaterial.SetTextureScale("_RightTex",new Vector2(-1, 0.5f));
				
	            rightMaterial.SetTextureScale("_LeftTex",new Vector2(-1, 0.5f));
	            rightMaterial.SetTextureScale("_RightTex",new Vector2(-1, 0.5f));
	        }
	        imageSet = true;
		}
		
		
		
		if (fadeOnReturn && Input.GetKeyDown(KeyCode.Return))
		{
			FadeOut();
		}
		
		// fadeProgress falls by deltaTime/fadeTime, so with fadeTime 2 it takes about two seconds.
		// The first frame it is below zero, it is clamped to 0 and the object is deactivated.
		if (fadeOut)
		{
			if (fadeProgress > 0)
			{
				fadeProgress -= Time.deltaTime/fadeTime;
			}
			else if (fadeProgress != 0)
			{
				fadeProgress = 0;
				gameObject.SetActive(false);
			}
		}
		
		
        // Requiring timePassed > timeToPass means a press is only taken after the current ramp has
        // reached 1. Resetting timePassed restarts the ramp from 0 for the new pair.
        if (Input.GetKeyDown(KeyCode.Space) && timePassed > timeToPass)
        {
            timePassed = 0;
            bool atListEnd = false;
            // Example with 3 textures: index 0 gives Left=tex[1], Right=tex[0], then index 1.
            // Index 2 meets Count-1, giving Left=tex[0], Right=tex[2], and the index returns to 0.
            if (currentBolfotoIndex >= bolfotoTextures.Count-1)
            {
                atListEnd = true;
            }
            
            foreach (Transform i in this.transform)
            {
                if (i.gameObject.name.Contains("left"))
                {
                    if (atListEnd)
                    {
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",bolfotoTextures[0]);
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",bolfotoTextures[currentBolfotoIndex]);
                    }
                    else
                    {
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",bolfotoTextures[currentBolfotoIndex+1]);
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",bolfotoTextures[currentBolfotoIndex]);
                    }
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_FadeTex",fadeRamp);
                    leftMaterial = i.gameObject.GetComponent<Renderer>().material;
                }
                else if (i.gameObject.name.Contains("right"))
                {
                    if (atListEnd)
                    {
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",bolfotoTextures[0]);
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",bolfotoTextures[currentBolfotoIndex]);
                    }
                    else
                    {
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_LeftTex",bolfotoTextures[currentBolfotoIndex+1]);
                        i.gameObject.GetComponent<Renderer>().material.SetTexture("_RightTex",bolfotoTextures[currentBolfotoIndex]);
                    }
	                i.gameObject.GetComponent<Renderer>().material.SetTexture("_FadeTex",fadeRamp);
                    rightMaterial = i.gameObject.GetComponent<Renderer>().material;
                }
            }
            currentBolfotoIndex++;
            if (atListEnd)
            {
                currentBolfotoIndex = 0;
            }
        }
	        
	        
	        
		        
	        timePassed += Time.deltaTime;
	        // With timeToPass 2, one second after a press this gives 0.5; it is capped at 1 so the
	        // shader never gets an overshoot.
	        float lerpValue = timePassed/timeToPass;
	        
	        
	        if (lerpValue > 1)
	        {
	            lerpValue = 1;
	        }
        
			transition = lerpValue;
        if (!dontFlip)
        {
            leftMaterial.SetFloat("_Transition",transition);
            rightMaterial.SetFloat("_Transition",transition);
        }
		// Sent every frame even when the fade is idle, so the shader always sees the current
		// cutoff, which is 1 until FadeOut.
		leftMaterial.SetFloat("_FadeCutoff",fadeProgress);
		rightMaterial.SetFloat("_FadeCutoff",fadeProgress);
	}
    }
	
	
    float Map(float Value,float InMin,float InMax,float OutMin, float OutMax)
    {
        return (Value - InMin) * (OutMax - OutMin)/(InMax - InMin) + OutMin;
    }
	
	/// <summary>
	/// Shrinks relative to startScale, which is captured in the one-time setup, by 0.05 on each
	/// axis.
	/// </summary>
	public void FadeOut()
	{
		fadeOut = true;
		transform.localScale = startScale - new Vector3(0.05f,0.05f,0.05f);
	}
}
