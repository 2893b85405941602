namespace BattleLogic
{
	/// <summary>
	/// Root copy state for promotion mode: normal, score and slow-camera sub-states. It starts in
	/// normal; when the copy is over (its over condition's DgMsgID.GameOver) the slow camera plays
	/// and its end goes to the score.
	/// </summary>
	public class LSPromotionCopyMainState : LSState
	{
		public LSPromotionCopyMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			// base.OnStateInit runs both before and after the sub-states are added.
			base.OnStateInit();
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PROMOTION_NORMAL, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PROMOTION_SCORE, this));			
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
			
			base.OnStateInit();
			SetSubState(LSStateName.StatePromotionCopyNormal, null);
			
			RegisterMsg(FFMsgDefine.MSG_ID_SLOWCAMERAEND, OnSlowCameraEnd);
			RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.GameOver, OnGameOver);
		}

		/// <summary>
		/// The copy is won (the dead boss and its killer, or none): the slow camera plays.
		/// </summary>
		public void OnGameOver(LSEntity deadBoss, LSEntity attacker)
		{
			GotoSubState((int)LSCopyStateType.CST_SLOWCAMERA, deadBoss, attacker);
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
		
		public void OnSlowCameraEnd()
		{
			GotoSubState(LSCopyStateType.CST_PROMOTION_SCORE);
		}

		public override void Overwrite(LSState other)
		{
			if(HasOverwrite(this))
				return;
			if(other is LSPromotionCopyMainState otherState)
			{
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
