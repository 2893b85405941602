/*
 * Root copy state for PvM copies. It adds eight sub-states from the copy state factory, starts in
 * normal, and turns registered messages into sub-state changes. A boss break goes to enemy break,
 * and its end goes to ready. When all enemies die, play goes to pause action, whose camera end
 * leads to copy-over leave and then to score; slow camera and end showing also end in leave or
 * score. A scenario-active message sets a flag that sends a game over straight to score.
 */
namespace BattleLogic
{
	public class LSPvmCopyMainState : LSState
	{
		/// <summary>
		/// Set by the scenario-active message; when true, OnGameOver skips the pause action and
		/// copy-over leave.
		/// </summary>
		private bool switchToScoreState = false;

		public LSPvmCopyMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_NORMAL, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_SCORE, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_WAITNEXT, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_ENEMYBREAK, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_COPYOVER, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_ENDSHOWING, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PAUSEACTION, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
			
			base.OnStateInit();
			SetSubState(LSStateName.StatePvmCopyNormal, null);

			// Each message below maps to one handler, and the handlers only change the sub-state
			// or the flag.
			RegisterMsg<LSEntity>(FFMsgDefine.MSG_ID_BOSSENEMYBREAK, OnEnemyBreak);
			RegisterMsg(FFMsgDefine.MSG_ID_BOSSENEMYBREAKEND, OnEnemyBreakEnd);
			RegisterMsg(FFMsgDefine.MSG_ID_ENDSHOWINGEND, OnEndShowingEnd);
			RegisterMsg(FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND, OnCopyOverLeaveEnd);
			RegisterMsg(FFMsgDefine.MSG_ID_PVM_ENEMY_NEXTROUND, OnGotoWaitNextState);
			RegisterMsg<LSEntity, LSEntity>(FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE, OnGameOver);
			RegisterMsg(FFMsgDefine.MSG_ID_SLOWCAMERAEND, OnSlowCameraEnd);
			RegisterMsg<LSEntity, LSEntity>(FFMsgDefine.MSG_ID_SLOWCAMERAEND_GOBREAK, OnSlowCameraEndGoBreak);
			RegisterMsg<bool>(FFMsgDefine.MSG_ID_SCENARIOACTIVE, OnScenarioActive);
			RegisterMsg<LSPauseActionParam>(FFMsgDefine.MSG_ID_PAUSEACTIONCAMERAEND, OnPauseActionCameraEnd);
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
			GotoSubState(LSStateName.StatePvmCopyEnemyBreak, boss);
		}

		public void OnEnemyBreakEnd()
		{
			GotoSubState(LSStateName.StatePvmCopyReady, true);
		}

		public void OnEndShowingEnd()
		{
			GotoSubState(LSStateName.StatePvmCopyScore);
		}

		public void OnGameOver(LSEntity deadBoss, LSEntity attacker)
		{
			// With a scenario active, the score state comes at once. Otherwise a Dead pause action
			// follows, with hasBoss true only when a dead boss was passed.
			if(switchToScoreState)
				GotoSubState(LSStateName.StatePvmCopyScore);
			else
				GotoPauseAction(FFGameOverType.Dead, deadBoss != null);
		}

		private void GotoPauseAction(FFGameOverType type, bool hasBoss)
		{
			// The pause action shows the screen effect but no UI tip.
			LSPauseActionParam param = new LSPauseActionParam();
			param.type = type;
			param.showScreenEffect = true;
			param.showUITip = false;
			param.hasBoss = hasBoss;
			GotoSubState(LSStateName.StatePauseAction, param);
		}

		public void OnPauseActionCameraEnd(LSPauseActionParam param)
		{
			// The same param is passed on to copy-over leave.
			GotoSubState(LSStateName.StatePvmCopyCopyOverLeave, param);
		}

		public void OnSlowCameraEnd()
		{
			GotoSubState(LSStateName.StatePvmCopyCopyOverLeave);
		}

		public void OnSlowCameraEndGoBreak(LSEntity deadBoss, LSEntity attacker)
		{
			GotoSubState(LSStateName.StatePvmCopyEnemyBreak, deadBoss, attacker);
		}

		public void OnCopyOverLeaveEnd()
		{
			GotoSubState(LSStateName.StatePvmCopyScore);
		}

		/// <summary>
		/// The message goes on to the scene, whose jump points open the doors waiting for the next
		/// round (LSSceneJumpPointSpawner registers it too).
		/// </summary>
		public void OnGotoWaitNextState()
		{
			GotoSubState(LSStateName.StatePvmCopyWaitNext);
			SetDoEventReturnFlag(false);
		}

		public void OnScenarioActive(bool active)
		{
			// Like OnGotoWaitNextState, clears the event return flag after handling.
			switchToScoreState = active;
			SetDoEventReturnFlag(false);
		}

		public override void Overwrite(LSState other)
		{
			if(HasOverwrite(this))
				return;
			if(other is LSPvmCopyMainState otherState)
			{
				// The scenario flag is this class's only data to copy.
				switchToScoreState = otherState.switchToScoreState;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
