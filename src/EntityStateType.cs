using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Names the hit and reaction states use for their brothers; each is the LSEntityStateType id of
    /// the same state, as an int so it can be passed to GotoBrotherState directly. A hit reaction
    /// that has played out (beat empty) goes back to idle, getting up is the stand-up state and a
    /// parried hit the parry-success state.
    /// </summary>
    public static class EntityStateType
    {
        public const int Run = (int)LSEntityStateType.Run;
        public const int PoseIdle = (int)LSEntityStateType.PoseIdle;
        /// <summary>Not a state id: the slot of the hit data (BehaviorData_BeAttack) the death states read.</summary>
        public const int BeAttack = (int)EM_BehaviorData.BehaviorData_BeAttack;
        public const int BeHitState = (int)LSEntityStateType.BeHitState;
        public const int OutHitState = (int)LSEntityStateType.OutHitState;
        public const int Behavior_InAir = (int)LSEntityStateType.Behavior_InAir;
        public const int Behavior_BeatEmpty = (int)LSEntityStateType.Idle;
        public const int Behavior_BeHit_Parry = (int)LSEntityStateType.ParrySuc;
        public const int Behavior_BeHit_GotUp = (int)LSEntityStateType.StandUp;
        public const int EST_PickUpItem = (int)LSEntityStateType.EST_PickUpItem;
    }
}
