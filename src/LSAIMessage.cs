using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The sub-states Engage may roll into when it neither strikes nor escapes: stand waits in
    /// place, provoke closes in on the target.
    /// </summary>
    public static class LSAIMessage
    {
        public const int LSAI_Engage_Stand = (int)LSAI_State.LSAI_STANDBY;
        public const int LSAI_Engage_Provoke = (int)LSAI_State.LSAI_APPROACH;
    }
}
