/*
 * Bit flags for four directions that combine, so Up|Left gives 5.
 */
using System;

[Flags]
public enum RayDirection {
	Up		= 1,
	Down	= 2,
	Left	= 4,
	Right	= 8
}
