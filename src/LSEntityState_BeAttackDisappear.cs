/*
 * It derives from LSEntityState rather than LSEntityState_BaseBeAttack, so it has no attacker
 * data, knockback or combo-time recording. It sets BeHitState on begin and clears it on end. Its
 * end restores the same gravity, air stay and time-scale animation speed as the base hit reaction.
 */
using DeepCopy;
using GameData;
using static GameData.XplCommon;

namespace BattleLogic
{
    /// <summary>
    /// Vanishing reaction: it only counts frames and sends the character back to Wait when its acting ends.
    /// </summary>
    [Snapshot]
    public class LSEntityState_BeAttackDisappear : LSEntityState
    {
        private LSVector m_vecTemp;
        private LSVector m_vecLastVel = (LSVector.Zero);

        /// <summary>
        /// The number of OnUpdate calls since the last begin; copied in snapshots.
        /// </summary>
        protected int curStateLastFrame = 0;

        public LSEntityState_BeAttackDisappear()
        {
        }

        public LSEntityState_BeAttackDisappear(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
        }

        // parameter[0] namestr
        // parameter[1] nEntityId
        // parameter[2] bBackFace
        // parameter[3] hitInfo 
        protected override void OnStateBegin(object[] parameter)
        {
            // The parameters are only passed to the base; none are read here.
            base.OnStateBegin(parameter);
            Behavior.BeHitState = true;
            curStateLastFrame = 0;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            Behavior.BeHitState = false;

            // The same restoration as LSEntityState_BaseBeAttack.OnStateEnd, so gravity and air
            // stay are not left changed after the vanish.
            Parent.Transform.SetGravity(LSDefine.GravityDef);
            Parent.Transform.SetAirStay(false, false);

            if (Parent.Model != null)
                Parent.Model.ClearAnimSpeed((int)Define.AnimSpeedTag.Tag_TimeSacle);
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            GotoBrotherState((int)EntityStateDefine.Wait);
        }

        protected override void OnUpdate()
        {
            curStateLastFrame++;
        }


        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityState_BeAttackDisappear)
            {
                var typed_other = other as LSEntityState_BeAttackDisappear;
                m_vecLastVel = m_vecLastVel.Overwrite(typed_other.m_vecLastVel);
                m_vecTemp = m_vecTemp.Overwrite(typed_other.m_vecTemp);
                curStateLastFrame = typed_other.curStateLastFrame;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
