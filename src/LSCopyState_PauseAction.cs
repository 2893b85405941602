/*
 * Runs the end-of-fight pause as a state. OnStateBegin reads an LSPauseActionParam from the first
 * parameter, arms two frame countdowns and applies the slowdown, the input lock and the optional
 * effect. OnUpdate counts both countdowns down once per call. When the halt countdown reaches
 * zero, OnHaltCameraEnd removes the effect, sends Finish_PauseCG to the parent and clears the
 * slowdown, while the UI countdown opens UIBattleEndCtrl on its own schedule.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// State that slows every entity of the main world (and of the shown world when prediction
    /// shows another), freezes input and optionally plays a screen effect when a fight ends, then
    /// restores speed after haltTotalTime frames and reports Finish_PauseCG upward.
    /// </summary>
    public class LSCopyState_PauseAction : LSCopyState
    {
        private LSPauseActionParam param;

        /// <summary>
        /// The halt lasts LS_FRAME_RATE * 2 OnUpdate calls; for example, 60 calls if LS_FRAME_RATE
        /// were 30.
        /// </summary>
        private readonly int haltTotalTime = LSDefine.LS_FRAME_RATE * 2;
        /// <summary>
        /// The end panel opens after LS_FRAME_RATE updates, halfway through the halt, when
        /// showUITip is set.
        /// </summary>
        private readonly int lateShowUITotalTime = LSDefine.LS_FRAME_RATE;

        private int haltTime = 0;
        private int lateShowUITime = 0;

        /// <summary>
        /// Passed as the ratio for the BossHaltCamera speed group in SlowAll; ClearAnimSpeed on
        /// that same group removes it without touching other groups.
        /// </summary>
        private readonly int slowSpeedRatio = 150;

        public LSCopyState_PauseAction(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (parameter != null && parameter.Length != 0)
            {
                param = (LSPauseActionParam)parameter[0];
            }

            // Both countdowns are rearmed on every entry, so entering the state again restarts the
            // full halt and the full UI delay.
            haltTime = haltTotalTime;
            lateShowUITime = lateShowUITotalTime;

            // Slow All: the speed drives the actings, so the main world is slowed, and the shown
            // world with it when prediction shows another one.
            SlowAll(game.Main_EntityWorld, true);
            if (game.Visual_EntityWorld != game.Main_EntityWorld)
                SlowAll(game.Visual_EntityWorld, true);
            // Skill timelines are stopped only in the shown world, not in the main world when the
            // two differ.
            game.Visual_EntityWorld.SkillTimeLineManager.StopTimeLine();

            if (game.GameDelegate.OnEndFightClock != null)
            {
                game.GameDelegate.OnEndFightClock();
            }

            // Hide Panel
            game.delegateStatic.OnHideAllPanel();

            //停止逻辑输入
            game.EnableInputCommand = false;

            //显示特效
            if (param.showScreenEffect)
            {
                OutScreenEff eff = new OutScreenEff();
                eff.bStart = true;
                var effs = SEffectPlay.Clear;
                if (param.hasBoss)
                {
                    effs.strEffectID = "EFF_eff_screeneffect_01";
                }
                else
                {
                    effs.strEffectID = "EFF_eff_screeneffect_05";
                }

                effs.bAutoActive = true;
                effs.flowType = default(FlowType);
                effs.RelatePos = new LVector3(0, 0, 0);
                effs.bAutoSwap = true;
                effs.bFollow = true;
                effs.strFollowObj = "Dummy_01";
                effs.bSlowByAni = true;
                effs.bNeedFaceRight = false;
                eff.listEffect = new List<SEffectPlay>();
                eff.listEffect.Add(effs);

                Broadcast(DgMsgID.ID_NtfClientPlayEff, eff);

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

            // haltTime is decremented before the test, so OnHaltCameraEnd runs on the
            // haltTotalTime-th update. Because haltTime then stays at 0, it does not run again
            // until the state begins anew.
            if (haltTime > 0)
            {
                haltTime--;

                if (haltTime <= 0)
                {
                    haltTime = 0;
                    OnHaltCameraEnd();
                }
            }

            // The UI countdown runs in the same update but apart from the halt, so the panel opens
            // before the halt ends. When showUITip is false, the panel never opens from this
            // state.
            if (param.showUITip)
            {
                if (lateShowUITime > 0)
                {
                    lateShowUITime--;

                    if (lateShowUITime <= 0)
                    {
                        lateShowUITime = 0;

                        // Show UI
                        Broadcast<string, object>(DgMsgID.ShowPanel, typeof(UIBattleEndCtrl).Name, param.type);
                    }
                }
            }
        }

        private void OnHaltCameraEnd()
        {
            if (param.showScreenEffect)
            {
                // Hide Effect
                Broadcast(DgMsgID.RemoveEffect);

                LSSingleton<CameraManager>.Instance.CloseCamera2DShowHero();
            }

            // The finish message goes up before speeds are restored, within the same update.
            ThrowMsg_Up(LSGameStateCG_Messages.Finish_PauseCG, param);

            // Unslow All
            SlowAll(game.Main_EntityWorld, false);
            // The two worlds are compared again here rather than remembered from OnStateBegin, so
            // the shown world is unslowed only if it differs from the main world at this moment.
            if (game.Visual_EntityWorld != game.Main_EntityWorld)
                SlowAll(game.Visual_EntityWorld, false);
        }

        private void SlowAll(LSEntityWorld world, bool slow)
        {
            // Only entities in the collection at the time of the call are touched. An entity
            // created during the halt is not slowed, and the clear at the end is applied to
            // whatever entities exist then.
            List<LSEntity> lst = world.EntityCollection.EntityList;
            for (int i = 0; i < lst.Count; i++)
            {
                LSEntity entity = lst[i];
                if (slow)
                    entity.Model.ModifyAnimSpeed((int)FreezeModifySpeedGroupType.BossHaltCamera, slowSpeedRatio);
                else
                    entity.Model.ClearAnimSpeed((int)FreezeModifySpeedGroupType.BossHaltCamera);
            }
        }
    }
}
