/*
 * A knock-back hit state built from stages: Back_01 plays on entry and flows into Back_02. Back_03
 * plays once the owner's velocity reaches zero. When Back_03 ends, the owner either dies or moves
 * to BeBlow. The begin parameters supply attacker IDs and damage data, and without parameters or a
 * current hit acting it hands over to BeBlow at once.
 */
using BattleLogic;
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{

    /// <summary>
    /// 特殊击飞状态;
    /// 主要是和正常击飞对比，修改了击飞/落地/滑行逻辑
    /// </summary>
    [Snapshot]
    public class LSEntityStateBeAttack_BackSpecial: LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// Set on entry with parameters and cleared once Back_03 starts, so the landing stage is
        /// triggered only once.
        /// </summary>
        public bool m_bEnd = false;

        public LSEntityStateBeAttack_BackSpecial()
            : base()
        {
        }

        public LSEntityStateBeAttack_BackSpecial(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // With no parameters there is nothing to act on, so the state hands over to BeBlow at
            // once.
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState(LSEntityStateType.BeBlow);
            }
            else
            {
                m_bEnd = true;
                data.CurStep = null;

                BeHitEntityActing beHitActing = Behavior.GetCurHitActing();
                if (beHitActing == null)
                {
                    GotoBrotherState(LSEntityStateType.BeBlow);
                    return;
                }

                PlayBehitActingAnim("Back_01", false, false);

                // Drag is scaled before the division, so small drags keep precision in integer
                // math. For example, a drag of 3 at a frame rate of 30 gives 3*10000/30 = 1000.
                if (!beHitActing.beHitActingData.m_bnotSlide)
                    Parent.Transform.StartSliding(beHitActing.beHitActingData.m_nGroundDrag * 10000 / libLockstep.Config.FRAME_RATE);

                Parent.Audio.PlayHurtedVoc();

                // parameter[1] is the attacker net ID and also stands as the owner ID, unless a
                // five-element array overrides it.
                if (parameter.Length >= 2 && parameter[1] != null)
                {
                    data.AttackerNetID = (long)parameter[1];
                    data.AttackerOwnerNetID = data.AttackerNetID;
                }

                // Damage data stays default unless the array has four elements (damage at index 3)
                // or five (owner ID at index 3, damage at index 4).
                LSDamageData dataDamage=new LSDamageData();
                if (parameter.Length == 5)
                {
                    data.AttackerOwnerNetID = (long)parameter[3];

                    dataDamage = (LSDamageData)parameter[4];
                }
                else if(parameter.Length==4)
                {
                    dataDamage = (LSDamageData)parameter[3];
                }
                DoActBegin(beHitActing.beHitActingData, dataDamage);
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Waits for the slide to stop exactly, with velocity equal to the zero vector, before
            // playing the landing stage.
            if (m_bEnd && Parent.Transform.Vel == LSVector.Zero)
            {
                m_bEnd = false;
                PlayBehitActingAnim("Back_03", false, false);
            }

        }

        public override void OnAnimateEnd(string strName)
        {
            if (data.CurStep.Equals("Back_01"))
            {
                PlayBehitActingAnim("Back_02",false,false);
            }
            else if (data.CurStep.Equals("Back_03"))
            {
                // Back_03 ending with the acting: what follows waits for the acting's own end, as the
                // bounce's last stage does, so the ending acting does not end the one the next state plays.
                if (Parent.BehaviorData.CurActing.bIsActingEnd && !bIsActingEnd)
                {
                    bIsActingEnd = true;
                    return;
                }
                bIsActingEnd = false;
                // A dead owner is killed with the entity looked up by the attacker owner's ID; a
                // living one goes back to BeBlow.
                if (!Parent.Attribute.IsAlive)
                {
                    Parent.Behavior.DoDead(DeadType.OwnerDead, Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID, true));
                }
                else
                {
                    GotoBrotherState(LSEntityStateType.BeBlow);
                }
            }

        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            // Finishes a Back_03 end that OnAnimateEnd deferred; because bIsActingEnd is true on
            // this second pass, it is reset and the death or BeBlow step runs.
            if (bIsActingEnd)
                OnAnimateEnd(data.CurStep);
        }
        
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSEntityStateBeAttack_BackSpecial)
            {
                LSEntityStateBeAttack_BackSpecial target = other as LSEntityStateBeAttack_BackSpecial;
                // Only m_bEnd belongs to this class; the rest is copied by base.Overwrite.
                m_bEnd = target.m_bEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
