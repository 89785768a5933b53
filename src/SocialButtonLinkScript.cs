using UnityEngine;

/// <summary>
/// Same press, grey and release pattern as the rate button. Hits are matched by object name, so a
/// Collider2D is required.
/// </summary>
public class SocialButtonLinkScript : MonoBehaviour {
	
	public string targetURL;
	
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
				// Opens the link only if the release is over this same object, so dragging off
				// before release cancels it.
				Application.OpenURL(targetURL);
			}
			
			// Restores the colour when the release lands elsewhere.
			if (isGreyed)
			{
				GetComponent<SpriteRenderer>().color = Color.white;
				isGreyed = false;
			}
		}
	
	}
}
