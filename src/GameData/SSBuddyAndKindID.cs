using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Finds an entity again: its buddy id and kind.
    /// </summary>
    public class SSBuddyAndKindID
    {
        public long buddyID;
        public LSEntityKind kindID;
    }
}
