// The shapes that a block's 8 neighbours can make, in the order
// top-left, top, top-right, left, right, bottom-left, bottom, bottom-right:
// '1' filled, '0' empty, '?' either. A corner counts only where both sides beside it are filled.
public static class BlockType
{
	/// <summary>
	/// All four sides are filled, so every corner is checked: these sixteen shapes differ only in
	/// which of corners 0, 2, 5 and 7 are empty.
	/// </summary>
	public const string Ground = "11111111";
	public const string GroundAllCorners = "01011010";
	public const string GroundTopLeftCorner = "01111111";
	public const string GroundTopRightCorner = "11011111";
	public const string GroundBottomLeftCorner = "11111011";
	public const string GroundBottomRightCorner = "11111110";
	public const string GroundAllButTopLeftCorner = "11011010";
	public const string GroundAllButTopRightCorner = "01111010";
	public const string GroundAllButBottomLeftCorner = "01011110";
	public const string GroundAllButBottomRightCorner = "01011011";
	public const string GroundTopCorners = "01011111";
	public const string GroundBottomCorners = "11111010";
	public const string GroundLeftCorners = "01111011";
	public const string GroundRightCorners = "11011110";
	public const string GroundLeftDiagonal = "01111110";
	public const string GroundRightDiagonal = "11011011";

	/// <summary>
	/// With one side empty, the corners beside it are skipped, so each wall, floor or ceiling
	/// variant is told apart by the two corners on its filled side.
	/// </summary>
	public const string LeftWall = "?1101?11";
	public const string TopLeftWallCorner = "?1001?11";
	public const string BottomLeftWallCorner = "?1101?10";
	public const string LeftWallCorners = "?1001?10";
	public const string RightWall = "11?1011?";
	public const string TopRightWallCorner = "01?1011?";
	public const string BottomRightWallCorner = "11?1001?";
	public const string RightWallCorners = "01?1001?";
	public const string Floor = "?0?11111";
	public const string LeftFloorCorner = "?0?11011";
	public const string RightFloorCorner = "?0?11110";
	public const string FloorCorners = "?0?11010";
	public const string Ceiling = "11111?0?";
	public const string LeftCeilingCorner = "01111?0?";
	public const string RightCeilingCorner = "11011?0?";
	public const string CeilingCorners = "01011?0?";

	/// <summary>
	/// Two adjacent empty sides leave one corner to check, for example corner 7 for FloorLeftEnd.
	/// </summary>
	public const string FloorLeftEnd = "?0?01?11";
	public const string LeftFloorEndCorner = "?0?01?10";
	public const string FloorRightEnd = "?0?1011?";
	public const string RightFloorEndCorner = "?0?1001?";
	public const string CeilingLeftEnd = "?1101?0?";
	public const string LeftCeilingEndCorner = "?1001?0?";
	public const string CeilingRightEnd = "11?10?0?";
	public const string RightCeilingEndCorner = "01?10?0?";

	/// <summary>
	/// With two opposite sides, or three, empty, no corner has both its sides filled, so all
	/// corners are '?'.
	/// </summary>
	public const string Column = "?1?00?1?";
	public const string Platform = "?0?11?0?";
	public const string ColumnBase = "?1?00?0?";
	public const string ColumnCapital = "?0?00?1?";
	public const string PlatformLeftEnd = "?0?01?0?";
	public const string PlatformRightEnd = "?0?10?0?";
	public const string Box = "?0?00?0?";

	/// <summary>
	/// These need only one side, so a pattern with all eight filled matches them as well as Ground;
	/// several shapes can match one pattern.
	/// </summary>
	public const string TopSpikes = "??????1?";
	public const string BottomSpikes = "?1??????";
	public const string LeftSpikes = "????1???";
	public const string RightSpikes = "???1????";

	// the two sides beside each corner
	private static readonly int[][] _cornerSides = { new[] { 1, 3 }, null, new[] { 1, 4 }, null, null, new[] { 3, 6 }, null, new[] { 4, 6 } };

	/// <summary>
	/// Both pattern and shape must have at least eight entries.
	/// </summary>
	public static bool Compare(bool[] pattern, string shape)
	{
		for (int i = 0; i < 8; i++)
		{
			if (shape[i] == '?')
				continue;
			int[] sides = _cornerSides[i];
			// Example: top-left empty, top filled, left empty. Sides 1 and 3 aren't both filled,
			// so corner 0 is skipped and its '1' or '0' acts as '?'.
			if (sides != null && !(pattern[sides[0]] && pattern[sides[1]]))
				continue;
			// '1' requires a filled neighbour, '0' an empty one.
			if (pattern[i] != (shape[i] == '1'))
				return false;
		}
		return true;
	}
}
