using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Builds the entrance and exit state for an LSEntityEntranceStateType, carrying that type as its
    /// StateID.
    /// </summary>
    class LSEntityEntranceStateFactory
    {
        /// <summary>
        /// Types without a state class of their own (None, Ready, …) get a plain
        /// LSEntityEntranceState under their id, so the owning state can still register and enter
        /// them.
        /// </summary>
        public static LSState CreateState(LSGame game, LSEntityEntranceStateType type, LSState parent)
        {
            int id = (int)type;
            switch (type)
            {
                case LSEntityEntranceStateType.MonsWaitLeave:
                    // The monster's scripted entrance; the entrance main state starts in it.
                    return new LSMonsterEntranceState_Enter(game, id, parent);
                case LSEntityEntranceStateType.WaitActiveMonLeave:
                    return new LSMonsterEntranceState_Leave(game, id, parent);
                case LSEntityEntranceStateType.Provoke:
                    return new LSMonsterEntranceState_Provoke(game, id, parent);
                case LSEntityEntranceStateType.DirectDead:
                    return new LSMonsterDirectDead(game, id, parent);
                case LSEntityEntranceStateType.CommanderWaitActive:
                    return new LSCommanderEntranceState_Active(game, id, parent);
                case LSEntityEntranceStateType.CommanderActiveFinish:
                    return new LSCommanderEntranceState_ActiveFinish(game, id, parent);
                case LSEntityEntranceStateType.HeroWaitLeave:
                    return new LSHeroEntranceState_Leave(game, id, parent);
                case LSEntityEntranceStateType.Slink:
                    return new LSHeroEntranceState_Sink(game, id, parent);
                case LSEntityEntranceStateType.TiaoChuan:
                    return new LSHeroEntranceState_TiaoChuan(game, id, parent);
                case LSEntityEntranceStateType.Vehicle:
                    return new LSHeroEntranceState_Vehicle(game, id, parent);
                // A hero's leave that jumps down (BornAction.JumpDown).
                case LSEntityEntranceStateType.JumpDown:
                    return new LSEntityState_JumpDown(game, id, parent);
                case LSEntityEntranceStateType.MoveTo:
                    return new LSEntityEntranceState_MoveTo(game, id, parent);
                case LSEntityEntranceStateType.JumpTo:
                    return new LSEntityEntranceState_JumpTo(game, id, parent);
                case LSEntityEntranceStateType.UseSkill:
                    return new LSEntityEntranceState_UseSkill(game, id, parent);
                case LSEntityEntranceStateType.Airland:
                    return new LSEntityEntranceState_Airland(game, id, parent);
                case LSEntityEntranceStateType.Sleep:
                    return new LSEntityEntranceState_Sleep(game, id, parent);
                case LSEntityEntranceStateType.HeroWaitEnter:
                    return new LSHeroEntranceState_WaitEnter(game, id, parent);
                case LSEntityEntranceStateType.HeroEnterFinish:
                    return new LSHeroEntranceState_EnterFinish(game, id, parent);
                default:
                    return new LSEntityEntranceState(game, id, parent);
            }
        }
    }
}
