/*
 * Handles a hit that does not knock the entity off its feet. Only OnStateBegin does work, and only
 * by calling its base version. The other overrides have empty bodies, so the base init, end,
 * update and animation-end logic never runs for this state.
 */
using DeepCopy;
using GameData;
using libLockstep;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_NotBeatOff : LSEntityState_BaseBeAttack
    {
        
        public LSEntityStateBeAttack_NotBeatOff() { }
        public LSEntityStateBeAttack_NotBeatOff(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        { }

        #region override

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
        }

        protected override void OnUpdate()
        {
        }

        public override void OnAnimateEnd(string strName)
        {
        }

        #endregion

        /// <summary>
        /// No fields are declared here, so copying reduces to the base class and Overwrite_Custom.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            if (other as LSEntityStateBeAttack_NotBeatOff != null)
            {
                LSEntityStateBeAttack_NotBeatOff otherState = other as LSEntityStateBeAttack_NotBeatOff;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
