/*
 * Shows a jump point's closed look. At init it reads the entity's JumpPointTplData and, if a close
 * effect ID is set, plays that scene effect at the entity's position and keeps it disabled. Each
 * begin re-enables the effect and plays the daiji_01 animation when a model is present, and each
 * end hides the effect. On destroy, SetSelf(false) and SetKeepTime(1) are called on its
 * EffectPlayer.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSJumpPoint_Close : LSEntityState
    {
        private LSEffect effectClose;

        public LSJumpPoint_Close()
        {

        }
        public LSJumpPoint_Close(LSGame game, int stateid, LSState parent)
        : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            
            // The parent's template must be a JumpPointTplData; any other template type makes the
            // as-cast return null.
            var jumpData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as JumpPointTplData;
            var pos = Parent.Transform.Pos;
            if (!string.IsNullOrEmpty(jumpData.strCloseEffID))
            {
                // The effect is created once per state object and reused by every later begin.
                effectClose = AbstractVisual.LSEffectVisual.PlaySceneEffect(jumpData.strCloseEffID, Parent, pos, true, true);
                effectClose.SetPreEnabel(false, false);
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (effectClose != null)
            {
                effectClose.SetEnable(true);
                effectClose.SetPreEnabel(true);
            }

            if (Parent.Model != null)
            {
                Parent.Behavior.PlayAnim("daiji_01", 1000, false);
            }
        }

        protected override void OnStateEnd()
        {
            // The effect is hidden when the state ends; OnStateDestroy releases it.
            if (effectClose != null)
                effectClose.SetEnable(false);
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected override void OnStateDestroy()
        {
            if (effectClose != null)
            {
                // The effect is expected to be an AbstractVisual.EffectPlayer; the as-cast gives
                // null otherwise.
                var effect = effectClose as AbstractVisual.EffectPlayer;
                effect.SetSelf(false);
                effect.SetKeepTime(1);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSJumpPoint_Close)
            {
                // effectClose is not part of the snapshot copy.
                LSJumpPoint_Close o = other as LSJumpPoint_Close;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
