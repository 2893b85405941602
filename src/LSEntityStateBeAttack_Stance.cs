/*
 * Stance hit reaction that plays the hurt voice on begin; every other hook is empty.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_Stance : LSEntityState_BaseBeAttack
    {
        public LSEntityStateBeAttack_Stance()
        {
        }

        public LSEntityStateBeAttack_Stance(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        /// <summary>
        /// Does not call base.OnStateInit, so the KEY_DOWN registration from
        /// LSEntityState_BaseBeAttack is not made here. DropOnGround is registered with an empty
        /// handler.
        /// </summary>
        protected override void OnStateInit()
        {
            RegisterMsg((int)MsgType.DropOnGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            Parent.Audio.PlayHurtedVoc();

        }

        /// <summary>
        /// This method is empty and has no base call, so the base cleanup of gravity, air stay,
        /// BeHitState and animation speed does not run when this state ends.
        /// </summary>
        protected override void OnStateEnd()
        {
        }

        protected override void OnUpdate()
        {
        }

        public override void OnAnimateEnd(string strName)
        {
        }


        public void OnDropOnGround()
        {
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityStateBeAttack_Stance)
            {
                var typed_other = other as LSEntityStateBeAttack_Stance;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
