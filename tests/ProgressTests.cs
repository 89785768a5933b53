/*
 * Checks, on the persistent scene, that progress saved by LevelProgressControl is read back by a
 * newly added control, how many postcards the completion array or the unlock purchase opens, and
 * how MusicMgr fades one track out and starts the pending one.
 */
using EngineHost;
using UnityEngine;
using Xunit;

public class ProgressTests : EngineTest
{
	public ProgressTests ()
	{
		Scenes.Persistent ();
	}

	[Fact]
	public void SavedProgressIsReadBackByANewControl ()
	{
		LevelProgressControl control = LevelProgressControl.control;
		control.completeArray [5] = 1;
		control.completeArray [143] = 1;
		control.hintPotCount = 30;
		control.iapDisableAds = true;
		control.SaveProgressData ();

		// Adding a control makes it the static control and loads the saved data; the purchase flag
		// that was never set reads back false.
		new GameObject ("Reloaded").AddComponent<LevelProgressControl> ();
		LevelProgressControl reloaded = LevelProgressControl.control;
		Assert.NotSame (control, reloaded);
		Assert.Equal (control.completeArray, reloaded.completeArray);
		Assert.Equal (30, reloaded.hintPotCount);
		Assert.True (reloaded.iapDisableAds);
		Assert.False (reloaded.iapUnlockLevels);
	}

	[Fact]
	public void PostcardsUnlockedFollowTheHubRuleOrThePurchase ()
	{
		LevelProgressControl control = LevelProgressControl.control;
		Assert.Equal (1, control.NumberOfPostcardsUnlocked ());

		//Pack 1 one level short, pack 2 enough, the last pack has no node after it
		for (int i = 1; i <= LevelProgressControl.LevelsToUnlock; i++)
		{
			// Per pack this sets indices pack × LevelsPerPack + 1 through + LevelsToUnlock,
			// skipping each pack's first index; pack 1 gets one fewer, and the count rises from 1
			// to 2.
			control.completeArray [LevelProgressControl.LevelsPerPack + i] = i < LevelProgressControl.LevelsToUnlock ? 1 : 0;
			control.completeArray [2 * LevelProgressControl.LevelsPerPack + i] = 1;
			control.completeArray [11 * LevelProgressControl.LevelsPerPack + i] = 1;
		}
		Assert.Equal (2, control.NumberOfPostcardsUnlocked ());

		control.iapUnlockLevels = true;
		Assert.Equal (LevelProgressControl.NumberOfPacks, control.NumberOfPostcardsUnlocked ());
	}

	[Fact]
	public void FadeOutHandsOnToThePendingTrack ()
	{
		MusicMgr music = MusicMgr.musicMgr;
		// Half a second into the fade the volume is between 0.3 and 0.7 with track 0 still
		// current; by 1.1 s track-1 plays, looping, at full volume.
		music.PlayTrack (0, false);
		music.PreparePendingTrack (1, true);
		music.FadeOutTrack ();

		Host.Wait (0.5f);
		Assert.InRange (music.m_audioTrackSrc.volume, 0.3f, 0.7f);
		Assert.Equal (0, music.currentTrack);

		Host.Wait (0.6f);
		Assert.Equal (1, music.currentTrack);
		Assert.Equal ("track-1", music.m_audioTrackSrc.clip.name);
		Assert.True (music.m_audioTrackSrc.isPlaying && music.m_audioTrackSrc.loop);
		Assert.Equal (1.0f, music.m_audioTrackSrc.volume);
	}
}
