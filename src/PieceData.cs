using System.Collections.Generic;

/// <summary>
/// One puzzle piece as PuzzleLoader reads it: its anchor cell, board position, lock and cells.
/// </summary>
public class PieceData
{
	public int anchorIndex;
	public int worldRow;
	public int worldCol;
	public bool isLocked;
	public List<CellData> cellList = new List<CellData> ();
}
