namespace BattleLogic
{
    /// <summary>
    /// Values of a joystick command (Command.type and Command.input).
    /// </summary>
    public static class LSGameInputDefine
    {
        /// <summary>Joystick command kind (CommandType.Joystick).</summary>
        public const uint INPUT_TYPE_JOYSTICK = (uint)CommandType.Joystick;
        /// <summary>Joystick held with no key: movement only.</summary>
        public const ushort JOYSTICK_STATE_DOWN = 0;
    }
}
