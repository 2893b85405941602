namespace GameData
{
    /// <summary>
    /// One player command of the lockstep stream. It is a value type: copies are kept per frame and
    /// per seat, and a command built from default(Command) is valid. Which fields mean something
    /// depends on type (see BattleLogic.CommandType and its sibling enums, which share one numbering).
    /// </summary>
    [System.Serializable]
    public struct Command
    {
        /// <summary>Command kind; the values of CommandType, EntityActorCommandType, eCommandType, OneTimeCommandType and eCmdType.</summary>
        public uint type;
        /// <summary>Raw input event (EntityActorPlayerEvent for key commands).</summary>
        public ushort input;
        /// <summary>Joystick angle in degrees; 0 or less means no movement.</summary>
        public short moveAngle;
        /// <summary>True on press, false on release.</summary>
        public bool isKeyPress;
        /// <summary>Logic frame the command runs on; 0 means the next update.</summary>
        public int ExecuteFrameIndex;
        /// <summary>Seat that sent the command, or the seat it is about.</summary>
        public byte seatIndex;
        /// <summary>Seat that lost or regained its connection.</summary>
        public int offLineSeatIndex;
        public long playerID;
        /// <summary>Magic (copy item) slot; -1 none, -2 fast use.</summary>
        public short selectMagicIndex;
        /// <summary>Template of the brother to switch to.</summary>
        public int brotherTemplateID;
        /// <summary>Time the command was sent (LSGame.CurSysTime), for the ping of heart beats.</summary>
        public long sendCmdTime;

        // drops
        public int posX;
        public int posY;
        public int posZ;
        /// <summary>Number of items a drop group holds.</summary>
        public byte totleCount;
        /// <summary>Drop group the spawn and pick commands share.</summary>
        public byte group;
        /// <summary>Entity the drop comes from.</summary>
        public int pID;
        public int dropItemID;
        public int count;
        public byte pos;
        /// <summary>Prize (drop) id of a pvp drop.</summary>
        public int prizeId;

        // scenario
        public int scenarioID;
        public byte scenarioStepIndex;
        public byte scenarioActionIndex;
        public byte scenarioCreateType;

        // moba upgrade ability
        public int abilityKey;
        public int abilityID;

        /// <summary>
        /// Whether both are the same player input: kind, input, angle, press and frame.
        /// </summary>
        public bool IsSame(Command other)
        {
            return type == other.type && input == other.input && moveAngle == other.moveAngle
                && isKeyPress == other.isKeyPress && ExecuteFrameIndex == other.ExecuteFrameIndex;
        }
    }
}
