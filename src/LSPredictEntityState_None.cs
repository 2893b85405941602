/*
 * An entity state that, when it begins, ends the parent's current acting if one is in progress.
 * Its Overwrite skips repeat visits through HasOverwrite, then runs the base copy followed by
 * Overwrite_Custom.
 */
using System;

using GData = GameData;

namespace BattleLogic
{
    public class LSPredictEntityState_None : LSEntityState
    {
        public LSPredictEntityState_None() : base()
        {
        }
        public LSPredictEntityState_None(LSGame game, Int32 stateid, LSState parent) :
                base(game, stateid, parent)
        {
        }
        protected override void OnStateBegin(object[] parameter)
        {
            // BehaviorData or CurActing may be null, and in that case nothing is ended.
            if (Parent.BehaviorData != null && Parent.BehaviorData.CurActing != null)
            {
                Parent.BehaviorData.CurActing.OnActingEnd();
            }
        }
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            if (other is LSPredictEntityState_None)
            {
                LSPredictEntityState_None otherObj = other as LSPredictEntityState_None;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
