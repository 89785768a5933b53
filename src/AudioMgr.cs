using UnityEngine;

/// <summary>
/// Persistent sound effects player: plays clip i of audioClips once on its AudioSource.
/// </summary>
public class AudioMgr : MonoBehaviour
{
	public static AudioMgr audioMgr;

	//Clips the screens play by name
	public const int BUTTON_CLICK_INDEX = 3;
	public const int POPUP_OUT_INDEX = 12;

	//Clips 0 to 14
	public AudioClip[] audioClips;

	AudioSource audioSource;

	void Awake ()
	{
		audioMgr = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void PlayClipOneShot (int clipIndex)
	{
		audioSource.PlayOneShot (audioClips [clipIndex]);
	}
}
