/*
 * Pairs a damage amount with its DamageType as one value.
 */
using UnityEngine;

public struct Damage  {

    public float Amount;
    public DamageType Type;

    public Damage(float a, DamageType t)
    {
        Amount = a;
        Type = t;
    }

}
