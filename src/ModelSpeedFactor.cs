using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// 速度因子，用于LSEntity模块的
    /// 根据速度不同，取不同的速度因子加倍计算
    /// 所有的速度因子连乘得出当前速度，倍数小于1即是减速，大于1为加速
    /// </summary>
    public enum ModelSpeedFactor
    {
        /// <summary>
        /// Example: slow 0.5 times berserk 2.0 gives 1.0, unchanged speed.
        /// </summary>
        stuck,                   //不可移动，击飞击倒都是，公用
        anim,                    //动画过渡速率
        attr,                    //属性值变化
        berserk,                 //狂暴
        halt,                    //停滞
        slow,                    //冰冻减速
        flash,                   //瞬移
        behitAcc,                //被击加速
        timescale,               //时间轴
        /// <summary>
        /// Max equals the factor count, 9; add new factors above it.
        /// </summary>
        Max
    }
}
