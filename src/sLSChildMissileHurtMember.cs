/*
 * Snapshot record of a member id and a damage rate, which its own comment describes as the
 * percentage of damage one orb receives. Overwrite copies both fields unless
 * OverwriteManager.HasOverwrite reports this instance, then runs Overwrite_Custom.
 */
using GFramework;

namespace BattleLogic
{
    public partial class sLSChildMissileHurtMember : ISnapshotData
    {
        public long id = 0;
        /// <summary>
        /// 一个法球接受到伤害的百分比
        /// </summary>
        public int nSkillDamageRate;
        public sLSChildMissileHurtMember()
        {
        }
        public sLSChildMissileHurtMember(long id, int nSkillDamageRate)
        {
            this.id = id;
            this.nSkillDamageRate = nSkillDamageRate;
        }
        public virtual void Overwrite(sLSChildMissileHurtMember other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;

            this.id = other.id;
            this.nSkillDamageRate = other.nSkillDamageRate;

            Overwrite_Custom(other);
        }
    }
}
