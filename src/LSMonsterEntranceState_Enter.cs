/*
 * Runs a monster's scripted entrance as a list of EntranceParam steps. OnStateBegin only stores
 * the list and an optional BornParamEventCollection and resets progress. The entrance starts on
 * ActiveMonsterEnter, which hides the monster and turns off its collision; the next OnUpdate then
 * begins the first step's delay. When a delay runs out, PlayAction picks a child state from the
 * step's born action. ActionOk moves on to the next step's delay, while ActionFail ends at once.
 * GotoEnterFinish undoes the hiding, applies born buffs and moves to the MonsWaitEnter sibling.
 */
using DeepCopy;
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterEntranceState_Enter : LSEntityEntranceState
    {
        /// <summary>
        /// Set from OnStateBegin's first parameter. attackStep indexes this list, and maxAttackStep
        /// is its count, fixed at begin.
        /// </summary>
        private List<EntranceParam> lstAction;
        protected int attackStep;
        protected int maxAttackStep;
        /// <summary>
        /// bTime is set while delayTime counts down by one per OnUpdate. bActive asks OnUpdate to
        /// play curEntranceParam.
        /// </summary>
        bool bActive;
        bool bTime;
        int delayTime;
        /// <summary>
        /// Keeps DecreaceAimedCountRef to one call per entrance. It is set by whichever of
        /// OnUpdate's bound check and GotoEnterFinish runs first, and cleared in OnStateBegin.
        /// </summary>
        bool haveCheckCanbeAttack = false;
        /// <summary>
        /// isWaitEnter makes ActiveEnterOrExit do nothing once it has started a delay. isWaitActive
        /// carries an ActiveMonsterEnter message into the next OnUpdate.
        /// </summary>
        bool isWaitEnter = false;
        bool isWaitActive = false;
        EntranceParam curEntranceParam = null;
        /// <summary>
        /// Limits ShowPvmBossPanel to one call per entrance, shared by PlayAction and
        /// GotoEnterFinish.
        /// </summary>
        bool hasShowBossUI = false;
        /// <summary>
        /// OnUpdate re-tests this only while it is true, so once the monster is out of bound it
        /// stays false until GotoEnterFinish sets it back.
        /// </summary>
        public bool isInPickData = true;
        private bool isHideOnBorn = false;
        private BornParamEventCollection m_eventCollection;//出生动作要执行的效果

        #region constructor
        public LSMonsterEntranceState_Enter() : base()
        {
        }

        public LSMonsterEntranceState_Enter(LSGame game, int stateid, LSState parent)
           : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// Wires the four messages that drive the entrance and registers the seven children
        /// PlayAction can select.
        /// </summary>
        protected override void OnStateInit()
        {
            RegisterMsg((int)DgMsgID.ActionOk, OnEnAndExOK);
            RegisterMsg((int)DgMsgID.ActionFail, OnEnAndExFail);
            RegisterMsg((int)DgMsgID.ActiveMonsterEnter, OnAcitveMonsterEnter);
            RegisterMsg((int)DgMsgID.ShowBuddy, ShowBuddy);

            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MoveTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.UseSkill, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Airland, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Sleep, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.KillSelf, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Provoke, this));

            base.OnStateInit();
        }
        #endregion

        #region Action
        /// <summary>
        /// Ends the entrance. It is called for a direct or null step, on the last ActionOk, on
        /// ActionFail, and when there is nothing to play. It undoes what OnAcitveMonsterEnter hid,
        /// then notifies children with EnterFinish, marks EntranceFinished and leaves for
        /// MonsWaitEnter.
        /// </summary>
        private void GotoEnterFinish()
        {
            Parent.SetRender(true);
            if(Parent.Visual != null) Parent.Visual.SetActive(true);
            if(!hasShowBossUI)
            {
                Parent.Attribute.ShowPvmBossPanel();
                hasShowBossUI = true;
            }

            Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, true);

            // God mode is only forced on here, for CanNotBeAttack monsters; nothing in this state
            // switches it off.
            if(Parent.GodComp != null)
            {
                //只有设置为无敌博士
                if(Parent.Attribute.CanNotBeAttack) Parent.GodComp.ForceSetGod(Parent.Attribute.CanNotBeAttack);
            }

            // The template's IgnoreEntranceGroundBlock decides the ground blocking that stays
            // after the entrance; ActiveEnterOrExit had switched it off for the run.
            EntityTplData data = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);

            if (data.IgnoreEntranceGroundBlock)
            {
                Parent.Transform.EnableGroundBlock = false;
            }
            else
            {
                Parent.Transform.EnableGroundBlock = true;
            }
            // Balances the IncreaceAimedCountRef from ActiveEnterOrExit, unless OnUpdate already
            // did so.
            if (!haveCheckCanbeAttack)
            {
                Parent.Attribute.DecreaceAimedCountRef();
                haveCheckCanbeAttack = true;
            }

            Parent.ProcessMsg((int)DgMsgID.EnterFinish, MsgDispatchDir.Children);
            Parent.BehaviorData.EntranceFinished = true;

            // Born buffs are applied only when the entrance finishes.
            CheckEntranceBuff();

            GotoBrotherState((int)LSEntityEntranceStateType.MonsWaitEnter);
            isInPickData = true;
        }

        /// <summary>
        /// With no collection from OnStateBegin, or no BornWithBuff event in it, nothing is added.
        /// </summary>
        private void CheckEntranceBuff()
        {
            if(m_eventCollection == null) return;
            BPE_BornWithBuff bp = m_eventCollection.GetEvent<BPE_BornWithBuff>(eBornParamEvent.BornWithBuff);
            if(bp != null)
            {
                AddBuffByList(bp.buffList);
            }
        }

        /// <summary>
        /// Adds each id in order as its own innate buff, starting at the current frame, with this
        /// BuddyID as trigger and zero damage and overlay. A null array adds nothing. When
        /// BuffSystem is null, a context is still built for each id but not added.
        /// </summary>
        private void AddBuffByList(int[] buffList)
        {
            if(buffList == null) return;
            for (int i = 0; i < buffList.Length; ++i)
            {
                SBuffAddContext buffContext = SBuffAddContext.New();
                buffContext.nBuffUID = 0;
                buffContext.nBuffID = buffList[i];
                buffContext.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                buffContext.eTypeUse = eUseType.Innate;
                buffContext.addPath = new List<eSrcPath>();
                buffContext.addPath.Add((eSrcPath)(-1));
                buffContext.triggerNetID = Parent.BuddyID;
                buffContext.nBufferDamage = 0;
                buffContext.nOrgAllDamage = 0;
                buffContext.defaultOverlayCount = 0;
                if(Parent.BuffSystem != null)
                {
                    Parent.BuffSystem.AddBuff(buffContext);
                }
            }
        }

        /// <summary>
        /// parameter[0] must be a List&lt;EntranceParam&gt;: a cast to another type throws, and a
        /// null list fails on Count. When parameter[1] exists it is taken with as, so a
        /// non-collection there gives null. Without a second element, the old collection stays.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            hasShowBossUI = false;
            Parent.BehaviorData.EntranceFinished = false;
            lstAction = (List<EntranceParam>)parameter[0];

            attackStep = 0;
            maxAttackStep = lstAction.Count;
            bTime = false;
            bActive = false;
            isWaitEnter = false;
            isWaitActive = false;
            haveCheckCanbeAttack = false;
            // With an empty list, curEntranceParam keeps its earlier value, and ActiveEnterOrExit
            // finishes straight away because maxAttackStep is zero.
            if(maxAttackStep > 0)
            {
                curEntranceParam = lstAction[attackStep];
            }

            if(parameter.Length > 1)
            {
                m_eventCollection = parameter[1] as BornParamEventCollection;
            }
            LSVector pos = Parent.Transform.Pos;
            isInPickData = !game.GroundPickManager.TestOutBound(ref pos);
        }

        /// <summary>
        /// A null step or BornType.direct finishes at once and puts the main behavior state in
        /// Idle. For entranceAction, actBorn picks the child and its argument: MoveTo gets the
        /// whole param, JumpTo and Airland the jump speed, UseSkill the skill id, Provoke the
        /// count, Sleep the two acting names, and KillSelf nothing. Any other typeBorn or actBorn
        /// starts nothing here.
        /// </summary>
        private void PlayAction(EntranceParam param)
        {
            if(param == null || param.typeBorn == BornType.direct)
            {
                GotoEnterFinish();
                if (Parent.Behavior != null && Parent.Behavior.StateMain != null) Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
            }
            else if (param.typeBorn == BornType.entranceAction)
            {
                Parent.SetRender(true);
                //非种子行为刚加载Visual默认为true，其他出生行为留给子状态自己隐藏Visual
                if (Parent.Visual != null)
                {
                    Parent.Visual.SetActive(true);
                }
                if (!hasShowBossUI)
                {
                    Parent.Attribute.ShowPvmBossPanel();
                    hasShowBossUI = true;
                }

                if (param.actBorn == BornAction.none || param.actBorn == BornAction.move
                    || param.actBorn == BornAction.dramaMode || param.actBorn == BornAction.born)
                {
                    GotoSubState((int)LSEntityEntranceStateType.MoveTo, new object[] { param });
                }
                else if (param.actBorn == BornAction.JumpCtrl)
                {
                    GotoSubState((int)LSEntityEntranceStateType.JumpTo, new object[] { param.jumpSpeed });
                }
                else if (param.actBorn == BornAction.spellSkill)
                {
                    GotoSubState((int)LSEntityEntranceStateType.UseSkill, new object[] { param.skillID });
                }
                else if (param.actBorn == BornAction.jumpLand)
                {
                    GotoSubState((int)LSEntityEntranceStateType.Airland, new object[] { param.jumpSpeed });
                }
                else if (param.actBorn == BornAction.provoke)
                {
                    GotoSubState((int)LSEntityEntranceStateType.Provoke, new object[] { param.nProvokeTimes });
                }
                else if (param.actBorn == BornAction.sleep)
                {
                    GotoSubState((int)LSEntityEntranceStateType.Sleep, new object[] { param.strSleepAct, param.strWakeUpAct });
                }
                else if (param.actBorn == BornAction.killSelf)
                {
                    GotoSubState((int)LSEntityEntranceStateType.KillSelf);
                }
            }
        }
        #endregion

        /// <summary>
        /// Order matters within one update. A pending activation starts the delay, then the
        /// countdown runs, then an expiry sets bActive, which is acted on in this same update. So a
        /// step whose delayTime equals Constant0 plays in the update that handled
        /// ActiveMonsterEnter.
        /// </summary>
        protected override void OnUpdate()
        {
            if (isWaitActive)
            {
                ActiveEnterOrExit();
                isWaitActive = false;
            }

            //延迟时间
            if (bTime)
            {
                delayTime--;
                if (delayTime < LogicDefineConstant.Constant0)
                {
                    delayTime = LogicDefineConstant.Constant0;
                    bTime = false;
                    bActive = true;
                }
            }


            //进场动作
            if (bActive)
            {
                bActive = false;
                // bActive was cleared first, so a dead monster's step is dropped and not retried.
                if(Parent.Attribute.IsAlive) PlayAction(curEntranceParam);
            }

            // While the current child is not -1, Sleep or UseSkill, the first update that finds
            // the monster inside the bound's horizontal area enables its collision and lowers the
            // aimed count, before the entrance finishes.
            if(GetCurrentChildStateID() != (LSEntityEntranceStateType)(-1) && GetCurrentChildStateID() != LSEntityEntranceStateType.Sleep && GetCurrentChildStateID() != LSEntityEntranceStateType.UseSkill)
            {
                if (!haveCheckCanbeAttack)
                {
                    long outZLayer = 0;
                    if(game.GroundPickManager.PointInBoundH(Parent.Transform.Pos.x, Parent.Transform.Pos.z, ref outZLayer))
                    {
                        Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, true);
                        Parent.Attribute.DecreaceAimedCountRef();
                        haveCheckCanbeAttack = true;
                    }
                }
            }

            if(isInPickData)
            {
                LSVector pos = Parent.Transform.Pos;
                isInPickData = !game.GroundPickManager.TestOutBound(ref pos);
            }
        }

        protected override void OnStateEnd()
        {
        }

        #region 消息响应
        /// <summary>
        /// A failed step ends the whole entrance, and any later steps are skipped.
        /// </summary>
        public void OnEnAndExFail()
        {
            GotoEnterFinish();
        }

        /// <summary>
        /// With three steps, the first two ActionOk messages load steps 1 and 2 and restart the
        /// countdown from each delayTime. The third makes attackStep 3, equal to maxAttackStep, and
        /// finishes.
        /// </summary>
        public void OnEnAndExOK()
        {
            attackStep++;
            if(attackStep >= maxAttackStep)
            {
                GotoEnterFinish();
                return;
            }
            curEntranceParam = lstAction[attackStep];

            delayTime = curEntranceParam.delayTime;
            bTime = true;
            bActive = false;
        }

        /// <summary>
        /// Acts only while isHideOnBorn is set: it clears the flag and shows the visual.
        /// </summary>
        public void ShowBuddy()
        {
            if (!isHideOnBorn) return;
            if (isHideOnBorn)
            {
                isHideOnBorn = false;
            }
            Parent.Visual.SetActive(true);
        }

        /// <summary>
        /// The broadcast carries this BuddyID in the ActiveMonsterLeave message that
        /// LSMonsterEntranceMainState.OnAcitveMonsLeave handles. The start itself is left to the
        /// next OnUpdate.
        /// </summary>
        public void OnAcitveMonsterEnter()
        {
            Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, false);
            Broadcast(DgMsgID.ActiveMonsterLeave, Parent.BuddyID);
            Parent.SetRender(false);
            if(Parent.Visual != null) Parent.Visual.SetActive(false);

            isWaitActive = true;
        }
        #endregion

        /// <summary>
        /// With no steps or no current step it finishes at once. Otherwise it turns ground blocking
        /// off, raises the aimed count that is lowered later, and starts the first delay.
        /// </summary>
        private void ActiveEnterOrExit()
        {
            if(isWaitEnter) return;
            if(maxAttackStep == 0)
            {
                GotoEnterFinish();
                return;
            }
            if(curEntranceParam == null)
            {
                GotoEnterFinish();
                return;
            }
            Parent.Transform.EnableGroundBlock = false;
            Parent.Attribute.IncreaceAimedCountRef();
            delayTime = curEntranceParam.delayTime;
            bTime = true;
            bActive = false;
            isWaitEnter = true;
        }

        #region copy&clone

        /// <summary>
        /// The list, the current step and the event collection are overwritten into this object's
        /// own instances, which are created only when missing. Each is set to null when the
        /// source's is null.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterEntranceState_Enter)
            {

                LSMonsterEntranceState_Enter o = other as LSMonsterEntranceState_Enter;
                if(o.lstAction == null)
                {
                    lstAction = null;
                }
                else
                {
                    if(lstAction == null) lstAction = new List<EntranceParam>();
                    lstAction.Overwrite(o.lstAction);
                }
                attackStep = o.attackStep;
                maxAttackStep = o.maxAttackStep;
                bActive = o.bActive;
                bTime = o.bTime;
                delayTime = o.delayTime;
                haveCheckCanbeAttack = o.haveCheckCanbeAttack;
                isWaitEnter = o.isWaitEnter;
                isWaitActive = o.isWaitActive;
                if(o.curEntranceParam == null)
                {
                    curEntranceParam = null;
                }
                else
                {
                    if(curEntranceParam == null) curEntranceParam = new EntranceParam();
                    curEntranceParam.Overwrite(o.curEntranceParam);
                }
                if(o.m_eventCollection == null)
                {
                    m_eventCollection = null;
                }
                else
                {
                    if(m_eventCollection == null) m_eventCollection = new BornParamEventCollection();
                    m_eventCollection.Overwrite(o.m_eventCollection);
                }
                hasShowBossUI = o.hasShowBossUI;
                isInPickData = o.isInPickData;
                isHideOnBorn = o.isHideOnBorn;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion
    }
}
