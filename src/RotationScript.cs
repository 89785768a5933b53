using UnityEngine;

public class RotationScript : MonoBehaviour {

	public float rotRateDegSec = 20.0f;
	

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Degrees per second around z. smoothDeltaTime evens out single-frame spikes.
		gameObject.transform.Rotate(0,0,rotRateDegSec * Time.smoothDeltaTime);
		
	}
}
