/*
 * Top-level entrance state for a monster. On init it subscribes to ActiveMonsterLeave and
 * registers the MonsWaitEnter, MonsWaitLeave, WaitActiveMonLeave and None children. After base
 * initialisation it starts in MonsWaitLeave, handing the init parameter and bornParamEvent over as
 * an object array. When ActiveMonsterLeave arrives, it switches to WaitActiveMonLeave and passes
 * the message object on.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterEntranceMainState : LSEntityEntranceState
    {
        public BornParamEventCollection bornParamEvent;

        #region constructor
        public LSMonsterEntranceMainState() : base()
        {
        }

        public LSMonsterEntranceMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        /// <summary>
        /// bornParamEvent must already be set when this runs, because its current value is what the
        /// MonsWaitLeave child receives. The object parameter goes to that child and is not passed
        /// to base.OnStateInit.
        /// </summary>
        protected override void OnStateInit(object parameter)
        {
            RegisterMsg<object>((int)DgMsgID.ActiveMonsterLeave, OnAcitveMonsLeave);

            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MonsWaitEnter, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MonsWaitLeave, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.WaitActiveMonLeave, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.None, this));

            base.OnStateInit();

            SetSubState((int)LSEntityEntranceStateType.MonsWaitLeave, new object[] { parameter, bornParamEvent });
        }
        protected override void OnUpdate()
        {
        }
        #endregion

        #region onMsg
        /// <summary>
        /// The message object, which the Enter state's broadcast fills with a BuddyID, is passed
        /// unchanged to the WaitActiveMonLeave child.
        /// </summary>
        public void OnAcitveMonsLeave(object obj)
        {
            GotoSubState((int)LSEntityEntranceStateType.WaitActiveMonLeave, new object[] { obj });
        }
        #endregion


        #region copy&clone
        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterEntranceMainState)
            {
                LSMonsterEntranceMainState o = other as LSMonsterEntranceMainState;
                // A null source clears the field. Otherwise the existing collection is reused,
                // created only when missing, and overwritten in place.
                if(o.bornParamEvent == null)
                {
                    bornParamEvent = null;
                }
                else
                {
                    if(bornParamEvent == null) bornParamEvent = new BornParamEventCollection();
                    bornParamEvent.Overwrite(o.bornParamEvent);
                }
            }
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion

    }
}
