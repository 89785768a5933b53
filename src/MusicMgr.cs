using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent music player. A new track can wait as the pending track while the playing one fades
/// out, and then starts at full volume.
/// </summary>
public class MusicMgr : MonoBehaviour
{
	public static MusicMgr musicMgr;

	//Track of the shop and the games; the hub plays track 0
	public const int GAMING_MUSIC_INDEX = 1;

	public AudioClip[] musicTracks;
	public float fadeOutTime = 1.0f;

	[HideInInspector] public AudioSource m_audioTrackSrc;
	[HideInInspector] public int currentTrack = -1;

	int pendingTrack = -1;
	bool pendingLoop;

	void Awake ()
	{
		musicMgr = this;
		m_audioTrackSrc = GetComponent<AudioSource> ();
	}

	public void PlayTrack (int track, bool loop)
	{
		m_audioTrackSrc.clip = musicTracks [track];
		m_audioTrackSrc.loop = loop;
		m_audioTrackSrc.volume = 1.0f;
		m_audioTrackSrc.Play ();
		currentTrack = track;
	}

	public void PreparePendingTrack (int track, bool loop)
	{
		pendingTrack = track;
		pendingLoop = loop;
	}

	public void FadeOutTrack ()
	{
		StartCoroutine (ProcessFadeOut ());
	}

	IEnumerator ProcessFadeOut ()
	{
		float timer = 0.0f;

		while (timer < fadeOutTime)
		{
			m_audioTrackSrc.volume = 1.0f - timer / fadeOutTime;
			yield return null;

			timer += Time.deltaTime;
		}

		m_audioTrackSrc.Stop ();

		//Hand on to the pending track
		if (pendingTrack != -1)
		{
			PlayTrack (pendingTrack, pendingLoop);
			pendingTrack = -1;
		}
	}
}
