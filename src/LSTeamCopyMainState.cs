/*
 * Root state machine of a team copy. It adds normal, score, enemy-break, slow-camera and
 * end-showing sub-states, enters CST_IDLE and registers copy messages that drive transitions. Game
 * over schedules all AI off for the next frame and moves to the slow-motion state with the boss
 * and attacker. When slow motion or enemy break ends, a guild team goes back to the team normal
 * phase, and the slow-motion path does so only if the local player is alive. Every other case, and
 * the end of the end-showing state, moves to the copy end state.
 */
namespace BattleLogic
{
    public class LSTeamCopyMainState : LSState
    {
        public LSTeamCopyMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            // 普通
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TEAM_NORMAL, this));
            // 副本积分
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TEAM_SCORE, this));
            // 敌人破蛋结束
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_ENEMYBREAK, this));
            // 慢镜头结束
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
            // 结束表现（已经无其他逻辑，只剩下cocos演出）
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_ENDSHOWING, this));
            base.OnStateInit();

            // 进入状态
            SetSubState((int)LSCopyStateType.CST_IDLE);

            // 消息注册
            RegisterMsg<LSEntity, LSEntity>((int)LSMsgType.LSMSG_QTE_PVE_GAMEOVER, OnGameOver);
            // Message map: slow-camera end goes to OnSlowCameraEnd, slow-camera end with break
            // goes to the enemy-break state, enemy-break end goes to OnEnemyBreakEnd, and
            // end-showing end goes to the copy end.
            RegisterMsg((int)LSMsgType.LSMSG_SLOW_CAMERA_END, OnSlowCameraEnd);
            RegisterMsg<LSEntity, LSEntity>((int)LSMsgType.LSMsg_SlowCameraEndGoBreak, OnSlowCameraEndGoBreak);
            RegisterMsg((int)LSMsgType.LSMsg_EnemyBreakEnd, OnEnemyBreakEnd);
            RegisterMsg((int)LSMsgType.LSMsg_EndShowingEnd, OnEndShowingEnd);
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

        public void OnGameOver(LSEntity deadBoss, LSEntity attacker)    //游戏结束
        {
            LogicCommand gameOverFrameMark = new LogicCommand();
            // AI is switched off by a logic command scheduled one frame ahead, so it takes effect
            // at a fixed frame; for example, game over at frame 120 disables AI on frame 121.
            gameOverFrameMark.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            gameOverFrameMark.onCallback = (entityWorld, args) =>
            {
                // 关闭AI
                entityWorld.EntityCollection.SetAllEntityAIEnbale(false);
            };
            game.ProcessGameMsg<LogicCommand>(null, (int)LSMsgType.LSMSG_TRIGGER_LOGIC_COMMAND, gameOverFrameMark);

            // The dead boss and attacker are passed on as the slow-motion state's parameters.
            GotoSubState((int)LSCopyStateType.CST_PVM_SLOW, deadBoss, attacker);
        }

        public void OnEnemyBreakEnd() { 
            if (game.seedType == CopyAndSceneType.team_guild)   //如果是组队副本：
            {
                bool isFromEnemyBreak = true;   //表示上一个阶段是敌人破蛋结束，会开启【倒计时计时】进入下一阶段
                // The true flag is handed to the normal state as its start parameter.
                GotoSubState((int)LSPVMCopyStateType.PVM_CPS_NORMAL, isFromEnemyBreak);  //进入组队下一个副本
            }
            else //如果不是组队（如四人竞技）：进入普通的链接器
            {
                GotoSubState((int)LSCopyStateType.CST_PVM_END);
            }
        }

        public void OnSlowCameraEndGoBreak(LSEntity deadBoss, LSEntity attacker)
        {
            GotoSubState((int)LSCopyStateType.CST_PVM_ENEMYBREAK, deadBoss, attacker);
        }

        public void OnSlowCameraEnd()    //慢镜头结束。慢镜头下视角能动
        {
            if (game.seedType == CopyAndSceneType.team_guild)   //如果是组队副本：
            {
                //【还得判断自己是否死了】
                var playerEntity = game.Main_EntityWorld.EntitySelf;
                // EntitySelf is read without a null check; if the local player died during slow
                // motion, the copy ends instead of continuing.
                if (playerEntity.Attribute.IsAlive) //如果自己切换的时候没有死(慢镜头受击日等。时机很难把握)
                    GotoSubState((int)LSPVMCopyStateType.PVM_CPS_NORMAL, true);
                else
                    GotoSubState((int)LSCopyStateType.CST_PVM_END);
            }
            else //如果不是组队（如四人竞技）：在这里进入普通的链接器
                GotoSubState((int)LSCopyStateType.CST_PVM_END);
        }

        public void OnEndShowingEnd() //结束动画结束。结束动画下视角不能动
        {
            GotoSubState((int)LSCopyStateType.CST_PVM_END);
        }

        public override void Overwrite(LSState other)
        {
            // Returns early if this state was already overwritten, so one copy never runs twice.
            if (HasOverwrite(this)) return;

            if (other is LSTeamCopyMainState)
            {
                LSTeamCopyMainState otherState = other as LSTeamCopyMainState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
