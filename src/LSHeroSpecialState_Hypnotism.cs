/*
 * Holds a hero in hypnotism until it is hit. On begin, physical movement is stopped at once unless
 * the main state's current child is Stand. In the Stand case a flag is set instead, and OnUpdate
 * stops movement on the first update where the main state's child is Idle. Any msg_OnhurtInfo
 * sends the state back to the Normal sibling.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroSpecialState_Hypnotism : LSEntityState
    {
        /// <summary>
        /// True while a deferred stop of physical movement is pending; it is cleared when the stop
        /// happens or when the state ends.
        /// </summary>
        private bool m_bHypnotism = false;
        public LSHeroSpecialState_Hypnotism()
        {
        }
        public LSHeroSpecialState_Hypnotism(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        public LSHeroSpecialState_Hypnotism(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {

        }


        protected override void OnStateInit()
        {
            RegisterMsg<int>(BuffMsg.msg_OnhurtInfo, OnGotHit);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            LSHeroSpecialState parentState = (LSHeroSpecialState)GetParentState();
            m_bHypnotism = false;
            // 如果进入催眠态之前是在站立态
            if (Parent.Behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.Stand)
            {
                Parent.Transform.StopPhysicalTranslate();
            }
            else
            {
                // 如果是站立态则记录一下进入，(因为有可能下帧正好进入站立态，ParentState还请原状态)
                // 1. 如果下帧进入站立态则处理好
                // 2. 如果下帧还没进入站立态，则当前帧如果进入站立态也记录
                m_bHypnotism = true;
            }

        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            m_bHypnotism = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_bHypnotism)
            {
                // 进入站立态的时候会停下所有的力
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Idle)
                {
                    Parent.Transform.StopPhysicalTranslate();
                    m_bHypnotism = false;
                }
            }
        }

        /// <summary>
        /// Any hit ends hypnotism, whatever the damage value.
        /// </summary>
        public void OnGotHit(int damage)
        {
            GotoBrotherState((int)LSEntityStateType.NormalState);
            SetDoEventReturnFlag(false);
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroSpecialState_Hypnotism)
            {
                LSHeroSpecialState_Hypnotism o = other as LSHeroSpecialState_Hypnotism;
                // Copying the pending flag lets a restored state still perform the deferred stop.
                m_bHypnotism = o.m_bHypnotism;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
