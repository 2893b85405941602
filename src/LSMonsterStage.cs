/*
 * Fires a monster's HP-stage skills. After AttachToWorld it listens for MsgHpChange and turns the
 * new HP into a whole percent of HpMax. For every threshold in the template's stageActionDict not
 * yet fired, it requests that threshold's skill once the percent is at or below it. endStages
 * records fired thresholds, so each fires once per attach.
 */
using DeepCopy;
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterStage :LSLogicComponent
    {
        private List<int> endStages;
        //初始化
        public override void InitOnGetFromPool(object param)
        {
        }

        //重置
        public override void ResetOnRecycleByPool()
        {
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            // A fresh list on every attach lets all thresholds fire again.
            endStages = new List<int>();
            RegisterMsg<HPChangeParam, bool>((int)DgMsgID.MsgHpChange, OnHurtOrRecover);
        }

        /// <summary>
        /// 从逻辑世界中移除:场景关卡才会调用
        /// </summary>
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        private void OnHurtOrRecover(HPChangeParam changeParam, bool isBoss)
        {
            long maxHp = Parent.Attribute.GetAttr(GameData.AttrID.HpMax);
            long curHp = changeParam.nCurHp;
            // The int cast truncates. For example, curHp 999 of maxHp 2000 gives 49.95, so 49,
            // which fires thresholds 50 and 70 in the same message but not 30.
            int curHpPercent = (int)(((float)curHp * 100) / maxHp);

            EntityTempData m_entityTempData = DataLayer.Instance.entityTempData;
            HeroTplData entityData = m_entityTempData.GetheroTempData(Parent.TemplateID);
            // A template without a stage table fires nothing.
            if(entityData.stageActionDict == null) return;
            foreach(var a in entityData.stageActionDict)
            {
                if(endStages.Contains(a.Key)) continue;
                if(curHpPercent <= a.Key)
                {
                    Parent.LsSkill.RequestUseSkill(a.Value, true, true, true);
                    // Recorded right after the request, so a later message at the same or lower HP
                    // skips this threshold.
                    endStages.Add(a.Key);
                }
            }
        }

        #region copy and clone
        public override void Overwrite(LSComponent other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterStage)
            {
                LSMonsterStage o = other as LSMonsterStage;
                // A null source list clears the field; otherwise the existing list is reused or
                // created and overwritten in place.
                if(o.endStages == null)
                {
                    endStages = null;
                }
                else
                {
                    if(endStages == null) endStages = new List<int>();
                    endStages.Overwrite(o.endStages);
                }
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion
    }
}
