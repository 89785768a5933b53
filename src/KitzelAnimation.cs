/*
 * Loops forever on a coroutine begun in Start, playing a random idle animation on this object's
 * Animator and then waiting that clip's configured time plus one second.
 */
using UnityEngine;
using System.Collections;

public class KitzelAnimation : MonoBehaviour
{
	Animator animator;
	
	public float timeBlink;
	public float timeTurn;
	public float timePhoto;
	
	[HideInInspector]
	public bool animPhotoComplete;
	
	// Use this for initialization
	void Start ()
	{
		animator = gameObject.GetComponent <Animator>();
		StartCoroutine (KitzelSchedule ());
	}

	IEnumerator KitzelSchedule ()
	{
		//http://docs.unity3d.com/ScriptReference/Animator.Play.html
		//http://answers.unity3d.com/questions/1006881/why-this-animation-not-playing-on-first-time.html
		int anim = 0;
		
		while (true)
		{
			// Integer Random.Range excludes 6, so each animation gets two of the six values, a
			// one-in-three chance.
			anim = Random.Range (0, 6);
			
			switch (anim)
			{
			case 0:
			case 1:
				animator.Play ("Kitzel-Blink", -1, 0.0f);
				yield return new WaitForSeconds (timeBlink + 1.0f);
				break;
			case 2:
			case 3:
				animator.Play ("Kitzel-Turn", -1, 0.0f);
				yield return new WaitForSeconds (timeTurn + 1.0f);
				break;
			case 4:
			case 5:
				animator.Play ("Kitzel-Photo", -1, 0.0f);
				yield return new WaitForSeconds (timePhoto + 1.0f);
				// Set only after the photo wait and never cleared here.
				animPhotoComplete = true;
				break;
			default:
				yield return new WaitForSeconds (1.0f);
				break;
			}
		}
	}//KitzelSchedule
	
	public void KitzelAudioCallback ()
	{
		AudioMgr.audioMgr.PlayClipOneShot (0);
	}
}
