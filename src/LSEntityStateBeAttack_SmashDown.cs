/*
 * Runs the smash-down reaction: the entity plays a smash animation chosen by whether it is
 * airborne, and takes the push from the base DoActBegin. On the DropOnGround message it starts
 * sliding and either lies down or bounces. The bounce count is read from the hit acting at begin
 * and kept in a field, so the landing handler and snapshot copies can use it.
 */
using System;
using DeepCopy;
using GameData;
using static GameData.XplCommon;
using static libLockstep.Config;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_SmashDown : LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// Bounces left to perform on landing; 0 means lie down instead.
        /// </summary>
        private int m_nMaxBounceCount = default(int);
        private LSVector m_lastVel = LSVector.Zero;

        public LSEntityStateBeAttack_SmashDown() { }

        public LSEntityStateBeAttack_SmashDown(LSGame game, int stateid, LSState parent)
        : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)MsgType.DropOnGround, OnDropOnGround);
        }


        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            data.CurStep = null;
            m_lastVel = LSVector.Zero;
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            // parameter[0] must be a string, or the state exits to Wait.
            if (!(parameter[0] is string))
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            BeHitEntityActing curHitActing = Behavior.GetCurHitActing();
            if (curHitActing == null)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            if (parameter.Length >= 2 && parameter[1] != null)
            {
                // The ids are cast directly here, so parameter[1] and, in the five-element form,
                // parameter[3] must be boxed Int64 values.
                data.AttackerNetID = (Int64)parameter[1];
                data.AttackerOwnerNetID = data.AttackerNetID;
            }

            // The layouts match the other reactions: five elements add the owner id and damage
            // data, four add the damage data only.
            LSDamageData lsDamageData = new LSDamageData();
            if (parameter.Length == 5)
            {
                data.AttackerOwnerNetID = (Int64)parameter[3];
                lsDamageData = (LSDamageData)parameter[4];
            }
            else if (parameter.Length == 4)
            {
                lsDamageData = (LSDamageData)parameter[3];
            }
            // send to entity

            m_nMaxBounceCount = curHitActing.beHitActingData.m_nBounce;

            // Smash_01 is chosen when the hit lands in the air, Smash_02 on the ground.
            if (Parent.Transform.InAir)
            {
                PlayBehitActingAnim("Smash_01", false);
            }
            else
            {
                PlayBehitActingAnim("Smash_02", false);
            }
            Parent.Audio.PlayHurtedVoc();
            DoActBegin(curHitActing.beHitActingData, lsDamageData);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

        }

        public void OnDropOnGround()
        {
            BeHitEntityActing curHitActing = Behavior.GetCurHitActing();
            // The hit acting is fetched again at landing rather than stored, and the drag is
            // converted to a per-frame value as in the other reactions.
            Parent.Transform.StartSliding(curHitActing.beHitActingData.m_nGroundDrag * 10000 / (FRAME_RATE));

            // Example: an m_nBounce of 2 passes 2 to DoBounce with the normal and hit-back bounce
            // names, and an m_nBounce of 0 lies down. The false argument is the hit-back flag, so
            // this landing always passes false.
            if (m_nMaxBounceCount == 0)
            {
                Behavior.DoLayCommon(data.AttackerOwnerNetID, false);
            }
            else
            {
                Behavior.DoBounce(m_nMaxBounceCount, data.AttackerOwnerNetID, false,
                    curHitActing.beHitActingData.m_strBounceName, curHitActing.beHitActingData.m_strHitBackBounceName);
            }
        }


        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityStateBeAttack_SmashDown)
            {
                var typed_other = other as LSEntityStateBeAttack_SmashDown;
                m_nMaxBounceCount = typed_other.m_nMaxBounceCount;
				m_lastVel = m_lastVel.Overwrite(typed_other.m_lastVel);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
