/// <summary>
/// A cell offset within a piece pattern.
/// </summary>
public struct Point
{
	public int x, y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
