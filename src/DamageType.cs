/*
 * Names damage kinds as integer values, with None equal to zero.
 */
using System;

[Flags]
public enum DamageType {
	None		= 0,
	Physical	= 1,
	Energy		= 2,
	Heat		= 3,
	Cold		= 4,
	Bio			= 5,
	Chem		= 6,
}
