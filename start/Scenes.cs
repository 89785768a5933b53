//The start's scenes: Unity builds these from its scene files, which are not written here. Each one
//is built from the game's own classes the way its scene file wires them: first the persistent
//objects, then the screen's objects with their tags, fields, colliders and blank placeholder art.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	//Chapter path: a start point, then each of the chapter's six nodes, in its grid
	static readonly Vector2[] pathPlaces = { new Vector2 (-7, 0), new Vector2 (-5, -2), new Vector2 (-3, 1), new Vector2 (-1, -1), new Vector2 (1, 2), new Vector2 (3, 0), new Vector2 (5, -2) };

	//LevelProgressControl, AudioMgr and MusicMgr, which every screen reads
	public static void Persistent ()
	{
		Make ("LevelProgressControl", null, 0, 0).AddComponent<LevelProgressControl> ();

		GameObject audio = Make ("AudioMgr", null, 0, 0);
		audio.AddComponent<AudioSource> ();
		audio.AddComponent<AudioMgr> ().audioClips = Blanks<AudioClip> ("sfx-", 15);

		GameObject music = Make ("MusicMgr", null, 0, 0);
		music.AddComponent<AudioSource> ();
		music.AddComponent<MusicMgr> ().musicTracks = Blanks<AudioClip> ("track-", 2);
	}

	public static HubLogicScript Hub ()
	{
		Persistent ();

		HubLogicScript hub = Make ("HubLogic", null, 0, 0).AddComponent<HubLogicScript> ();
		Sprite[] scoreSprites = Blanks<Sprite> ("score-", 14);

		//Three chapter grids side by side, each under a parent; chapters 1 and 2 hold six nodes
		Transform[][] paths = new Transform[2][];
		for (int g = 0; g < 3; g++)
		{
			GameObject grid = Make ("Grid" + (g + 1), Make ("GridParent" + (g + 1), null, 16 * g, 0).transform, 0, 0);
			grid.tag = "hubgrid";
			grid.AddComponent<Animation> ();
			if (g < 2)
			{
				paths [g] = ChapterNodes (g, grid.transform, scoreSprites);
			}
		}
		hub.transformArrayCh1 = paths [0];
		hub.transformArrayCh2 = paths [1];

		hub.playerMarker = Make ("PlayerMarker", null, -7, 0);
		hub.playerMarker.AddComponent<SpriteRenderer> ();
		Make ("PlayerMarkerShadow", hub.playerMarker.transform, 0, 0).AddComponent<SpriteRenderer> ();

		hub.dustTrailParticles = Make ("DustTrail", null, 0, 0).AddComponent<ParticleSystem> ();
		hub.particlesDrag = DragParticles ();

		hub.backButton = Make ("BackButton", null, 0, 0).AddComponent<Button> ();
		hub.nextButton = Make ("NextButton", null, 0, 0).AddComponent<Button> ();
		hub.prevButton = Make ("PrevButton", null, 0, 0).AddComponent<Button> ();
		hub.prevButton.interactable = false;

		hub.nodeDialog = Make ("NodeDialog", null, 0, 6, typeof (Animation), typeof (NodeDialogScript));
		hub.nodeDialogText = Make ("NodeDialogText", hub.nodeDialog.transform, 0, 0, typeof (TextMesh));
		hub.nodeDialogGel = Make ("NodeDialogGel", null, 0, 0, typeof (Animation));

		Ghosts ();
		return hub;
	}

	public static ShopScript Shop ()
	{
		Persistent ();

		//PurchaserScript after ShopScript, so the shop has set its callbacks when the store answers
		GameObject shopObject = Make ("Shop", null, 0, 0);
		ShopScript shop = shopObject.AddComponent<ShopScript> ();
		shopObject.AddComponent<PurchaserScript> ();

		shop.particlesDrag = DragParticles ();
		shop.dialogReport = Make ("DialogReport", null, 0, 6, typeof (Animation));
		shop.dialogGel = Make ("DialogGel", null, 0, 0, typeof (Animation));
		shop.dialogText = Make ("DialogText", shop.dialogReport.transform, 0, 0).AddComponent<Text> ();

		shop.item1PriceText = Make ("Item1Price", null, 0, 0).AddComponent<Text> ();
		shop.item2PriceText = Make ("Item2Price", null, 0, 0).AddComponent<Text> ();
		shop.item3PriceText = Make ("Item3Price", null, 0, 0).AddComponent<Text> ();

		shop.item1Button = Make ("Item1Button", null, 0, 0).AddComponent<Button> ();
		shop.item2Button = Make ("Item2Button", null, 0, 0).AddComponent<Button> ();
		shop.item3Button = Make ("Item3Button", null, 0, 0).AddComponent<Button> ();
		shop.item4Button = Make ("Item4Button", null, 0, 0).AddComponent<Button> ();
		shop.backButton = Make ("BackButton", null, 0, 0).AddComponent<Button> ();

		Ghosts ();
		return shop;
	}

	public static PuzzleLoader Puzzle (string puzzleBasename)
	{
		Persistent ();

		//Set by the scene before, as the puzzle select screen does
		LevelProgressControl.control.puzzleBasename = puzzleBasename;
		return Make ("ParentLoader", null, 0, 0).AddComponent<PuzzleLoader> ();
	}

	//Nodes in name order of packs, each with a score child and a collider; node 0 is available
	static Transform[] ChapterNodes (int chapter, Transform grid, Sprite[] scoreSprites)
	{
		Transform[] path = new Transform[pathPlaces.Length];
		path [0] = Make ("Ch" + (chapter + 1) + "-PathStart", grid, pathPlaces [0].x, pathPlaces [0].y).transform;

		float[] distance = new float[pathPlaces.Length];
		for (int i = 1; i < pathPlaces.Length; i++)
		{
			float dx = pathPlaces [i].x - pathPlaces [i - 1].x;
			float dy = pathPlaces [i].y - pathPlaces [i - 1].y;
			distance [i] = distance [i - 1] + (float) System.Math.Sqrt (dx * dx + dy * dy);
		}

		for (int i = 1; i < pathPlaces.Length; i++)
		{
			int id = chapter * 6 + i - 1;
			GameObject node = Make ("Node" + id.ToString ("00"), grid, pathPlaces [i].x, pathPlaces [i].y, typeof (SpriteRenderer), typeof (BoxCollider2D), typeof (Animation));
			node.tag = "nodepostcard";
			node.GetComponent<SpriteRenderer> ().sprite = new Sprite { name = "postcard" };

			GameObject score = Make ("Score" + id.ToString ("00"), node.transform, 0, -0.8f, typeof (SpriteRenderer));
			score.tag = "nodescore";

			NodeSelectScript nodeSelect = node.AddComponent<NodeSelectScript> ();
			nodeSelect.scoreSprites = scoreSprites;
			nodeSelect.pcAvailableSprite = new Sprite { name = "postcard-available" };
			nodeSelect.refSplineRatio = distance [i] / distance [pathPlaces.Length - 1];
			nodeSelect.targetPostcardSceneName = "Postcard-" + id.ToString ("00");
			nodeSelect.dialogRevealText = "Postcard " + (id + 1) + "\\nTap to visit";
			if (id == 0)
			{
				nodeSelect.postcardNodeState = NodeSelectScript.PostcardNodeState.PCARD_AVAILABLE;
			}
			path [i] = node.transform;
		}
		return path;
	}

	static ParticleSystem DragParticles ()
	{
		return Make ("DragParticles", null, 0, 0, typeof (Renderer), typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
	}

	//Ghost pieces, hidden until a tap fades one in
	static void Ghosts ()
	{
		for (int i = 0; i < 3; i++)
		{
			GameObject ghost = Make ("Ghost" + i, null, 0, 0, typeof (SpriteRenderer), typeof (GhostFadeScript));
			ghost.tag = "ghostpiece";
			ghost.GetComponent<SpriteRenderer> ().enabled = false;
		}
	}

	static GameObject Make (string name, Transform parent, float x, float y, params System.Type[] components)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, 0);
		foreach (System.Type component in components)
		{
			typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (component).Invoke (go, null);
		}
		return go;
	}

	static T[] Blanks<T> (string prefix, int count) where T : Object, new ()
	{
		T[] blanks = new T[count];
		for (int i = 0; i < count; i++)
		{
			blanks [i] = new T { name = prefix + i };
		}
		return blanks;
	}
}
