using UnityEngine;

/// <summary>
/// The hub's node dialog. SlideIn drops it on screen; finishSlideCallback is called when the slide
/// has finished.
/// </summary>
public class NodeDialogScript : MonoBehaviour
{
	public enum DialogSlideState { SLIDE_OFFSCREEN, SLIDE_ONSCREEN };

	[HideInInspector] public DialogSlideState dialogSlideState = DialogSlideState.SLIDE_OFFSCREEN;

	public delegate void MyCallback ();
	public MyCallback finishSlideCallback;

	//Length of the slide animation
	public float slideTime = 0.5f;

	public void SlideIn ()
	{
		GetComponent<Animation> ().Play ("Slide-Dialog-In");
		dialogSlideState = DialogSlideState.SLIDE_ONSCREEN;

		Invoke ("SlideFinished", slideTime);
	}

	void SlideFinished ()
	{
		if (finishSlideCallback != null)
		{
			finishSlideCallback ();
		}
	}
}
