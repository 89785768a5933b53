using UnityEngine;
using System.Collections;

public class StoryClearPieceScript : MonoBehaviour {
	
	// On the trigger (from the PuzzleBoard) start the pieces "flying away"
	// Move them all in the same direction - the user will be selecting puzzle packs instead of 
	// just the next one in the list, so this adds a little excitement.
	
	// This is the multiplier on the move position for the animation
	public Vector2 clearVector;
	
	/// <summary>
	/// Degrees added every step, so over 20 steps a piece turns up to 200 degrees.
	/// </summary>
	private float rotAngle;
	
	// Use this for initialization
	void Start () 
	{
		// Constant per piece for the whole animation
		rotAngle = Random.Range(-10.0f,10.0f);
	}
	

	public void BeginClear() 
	{
		// Each call starts another schedule, so calling it twice runs two overlapping animations.
		StartCoroutine("ClearSchedule");
	}
	
	
	
	// Animate the pieces away to reveal the puzzle empty on the next puzzle board
	// This is intended to segue between puzzles in the manner of a digital comic.
	IEnumerator ClearSchedule()
	{
		// Initial delay adds variation and seems more natural
		yield return new WaitForSeconds(Random.Range(0.0f, 1.0f));
		
		float t = 0.0f;	// time
		
		// About 20 steps of 0.1 s after a random delay of up to 1 s. The step size grows with t,
		// so the piece accelerates. Total travel is about 0.1 × (0 + 0.1 + … + 1.9) = 1.9 ×
		// clearVector, before the rotation bends the path.
		while (t < 2.0f) 
		{
			// Rotate by a small angle
			transform.Rotate(0,0,rotAngle);
			
			// Pieces fly in the same direction - bear in mind the vector is applied along the local 
			// x and y axes of each cell
			transform.Translate(clearVector.x * 0.1f * t, clearVector.y * 0.1f * t, 0.0f);
			
			
			// Translate uses local axes after each Rotate, so the path curves with rotAngle.
			t += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		
		// Finished - disable gameObject
		gameObject.SetActive(false);
		
	}
}
