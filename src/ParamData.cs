/*
 * Carries a parameter's int, float, string and Vec2 values together.
 */
using UnityEngine;

public struct ParamData
{
    public int intValue;
    public float floatValue;
    public string stringValue;
    public Vec2 vec;
}
