/*
 * Steady shield states; None has value 0 and is the default.
 */
using GameData;

public enum BT_SteadyShieldState
{
    None, 
    Steady,
    Weak,
    Burst,
};
