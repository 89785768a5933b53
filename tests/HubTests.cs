/*
 * Opens the hub scene fresh for each test, sets saved progress and preferences before the first
 * Host.Frame, then checks how nodes, score sprites, the player marker, chapter buttons and music
 * reflect them, and how taps, swipes and back keys walk the marker, page chapters and load scenes.
 * A node's id is its place in name order among objects tagged nodepostcard, and tapping a node is
 * a host tap at its world position.
 */
using System.Linq;
using EngineHost;
using UnityEngine;
using Xunit;
using State = NodeSelectScript.PostcardNodeState;

public class HubTests : EngineTest
{
	readonly HubLogicScript hub;

	public HubTests ()
	{
		hub = Scenes.Hub ();
	}

	static GameObject Node (int id)
	{
		return GameObject.FindGameObjectsWithTag ("nodepostcard").OrderBy (go => go.name).ElementAt (id);
	}

	static string ScoreSprite (int id)
	{
		// The score sprite is the node's first child's sprite.
		return Node (id).transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite.name;
	}

	static void TapNode (int id)
	{
		Host.Tap (Node (id).transform.position.x, Node (id).transform.position.y);
	}

	[Fact]
	public void OpenSetsNodesScoresMarkerHintAndMusicFromProgress ()
	{
		// Pack 0 gets its first LevelsToUnlock levels and pack 1 all LevelsPerPack levels, so
		// nodes 0 to 2 open and node 3 stays locked.
		LevelProgressControl control = LevelProgressControl.control;
		for (int i = 0; i < LevelProgressControl.LevelsToUnlock; i++)
		{
			control.completeArray [i] = 1;
		}
		for (int i = 0; i < LevelProgressControl.LevelsPerPack; i++)
		{
			control.completeArray [LevelProgressControl.LevelsPerPack + i] = 1;
		}
		control.postcardReturnId = 1;
		Host.Frame ();

		Assert.Equal (new[] { State.PCARD_AVAILABLE, State.PCARD_AVAILABLE, State.PCARD_AVAILABLE, State.PCARD_LOCKED }, Enumerable.Range (0, 4).Select (id => Node (id).GetComponent<NodeSelectScript> ().postcardNodeState));
		Assert.Equal (new[] { "score-3", "score-13", "score-11", "score-12" }, Enumerable.Range (0, 4).Select (ScoreSprite));
		Assert.Equal (new[] { "postcard", "postcard-available", "postcard-available", "postcard" }, Enumerable.Range (0, 4).Select (id => Node (id).GetComponent<SpriteRenderer> ().sprite.name));
		// Return id 1 places the marker at (-3, 1); chapter 1 has no previous chapter, so that
		// button is off.
		AssertAt (-3, 1, hub.playerMarker.transform.position);
		Assert.False (hub.prevButton.interactable);
		// Node 0 plays Node-Scale here but not in the next test, where SuggestHint is 1.
		Assert.Equal ("Node-Scale", Node (0).GetComponent<Animation> ().lastPlayed);
		Assert.Equal (0, MusicMgr.musicMgr.currentTrack);
		Assert.True (MusicMgr.musicMgr.m_audioTrackSrc.isPlaying);
	}

	[Fact]
	public void OpenReturningToChapterTwoWithUnlockPurchaseAndHintSeen ()
	{
		LevelProgressControl.control.iapUnlockLevels = true;
		LevelProgressControl.control.postcardReturnId = 7;
		PlayerPrefs.SetInt ("SuggestHint", 1);
		Host.Frame ();

		// The unlock purchase opens all twelve nodes with no level completed.
		Assert.All (Enumerable.Range (0, 12), id => Assert.Equal (State.PCARD_AVAILABLE, Node (id).GetComponent<NodeSelectScript> ().postcardNodeState));
		Assert.Equal ("score-11", ScoreSprite (11));
		Assert.True (hub.prevButton.interactable && hub.nextButton.interactable);
		// Return id 7 lies in chapter 2, so the grid's parent sits one 16-unit chapter to the left
		// and both chapter buttons work.
		Assert.Equal (-16, GameObject.FindGameObjectsWithTag ("hubgrid") [0].transform.parent.position.x);
		AssertAt (Node (7).transform.position.x, Node (7).transform.position.y, hub.playerMarker.transform.position);
		Assert.Null (Node (0).GetComponent<Animation> ().lastPlayed);
	}

	//Every walk arrives at its node, forward and backward, whatever the node's ratio
	[Theory]
	[InlineData (-1, 0)]
	[InlineData (5, 1)]
	public void TapAvailableNodeWalksThereShowsDialogThenLoadsPostcard (int returnId, int target)
	{
		LevelProgressControl.control.iapUnlockLevels = true;
		LevelProgressControl.control.postcardReturnId = returnId;
		Host.Frame ();

		// The walk starts the dust trail and, within 0.8 s, ends at the node with the dust stopped
		// and the dialog on screen naming postcard target + 1, while the back button is off.
		TapNode (target);
		Assert.True (hub.dustTrailParticles.isPlaying);
		Host.Wait (0.8f);
		AssertAt (Node (target).transform.position.x, Node (target).transform.position.y, hub.playerMarker.transform.position);
		Assert.False (hub.dustTrailParticles.isPlaying);
		Assert.Equal ("Postcard " + (target + 1) + "\nTap to visit", hub.nodeDialogText.GetComponent<TextMesh> ().text);
		Assert.Equal (NodeDialogScript.DialogSlideState.SLIDE_ONSCREEN, hub.nodeDialog.GetComponent<NodeDialogScript> ().dialogSlideState);
		Assert.False (hub.backButton.interactable);

		//Ignored while the dialog is shown
		TapNode (target == 2 ? 4 : 2);
		Assert.Empty (Host.scenesLoaded);
		Host.Wait (2.0f);
		// The scene name uses the zero-based id, so target 1 gives Postcard-01; the ignored tap
		// has not moved the marker.
		Assert.Equal (new[] { "Postcard-0" + target }, Host.scenesLoaded);
		AssertAt (Node (target).transform.position.x, Node (target).transform.position.y, hub.playerMarker.transform.position);
	}

	[Fact]
	public void TapLockedNodeOnlyRefusesAndTapMarkerNodeLoadsAtOnce ()
	{
		LevelProgressControl.control.postcardReturnId = 0;
		Host.Frame ();

		// A locked node only plays sfx-13: after 3 s nothing has loaded and the marker is still at
		// (-5, -2), where return id 0 placed it.
		TapNode (3);
		Host.Wait (3.0f);
		Assert.Equal (new[] { "sfx-13" }, Sounds ());
		Assert.Empty (Host.scenesLoaded);
		AssertAt (-5, -2, hub.playerMarker.transform.position);

		// Tapping the node the marker stands on loads at once and sets puzzleReturnId to -1.
		TapNode (0);
		Assert.Equal (new[] { "Postcard-00" }, Host.scenesLoaded);
		Assert.Equal (-1, LevelProgressControl.control.puzzleReturnId);
	}

	[Fact]
	public void ChapterChangesByButtonsAndSwipeWithinOneToThree ()
	{
		Animation grid = GameObject.FindGameObjectsWithTag ("hubgrid") [0].GetComponent<Animation> ();
		Host.Frame ();
		// Chapter 1 has no previous chapter, so nothing slides.
		hub.ChapterPrevious ();
		Assert.Null (grid.lastPlayed);

		hub.ChapterNext ();
		Assert.Equal ("Slide-Left-16", grid.lastPlayed);
		// During the slide the marker is hidden and next is off; 0.8 s later both are back, with
		// the marker at (9, 0).
		Assert.False (hub.playerMarker.GetComponent<Renderer> ().enabled || hub.nextButton.interactable);
		Host.Wait (0.8f);
		AssertAt (9, 0, hub.playerMarker.transform.position);
		Assert.True (hub.playerMarker.GetComponent<Renderer> ().enabled && hub.prevButton.interactable && hub.nextButton.interactable);

		//A swipe left goes on to chapter 3, which has no next chapter and hides the marker
		Host.Drag (4, 4, -4, 4, 10);
		Host.Wait (0.8f);
		Assert.False (hub.nextButton.interactable || hub.playerMarker.GetComponent<Renderer> ().enabled);
		// Chapter 3 is last: next changes nothing and previous stays on.
		hub.ChapterNext ();
		Assert.True (hub.prevButton.interactable);

		//A swipe right comes back to chapter 2
		Host.Drag (-4, 4, 4, 4, 10);
		Assert.Equal ("Slide-Right-16", grid.lastPlayed);
		Host.Wait (0.8f);
		AssertAt (9, 0, hub.playerMarker.transform.position);
		Assert.True (hub.nextButton.interactable);
	}

	[Fact]
	public void BackButtonAndAndroidEscapeLoadMainMenu ()
	{
		Host.Frame ();
		// Escape is ignored on the platform the reset leaves and honoured on Android; the Android
		// Escape and GoBack each load Main-Menu, with a single sfx-3 between them.
		Host.Key (KeyCode.Escape);
		Assert.Empty (Host.scenesLoaded);

		Application.platform = RuntimePlatform.Android;
		Host.Key (KeyCode.Escape);
		hub.GoBack ();
		Assert.Equal (new[] { "Main-Menu", "Main-Menu" }, Host.scenesLoaded);
		Assert.Equal (new[] { "sfx-3" }, Sounds ());
	}

	[Fact]
	public void TapEmptySpaceFadesGhostInAndDragParticlesFollow ()
	{
		GameObject ghost = GameObject.FindGameObjectsWithTag ("ghostpiece") [0];
		// Alpha starts at 0 so that the fade-in shows.
		ghost.GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 0);
		Host.Frame ();

		// A press on empty space at (0, 4) puts the ghost there, the drag particles follow to (2,
		// 4) and stop on release, and the ghost reaches full alpha within 0.5 s.
		Host.Drag (0, 4, 2, 4, 10);
		Assert.True (ghost.GetComponent<Renderer> ().enabled);
		AssertAt (0, 4, ghost.transform.position);
		AssertAt (2, 4, hub.particlesDrag.transform.position);
		Assert.False (hub.particlesDrag.isPlaying);
		Host.Wait (0.5f);
		Assert.Equal (1.0f, ghost.GetComponent<Renderer> ().material.color.a);
		Assert.Equal (new[] { "sfx-11" }, Sounds ());
		Assert.Null (GameObject.FindGameObjectsWithTag ("hubgrid") [0].GetComponent<Animation> ().lastPlayed);
	}
}
