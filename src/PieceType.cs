/// <summary>
/// Declares eight piece kinds, type0 to type7, plus an empty internal class.
/// </summary>
public enum PieceType
{
  type0,
  type1,
  type2,
  type3,
  type4,
  type5,
  type6,
  type7
}

internal class EmptyMarker
{
}
