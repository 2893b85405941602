/*
 * Base data for a behavior node with two flags, IsToStart and IsToEnd. Reset clears them, and
 * Overwrite copies them from another BehaviorDataBase before calling the EntityComponentData
 * Overwrite and then Overwrite_Custom.
 */
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 行为节点数据基类,表示当前处于节点状态
    /// </summary>
    [Snapshot]
    public class BehaviorDataBase : EntityComponentData
    {
        private bool isToStart = false;
        private bool isToEnd = false;
        /// <summary>
        /// Plain accessors with no side effects, unlike LSSkillAbilityData.IsToStart, which clears
        /// other flags when set true.
        /// </summary>
        public bool IsToStart { get => isToStart; set => isToStart = value; }
        public bool IsToEnd { get => isToEnd; set => isToEnd = value; }

        public virtual void Reset()
        {
            isToStart = false;
            isToEnd = false;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is BehaviorDataBase)
            {
                BehaviorDataBase behaviorData = other as BehaviorDataBase;
                this.isToStart = behaviorData.isToStart;
                this.isToEnd = behaviorData.isToEnd;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
