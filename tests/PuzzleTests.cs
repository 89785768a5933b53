using System.Linq;
using Xunit;

public class PuzzleTests : EngineTest
{
	[Fact]
	public void LoadsLevelAndEveryPieceWithItsCells ()
	{
		PuzzleLoader loader = Scenes.Puzzle ("puzzle01");

		Assert.Equal (4, loader.pX);
		Assert.Equal (3, loader.pY);
		Assert.Equal ("Harbour", loader.levelName);

		//Shuffled, with every piece kept and the empty line skipped: "p,anchor,col,row,locked"
		Assert.Equal (new[] { "0,0,0,False", "0,0,2,True", "1,1,1,False" }, loader.pieceList.Select (p => p.anchorIndex + "," + p.worldRow + "," + p.worldCol + "," + p.isLocked).OrderBy (p => p));
		PieceData piece = loader.pieceList.Single (p => p.worldCol == 2);

		//"c,0,1,0,1,1,1,40,90,200": col 0, row 1, N 0 E 1 S 1 W 1
		CellData cell = piece.cellList [1];
		Assert.Equal (2, piece.cellList.Count);
		Assert.Equal (0, cell.localCol);
		Assert.Equal (1, cell.localRow);
		Assert.Equal (7, cell.borderType);
		Assert.Equal (8 + 2 + 1, loader.pieceList.Single (p => p.worldCol == 1).cellList [0].borderType);
		Assert.Equal (40 / 255.0f, cell.tintColor.r);
		Assert.Equal (90 / 255.0f, cell.tintColor.g);
		Assert.Equal (200 / 255.0f, cell.tintColor.b);

		//A puzzle whose data is missing loads no pieces
		Assert.Empty (Scenes.Puzzle ("puzzle02").pieceList);
	}
}
