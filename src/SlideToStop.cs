using UnityEngine;

public class SlideToStop : MonoBehaviour {
	
	public float moveDist = 1.0f;
	
	private float lerpTime = 1.0f;
	private float currentLerpTime;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private bool isPlaying;
	
	
	// Use this for initialization
	void Start () {
		// The placed position is the destination. The object is moved off to startPos and waits
		// there until Play is called.
		endPos = transform.position;
		
		// Rand between 0->3
		int randStart = Random.Range(0,4);
		switch (randStart) 
		{
			case 0: startPos = transform.position + transform.up * moveDist; break;
			case 1: startPos = transform.position + transform.right * moveDist; break;
			case 2: startPos = transform.position - transform.up * moveDist; break;
			case 3: startPos = transform.position - transform.right * moveDist; break;
		}
		
		transform.position = startPos;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only update when playing - to prevent this from hijacking the starting position
		if (isPlaying==false)
			return;
		
		currentLerpTime += Time.deltaTime;
	    if (currentLerpTime > lerpTime) 
		{
	     	// Clamping makes the last frame land exactly on endPos before playback stops.
	     	currentLerpTime = lerpTime;
			isPlaying = false;
		}

		// Parameterise t from 0 -> 1 for motion
	    float t = currentLerpTime / lerpTime;
		
		// Impose sine easing - now, at t=1 gradient is 0
	    t = Mathf.Sin(t * Mathf.PI * 0.5f);

		transform.position = Vector3.Lerp(startPos, endPos, t);

	}
	
	public void Play() 
	{
		currentLerpTime = 0.0f;		// Reset timer
		isPlaying = true;
		Debug.Log("Play");
	}
}
