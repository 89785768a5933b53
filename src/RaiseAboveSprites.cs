using UnityEngine;

public class RaiseAboveSprites : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The name must match a sorting layer defined in the project exactly.
		GetComponent<Renderer>().sortingLayerName = "AboveSprites";		
	}
}
