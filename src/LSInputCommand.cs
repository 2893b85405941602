namespace BattleLogic
{
    /// <summary>
    /// Input command kinds of the local input; the same numbering as CommandType.
    /// </summary>
    public enum LSInputCommand : uint
    {
        IC_JoyStick = CommandType.Joystick,
    }
}
