/*
 * Standing state that caches the Idle acting at init and plays it on each entry. Unlike PoseIdle,
 * it does not check the acting for null, and it keeps the base acting-end handling.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
	/// <summary>
	/// 站立状态(默认状态)
	/// </summary>
    [DeepCopy.Snapshot]
	public class LSEntityState_WatchIdle : LSEntityState
	{
        private GameData.XplActTemplate.StructActTemplate acting;
		public LSEntityState_WatchIdle(){}
		
		public LSEntityState_WatchIdle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
		{}

		protected override void OnStateInit()
		{
			base.OnStateInit();
            acting = BehaviorData.GetActiveActing("Idle");
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
            // acting is passed through even when it is null.
            Behavior.PlayAct(acting, false, 0, false);
		}

		protected override void OnStateEnd()
		{
            base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
            base.OnUpdate();
		}

		//覆盖执行
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_WatchIdle)
			{
				var o = other as LSEntityState_WatchIdle;
                // Reference copy of the cached acting.
                acting = o.acting;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
