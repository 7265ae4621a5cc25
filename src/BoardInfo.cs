/// <summary>
/// Holds the grid of board slots, indexed by column, then row.
/// </summary>
public class BoardInfo
{
	public BoardSlot[,] boardSlots;
}
