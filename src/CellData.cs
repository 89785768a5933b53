using UnityEngine;

/// <summary>
/// One cell of a piece: its place in the piece, its borders (N E S W and the 0-15 index they give)
/// and its tint.
/// </summary>
public class CellData
{
	public int localCol;
	public int localRow;
	public int N;
	public int E;
	public int S;
	public int W;
	public int borderType;
	public Color tintColor;
}
