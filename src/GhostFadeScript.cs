using UnityEngine;

/// <summary>
/// Ghost piece that fades in where empty space is tapped, with PuzzleSelectScript's fade.
/// </summary>
public class GhostFadeScript : PuzzleSelectScript
{
	public void BeginFadeIn (float x, float y)
	{
		transform.position = new Vector3 (x, y, transform.position.z);
		BeginFadeIn ();
	}
}
