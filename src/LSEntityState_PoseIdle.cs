/*
 * Default standing state: it caches the Idle acting at init and plays it on each entry. Acting
 * ends are ignored, and snapshot restore copies the cached acting reference.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
	/// <summary>
	/// 站立状态(默认状态)
	/// </summary>
    [DeepCopy.Snapshot]
	public class LSEntityState_PoseIdle : LSEntityState
	{
        private GameData.XplActTemplate.StructActTemplate acting;
		public LSEntityState_PoseIdle(){}
		
		public LSEntityState_PoseIdle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
		{}

		protected override void OnStateInit()
		{
			base.OnStateInit();
            // Looked up once at init rather than on each entry.
            acting = BehaviorData.GetActiveActing("Idle");
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
            if (acting == null)
            {
                GotoBrotherState(EntityStateType.PoseIdle);
                return;
            }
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

        /// <summary>
        /// Empty override: when an acting ends the entity stays in this state, and the base
        /// handling does not run.
        /// </summary>
        public override void OnActingNormalEnd(string strName)
        {
        }

		//覆盖执行
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_PoseIdle)
			{
				var o = other as LSEntityState_PoseIdle;
                // Reference copy, so both states share the same acting template.
                acting = o.acting;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
