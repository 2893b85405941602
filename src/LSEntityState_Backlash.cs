/*
 * Runs the backlash reaction: the entity plays Back_01, is pushed by DoActBegin, plays Back_03
 * once it is on the ground and, when that ends, dies or returns to Wait. While the state is
 * active, collision is off, pending rage and energy gain is cleared and InBackLash is set;
 * OnStateEnd clears InBackLash.
 */
using System;
using DeepCopy;
using GameData;
using static GameData.XplCommon;
using libLockstep;
using static libLockstep.Config;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityState_Backlash : LSEntityState_BaseBeAttack
    {
        public bool m_bEnd = false;

        public LSEntityState_Backlash()
        {
        }

        public LSEntityState_Backlash(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        // act, hitinfo
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            Behavior.BeHitState = true;
            // These steps run before the parameter check, so they also apply when the state exits
            // to Wait at once.
            Parent.Attribute.DamageData.ClearAddRageAndEnergy();

            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent);
            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            // Only using in this state - for hook anim end
            m_bEnd = true;

            data.CurStep = null;

            BeHitEntityActing curHitActing = Behavior.GetCurHitActing();
            if (curHitActing == null)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);

                return;
            }

            // hitBack is passed as false here, and base OnStateBegin has also reset hitBack, so
            // DoActBegin pushes toward the side the entity faces.
            PlayBehitActingAnim("Back_01",false,false);
            if (!curHitActing.beHitActingData.m_bnotSlide)
                Parent.Transform.StartSliding(curHitActing.beHitActingData.m_nGroundDrag * 10000 / (FRAME_RATE));

            // parameter[1] and the five-element parameter[3] are cast directly and must be boxed
            // Int64 values.
            if (parameter.Length >= 2 && parameter[1] != null)
            {
                data.AttackerNetID = (Int64)parameter[1];
                data.AttackerOwnerNetID = data.AttackerNetID;
            }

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

            DoActBegin(curHitActing.beHitActingData, lsDamageData);

            Parent.Behavior.InBackLash = true;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            Parent.Behavior.InBackLash = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // m_bEnd stays true from begin until the first grounded update, so Back_03 plays once;
            // the velocity is zeroed at that point to stop the slide.
            if (m_bEnd)
            {
                if (Parent.Transform.InAir == false)
                {
                    m_bEnd = false;
                    Parent.Transform.Vel = LSVector.Zero;
                    PlayBehitActingAnim("Back_03", false,false);
                }
            }
        }

        public override void OnAnimateEnd(string strName)
        {
            // Only the end of Back_03 leaves the state; a dead entity goes through DoDead with the
            // attacker owner as killer.
            if (data.CurStep.Equals("Back_03"))
            {
                if (!Parent.Attribute.IsAlive)
                {
                    Parent.Behavior.DoDead(DeadType.Death, Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID, true));
                }
                else
                {
                    GotoBrotherState((int) EntityStateDefine.Wait);
                }
            }
        }


        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityState_Backlash)
            {
                var typed_other = other as LSEntityState_Backlash;
                // Copying m_bEnd lets a restored snapshot know whether Back_03 is still pending.
                m_bEnd = typed_other.m_bEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
