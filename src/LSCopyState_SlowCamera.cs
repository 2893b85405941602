/*
 * Slows every entity's animation for a fixed number of updates, stops the fight clock and turns
 * off input commands. When a boss entity is passed in, it also plays a full-screen effect and
 * starts the hero camera. When the countdown ends it undoes the boss effect and camera, reports
 * StateComplete to its parent and clears the slowdown.
 */
using GameData;
using System.Collections.Generic;
using libLockstep;
using UnityEngine;
namespace BattleLogic
{
    public class LSCopyState_SlowCamera : LSCopyState
    {
        /// <summary>
        /// Length of the slowdown in OnUpdate calls, and the ratio passed to ModifyAnimSpeed for
        /// every model.
        /// </summary>
        private readonly int slowTotalTime = 75;
        private readonly int slowSpeedRatio = 150;
        private int slowTimeAdds = 0;

        private LSEntity bossEntity = null;
        private LSEntity killBossEntity = null;
        public LSCopyState_SlowCamera(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }
        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        /// <summary>
        /// Parameter 0 is the boss entity and parameter 1 the entity that killed it; if either is
        /// missing or null, its field stays null for this run.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            this.bossEntity = null;
            this.killBossEntity = null;
            if(parameter != null && parameter.Length > 0 && parameter[0] != null)
            {
                this.bossEntity = (LSEntity)parameter[0];
            }
            if (parameter != null && parameter.Length > 1 && parameter[1] != null)
            {
                this.killBossEntity = (LSEntity)parameter[1];
            }
            // Arming the countdown here lets OnUpdate end the state after 75 updates.
            slowTimeAdds = slowTotalTime;
            List<LSEntity> entityList = game.Visual_EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (entity.Model != null)
                {
                    // ClearAnimSpeed uses the same first argument, 5, at the end, so the two calls
                    // must keep matching.
                    entity.Model.ModifyAnimSpeed(5, slowSpeedRatio);
                }
            }
            if (game.GameDelegate.OnEndFightClock != null)
            {
                game.GameDelegate.OnEndFightClock();
            }
            this.game.EnableInputCommand = false;
            // The effect and hero camera start only when there is a boss. OnSlowCameraEnd checks
            // the same field before stopping them, so start and stop stay paired.
            if (this.bossEntity !=null)
            {
                OutScreenEff outeff = new OutScreenEff();
                outeff.bStart = true;
                SEffectPlay data = SEffectPlay.Clear;
                data.strEffectID = "EFF_eff_screeneffect_01";
                data.bAutoActive = true;
                data.flowType = FlowType.FT_End;
                data.RelatePos = new LVector3(0, 0, 0);
                data.bAutoSwap = true;
                data.bFollow = true;
                data.strFollowObj = "Dummy_01";
                data.bSlowByAni = true;
                data.bNeedFaceRight = false;
                outeff.listEffect = new List<SEffectPlay>();
                outeff.listEffect.Add(data);
                this.Broadcast(DgMsgID.DM_OUTSCREEN_EFF, outeff);

                LSSingleton<CameraManager>.Instance.StartCamera2DShowHero();
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Counts 75 down to 0 and calls OnSlowCameraEnd exactly once; at 0 the guard stops it
            // from firing again.
            if(slowTimeAdds > 0)
            {
                slowTimeAdds--;
                if(slowTimeAdds<=0)
                {
                    slowTimeAdds = 0;
                    OnSlowCameraEnd();
                }
            }
        }

        private void OnSlowCameraEnd()
        {
            if (this.bossEntity != null)
            {
                this.Broadcast(DgMsgID.DM_OUTSCREEN_EFFFINISH);
                LSSingleton<CameraManager>.Instance.CloseCamera2DShowHero();
            }
            ThrowMsg_Up(DgMsgID.StateComplete);
            List<LSEntity> entityList = game.Visual_EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (entity.Model != null)
                    entity.Model.ClearAnimSpeed(5);
            }
        }
    }
}
