using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public static class ShuffleListHelper
{
	/// <summary>
	/// Fisher-Yates shuffle in place: every ordering is equally likely. Lists of zero or one
	/// element are left untouched because the loop never runs.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		System.Random rng = new System.Random();
		int n = list.Count;
		while (n > 1)
		{			
			n--;
			// k ranges over 0..n inclusive, so an element may stay where it is. For example, with
			// n = 4 the swap partner is one of indices 0 to 4.
			int k = rng.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
}


/// <summary>
/// Builds pieceList from the "&lt;puzzleBasename&gt;-data" text resource. Each line is
/// comma-separated, and the first character of the first field selects the record type.
/// </summary>
public class PuzzleLoader : MonoBehaviour {
	// Puzzle id is set in LevelProgressControl when this scene is loaded
	[HideInInspector] public int pX;
	[HideInInspector] public int pY;
	[HideInInspector] public string levelName;
	[HideInInspector] public List<PieceData> pieceList;
	private PieceData tmpPiece;
	
	// Use this for initialization
	void Awake () 
	{
		// In LevelProgressControl there is a stored variable representing the "index" of the puzzle
		// to be loaded.
		// In Build Settings, the scenes are ordered such that LevelProgressControl.currentLevelIndex is
		// equal to the index of the puzzle scene in Build Settings.
		// So, a good strategy is, when "touching" a puzzle icon to play it, to load a master scene
		// that assigns the value in LevelProgress, then load the puzzle scene itself.
		// To assign the "tag" of the puzzle, that is used to find the external text file, in the puzzle
		// scene in the object 'ParentLoader'.  
		// NOTE: *** Remember to set Texture Type SPRITE for all imported big and small alpha-transparent 
		// images
		
		// Form resource path of currently selected puzzle data from index passed in via scene load mechanism
		string resourcePathString = LevelProgressControl.control.puzzleBasename + "-data";
		
		// Open file as TextAsset
		TextAsset puzzleDataAsset = Resources.Load(resourcePathString) as TextAsset;
		if (puzzleDataAsset != null )
			Debug.Log("puzzleDataAsset loaded");
		else
			Debug.Log("puzzleDataAsset NOT loaded");
		
		
		// Prepare data
		pieceList = new List<PieceData>();
		
		using (StringReader reader = new StringReader(puzzleDataAsset != null ? puzzleDataAsset.text : "")) 
		{
			
			while (true)
			{ 
				string line = reader.ReadLine();
				// ReadLine returns null only when the text runs out, and this is the only way out
				// of the loop.
				if (line == null) 
				{	
					// End of file reached - this is OK!
					Debug.Log("Error preparing puzzle data OR end of data");
					// parsing is finished so THIS IS OK!
					break;
				}
				Debug.Log("-->"+line);
				string[] entries = line.Split(',');
				char nextCharType = entries[0].Length > 0 ? entries[0][0] : ' ';
				
				// Lines whose first character is not l, p, c or e match no case and are skipped.
				switch (nextCharType) {
					case 'l':
						// Layout "l,pX,pY,name".
						pX = int.Parse(entries[1]);
						pY = int.Parse(entries[2]);
						levelName = entries[3];
						Debug.Log("Level data "+pX+" "+pY+" "+levelName);
						break;
					// Layout "p,anchor,col,row,locked". A piece is only added to the list when the
					// next 'p' or the 'e' line arrives, so every 'c' line belongs to the latest
					// 'p'.
					case 'p':
						if (tmpPiece != null) 
						{
							Debug.Log("Num cells in new piece defined "+tmpPiece.cellList.Count);
							// This data will have been prepared on the next pass through
							pieceList.Add(tmpPiece);
						}
						
						tmpPiece = new PieceData();
						
						tmpPiece.anchorIndex = int.Parse(entries[1]);
						// The file gives the column before the row, so entries[3] is the row.
						tmpPiece.worldRow = int.Parse(entries[3]);
						tmpPiece.worldCol = int.Parse(entries[2]);
						// Any nonzero value counts as locked.
						tmpPiece.isLocked = Convert.ToBoolean(int.Parse(entries[4]));
						Debug.Log("Piece data");
						break;
						
					// Layout "c,col,row,N,E,S,W,r,g,b". A 'c' line needs a 'p' line before it,
					// because it is added to tmpPiece.
					case 'c':
						CellData cellData = new CellData();
						cellData.localCol = int.Parse(entries[1]);
						cellData.localRow = int.Parse(entries[2]);
						// N, E, S and W must each be 0 or 1 to give the 0-15 border index below.
						// E=2 would produce 8, the same as N=1.
						cellData.N = int.Parse(entries[3]);
						cellData.E = int.Parse(entries[4]);
						cellData.S = int.Parse(entries[5]);
						cellData.W = int.Parse(entries[6]);
						// Colour channels are 0-255 in the file and scaled to 0-1 here, e.g. 128
						// gives about 0.502. Alpha is not set here.
						cellData.tintColor.r = int.Parse(entries[7])/255.0f;
						cellData.tintColor.g = int.Parse(entries[8])/255.0f;
						cellData.tintColor.b = int.Parse(entries[9])/255.0f;
						
						// case: N==0 && E==0 && S==0 && W==0 -> index 0
						// case: N==0 && E==0 && S==0 && W==1 -> index 1
						// case: N==0 && E==0 && S==1 && W==0 -> index 2
						// case: N==0 && E==0 && S==1 && W==1 -> index 3
						// case: N==0 && E==1 && S==0 && W==0 -> index 4
						// case: N==0 && E==1 && S==0 && W==1 -> index 5
						// case: N==0 && E==1 && S==1 && W==0 -> index 6
						// case: N==0 && E==1 && S==1 && W==1 -> index 7
						// case: N==1 && E==0 && S==0 && W==0 -> index 8
						// case: N==1 && E==0 && S==0 && W==1 -> index 9
						// case: N==1 && E==0 && S==1 && W==0 -> index 10
						// case: N==1 && E==0 && S==1 && W==1 -> index 11
						// case: N==1 && E==1 && S==0 && W==0 -> index 12
						// case: N==1 && E==1 && S==0 && W==1 -> index 13
						// case: N==1 && E==1 && S==1 && W==0 -> index 14
						// case: N==1 && E==1 && S==1 && W==1 -> index 15
						cellData.borderType = ((cellData.N)*8)+((cellData.E)*4)+((cellData.S)*2)+((cellData.W)*1);
						// Add to list
						tmpPiece.cellList.Add(cellData);
						
						Debug.Log("Cell data");
						break;
						
					// tmpPiece is not cleared here, so a second 'e' line would add the same piece
					// again.
					case 'e':
						// Finished reading data
						if (tmpPiece != null) 
						{
							Debug.Log("Num cells in new piece defined "+tmpPiece.cellList.Count);
							// This data will have been prepared on the next pass through
							pieceList.Add(tmpPiece);
						}
						Debug.Log("End data");
						break;
				}
				
			}
			
		}
		Debug.Log("Num pieces defined "+pieceList.Count);
		// dump data
		for (int i=0; i<pieceList.Count; i++)
		{
			for (int j=0; j<pieceList[i].cellList.Count; j++)
			{
				Debug.Log("Piece "+i+" Cell data "+j+" "+pieceList[i].cellList[j].localCol+" "+pieceList[i].cellList[j].localRow);
			}
		}
		
		// Shuffle puzzle piece order for later when they are loaded into puzzle board
		pieceList.Shuffle();
	}
}
