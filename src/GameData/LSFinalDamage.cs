/*
 * Holds the numbers one damage calculation produces, for others to read. Its snapshot support
 * copies the fields from another instance on restore. It also compares them with another instance
 * and reports each field that differs. Any new field needs a line in both Overwrite and
 * VerifyOverwrite, or it will be neither restored nor checked.
 */
using BattleLogic;
using GFramework;

namespace GameData
{
    /// <summary>
    /// 一次伤害结算的结果（随 LSHitContext 快照）。
    /// </summary>
    public class LSFinalDamage : ISnapshotData
    {
        /// <summary>最终伤害（治疗时为治疗量）</summary>
        public long nFinalDamage;
        /// <summary>吸血量</summary>
        public long nSuckBlood;
        /// <summary>是否暴击</summary>
        public bool bCritical;
        /// <summary>五行伤害</summary>
        public long nFiveDamage;
        /// <summary>五行克制关系（DataConvert.Five_Factor_Restraint 的值）</summary>
        public long nRestraint;
        /// <summary>反弹给攻击者的伤害</summary>
        public long nReboundDamage;
        /// <summary>硬直比例</summary>
        public long nYingzhiRate;
        /// <summary>减免前的总伤害</summary>
        public long nOrigAllDamage;
        /// <summary>是否被克制</summary>
        public bool bForbear;

        public virtual void Overwrite(LSFinalDamage other)
        {
            // When OverwriteManager.HasOverwrite reports this instance, the method returns before
            // touching any field, and Overwrite_Custom is skipped as well.
            if (OverwriteManager.HasOverwrite(this))
                return;

            // Each field is a plain value, so copying them one by one fully restores the result.
            this.nFinalDamage = other.nFinalDamage;
            this.nSuckBlood = other.nSuckBlood;
            this.bCritical = other.bCritical;
            this.nFiveDamage = other.nFiveDamage;
            this.nRestraint = other.nRestraint;
            this.nReboundDamage = other.nReboundDamage;
            this.nYingzhiRate = other.nYingzhiRate;
            this.nOrigAllDamage = other.nOrigAllDamage;
            this.bForbear = other.bForbear;

            // Runs after every field has been copied, so the custom step already sees other's
            // values in this instance.
            Overwrite_Custom(other);
        }

        /// <summary>
        /// Checks every field and does not stop at the first mismatch. Each difference is pushed
        /// with the path plus "-" and the field name, then this value, then other's. For example,
        /// path "hit" and differing crits give "hit-bCritical", "True", "False". Unlike Overwrite,
        /// it has no HasOverwrite guard.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSFinalDamage other)
        {
            if (nFinalDamage != other.nFinalDamage)
                OverwriteManager.PushErrorOverwrite(path + "-nFinalDamage", nFinalDamage.ToString(), other.nFinalDamage.ToString());
            if (nSuckBlood != other.nSuckBlood)
                OverwriteManager.PushErrorOverwrite(path + "-nSuckBlood", nSuckBlood.ToString(), other.nSuckBlood.ToString());
            if (bCritical != other.bCritical)
                OverwriteManager.PushErrorOverwrite(path + "-bCritical", bCritical.ToString(), other.bCritical.ToString());
            if (nFiveDamage != other.nFiveDamage)
                OverwriteManager.PushErrorOverwrite(path + "-nFiveDamage", nFiveDamage.ToString(), other.nFiveDamage.ToString());
            if (nRestraint != other.nRestraint)
                OverwriteManager.PushErrorOverwrite(path + "-nRestraint", nRestraint.ToString(), other.nRestraint.ToString());
            if (nReboundDamage != other.nReboundDamage)
                OverwriteManager.PushErrorOverwrite(path + "-nReboundDamage", nReboundDamage.ToString(), other.nReboundDamage.ToString());
            if (nYingzhiRate != other.nYingzhiRate)
                OverwriteManager.PushErrorOverwrite(path + "-nYingzhiRate", nYingzhiRate.ToString(), other.nYingzhiRate.ToString());
            if (nOrigAllDamage != other.nOrigAllDamage)
                OverwriteManager.PushErrorOverwrite(path + "-nOrigAllDamage", nOrigAllDamage.ToString(), other.nOrigAllDamage.ToString());
            if (bForbear != other.bForbear)
                OverwriteManager.PushErrorOverwrite(path + "-bForbear", bForbear.ToString(), other.bForbear.ToString());
        }
    }
}
