/*
 * Holds the stand-alone copy's sub-states and switches between them on messages. It starts in PvM
 * normal. An enemy break goes to the break state with the boss and returns to normal when it ends.
 * Game over, slow-camera end, end-showing end and copy-over leave each step toward the score
 * state. An active scenario sets a flag that sends any game over straight to score.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 副本状态机（MainState）
    /// </summary>
    public class LSStandAloneCopyMainState : LSState
    {
        /// <summary>
        /// Mirrors the last OnScenarioActive value; while true, GameOver skips copy-over and slow
        /// camera and goes straight to score.
        /// </summary>
        private bool switchToScoreState = false;

        public LSStandAloneCopyMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_NORMAL, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_STANDALONE_SCORE, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_ENEMYBREAK, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_COPYOVER, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_ENDSHOWING, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));

            base.OnStateInit();

            SetSubState((int)StateType.CST_PVM_NORMAL);
            RegisterMsg<LSEntity>((int)DgMsgID.EnemyBreakStart, OnEnemyBreak);
            RegisterMsg((int)DgMsgID.EnemyBreakEnd, OnEnemyBreakEnd);
            RegisterMsg((int)DgMsgID.EndShowingEnd, OnEndShowingEnd);
            RegisterMsg((int)DgMsgID.CopyOverLeaveEnd, OnCopyOverLeaveEnd);
            // The handler type takes two entities, so this binds the two-parameter OnGameOver
            // overload.
            RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.GameOver, OnGameOver);
            RegisterMsg((int)DgMsgID.SlowCameraEnd, OnSlowCameraEnd);
            RegisterMsg<bool>((int)DgMsgID.OnScenarioActive, OnScenarioActive);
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

        public void OnEnemyBreak(LSEntity boss)
        {
            // The boss entity is handed on to the break sub-state.
            GotoSubState((int)StateType.CST_PVM_ENEMYBREAK, boss);
        }

        public void OnEnemyBreakEnd()
        {
            // Passes true along to the normal sub-state, unlike the initial entry.
            GotoSubState((int)StateType.CST_PVM_NORMAL, true);
        }

        public void OnEndShowingEnd()
        {
            GotoSubState((int)StateType.CST_PVM_COPYOVER);
        }

        /// <summary>
        /// Choice order: the scenario flag first, then a non-null boss, which goes to copy-over
        /// with that boss, else slow camera. For example, a null boss with no scenario goes to slow
        /// camera, which later ends in score.
        /// </summary>
        public void OnGameOver(LSEntity deadBoss)
        {
            if (switchToScoreState == true)
            {
                GotoSubState((int)StateType.CST_STANDALONE_SCORE);
            }
            else if (deadBoss != null)
            {
                GotoSubState((int)StateType.CST_PVM_COPYOVER, deadBoss);
            }
            else
            {
                GotoSubState((int)StateType.CST_SLOWCAMERA);
            }
        }

        /// <summary>
        /// Same choice as the one-argument overload, but also passes the attacker to copy-over.
        /// </summary>
        public void OnGameOver(LSEntity deadBoss, LSEntity attacker)
        {
            if (switchToScoreState == true)
            {
                GotoSubState((int)StateType.CST_STANDALONE_SCORE);
            }
            else if (deadBoss != null)
            {
                GotoSubState((int)StateType.CST_PVM_COPYOVER, deadBoss, attacker);
            }
            else
            {
                GotoSubState((int)StateType.CST_SLOWCAMERA);
            }
        }

        public void OnSlowCameraEnd()
        {
            GotoSubState((int)StateType.CST_STANDALONE_SCORE);
        }

        public void OnCopyOverLeaveEnd()
        {
            GotoSubState((int)StateType.CST_STANDALONE_SCORE);
        }

        /// <summary>
        /// Does not switch sub-state itself; it only changes where a later GameOver goes.
        /// </summary>
        public void OnScenarioActive(bool active)
        {
            switchToScoreState = active;
            SetDoEventReturnFlag(false);
        }

        public override void Overwrite(LSState other)
        {
            //为了逻辑效率的优化，需要在客户端进行高频Update的逻辑体赋值需要注意，要
            //么将数据保持一致要么只赋值中低频Update的逻辑体，未赋值的逻辑体和MonoBehaviour一起维护
            //目前客户端已经对此进行了显示层和逻辑层分离，所以以下不会有影响
            if (HasOverwrite(this))
                return;

            // Copies only the scenario flag, the sole field of its own.
            if (other is LSStandAloneCopyMainState)
            {
                var otherState = other as LSStandAloneCopyMainState;
                this.switchToScoreState = otherState.switchToScoreState;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }//end of class
}//end of namespace
