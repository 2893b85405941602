/*
 * Ends a commander's entrance by killing it as soon as the state is entered. parameter[0], when
 * present and not null, is passed to DoDead as the killing entity. A true second parameter selects
 * DeadAboveAirLand, and a false or missing one selects NomalEntranceDead.
 */
using BattleLogic;
using GameData;
using DeepCopy;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSCommanderEntranceState_ActiveFinish : LSEntityEntranceState
    {
        public LSCommanderEntranceState_ActiveFinish()
        {

        }

        public LSCommanderEntranceState_ActiveFinish(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            LSEntity eventDeadSelf = null;
            if (parameter != null && parameter[0] != null)
            {
                eventDeadSelf = (LSEntity)parameter[0];
            }
            Boolean bForceAirLand = false;
            // The flag is read only when a second parameter was passed, as the active state does
            // after success or failure.
            if (parameter.Length >= 2)
            {
                bForceAirLand = (Boolean)parameter[1];
            }
            if (bForceAirLand)
                Parent.Behavior.DoDead(DeadType.DeadAboveAirLand, eventDeadSelf);
            else
                Parent.Behavior.DoDead(DeadType.NomalEntranceDead, eventDeadSelf);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSCommanderEntranceState_ActiveFinish)
            {
                LSCommanderEntranceState_ActiveFinish s =other as LSCommanderEntranceState_ActiveFinish;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
