namespace BattleLogic
{
    /// <summary>
    /// Ids of top scene main states.
    /// </summary>
    public enum eStateType
    {
        /// <summary>
        /// The scene main state of a scene with monsters; the same id as LSStateName.StateMain.
        /// </summary>
        SceneMainState_Monster = LSStateName.StateMain,
    }
}
