/*
 * Tracks how one buff is resisted: type is compared with incoming types, and resistTimes counts
 * attempts toward resistTimesMax.
 */
namespace BattleLogic
{
    public struct BuffResistInfo
    {
        public int buffID;

        public int type;

        //抵抗成功时添加的buff
        public int resistOKAddBuff;

        //最大抵抗次数，为0时无限抵抗
        public int resistTimesMax;

        //当前抵抗次数
        public int resistTimes;

        /// <summary>
        /// Ignores this instance and returns a fresh value that allows one resist, because with
        /// resistTimesMax 1 a single Resist call makes IsResistOver true.
        /// </summary>
        public BuffResistInfo New()
        {
            BuffResistInfo rs;
            rs.buffID = 0;
            rs.type = 0;
            rs.resistOKAddBuff = 0;
            rs.resistTimesMax = 1;
            rs.resistTimes = 0;
            return rs;
        }

        /// <summary>
        /// 是否是免疫该类型的输了
        /// </summary>
        public bool IsResistType(int type)
        {
            return this.type == type;
        }

        /// <summary>
        /// 抵抗一次
        /// </summary>
        /// <returns>是否抵抗成功</returns>
        public bool Resist()
        {
            // The count goes up before the check, so the call that reaches resistTimesMax already
            // returns true.
            resistTimes++;
            return IsResistOver();
        }

        /// <summary>
        /// 抵抗是否结束
        /// </summary>
        public bool IsResistOver()
        {
            return resistTimes >= resistTimesMax;
        }
    }
}
