/*
 * Holds a commander's entrance action list, received as the init parameter. It adds the waiting,
 * finish and None entrance sub-states, and listens for the CActEntNow message. When that message
 * arrives, it hands the action list to the CommanderActive sub-state, unless the waiting sub-state
 * is current. Overwrite copies the list and inherited state from another instance for snapshots.
 */
using BattleLogic;
using DeepCopy;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSCommanderEntranceMainState : LSEntityEntranceState
    {
        private List<GameData.EntranceParam> lstAction;

        public LSCommanderEntranceMainState()
        {

        }

        public LSCommanderEntranceMainState(LSGame game, int stateid, LSState parent  , LSBehavior baseAction)
            : base(game, stateid, parent , baseAction)
        {
        }

        protected override void OnStateInit(object parameter)
        {
            // The parameter must be a List<EntranceParam>; the same reference is passed on to the
            // active sub-state later.
            lstAction = (List<GameData.EntranceParam>)parameter;
            RegisterMsg(RegisterMessageType.CActEntNow, OnAcitveMonsEnter);

            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.CommanderWaitActive, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.CommanderActiveFinish, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.None, this));
            
            base.OnStateInit();
        }

        protected override void OnUpdate()
        {

        }

        public void OnAcitveMonsEnter()
        {
            // The switch happens only when the current child is not CommanderWaitActive; otherwise
            // the message is ignored.
            if (GetCurrentChildStateID() != LSEntityEntranceStateType.CommanderWaitActive) GotoSubState((int)LSEntityEntranceStateType.CommanderActive, lstAction);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSCommanderEntranceMainState)
            {
                LSCommanderEntranceMainState s =other as LSCommanderEntranceMainState;
                // A null source list clears this one. Otherwise the existing or new list is filled
                // through GameDataExtension.Overwrite rather than sharing the other's list.
                if (s.lstAction == null)
                {
                    lstAction = null;
                }
                else
                {
                    if (lstAction == null) lstAction = new List<GameData.EntranceParam>();
                    GameData.GameDataExtension.Overwrite(lstAction, s.lstAction);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
