/*
 * Fades the renderer in: BeginFadeIn shows it and starts a coroutine raising the material's alpha
 * by 0.1 every 0.02 seconds.
 */
using UnityEngine;
using System.Collections;

public class PuzzleSelectScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void BeginFadeIn() {
		GetComponent<Renderer>().enabled = true;
		
		StartCoroutine("ProcessFadeIn");
	}
	
	IEnumerator ProcessFadeIn() 
	{
		float timer = 0.0f;
		
		while (timer <= 1.0f) 
		{
			Color colPlus = GetComponent<Renderer>().material.color;
			colPlus.a = timer;
			GetComponent<Renderer>().material.color = colPlus;
			yield return new WaitForSeconds(0.02f);
			
			timer += 0.1f;
		}
		
		// Summed 0.1 steps may end just short of 1, so alpha is set to exactly 1 here.
		Color col = GetComponent<Renderer>().material.color;
		col.a = 1.0f;
		GetComponent<Renderer>().material.color = col;
	}
	
}
