namespace BattleLogic
{
    using DeepCopy;
    using GameData;

    /// <summary>
    /// In-air state (Behavior_InAir; LS_ENTITY_STATE_ID.LSStateNormalFly, the damage code's
    /// CHARACTER_STATE_AIR): a character in the air outside a jump or a hit reaction falls until it
    /// lands, then stands in Idle. Idle sends a character that is still in the air here
    /// (eLSEntityStateType.Fall), the Fall reaction hands over here after its rebound, and a skill that
    /// lets an attack through sends the normal key here. It falls in the pose of its jump's fall (the
    /// "Jump" acting's Act4) when it has one; one that is already on the ground goes back to Idle at once.
    /// </summary>
    [Snapshot]
    public class LSEntityState_InAir : LSEntityState
    {
        public LSEntityState_InAir() : base()
        {
        }

        public LSEntityState_InAir(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)MsgType.PlayerOnGround, OnPlayerOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (!Parent.Transform.InAir)
            {
                GotoBrotherState((int)eLSEntityStateType.Idle);
                return;
            }
            Behavior.PlayActiveActingAnim("Act4", BehaviorData.GetActiveActing("Jump"));
        }

        /// <summary>
        /// Landed: the character stands again.
        /// </summary>
        public void OnPlayerOnGround()
        {
            GotoBrotherState((int)eLSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
