/*
 * Holds a noise value together with its gradient, and its operators apply the rules of
 * differentiation, so samples can be combined with plain arithmetic while their derivatives stay
 * correct.
 */
using UnityEngine;

public struct NoiseSample {

    public float value;

    public Vector3 derivative;

    /// <summary>
    /// Adding a constant shifts only the value, because the derivative of a constant is zero.
    /// </summary>
    public static NoiseSample operator +(NoiseSample a, float b) {
        a.value += b;
        return a;
    }

    public static NoiseSample operator +(float a, NoiseSample b) {
        b.value += a;
        return b;
    }

    public static NoiseSample operator +(NoiseSample a, NoiseSample b) {
        a.value += b.value;
        a.derivative += b.derivative;
        return a;
    }

    public static NoiseSample operator -(NoiseSample a, float b) {
        a.value -= b;
        return a;
    }

    public static NoiseSample operator -(float a, NoiseSample b) {
        b.value = a - b.value;
        b.derivative = -b.derivative;
        return b;
    }

    public static NoiseSample operator -(NoiseSample a, NoiseSample b) {
        a.value -= b.value;
        a.derivative -= b.derivative;
        return a;
    }

    public static NoiseSample operator *(NoiseSample a, float b) {
        a.value *= b;
        a.derivative *= b;
        return a;
    }

    public static NoiseSample operator *(float a, NoiseSample b) {
        b.value *= a;
        b.derivative *= a;
        return b;
    }

    public static NoiseSample operator *(NoiseSample a, NoiseSample b) {
        // This is the product rule, (fg)' = f'g + fg'. The derivative needs the original a.value,
        // so it must be computed before the next line overwrites it.
        a.derivative = a.derivative * b.value + b.derivative * a.value;
        a.value *= b.value;
        return a;
    }
}
