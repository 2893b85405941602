using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The sub-states Engage may roll into when it neither strikes nor escapes (sub-states of
    /// Engage): stand takes a combat stance (the charge walks at defence pace to the best attack
    /// position and strikes once the target is in range), provoke closes in on the target.
    /// </summary>
    public static class LSAIMessage
    {
        public const int LSAI_Engage_Stand = (int)LSAI_State.LSAI_CHARGE_ATTACK;
        public const int LSAI_Engage_Provoke = (int)LSAI_State.LSAI_APPROACH;
    }
}
