/*
 * Runs the perfect dodge as a sequence of request flags. Other code sets the flags on the shared
 * AbilityData_PerfectDodge, and each Update handles them in a fixed order (start highlight, clear,
 * trigger perfect, trigger acting, skill end), clearing each flag it handles. A perfect trigger
 * applies effects, slows both sides, cuts the team's fast-move cooldowns and sets
 * CanTriggerActing. The next clear then makes the entity invulnerable and, when auto switch is on,
 * moves the skill to its success step within the same Update. OnEnd resets the data and turns
 * command submission back on.
 */
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_PerfectDodge : LSSkillAbility
    {
        private AbilityData_PerfectDodge m_data;

        private AbilityData_PerfectDodge data
        {
            get
            {
                // The ability data is fetched from Parent on first use and then cached. Overwrite
                // can replace the cache or set it to null.
                if(m_data == null)
                    m_data = Parent.GetSkillAbilityData<AbilityData_PerfectDodge>();
                return m_data;
            }
        }

        public override void Update()
        {
            // Nothing runs until PerfectDodgeData is set, and pending flags stay set until it is.
            if (data.PerfectDodgeData == null)
                return;
            if (data.IsToStart)
            {
                data.IsToStart = false;
                Parent.Visual.SetRendererMaterialLineAdjustColor(data.PerfectDodgeData.m_ccolor);
                Parent.Visual.SetRendererMaterialOutline(data.PerfectDodgeData.m_fOutline);
            }
            if (data.IsToClear)
            {
                data.IsToClear = false;
                // Only an earlier perfect trigger sets CanTriggerActing; without it, the clear
                // ends the dodge. With it, the entity becomes invulnerable, and under auto switch
                // the acting flag set here is handled further down in this same call.
                if (data.CanTriggerActing)
                {
                    data.IsPerfectDodgeStart = false;
                    Parent.GodComp.ForceSetGod(true);
                    if (data.PerfectDodgeData.m_bIsAutoSwitch)
                    {
                        data.IsToTriggerActing = true;
                    }
                }
                else
                {
                    OnEnd();
                }
            }
            if (data.IsToTriggerPerfect)
            {
                LSEntity attacker = Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerId, true);

                Parent.Behavior.ActiveSkillEffect(data.PerfectDodgeData.m_oBeAttackEffect);
                // The attacker may no longer be found. In that case only its slowdown is skipped;
                // the effect, the defender's slowdown and the cooldown cut still apply.
                if (attacker != null)
                    attacker.Behavior.SlowDown(data.PerfectDodgeData.m_nAttackerSlowDownTime, data.PerfectDodgeData.m_nAttackerSlowDownMut);

                Parent.Behavior.SlowDown(data.PerfectDodgeData.m_nDefenderSlowDownTime, data.PerfectDodgeData.m_nDefenderSlowDownMut);

                LSPlayerTeam playerTeam = Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent);
                if (playerTeam != null)
                    playerTeam.OnAllFastMoveSkillChangeCD(data.PerfectDodgeData.m_nSuccessReduceCd);

                data.IsToTriggerPerfect = false;
                data.CanTriggerActing = true;
                //逻辑完成，表现层历史遗留介时处理
                if (!data.PerfectDodgeData.m_bIsAutoSwitch)
                    Parent.Broadcast(DgMsgID.OnIDisableSubmitComand, true);
                if (data.PerfectDodgeData.m_oActingDarkScreen != null)
                    PlayDarkScreen(data.PerfectDodgeData.m_oActingDarkScreen);
                if (data.PerfectDodgeData.m_oActCameraShake != null)
                {
                    if (!Parent.IsInPredictControl())
                        GameFramework.LSSingleton<CameraManager>.Instance.ShakeCamera(data.PerfectDodgeData.m_oActCameraShake);
                }
                if (!Parent.IsInPredictControl())
                {
                    // Camera controls are sent only for the local player outside predict control.
                    // Sending them also sets IsControlCameraNew on the render ability data.
                    if (Parent.IsLocalPlayer && data.PerfectDodgeData.m_oActingCameraControls != null)
                    {
                        for (int i = 0; i < data.PerfectDodgeData.m_oActingCameraControls.Count; i++)
                        {
                            game.GameMessenger.Broadcast(DgMsgID.OnControlCamera, data.PerfectDodgeData.m_oActingCameraControls[i], Parent);
                        }
                        Parent.GetSkillAbilityData<LSSkillAbility_Render>().IsControlCameraNew = true;

                    }
                }
                if (data.PerfectDodgeData.m_oAttackBlurEffect != null)
                    GameFramework.LSSingleton<CameraManager>.Instance.DoCameraBlur(GameData.LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos), data.PerfectDodgeData.m_oAttackBlurEffect);
            }
            if (data.IsToTriggerActing)
            {
                Parent.BehaviorData.TargetList.Add(data.attackOwner);

                LSSkillLogicComponent logicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                // The current step and the next step are both set to the success index before
                // BM_TO_NEXT_STEP is sent. OnEnd, at the end of this block, clears the target list
                // only after that message has been processed.
                logicComponent.nAttackStep = data.PerfectDodgeData.m_nSuccessActIdex;
                logicComponent.NextStep = data.PerfectDodgeData.m_nSuccessActIdex;
                
                Parent.SkillLogic.ProcessMsg<bool>(BattleMsgID.BM_TO_NEXT_STEP,false);
                   
                Parent.Broadcast(DgMsgID.OnIDisableSubmitComand, false);
                if (Parent.Model != null) Parent.Model.ClearAnimSpeed();
                Parent.GodComp.ForceSetGod(false);
                data.IsToTriggerActing = false;
                OnEnd();
            }
            if (data.IsToDoOnSkillEnd)
            {
                // Ends the dodge first and then removes invulnerability, because OnEnd itself does
                // not change invulnerability.
                OnEnd();
                Parent.GodComp.ForceSetGod(false);
                data.IsToDoOnSkillEnd = false;
            }
        }

        public void OnEnd()
        {
            // Without PerfectDodgeData, OnEnd does nothing, so the target list and command state
            // stay as they are.
            if (data.PerfectDodgeData == null)
                return;
            data.Reset();
            Parent.BehaviorData.TargetList.Clear();
            Parent.Broadcast(DgMsgID.OnIDisableSubmitComand, false);
        }

        protected virtual void PlayDarkScreen(GameData.XplCommon.ActingDarkScreen actingDarkScreen)
        {
            // Screen darkening is only requested, and only outside predict control, by setting
            // flags on the screen-effects ability data. A non-dark entry asks for a clear; a dark
            // one stores the entry and asks for a start.
            if (Parent.IsInPredictControl())
                return;
            var abilityData = Parent.GetSkillAbilityData<AbilityData_ScreenEffects>();
            if (!actingDarkScreen.m_bDark)
            {
                abilityData.IsToClear = true;
            }
            else
            {
                abilityData.IsToStart = true;
                abilityData.actingDarkScreen = actingDarkScreen;
            }
        }

        public override void Overwrite(LSSkillAbility other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is SkillAbility_PerfectDodge)
            {
                var data = other as SkillAbility_PerfectDodge;
                // Copies the cached ability data from the other instance, creating a local object
                // when needed, or drops the cache when the source has none. In that case the next
                // read of data fetches it from Parent again.
                if (data.m_data == null) { m_data = null; }
                else { if (m_data == null) m_data = new AbilityData_PerfectDodge(); m_data.Overwrite(data.m_data); }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
