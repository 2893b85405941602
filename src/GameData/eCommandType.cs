namespace GameData
{
    /// <summary>
    /// Copy-item and move command kinds; the same numbering as BattleLogic.CommandType.
    /// </summary>
    public enum eCommandType : uint
    {
        /// <summary>Joystick move (CommandType.Joystick).</summary>
        Move = 1,
        /// <summary>Key press (CommandType.Joystick with an input).</summary>
        PressDown = 1,
        UnEquipCopyItem = 16,
        EquipCopyItem = 17,
        SwithEquipItem = 21,
        UseItem = 31,
        ex_AutoFight = 32,
    }
}
