/*
 * A script AI that walks its entity toward the end position of a BornParam handed over through
 * SetParam. OnUpdate reissues the walk on every update while that position is non-zero, the entity
 * is alive and its locomotion state has not reported no way; begin and end do nothing.
 */
using System;
using GameData;
using libLockstep;
using System.Collections.Generic;
using BehaviourData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSWalkToTargetAI : LSAIScript
    {
        protected override void OnStateInit()
        {
            base.OnStateInit();
        }
        protected override void OnStateBegin(object[] parameter)
        {

        }
        #region 类型注册========================
        //动态构造函数注册模块
        public static void RegisteCtor()
        {
            //对所有构造函数进行注册
            LSGame nullGame = null;
            var newWalkToTargetAI = new LSWalkToTargetAI(nullGame);
            var newWalkToTargetAI1 = new LSWalkToTargetAI(nullGame, 0, null);
            var newWalkToTargetAI2 = new LSWalkToTargetAI(nullGame, 0, null, null);
        }
        #endregion
        #region 成员变量====================
        /// <summary>
        /// Null until SetParam gets a non-empty list; while null OnUpdate does nothing.
        /// </summary>
        private GameData.BornParam bornParam = null;
        #endregion
        #region 构造函数========================
        public LSWalkToTargetAI()
            : base()
        {
        }
        public LSWalkToTargetAI(LSGame game)
            : base(game)
        {
        }
        public LSWalkToTargetAI(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        public LSWalkToTargetAI(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
            : base(game, stateid, parent, baseAISystem)
        {
        }
        #endregion
        #region 类型逻辑数据收集函数====================
        #endregion
        #region class自定义接口方法============
        /// <summary>
        /// Only the first element is kept; a null or empty list clears the parameter.
        /// </summary>
        public void SetParam(List<BornParam> param)
        {
            if (param == null || param.Count <= 0)
                this.bornParam = null;
            else
                this.bornParam = param[0];
        }
        #endregion
        #region State载入/卸载========================
        protected override void OnUpdate()
        {
            // A VecEndPos equal to LSVector.Zero counts as no destination.
            if (this.bornParam != null && bornParam.VecEndPos != LSVector.Zero && Parent != null)
            {
                // The no-way check reads Parent.AISystem, while the walk is queued on m_AISystem
                // cached in OnStateInit.
                if (Parent.Attribute.IsAlive == true && Parent.AISystem.LocomotionState._isDestinationNoWay == false)
                {
                    // A fresh walk event is queued each update, at Normal pace with its last
                    // argument false, unlike the Slow and Defense walks of the intention states.
                    m_AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, this.bornParam.VecEndPos, GameData.LSPace.Normal, 0, false);
                    m_AISystem.LocomotionState.UpdateEvent();
                }
            }
        }
        protected override void OnStateEnd()
        {

        }
        #endregion
        #region 生成时需要用到的方法====================
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSWalkToTargetAI) { LSWalkToTargetAI src = other as LSWalkToTargetAI;
                do {
                    // A null source param nulls the local one; otherwise a new instance of the
                    // source's runtime type is made when needed and filled from it.
                    if (src.bornParam == null) { bornParam = null; break; }
                    if (bornParam == null) bornParam = Activator.CreateInstance(src.bornParam.GetType()) as GameData.BornParam;
                    bornParam.Overwrite(src.bornParam);
                } while (false); }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
