using UnityEngine;

/// <summary>
/// A postcard node on the hub map: its state, its art and where it lies on its chapter's path.
/// </summary>
public class NodeSelectScript : MonoBehaviour
{
	public enum PostcardNodeState { PCARD_LOCKED, PCARD_AVAILABLE };

	//Locked unless the scene or the hub opens it
	public PostcardNodeState postcardNodeState = PostcardNodeState.PCARD_LOCKED;

	//0 to 11 levels left (less one), 12 locked, 13 complete
	public Sprite[] scoreSprites;
	public Sprite pcAvailableSprite;

	//Position of the node along its chapter's path, 0 to 1
	public float refSplineRatio;

	public string targetPostcardSceneName;
	public string dialogRevealText;

	//Pulse that hints the node
	public void PlayScale ()
	{
		GetComponent<Animation> ().Play ("Node-Scale");
	}
}
