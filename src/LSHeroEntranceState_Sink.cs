/*
 * Sinks a hero into the ground. On begin it drops the camera target, hides the shadow and HUD,
 * records the current frame and plays a scene effect at the entity's position. Once more than 30
 * frames have passed, OnUpdate switches the behavior to Slink a single time. It then lowers the
 * entity by 80 units on every update until y falls below -2000, after which it dispatches
 * msg_ReadyToDie to itself. OnStateEnd stops the effect.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroEntranceState_Sink : LSEntityEntranceState
    {
        private LSEffect effect;
        /// <summary>
        /// Frame at which the state began. After the Slink switch it is set to 0, which marks the
        /// switch as done and keeps the 30-frame test passing on later updates.
        /// </summary>
        private int startTime;

        public LSHeroEntranceState_Sink()
        {
        }
        public LSHeroEntranceState_Sink(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {

        }

        protected override void OnStateBegin(object[] parameter)
        {
            LSSingleton<CameraManager>.Instance.SetCameraTarget(null);

            Parent.ShadowComp.SetRender(false);
            Parent.HudComp.SetHudActive(false);

            startTime = Parent.EntityWorld.GetFrameIndex();
            effect = AbstractVisual.LSEffectVisual.PlaySceneEffect("EFF_dilie",
                Parent, Parent.Transform.Pos, true, true);
        }

        protected override void OnUpdate()
        {
            if (!(Parent.EntityWorld.GetFrameIndex() - startTime > 30))
                return;
            if (startTime != 0)
            {
                startTime = 0;
                Parent.Behavior.GotoSubState(LSEntityStateType.Slink, 0L, 0L, 0L);
                if (Parent != null && Parent.IsCharacter)
                {
                    Parent.Visual.SetHeightClipByPos();
                    Parent.Visual.IsSlink = true;
                }

            }

            // Starting from y = 0, the 26th drop reaches -2080, the first value below -2000. The
            // message is then sent again on each later update for as long as the state lasts.
            LSVector pos = Parent.Transform.Pos;
            pos.y -= 80;
            Parent.Transform.SetPos(pos);

            if (pos.y < -2000)
            {
                Parent.ProcessMsg(BuffMsg.msg_ReadyToDie, MsgDispatchDir.DispatchSelf);
            }
        }

        protected override void OnStateEnd()
        {
            if (effect != null)
            {
                effect.Stop();
                effect = null;
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroEntranceState_Sink)
            {
                LSHeroEntranceState_Sink o = other as LSHeroEntranceState_Sink;
                // Only the start frame is copied; the effect handle is not.
                startTime = o.startTime;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
