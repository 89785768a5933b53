using UnityEngine;

/// <summary>
/// Sprite button hit-tested by a 2D raycast, so it needs a Collider2D. Hits are matched by object
/// name, so every object sharing this name reacts.
/// </summary>
public class RateButtonScript : MonoBehaviour {
	
	public string rateIosURL;
	public string rateAndroidURL;
	private bool isGreyed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// If touching a button, display that button by greying it out.
		if (Input.GetMouseButtonDown(0)) 
		{
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A zero-direction ray returns the collider under the point.
			RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero, 20.0f);
			
			if (hit && hit.transform.name == this.name)
			{
				if (Debug.isDebugBuild) Debug.Log("Button touched "+this.name);
				GetComponent<SpriteRenderer>().color = Color.gray;
				isGreyed = true;
				AudioMgr.audioMgr.PlayClipOneShot(AudioMgr.BUTTON_CLICK_INDEX);
			}
			
		}
		
		// Catch release and resore button look
		if (Input.GetMouseButtonUp(0)) 
		{
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(pos,Vector2.zero, 20.0f);
			
			if (isGreyed && hit && hit.transform.name == this.name)
			{
				if (Debug.isDebugBuild) Debug.Log("Button released "+this.name);
				GetComponent<SpriteRenderer>().color = Color.white;
				// Action will depend on button type
				if (hit.transform.name == "RateYes") 
				{
					// On any other platform, such as the editor, no URL is opened.
					if (Application.platform == RuntimePlatform.Android)
					{
						Application.OpenURL(rateAndroidURL);
					}
					if (Application.platform == RuntimePlatform.IPhonePlayer)
					{
						Application.OpenURL(rateIosURL);
					}
					if (Debug.isDebugBuild) Debug.Log("RateYes");
				}
				else
				{
					if (Debug.isDebugBuild) Debug.Log("RateNo");
				}
			}
			
			// Restores the colour when the release lands off the button.
			if (isGreyed)
			{
				GetComponent<SpriteRenderer>().color = Color.white;
				isGreyed = false;
			}
		}
	}
}
