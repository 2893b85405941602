/*
 * Runs an entity's death while on the ground. On entry it makes the entity invulnerable and marks
 * it dead. It then either plays a two-step death acting or, for other death types, plays the death
 * effect and destroys the entity at once. The animation-end callback advances from step Dead_01 to
 * Dead_02. Once Dead_02 ends, a character whose team can help revive it moves to sub-state 52;
 * otherwise the death effect is shown. A PlayerOnGround message stops physical translation, and
 * Overwrite copies the two own flags before the base state.
 */
namespace BattleLogic
{
    using System;
    using DeepCopy;
    using libLockstep;
    using GameData;
    [Snapshot]
    public class LSEntityState_GroundDeath : LSEntityState_Death
    {
        #region State Filed
        /// <summary>
        /// Guards OnAnimateEnd so the Dead_02 outcome (revive sub-state or death effect) runs only
        /// once; OnStateBegin re-arms it on every entry.
        /// </summary>
        bool bCheckAnimateEnd = true;
        /// <summary>
        /// Set on each entry from whether the game state type is PractiseVsAsync, and carried
        /// across snapshots by Overwrite.
        /// </summary>
        bool isInAsyncPvP = false;
        #endregion
        #region State Action
        public LSEntityState_GroundDeath() : base()
        {
        }

        public LSEntityState_GroundDeath(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)MsgType.PlayerOnGround,OnDropOnGround);
        }
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            isInAsyncPvP = game.GameModel.CurGameStateType == GameStateType.PractiseVsAsync;
            
            Parent.GetComponent<LSGodComp>().ForceSetGod(true);
            Parent.Attribute.DeathORAliveFlag = eDeathORAlive.Dead;
            if (Parent.HudComp != null)
            {
                Parent.HudComp.HideSliAnger();
            }
            Parent.Audio.PlayDeadVoc();            
            DeadType dt = DeadType.Normal;
            hitBack = false;
            // parameter[0] must be a bool. When it is true, parameter[1] is the DeadType; when
            // false, an optional parameter[1] is the hit-back flag. For example {false, true}
            // keeps DeadType.Normal and selects the Back_Deadly acting.
            bool isSpecial = (bool)parameter[0];
            if(isSpecial)
                dt = (DeadType)parameter[1];
			else
			{
				if(parameter.Length > 1)
				{
					hitBack = (bool)parameter[1];
				}
			}
			// Only Normal and SpecialAir play the death acting and slide; every other type goes
			// straight to the death effect and Destroy.
			if(dt == DeadType.Normal || dt == DeadType.SpecialAir)  //至死状态
			{
				if(!hitBack)
				{
                    beHitEntityActingData = Parent.BehaviorData.GetBeHitActing("DeadNormal");
				}
				else
				{
                    beHitEntityActingData = Parent.BehaviorData.GetBeHitActing("Back_Deadly");
				}
				// A missing acting is only logged, and no death animation is started in that case.
				if(beHitEntityActingData == null)
				{
					string errorStr = hitBack == false ? "DeadNormal" : "Back_Deadly";
					LSLog.LogErrorEmphasis("Error : Not Find BeHitActing " + errorStr +"  BuddyId:"+Parent.BuddyID);  //看是否加载了对应的bct表
				}
				else
				{
                    data.CurStep = "Dead_01";
                    // If Dead_01 cannot be played, Dead_02 is played directly and recorded as the
                    // step, so OnAnimateEnd goes straight to the second stage.
                    if(!Behavior.PlayBehitActingAnim(data.CurStep, beHitEntityActingData,hitBack))
                    {
                        Behavior.PlayBehitActingAnim("Dead_02",beHitEntityActingData,hitBack);
                        data.CurStep = "Dead_02";
                    }
				}
                Parent.Transform.StartSliding(100000/Config.FRAME_RATE);//100000m/s
            }
            else  // 死亡特效
            {
                if(!Parent.BehaviorData.IsSoliderMatrix)Parent.EffectVisual.PlayDeadEffect();
                Parent.Destroy();
            }

			//清除禁锢BehaviorData
			BehaviorData_Restricted restrictedData = Parent.BehaviorData.GetBehaviorData< BehaviorData_Restricted>((int)eBehaviorDataType.Restricted);
			// Any restriction on the entity is cleared, and animation speed is cleared on every
			// layer below eAnimateLayer.MAX.
			if(restrictedData != null)
			{
				restrictedData.ClearRestricted();
			}
			if(Parent.Model != null)
			{
                for (int i = 0; i < (int)eAnimateLayer.MAX; i++)
				{
					Parent.Model.ClearAnimSpeed(i);
				}				
			}
            bCheckAnimateEnd = true;
            Broadcast(DgMsgID.EntityDead);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            UpdateBoyDeadFlash();
        }
        
        public override void OnAnimateEnd(string strName)
        {
            if(bCheckAnimateEnd)
            {
                if(!String.IsNullOrEmpty(data.CurStep))
                {
                    // The end of stage one starts Dead_02, and the end of stage two decides
                    // between revive and the death effect.
                    if(data.CurStep.Equals("Dead_01"))//死亡第一阶段
                    {
                        PlayBehitActingAnim("Dead_02",false,false);
                    }         
                    if(data.CurStep.Equals("Dead_02")) //死亡二阶段
                    {
                        bCheckAnimateEnd = false;
                        // Only characters are checked for revive; any other entity shows the death
                        // effect here.
                        if(Parent.IsCharacter && CheckCanHelpRevive())//检查队友是否可以帮助复活
                        {
                            Parent.Behavior.StateMain.GotoSubState(52,new object[]{hitBack});
                        }else
                        {
                            ShowDeathEffect();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the team manager and the entity's team found by seat both exist, the team
        /// allows revive, the entity's command is not lost and no other player of its team has
        /// given up. Any missing piece gives false.
        /// </summary>
        private bool CheckCanHelpRevive()
        {
            var teamMgr = Parent.EntityWorld.PlayerTeamManager;
            if(teamMgr != null)
            {
                var memberTeam = teamMgr.GetTeamBySeatInAllyTeams((ushort)Parent.SeatIndex);
                if(memberTeam != null)
                {
                    return memberTeam.CheckCanHelpRevive()
                            && !Parent.CommandLostComp.isLost 
                            && !Parent.EntityWorld.PlayerTeamManager.IsMyTeamOtherPlayerGiveUp(memberTeam.PlayerGuid);
                }
            }
            return false;
        }
        
        public void OnDropOnGround()
        {
            Parent.Transform.StopPhysicalTranslate();
        }

        #endregion

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            // The own fields are copied only from another ground-death state; the base and custom
            // overwrites run for any source.
            if (other is LSEntityState_GroundDeath)
            {
                var source = other as LSEntityState_GroundDeath;
                this.bCheckAnimateEnd = source.bCheckAnimateEnd;
                this.isInAsyncPvP = source.isInAsyncPvP;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
            
        }
        
    }
}
