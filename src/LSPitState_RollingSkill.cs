/*
 * A rolling-skill pit state that adds no entry or update logic of its own and only forwards
 * Overwrite to the base.
 */
namespace BattleLogic
{
	/// <summary>
	/// 钙柱释放技能处理状态
	/// </summary>
	[DeepCopy.Snapshot]
	public class LSPitState_RollingSkill : LSEntityState
	{
		public LSPitState_RollingSkill()
		{

		}

		public LSPitState_RollingSkill(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent, null)
		{
		}
        
        /// <summary>
        /// The empty override means the base class's animation-end handling never runs in this
        /// state.
        /// </summary>
        public override void OnAnimateEnd(string strName)
        {

        }
        
        public override void Overwrite(LSState other)
        {
        {
            if (HasOverwrite(this)) return;
            if (other is LSPitState_RollingSkill)
            {
                LSPitState_RollingSkill source = (other as LSPitState_RollingSkill);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        }
	}
}
