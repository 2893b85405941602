/*
 * Drives the PvP copy's end sequence as a chain of sub-states. It starts in normal; a GameOver
 * message moves it to the slow camera, SlowCameraEnd to the end showing, and EndShowingEnd to the
 * score state. GameOver comes from LSPVPScene_Normal and EndShowingEnd from
 * LSPvpCopyState_EndShowing, and each message just selects the next sub-state.
 */
using GameData;

namespace BattleLogic
{
    public class LSPvpCopyMainState : LSState
    {
        public LSPvpCopyMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVP_NORMAL, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVP_ENDSHOWING, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVP_SCORE, this));
            base.OnStateInit();

            SetSubState((int)StateType.CST_PVP_NORMAL);
            // Each handler takes one step forward; none of them returns to normal.
            RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.GameOver, OnGameOver);
            RegisterMsg((int)DgMsgID.SlowCameraEnd, OnSlowCameraEnd);
            RegisterMsg((int)DgMsgID.EndShowingEnd, OnEndShowingEnd);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Both arguments are ignored; any GameOver moves to the slow camera, even a repeated one.
        /// </summary>
        public void OnGameOver(LSEntity DeadTag = null, object args = null)
        {
            GotoSubState((int)StateType.CST_SLOWCAMERA);
        }

        public void OnSlowCameraEnd()
        {
            GotoSubState((int)StateType.CST_PVP_ENDSHOWING);
        }

        public void OnEndShowingEnd()
        {
            GotoSubState((int)StateType.CST_PVP_SCORE);
        }

        /// <summary>
        /// No fields of its own, so only the base and Overwrite_Custom copy anything.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            //为了逻辑效率的优化，需要在客户端进行高频Update的逻辑体赋值需要注意，要
            //么将数据保持一致要么只赋值中低频Update的逻辑体，未赋值的逻辑体和MonoBehaviour一起维护
            //目前客户端已经对此进行了显示层和逻辑层分离，所以以下不会有影响
            if (HasOverwrite(this))
                return;

            if (other is LSPvpCopyMainState)
            {
                var otherState = other as LSPvpCopyMainState;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
