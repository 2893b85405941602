/*
 * Keeps an entity idle. On entry it clears the attack target and attacker ids and sends an
 * airborne character to Fall. Otherwise it resets the idle counter and settles one pending action
 * (stun, push-map wait, counter attack, pit self-kill) or plays the Idle acting. Each update
 * advances the idle counter. When the counter reaches the relax time, a character plays the Act2
 * relax animation, followed by Act3 when Act2 ends, unless a scenario or a non-move sub-state
 * blocks it. Attack and Dodge keys and a non-zero direction switch to the Attack, Roll and Move
 * brother states.
 */
namespace BattleLogic
{
    using DeepCopy;
    using GameData;

    [Snapshot]
    public class LSEntityState_Idle : LSEntityState
    {
        #region State Field
        /// <summary>
        /// Holds CurIdleTime. It is taken from the behaviour data at init and again from the
        /// component data on each grounded entry.
        /// </summary>
        private BehaviorDataState behaviorDataState;
        
        protected XplActTemplate.StructActTemplate acting;
        [IgnoreSnapshot]
        protected string idleActName = "Idle";
        [IgnoreSnapshot]
        protected string idleRelax1 = "Act2";
        [IgnoreSnapshot]
        protected string idleRelax2 = "Act3";
        /// <summary>
        /// Number of updates spent standing before the relax animation: 3 × LS_FRAME_RATE. OnUpdate
        /// tests for equality, so it fires once per idle period and again only after CurIdleTime is
        /// reset on re-entry.
        /// </summary>
        [IgnoreSnapshot]
        private int PlayRelaxActTime = 3 * LSDefine.LS_FRAME_RATE;
        #endregion
        #region State Action
        public LSEntityState_Idle() : base()
        {
        }
        public LSEntityState_Idle(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // The idle time counts in the entity's behaviour data from the first update, also for a
            // sub-class whose begin does not run this one's (the pit's idle).
            this.behaviorDataState = BehaviorData.BehaviorDataState;
            RegisterMsg<InputKeyDefine>((int)MsgType.KeyDown, OnKeyDown);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            Behavior.BehaviorData.attackTargetBuddyId = 0;
            Behavior.BehaviorData.behitAttackerId = 0;
            // An airborne character never idles here; it is switched to Fall and the rest of the
            // begin is skipped.
            if(Parent.IsCharacter && Parent.Transform.InAir)
            {
                Behavior.StateMain.GotoSubState((int)(eLSEntityStateType.Fall));
            }
            else
            {
                this.behaviorDataState = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).BehaviorDataState;
                if (Parent.IsLocalPlayer)
                {
                    if(this.game.lsFramework != null && this.game.lsFramework.GameInput != null)
                        this.game.lsFramework.GameInput.angleChanged = true;
                }
                this.behaviorDataState.CurIdleTime = 0;
                base.OnStateBegin(parameter);
                if (Parent.GravityComp != null)
                    Parent.GravityComp.OnClearFloatValue();
                // The Act2 and Act3 symbols are resolved to animation names, which OnAnimateEnd
                // compares against. Without an Idle acting the begin returns here, leaving the
                // transform, protection and pending flags as they were.
                acting = BehaviorData.GetActiveActing("Idle");
                if (acting != null)
                {
                    idleRelax1 = BehaviorData.GetActingAnimNameBySymbol("Act2", acting);
                    idleRelax2 = BehaviorData.GetActingAnimNameBySymbol("Act3", acting);
                }
                else
                    return;

                if (Parent.Transform != null)
                {
                    Parent.Transform.StopPhysicalTranslate();
                    Parent.Transform.FaceFront = true;
                }
                if (Parent.CountProtectComp != null)
                    Parent.CountProtectComp.SetProtect(false);

                // Only the first matching pending case runs. A waiting counter attack that fails
                // falls through to the pit and idle checks, for example when the counter skill is
                // missing.
                if(Behavior.Stun)
                {
                    Behavior.DoDizzyAction();
                }                
                else if(Behavior.StateMain.WaitEnterPushMap)
                {
                    Behavior.StateMain.WaitEnterPushMap = false;
                }
                else if(Behavior.StateMain.WaitDoCounterAttack && DoCounterAttack())
                {
                    Behavior.StateMain.WaitDoCounterAttack = false;
                }
                else if(Behavior.StateMain.PitKillSelf)
                {
                    //不播放idle动作
                }
                else
                {                    
                    // With PitEnableIdle off, no idle acting is started.
                    if (!Parent.BehaviorData.PitEnableIdle)
                        return;

                    DoIdle();
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            behaviorDataState.CurIdleTime++;
            
            //长时间站立播放等待动作
            if(behaviorDataState.CurIdleTime == PlayRelaxActTime && Parent.IsCharacter && idleRelax1 != null)
            {
                // When relaxing is blocked, the plain Idle acting is replayed instead. The counter
                // keeps growing past the relax time, so the relax is not retried in this idle
                // period.
                if (CheckCanRelex())
                    Behavior.PlayActiveActingAnim("Act2", acting);
                else
                {
                    this.DoIdle();
                }
            }
        }

        public override void OnAnimateEnd(string strName)
        {
            //播放完第一个动作继续播放
            if(idleRelax1 != null && idleRelax1 == strName)
            {
                // Reached only after the Act2 animation finishes. Act3 follows, or Idle again if
                // relaxing has become blocked meanwhile.
                if (CheckCanRelex())
                    Behavior.PlayActiveActingAnim("Act3", acting);
                else
                {
                    this.DoIdle();
                }
            }
        }

        /// <summary>
        /// Blocks relaxing during an active scenario, or while the entrance state's current
        /// sub-state is anything other than MoveControl. With no entrance sub-state it allows
        /// relaxing.
        /// </summary>
        private bool CheckCanRelex()
        {
            bool inScene = game.scenarioManager.IsScenarioActive();
            bool inSkillSubState = Parent.Behavior.StateEntrance.CurSubState != null && Parent.Behavior.StateEntrance.CurSubState.StateID != (int)eLSEntityStateType.MoveControl;
            if (inScene || inSkillSubState)
                return false;
            return true;
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            if(InputKeyDefine.Attack == input)
                GotoBrotherState((int)eLSEntityStateType.Attack);
            else if(InputKeyDefine.Dodge == input)
                GotoBrotherState((int)eLSEntityStateType.Roll);
        }
        public override void DirectInput(LSVector dir, bool bIsRun)
        {
            // Zero input or a halted behaviour keeps the entity idle.
            if (dir != LSVector.Zero && !Parent.Behavior.Halt)//设定方向向量朝向.
            {
                GotoBrotherState((int)eLSEntityStateType.Move, new object[] { dir });
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        #endregion

        /// <summary>
        /// Clears the pending flag first, so a failed attempt is not retried. It returns false
        /// inside a scenario, for a dead entity, without a skill component or skill, or when the
        /// shock-or-counter skill is of kind Counter. Otherwise the result of the skill request
        /// decides.
        /// </summary>
        private bool DoCounterAttack()
        {
            Behavior.StateMain.WaitDoCounterAttack = false;
            if(game.scenarioManager.CurScenario.bInScenario)  //过场中会取消调整反击
                return false;
            if(!Parent.Attribute.IsAlive)
                return false;
            if(Parent.LsSkill == null)
                return false;
            int counterSkillID = Parent.LsSkill.GetShockOrCounterID();
            var skill = Parent.LsSkill.GetSkill(counterSkillID);
            if(skill == null)
                return false;
            if(skill.GetSkillKind() == eSkillKind.Counter)
                return false;
            return Parent.LsSkill.RequestUseSkill(counterSkillID, true, false, true,false);
        }
        
        private void DoIdle()
        {
            if (acting != null)
            {
                Behavior.PlayAct(acting, false, 0, false);
            }
        }
        
        #region Snapshot Interface
        /// <summary>
        /// behaviorDataState is copied into this state's own instance, created when missing, rather
        /// than taking the source's reference. acting is assigned directly, and the
        /// [IgnoreSnapshot] name and timing fields are left as they are.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if(other is LSEntityState_Idle)
            {
                var source = other as LSEntityState_Idle;
                if (source.behaviorDataState == null)
                {
                    behaviorDataState = null;
                }
                else
                {
                    if (behaviorDataState == null)
                        behaviorDataState = new BehaviorDataState();
                    behaviorDataState.Overwrite(source.behaviorDataState);
                }
                this.acting = source.acting;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
            
        }
        #endregion
    }
}
