/*
 * Each test puts one game behaviour on a bare object and drives it through the host's frames,
 * waits and pointer input, checking animation choice, fading, sorting, button tint and links,
 * spinning, sliding and cleared-piece flight. The constructor builds the persistent scene on top
 * of the fresh engine the base class gives. Waits are chosen to land just before and just after
 * each behaviour's deadline.
 */
using EngineHost;
using UnityEngine;
using Xunit;

public class BehaviourTests : EngineTest
{
	public BehaviourTests ()
	{
		Scenes.Persistent ();
	}

	/// <summary>
	/// The renderer, collider and animator are added before T, so they already exist when T is
	/// attached; host taps at (x, y) aim at this object.
	/// </summary>
	static T Make<T> (string name, float x, float y) where T : MonoBehaviour, new ()
	{
		GameObject go = new GameObject (name);
		go.transform.position = new Vector3 (x, y, 0);
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<BoxCollider2D> ();
		go.AddComponent<Animator> ();
		return go.AddComponent<T> ();
	}

	[Fact]
	public void KitzelPlaysARandomAnimationThenPicksAgainAfterItsTimePlusASecond ()
	{
		KitzelAnimation kitzel = Make<KitzelAnimation> ("Kitzel", 0, 0);
		kitzel.timeBlink = 0.5f;
		kitzel.timeTurn = 1.0f;
		kitzel.timePhoto = 2.0f;
		Animator animator = kitzel.GetComponent<Animator> ();
		Host.Frame ();

		string played = animator.lastPlayed;
		// The next pick is due at the animation's time plus one second: blink 0.5 + 1 = 1.5, turn
		// 1.0 + 1 = 2.0, photo 2.0 + 1 = 3.0.
		float wait = played == "Kitzel-Blink" ? 1.5f : played == "Kitzel-Turn" ? 2.0f : 3.0f;
		Assert.Contains (played, new[] { "Kitzel-Blink", "Kitzel-Turn", "Kitzel-Photo" });
		// Cleared so that a new pick shows as non-null: nothing plays by 0.1 s before the
		// deadline, and something has by 0.1 s after it.
		animator.lastPlayed = null;
		Host.Wait (wait - 0.1f);
		Assert.Null (animator.lastPlayed);
		Host.Wait (0.2f);
		Assert.NotNull (animator.lastPlayed);
		// The photo flag is set only when the first pick was the photo animation.
		Assert.Equal (played == "Kitzel-Photo", kitzel.animPhotoComplete);

		kitzel.KitzelAudioCallback ();
		Assert.Equal (new[] { "sfx-0" }, Sounds ());
	}

	[Fact]
	public void FadeInShowsRendererAndReachesFullAlpha ()
	{
		PuzzleSelectScript select = Make<PuzzleSelectScript> ("Select", 0, 0);
		Renderer renderer = select.GetComponent<Renderer> ();
		renderer.enabled = false;
		renderer.material.color = new Color (1, 1, 1, 0);

		// The renderer is shown at once; alpha is between 0.05 and 0.5 after 0.1 s and exactly 1
		// after 0.4 s.
		select.BeginFadeIn ();
		Assert.True (renderer.enabled);
		Host.Wait (0.1f);
		Assert.InRange (renderer.material.color.a, 0.05f, 0.5f);
		Host.Wait (0.3f);
		Assert.Equal (1.0f, renderer.material.color.a);
	}

	[Fact]
	public void RaiseAboveSpritesSetsTheSortingLayer ()
	{
		RaiseAboveSprites raise = Make<RaiseAboveSprites> ("Raise", 0, 0);
		Host.Frame ();
		Assert.Equal ("AboveSprites", raise.GetComponent<Renderer> ().sortingLayerName);
	}

	[Fact]
	public void RateButtonsGreyOnPressAndRateYesOpensThePlatformsUrl ()
	{
		RateButtonScript yes = Make<RateButtonScript> ("RateYes", 0, 0);
		// Three units apart, so a press at (0, 0) reaches only RateYes.
		RateButtonScript no = Make<RateButtonScript> ("RateNo", 3, 0);
		yes.rateAndroidURL = no.rateAndroidURL = "market://rate";
		yes.rateIosURL = no.rateIosURL = "itms-apps://rate";
		Application.platform = RuntimePlatform.Android;

		Host.Press (0, 0);
		Assert.Equal (Color.gray, yes.GetComponent<SpriteRenderer> ().color);
		Assert.Equal (Color.white, no.GetComponent<SpriteRenderer> ().color);
		// Releasing over the pressed button restores white and, with Android as the platform,
		// opens the Android link, which is why the market URL comes first below.
		Host.Release ();
		Assert.Equal (Color.white, yes.GetComponent<SpriteRenderer> ().color);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Host.Tap (0, 0);
		Assert.Equal (new[] { "market://rate", "itms-apps://rate" }, Host.urlsOpened);

		//RateNo opens nothing; a release off the button restores it and opens nothing
		Host.Tap (3, 0);
		Host.Drag (0, 0, 0, 5, 1);
		Assert.Equal (Color.white, yes.GetComponent<SpriteRenderer> ().color);
		Assert.Equal (2, Host.urlsOpened.Count);
	}

	[Fact]
	public void RotationSpinsAboutZAtItsRate ()
	{
		RotationScript rotation = Make<RotationScript> ("Rotation", 0, 0);
		rotation.rotRateDegSec = 90.0f;
		// 90 degrees per second for one second turns the right axis from (1, 0) to (0, 1).
		Host.Wait (1.0f);
		Assert.Equal (0.0f, rotation.transform.right.x, 2);
		Assert.Equal (1.0f, rotation.transform.right.y, 2);
	}

	[Fact]
	public void SlideToStopStartsOffAndSlidesHomeWithSineEasing ()
	{
		SlideToStop slide = Make<SlideToStop> ("Slide", 2, 3);
		slide.moveDist = 2.0f;
		Host.Frame ();
		Vector3 start = slide.transform.position;
		// The summed axis offsets from home (2, 3) equal moveDist whichever axis the slide starts
		// along, and the object waits there until Play.
		Assert.Equal (2.0f, System.Math.Abs (start.x - 2) + System.Math.Abs (start.y - 3), 3);
		Host.Wait (1.0f);
		Assert.Equal (start, slide.transform.position);

		slide.Play ();
		Host.Wait (0.5f);
		float left = System.Math.Abs (slide.transform.position.x - 2) + System.Math.Abs (slide.transform.position.y - 3);
		// Half a second in, 2 × (1 − sin(π/4)) ≈ 0.59 units remain, which fits progress sin(π/2 ·
		// t) over one second.
		Assert.Equal (2.0f * (1.0f - Mathf.Sin (Mathf.PI * 0.25f)), left, 1);
		Host.Wait (0.6f);
		AssertAt (2, 3, slide.transform.position);
	}

	[Fact]
	public void SocialButtonOpensItsUrlOnlyOnReleaseOverIt ()
	{
		SocialButtonLinkScript social = Make<SocialButtonLinkScript> ("Social", 0, 0);
		social.targetURL = "https://example.org/page";

		// Pressing greys the button; dragging off to (5, 5) restores white and opens nothing, and
		// only the later tap opens the link.
		Host.Press (0, 0);
		Assert.Equal (Color.gray, social.GetComponent<SpriteRenderer> ().color);
		Host.Drag (0, 0, 5, 5, 1);
		Assert.Equal (Color.white, social.GetComponent<SpriteRenderer> ().color);
		Assert.Empty (Host.urlsOpened);
		Host.Tap (0, 0);
		Assert.Equal (new[] { "https://example.org/page" }, Host.urlsOpened);
		Assert.Equal (new[] { "sfx-3", "sfx-3", "sfx-3" }, Sounds ());
	}

	[Fact]
	public void ClearedPieceFliesAlongClearVectorThenIsDeactivated ()
	{
		StoryClearPieceScript piece = Make<StoryClearPieceScript> ("Piece", 0, 0);
		piece.clearVector = new Vector2 (1, 0);
		Host.Frame ();

		// Still active 1.5 s after BeginClear and inactive by 3.5 s.
		piece.BeginClear ();
		Host.Wait (1.5f);
		Assert.True (piece.gameObject.activeSelf);
		Host.Wait (2.0f);
		Assert.False (piece.gameObject.activeSelf);
		//About 1.9 x clearVector along a path that the spin bends
		Vector3 at = piece.transform.position;
		Assert.InRange (System.Math.Sqrt (at.x * at.x + at.y * at.y), 1.3, 1.95);
	}
}
