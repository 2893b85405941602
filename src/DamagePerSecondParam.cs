using GameData;



namespace BattleLogic {
    #region 真实定义

    /// <summary>
    /// Data for one damage-over-time entry: who takes it, who causes it, the damage per second, and
    /// the buff it belongs to.
    /// </summary>
    public class DamagePerSecondParam : GFramework.ISnapshotData
    {
        /// <summary>
        /// 持续性伤害承受者
        /// </summary>
        public LSEntity target = null;

        /// <summary>
        /// 持续性伤害施加者
        /// </summary>
        public LSEntity attacker = null;

        /// <summary>
        /// 持续性伤害每秒伤害
        /// </summary>
        public long damageValue = 0;

        /// <summary>
        /// 权重
        /// </summary>
        public int weight = 0;
        /// <summary>
        /// 角色网络ID
        /// </summary>
        public long attackerNetID;

        /// <summary>
        /// 是否是buff所属
        /// </summary>
        public bool isAddBySelf = false;

        /// <summary>
        /// BuffID
        /// </summary>
        public int buffID = 0;
    }

    #endregion
}
