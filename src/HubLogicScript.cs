using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using System;

/// <summary>
/// Hub screen controller: walks the player marker along a Bezier path built from the current
/// chapter's transforms, slides the three chapter grids on swipe or button, and opens a postcard
/// scene when the marker reaches an available node.
/// </summary>
public class HubLogicScript : MonoBehaviour
{

	//Player marker sprite
	public GameObject playerMarker;
	public float playerSpeed = 2.0f;

	//Enum for player states
	public enum PlayerState { PLAYER_STILL, PLAYER_MOVING };

	//Enum for walk directions
	public enum WalkDirection { WALK_FORWARD, WALK_BACKWARD };

	//Particles for dust trail behind player
	public ParticleSystem dustTrailParticles;

	//Particles for drag
	public ParticleSystem particlesDrag;

	//Back UI Button
	public Button backButton;

	//Next and Prev UI Buttons
	public Button nextButton;
	public Button prevButton;

	//Postcard dialog scripts
	public GameObject nodeDialog;
	public GameObject nodeDialogText;

	//Rate
	public GameObject rateDialog;

	//Node dialog gel
	public GameObject nodeDialogGel;

	//Transform arrays
	public Transform[] transformArrayCh1;
	public Transform[] transformArrayCh2;

	/// <summary>
	/// Ghost pieces are reused round-robin, one per tap on empty space; ghostIndex wraps with the
	/// array length, so an empty array would fail on the first such tap.
	/// </summary>
	GameObject[] ghostPiecesArray;
	int ghostIndex = 0;

	GameObject[] chapterGridsArray;

	PlayerState playerState;
	WalkDirection walkDirection = WalkDirection.WALK_FORWARD;

	GameObject selectedPostcard;
	bool visitPostcard = false;

	/// <summary>
	/// Both ratios are positions along bezierPathRef in the range 0 to 1, compared against each
	/// node's refSplineRatio.
	/// </summary>
	float splineRatioCurrent;
	float splineRatioTarget;
	LTBezierPath bezierPathRef;

	float swipeVelocity = 0.0f;
	float swipeStartX = 0.0f;
	bool isSwiping = false;

	bool isChapterChanging = false;

	int currChapter = 1;

	GameObject[] nodesArray;
	GameObject[] scoresArray;

	/// <summary>
	/// Arrival counts once the current ratio is within this distance of the target, or has passed
	/// it in the walk direction: at playerSpeed 2 and 60 fps a frame step is about 0.033.
	/// </summary>
	float splineNodeHitTol = 0.01f;

	// Use this for awake initialization
	void Awake ()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : Awake");
		}
	}

	// Use this for initialization
	void Start ()
	{	
		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : Start");
		}
		
		//Find all ghost pieces in scene
		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : A");
		}
		ghostPiecesArray = GameObject.FindGameObjectsWithTag ("ghostpiece");
		particlesDrag.GetComponent<Renderer>().sortingLayerName = "AboveSprites";
					
		//Find game grid in scene
		chapterGridsArray = GameObject.FindGameObjectsWithTag ("hubgrid");
		
		//Find all nodes in scene and sort alphabetically
		nodesArray = GameObject.FindGameObjectsWithTag ("nodepostcard").OrderBy (go => go.name).ToArray ();
		// Sorting by name makes nodesArray index n match pack n, which the unlock loop below
		// relies on.
		scoresArray = GameObject.FindGameObjectsWithTag ("nodescore").OrderBy (go => go.name).ToArray ();
		
		//Initial chapter to display?
		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : B");
		}

		// Return ids above 5 belong to chapter two, so the hub reopens there with both arrows
		// enabled.
		if (LevelProgressControl.control.postcardReturnId > 5)
		{
			currChapter = 2;
			prevButton.interactable = true;
			nextButton.interactable = true;
		}
		
		//Initial position of grids
		InitialGridsPosition (currChapter);
		
		//Prepare path
		CreateChapterPath (currChapter);

		//Set state of nodes based on puzzle-state
		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : C");
		}
		for (int n = 0; n < LevelProgressControl.NumberOfPacks; n++)
		{
			// completeArray holds one entry per level, pack by pack; for example, with 10 levels
			// per pack, pack 2 covers entries 20 to 29.
			int indexBase = n * LevelProgressControl.LevelsPerPack;

			int completeTotal = 0;

			for (int i = 0; i < LevelProgressControl.LevelsPerPack; i++)
			{
				int arrayIndex = indexBase + i;

				completeTotal += LevelProgressControl.control.completeArray [arrayIndex];
			}

			// Finishing enough levels of pack n unlocks the next node; the last pack has no
			// successor, so it is skipped.
			if (completeTotal >= LevelProgressControl.LevelsToUnlock && n < (LevelProgressControl.NumberOfPacks - 1))
			{
				nodesArray [n + 1].GetComponent<NodeSelectScript> ().postcardNodeState = NodeSelectScript.PostcardNodeState.PCARD_AVAILABLE;
			}

			// A purchase unlocks every node, including node 0.
			if (LevelProgressControl.control.iapUnlockLevels)
			{
				nodesArray [n].GetComponent<NodeSelectScript> ().postcardNodeState = NodeSelectScript.PostcardNodeState.PCARD_AVAILABLE;
			}
			
			//Score sprites
			if (nodesArray [n].GetComponent<NodeSelectScript> ().postcardNodeState == NodeSelectScript.PostcardNodeState.PCARD_LOCKED)
			{
				// Sprite 12 marks a locked node and sprite 13 a fully completed one.
				nodesArray [n].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = nodesArray [n].GetComponent<NodeSelectScript> ().scoreSprites [12];
			}
			else
			{
				if (completeTotal == LevelProgressControl.LevelsPerPack)
				{
					nodesArray [n].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = nodesArray [n].GetComponent<NodeSelectScript> ().scoreSprites [13];
				}
				else
				{
					// Otherwise the sprite shows levels remaining. For example, with 10 per pack
					// and 7 complete, it uses index 10 - 7 - 1 = 2.
					nodesArray [n].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = nodesArray [n].GetComponent<NodeSelectScript> ().scoreSprites [LevelProgressControl.LevelsPerPack - completeTotal - 1];
				}
			}
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : D");
		}

		//Check available nodesToUnlockLevels
		for (int i = 1; i < LevelProgressControl.NumberOfPacks; i++)
		{
			// Node 0 is skipped; only later nodes switch to the available art.
			if (nodesArray [i].GetComponent<NodeSelectScript> ().postcardNodeState == NodeSelectScript.PostcardNodeState.PCARD_AVAILABLE)
			{
				nodesArray [i].GetComponent<SpriteRenderer> ().sprite = nodesArray [i].GetComponent<NodeSelectScript> ().pcAvailableSprite;
			}
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : E");
		}

		//Spawn player at last completed postcard position (or just at first node)
		if (LevelProgressControl.control.postcardReturnId != -1)
		{
			// Without a return id the marker keeps its scene position and the ratio stays 0.
			splineRatioCurrent = nodesArray [LevelProgressControl.control.postcardReturnId].GetComponent<NodeSelectScript> ().refSplineRatio;
			bezierPathRef.place2d (playerMarker.transform, splineRatioCurrent);
			playerMarker.transform.rotation = Quaternion.identity;
			
			//State
			playerState = PlayerState.PLAYER_STILL;
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : F");
		}

		//Visual hint
		int visualHint = PlayerPrefs.GetInt ("SuggestHint", 0);

		// The first node pulses until the SuggestHint pref reaches 1.
		if (visualHint < 1)
		{
			nodesArray [0].GetComponent<NodeSelectScript> ().PlayScale ();
		}

		// If another track is already playing, track 0 is queued behind a fade-out instead of
		// cutting in.
		if (MusicMgr.musicMgr.m_audioTrackSrc.isPlaying)
		{
			if (MusicMgr.musicMgr.currentTrack != 0)
			{
				MusicMgr.musicMgr.PreparePendingTrack (0, true);
				MusicMgr.musicMgr.FadeOutTrack ();
			}
		}
		else
		{
			MusicMgr.musicMgr.PlayTrack (0, true);
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log ("HubLogicScript : G");
		}

	}//Start
	
	// Update is called once per frame
	void Update ()
	{
		//Handle back button press on Android
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey (KeyCode.Escape))
			{
				//Bye-bye
				SceneManager.LoadScene ("Main-Menu");
				return;
			}
		}
	
		if (Input.GetMouseButtonDown (0))
		{
			Vector2 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast (worldPoint, Vector2.zero, 20.0f);

			// While the node dialog is on screen, taps are ignored entirely.
			if (nodeDialog.GetComponent<NodeDialogScript> ().dialogSlideState == NodeDialogScript.DialogSlideState.SLIDE_ONSCREEN)
			{
				return;
			}
			
			// A swipe starts only on empty space: not over UI, not on a collider, and not during a
			// swipe already in progress.
			if (!EventSystem.current.IsPointerOverGameObject () && !hit && !isSwiping)
			{
				particlesDrag.Play ();
				ghostPiecesArray [ghostIndex].GetComponent<GhostFadeScript> ().BeginFadeIn (worldPoint.x, worldPoint.y);
				
				ghostIndex++;
				ghostIndex %= ghostPiecesArray.Length;
				
				AudioMgr.audioMgr.PlayClipOneShot (11);
				
				swipeStartX = worldPoint.x;
				swipeVelocity = 0.0f;
				
				isSwiping = true;
			}
			
			if (hit && hit.transform.gameObject.tag == "nodepostcard")
			{
				if (hit.transform.gameObject.GetComponent<NodeSelectScript> ().postcardNodeState == NodeSelectScript.PostcardNodeState.PCARD_LOCKED)
				{
					AudioMgr.audioMgr.PlayClipOneShot (13);

					return;

				}
				else
				{
					// Tapping the node the marker already stands on opens its scene at once, with
					// no walk.
					if (splineRatioCurrent == hit.transform.gameObject.GetComponent<NodeSelectScript> ().refSplineRatio)
					{
						if (Debug.isDebugBuild)
						{
							Debug.Log ("Already there!");
						}

						AudioMgr.audioMgr.PlayClipOneShot (14);

						LevelProgressControl.control.puzzleReturnId = -1;
						SceneManager.LoadScene (hit.transform.gameObject.GetComponent<NodeSelectScript> ().targetPostcardSceneName);

						return;
					}
					
					PrepareSplineWalk (hit.transform.gameObject.GetComponent<NodeSelectScript> ().refSplineRatio);
					selectedPostcard = hit.transform.gameObject;
					
					//Callback for finished STORY dialog
					nodeDialog.GetComponent<NodeDialogScript> ().finishSlideCallback = new NodeDialogScript.MyCallback (NodeArrivalDialogClearedCallback);
					
					AudioMgr.audioMgr.PlayClipOneShot (9);
				}
			}
			
		}//OnMouseButtonDown
		
		if (Input.GetMouseButton (0))
		{
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			if (particlesDrag.isPlaying)
			{
				particlesDrag.transform.position = new Vector3 (worldPoint.x, worldPoint.y, particlesDrag.transform.position.z);
			
				//Grid swiping logic
				if (isSwiping)
				{
					float deltaX = swipeStartX - worldPoint.x;
					// This is the horizontal world-space speed per second; positive means the
					// finger moves left, which advances the chapter. The magnitude must exceed 20
					// to count as a swipe.
					swipeVelocity = deltaX / Time.smoothDeltaTime;
					
					if (Debug.isDebugBuild)
					{
						Debug.Log ("swipeVelocity : " + swipeVelocity);
					}
					
					swipeStartX = worldPoint.x;
					
					if (swipeVelocity > 20.0f)
					{
						// The isChapterChanging guard stops one drag from triggering several
						// slides during the 0.75 s animation.
						if (!isChapterChanging)
						{
							ChapterNext ();
						}
					}
					else if (swipeVelocity < -20.0f && !isChapterChanging)
					{
						ChapterPrevious ();
					}
				}
			}//Drag Particles playing?
		}//OnMouseButton
		
		if (Input.GetMouseButtonUp (0))
		{
			//Particles
			particlesDrag.Stop ();
			
			//End swipe
			if (isSwiping && !isChapterChanging)
			{
				isSwiping = false;
			}
		}//OnMouseButtonUp
		
		//Check for end of spline walk
		if (playerState == PlayerState.PLAYER_MOVING && splineRatioCurrent >= 0 && splineRatioCurrent <= 1)
		{
			//Update ratio and move player
			if (walkDirection == WalkDirection.WALK_FORWARD)
			{
				splineRatioCurrent += playerSpeed * Time.smoothDeltaTime;
			}
			else
			{
				splineRatioCurrent -= playerSpeed * Time.smoothDeltaTime;
			}

			bezierPathRef.place2d (playerMarker.transform, splineRatioCurrent);
			playerMarker.transform.rotation = Quaternion.identity;
		
			if (Mathf.Abs (splineRatioCurrent - splineRatioTarget) < splineNodeHitTol || (walkDirection == WalkDirection.WALK_FORWARD) == (splineRatioCurrent > splineRatioTarget))
			{
				SplineArrivedAtTarget ();
			}
		}
	}//Update
	
	//Handle the next chapter button
	public void ChapterNext ()
	{
		// Chapters run from 1 to 3.
		if (currChapter >= 3)
		{
			return;
		}

		isChapterChanging = true;
		
		//Sounds
		AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.POPUP_OUT_INDEX);
		
		//Change button states
		backButton.interactable = false;
		nextButton.interactable = false;
		prevButton.interactable = false;

		//Hide page cursor (player marker)
		playerMarker.GetComponent<Renderer> ().enabled = false;
		playerMarker.GetComponent<Transform> ().GetChild (0).GetComponent<Renderer> ().enabled = false;
		
		//Animate grids
		chapterGridsArray [0].GetComponent<Animation> ().Play ("Slide-Left-16");
		chapterGridsArray [1].GetComponent<Animation> ().Play ("Slide-Left-16");
		chapterGridsArray [2].GetComponent<Animation> ().Play ("Slide-Left-16");
		
		// The delay should match the grid slide animation length.
		Invoke ("NextTransitionComplete", 0.75f);
	}

	//Handle the previous chapter button
	public void ChapterPrevious ()
	{
		if (currChapter <= 1)
		{
			return;
		}
	
		isChapterChanging = true;
		
		//Sounds
		AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.BUTTON_CLICK_INDEX);
		AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.POPUP_OUT_INDEX);
		
		//Change button states
		backButton.interactable = false;
		nextButton.interactable = false;
		prevButton.interactable = false;

		//Hide page cursor (player marker)
		playerMarker.GetComponent<Renderer> ().enabled = false;
		playerMarker.GetComponent<Transform> ().GetChild (0).GetComponent<Renderer> ().enabled = false;
		
		//Animate grids
		chapterGridsArray [0].GetComponent<Animation> ().Play ("Slide-Right-16");
		chapterGridsArray [1].GetComponent<Animation> ().Play ("Slide-Right-16");
		chapterGridsArray [2].GetComponent<Animation> ().Play ("Slide-Right-16");
		
		Invoke ("PreviousTransitionComplete", 0.75f);
	}

	void NextTransitionComplete ()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("NextTransitionComplete");
		}

		if (isSwiping)
		{
			isSwiping = false;
		}

		isChapterChanging = false;
		
		currChapter++;

		//Change node spline
		CreateChapterPath (currChapter);
		
		//Housekeeping
		PostAnimationUpdate ();
		
		//Change button states
		backButton.interactable = true;
		nextButton.interactable = true;
		prevButton.interactable = true;

		// Chapter 3 has no next chapter, and the marker stays hidden there.
		if (currChapter == 3)
		{
			nextButton.interactable = false;
		}

		//Show page cursor (player marker)
		if (currChapter < 3)
		{
			playerMarker.GetComponent<Renderer> ().enabled = true;
			playerMarker.GetComponent<Transform> ().GetChild (0).GetComponent<Renderer> ().enabled = true;
			
			//Move player back to start of spline
			PlacePlayerAtStartPosition ();
		}
	}

	void PreviousTransitionComplete ()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("PreviousTransitionComplete");
		}

		if (isSwiping)
		{
			isSwiping = false;
		}

		isChapterChanging = false;
		
		currChapter--;
		
		//Change node spline
		CreateChapterPath (currChapter);
		
		//Housekeeping
		PostAnimationUpdate ();
		
		//Change button states
		backButton.interactable = true;
		nextButton.interactable = true;
		prevButton.interactable = true;

		if (currChapter == 1)
		{
			prevButton.interactable = false;
		}

		//Show page cursor (player marker)
		playerMarker.GetComponent<Renderer> ().enabled = true;
		playerMarker.GetComponent<Transform> ().GetChild (0).GetComponent<Renderer> ().enabled = true;
		
		//Move player back to start of spline
		PlacePlayerAtStartPosition ();
	}

	//Repostition grids after next / previous chapter
	void PostAnimationUpdate ()
	{
		// Each grid's animated offset is moved into its parent and the child is reset to zero, so
		// the next slide animation starts from the new position.
		chapterGridsArray [0].transform.parent.position = chapterGridsArray [0].transform.position;
		chapterGridsArray [0].transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		
		chapterGridsArray [1].transform.parent.position = chapterGridsArray [1].transform.position;
		chapterGridsArray [1].transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		
		chapterGridsArray [2].transform.parent.position = chapterGridsArray [2].transform.position;
		chapterGridsArray [2].transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
	}

	//Back button
	public void GoBack ()
	{
		AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.BUTTON_CLICK_INDEX);
		SceneManager.LoadScene ("Main-Menu");
	}

	void PrepareSplineWalk (float targetRatio)
	{
		//Ratios
		splineRatioTarget = targetRatio;
		
		//Walk direction
		if (splineRatioTarget > splineRatioCurrent)
		{
			walkDirection = WalkDirection.WALK_FORWARD;
		}
		else
		{
			walkDirection = WalkDirection.WALK_BACKWARD;
		}

		//Play particles
		dustTrailParticles.Play ();
	
		//State
		playerState = PlayerState.PLAYER_MOVING;
	}

	void SplineArrivedAtTarget ()
	{
		//Set current ratio to target
		splineRatioCurrent = splineRatioTarget;
		
		//Set final transform
		bezierPathRef.place2d (playerMarker.transform, splineRatioCurrent);
		playerMarker.transform.rotation = Quaternion.identity;
		
		//Stop particles
		dustTrailParticles.Stop ();
		
		//Set state
		playerState = PlayerState.PLAYER_STILL;

		//Dialog and goto PostCard / Node
		if (selectedPostcard.GetComponent<NodeSelectScript> ().postcardNodeState == NodeSelectScript.PostcardNodeState.PCARD_AVAILABLE)
		{
			AudioMgr.audioMgr.PlayClipOneShot (14);
			AudioMgr.audioMgr.PlayClipOneShot (AudioMgr.POPUP_OUT_INDEX);
			
			//Set text for dialog
			nodeDialogText.GetComponent<TextMesh> ().text = selectedPostcard.GetComponent<NodeSelectScript> ().dialogRevealText;
			nodeDialogText.GetComponent<TextMesh>().text = nodeDialogText.GetComponent <TextMesh>().text.Replace("\\n","\n");	
			
			//Drop down dialog
			nodeDialog.GetComponent<NodeDialogScript> ().SlideIn ();
			
			//Play dialog cover animation
			nodeDialogGel.GetComponent<Animation> ().Play ("Fade-In-Gel");
			
			//Change button states
			backButton.interactable = false;
			nextButton.interactable = false;
			prevButton.interactable = false;

			// After 2 s the postcard opens by itself if the dialog is still showing.
			Invoke ("AutoLoadPostcard", 2.0f);
		}
	}

	void NodeArrivalDialogClearedCallback ()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("Dialog cleared callback");
		}

		//Load postcard
		if (visitPostcard)
		{
			LevelProgressControl.control.puzzleReturnId = -1;
			SceneManager.LoadScene (selectedPostcard.GetComponent<NodeSelectScript> ().targetPostcardSceneName);
		}
	}

	void PlacePlayerAtStartPosition ()
	{
		//Spawn player at first position in spline
		splineRatioCurrent = 0.0f;
		bezierPathRef.place2d (playerMarker.transform, splineRatioCurrent);
		playerMarker.transform.rotation = Quaternion.identity;
	}
	
	void AutoLoadPostcard ()
	{
		if (nodeDialog.GetComponent<NodeDialogScript> ().dialogSlideState == NodeDialogScript.DialogSlideState.SLIDE_ONSCREEN)
		{
			visitPostcard = true;
			
			backButton.interactable = true;
			nextButton.interactable = true;
			prevButton.interactable = true;
			
			NodeArrivalDialogClearedCallback ();
		}
	}
	
	//Create spline path from current chapter
	void CreateChapterPath (int chapterNum)
	{	
		Vector3[] spline;
		Transform[] pathTransforms;
		
		if (chapterNum == 1)
		{
			pathTransforms = transformArrayCh1;
		}
		else if (chapterNum == 2)
		{
			pathTransforms = transformArrayCh2;
		}
		else
		{
			pathTransforms = transformArrayCh1;
		}
		
		//Make sure points come in pairs -- each point is a rotation bracket in Bezier spline
		spline = new Vector3[(pathTransforms.Length - 1) * 4];
		
		int m = 0;
		
		for(int i = 0; i < (pathTransforms.Length - 1); i++)
		{	
			spline [m] = pathTransforms [i].position;
			m++;	
			spline [m] = pathTransforms [i].position;
			m++;	
			spline [m] = pathTransforms [i + 1].position;
			m++;	
			spline [m] = pathTransforms [i + 1].position;
			m++;	
		}
		
		// Both chapter 1 and any other chapter number use the chapter 1 transforms.
		bezierPathRef = new LTBezierPath (spline);
	}//CreateChapterPath
	
	//Setup the grids to start at the chosen chapter, otherwise off to the right behind Ch1 grid
	void InitialGridsPosition (int chapterNum)
	{
		if (chapterNum == 1)
		{
			//Ch 1 start location
		}
		else if (chapterNum == 2)
		{
			//Ch 2 start location
			chapterGridsArray [0].transform.parent.Translate (-16.0f, 0.0f, 0.0f);
			chapterGridsArray [1].transform.parent.Translate (-16.0f, 0.0f, 0.0f);
			chapterGridsArray [2].transform.parent.Translate (-16.0f, 0.0f, 0.0f);
		}
		else
		{
		}
	}
	
}//class HubLogicScript
