using UnityEngine;
using System.IO;
using System.Linq;

/// <summary>
/// The game's persistent progress: levels complete, purchases, the hint pot and the ids that one
/// scene hands on to the next. The saved progress is read back when the control wakes.
/// </summary>
public class LevelProgressControl : MonoBehaviour
{
	public static LevelProgressControl control;

	//One pack of levels per postcard node
	public const int NumberOfPacks = 12;
	public const int LevelsPerPack = 12;

	//Levels of a pack to complete to unlock the next node
	public const int LevelsToUnlock = 8;

	//Most hints the pot may hold
	public const int HintPotMax = 100;

	//One entry per level, pack by pack: 1 once complete
	[HideInInspector] public int[] completeArray = new int[NumberOfPacks * LevelsPerPack];

	//Postcard and puzzle the player comes back from (-1 for none)
	[HideInInspector] public int postcardReturnId = -1;
	[HideInInspector] public int puzzleReturnId = -1;

	//Purchases
	[HideInInspector] public bool iapUnlockLevels;
	[HideInInspector] public bool iapDisableAds;

	[HideInInspector] public int hintPotCount;

	//Puzzle to load, "<puzzleBasename>-data"
	[HideInInspector] public string puzzleBasename;

	string savePath { get { return Path.Combine (Application.persistentDataPath, "progress.dat"); } }

	void Awake ()
	{
		control = this;
		LoadProgressData ();
	}

	//By the hub's rule: node 0 always, node n + 1 once pack n has LevelsToUnlock levels complete,
	//and every node with the unlock purchase
	public int NumberOfPostcardsUnlocked ()
	{
		if (iapUnlockLevels)
		{
			return NumberOfPacks;
		}

		int unlocked = 1;
		for (int n = 0; n < NumberOfPacks - 1; n++)
		{
			if (completeArray.Skip (n * LevelsPerPack).Take (LevelsPerPack).Sum () >= LevelsToUnlock)
			{
				unlocked++;
			}
		}
		return unlocked;
	}

	public void SaveProgressData ()
	{
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllLines (savePath, new string[] { string.Join (",", completeArray), hintPotCount.ToString (), iapUnlockLevels.ToString (), iapDisableAds.ToString () });

		if (Debug.isDebugBuild)
		{
			Debug.Log ("LevelProgressControl : saved " + savePath);
		}
	}

	void LoadProgressData ()
	{
		if (!File.Exists (savePath))
		{
			return;
		}

		string[] lines = File.ReadAllLines (savePath);
		completeArray = lines [0].Split (',').Select (int.Parse).ToArray ();
		hintPotCount = int.Parse (lines [1]);
		iapUnlockLevels = bool.Parse (lines [2]);
		iapDisableAds = bool.Parse (lines [3]);
	}
}
