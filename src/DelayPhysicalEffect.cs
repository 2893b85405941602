/*
 * Holds an effect applied after a delay: a delayTime value and the hit context to apply.
 * VerifyOverwrite reports differences from another copy, and Overwrite copies another copy into
 * this one, then runs the Overwrite_Custom hook.
 */
using DeepCopy;
using GameData;
using GFramework;
namespace BattleLogic
{
    /// <summary>
    /// 用延时处理的物理效果，如：通过子弹表现施加当前移动或伤害等效果
    /// </summary>
    public partial class DelayPhysicalEffect : ISnapshotData
    {
        public int delayTime;
        public LSHitContext context;

        #region Verify

        public virtual void VerifyOverwrite(string path, DelayPhysicalEffect other)
        {
            if (this.delayTime != other.delayTime) {OverwriteManager.PushErrorOverwrite($"{path}-delayTime", delayTime.ToString(), other.delayTime.ToString());}
            // A context that is null on only one side, or contexts of different runtime types, are
            // logged as errors. Only matching non-null contexts are compared deeper.
            if (this.context == null) {if (other.context != null) OverwriteManager.PushErrorOverwrite($"{path}-context", "null", "not null");} else { if (other.context == null) { OverwriteManager.PushErrorOverwrite($"{path}-context", "not null", "null");} else if(this.context.GetType() != other.context.GetType()) { OverwriteManager.PushErrorOverwrite($"{path}-context", "type:"+this.context.GetType().ToString(), "type:"+other.context.GetType().ToString());} else {context.VerifyOverwrite($"{path}-context", other.context);}}
        }
        #endregion
        
        #region Overwrite

        public virtual void Overwrite(DelayPhysicalEffect other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.delayTime = other.delayTime;
            // A null source context clears this one. Otherwise the existing context is reused, or
            // created when missing, and filled in place.
            if (other.context == null) {this.context = null;} else {if (this.context == null) this.context = new LSHitContext(); this.context.Overwrite(other.context);}
            Overwrite_Custom(other);
        }

        partial void Overwrite_Custom(DelayPhysicalEffect other);
        #endregion
    }
}
