using System;
using UnityEngine;

// Shows an enum field as a set of flags in the inspector
public class BitMaskAttribute : PropertyAttribute
{
	public Type propType;

	public BitMaskAttribute(Type aType)
	{
		propType = aType;
	}
}
