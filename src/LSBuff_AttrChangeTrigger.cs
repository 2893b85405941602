/*
 * Watches the owner's HP, team energy or team rage on each update as a whole percentage of its
 * maximum, and adds a configured buff while that percentage is on the chosen side of a threshold.
 * OnInit reads three parameters: trigger type, threshold percent and buff ID. OnUpdate works out
 * the live ratio and calls AddTriggerBuff when the condition holds. Overwrite copies the three
 * settings so a restored snapshot keeps the same rule.
 */
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 属性改变触发buff
    /// </summary>
    [Snapshot]
    public class LSBuff_AttrChangeTrigger : LSBuffComponent
    {
        /// <summary>
        /// NONE turns the check off; OnUpdate also needs a positive buff ID and a positive percent
        /// before it does anything.
        /// </summary>
        private AttrTypeTrigger m_triggerType = AttrTypeTrigger.NONE;
        private int m_percentValue = 0;
        private int m_triggerBuffID = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // With fewer than three parameters the error is logged and the fields keep their
            // defaults (NONE, 0, 0), which leaves OnUpdate doing nothing.
            if (param == null || param.Length < 3)
            {
                LSLog.LogError(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
                return;
            }
            int temp = -1;
            // A non-numeric type leaves m_triggerType at NONE; a TryParse failure on either of the
            // next two lines leaves 0, which also turns the trigger off.
            if (int.TryParse(param[0], out temp))
            {
                m_triggerType = (AttrTypeTrigger)temp;
            }

            int.TryParse(param[1], out m_percentValue);
            int.TryParse(param[2], out m_triggerBuffID);
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {
            
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if(EntityLogic != null && EntityLogic.Attribute.IsAlive)
            {
                if(m_triggerType != AttrTypeTrigger.NONE && m_triggerBuffID > 0 && m_percentValue > 0)
                {
                    if(EntityLogic.Attribute != null)
                    {
                        // If the type matches none of the cases below, nCur stays 0 and nMax stays
                        // 1, which gives a ratio of 0.
                        long nCur = 0;
                        long nMax = 1;
                        switch(m_triggerType)
                        {
                            case AttrTypeTrigger.HP_HIGHER:
                            case AttrTypeTrigger.HP_LOWER:
                                // The HP cases use the entity's own current and maximum values;
                                // the energy and rage cases read team-wide values, and the rage
                                // maximum comes from the global game config.
                                nCur = EntityLogic.Attribute.GetAttr(GameData.AttrID.CUR_BASEHP);
                                nMax = EntityLogic.Attribute.GetAttr(GameData.AttrID.MAXHP);
                                break;
                            case AttrTypeTrigger.MP_HIGHER:
                            case AttrTypeTrigger.MP_LOWER:
                                nCur = EntityLogic.Attribute.teamAttr.TeamCurEnergy;
                                nMax = EntityLogic.Attribute.teamAttr.teamMaxEnergy;
                                break;
                            case AttrTypeTrigger.RAGE_HIGHER:
                            case AttrTypeTrigger.RAGE_LOWER:
                                nCur = EntityLogic.Attribute.teamAttr.teamCurRage;
                                nMax = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage;
                                break;
                        }
                        if(EntityLogic.BuffSystem != null)
                        {
                            switch(m_triggerType)
                            {
                                case AttrTypeTrigger.HP_HIGHER:
                                case AttrTypeTrigger.MP_HIGHER:
                                case AttrTypeTrigger.RAGE_HIGHER:
                                    // The ratio is an integer percent and is truncated: 300 of
                                    // 1000 gives 300*100/1000 = 30, which meets a threshold of 30
                                    // for a HIGHER type, while 299 gives 29 and misses.
                                    if(nCur*100/nMax >= m_percentValue)
                                    {
                                        // This runs on every update while the condition holds, so
                                        // a new add request goes to the buff system each frame.
                                        AddTriggerBuff();
                                    }
                                    else
                                    {
                                        RemoveTriggerBuff();
                                    }
                                    break;
                                case AttrTypeTrigger.HP_LOWER:
                                case AttrTypeTrigger.MP_LOWER:
                                case AttrTypeTrigger.RAGE_LOWER:
                                    // LOWER types fire at or below the threshold, so with a
                                    // threshold of 30 a ratio of exactly 30 meets both the HIGHER
                                    // and the LOWER form.
                                    if(nCur * 100 / nMax <= m_percentValue)
                                    {
                                        AddTriggerBuff();
                                    }
                                    else
                                    {
                                        RemoveTriggerBuff();
                                    }
                                    break;
                            }
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds an add request for the configured buff on the owner itself, stamped with the
        /// current frame, tagged with the Skill source path and credited to the owner's BuddyID.
        /// </summary>
        void AddTriggerBuff()
        {
            GameData.SBuffAddContext context = GameData.SBuffAddContext.New();
            context.nBuffID = m_triggerBuffID;
            context.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
            context.eTypeUse = GameData.eUseType.AddBuff;
            context.addPath = new System.Collections.Generic.List<GameData.eSrcPath>();
            context.addPath.Add(GameData.eSrcPath.Skill);
            context.triggerNetID = EntityLogic.BuddyID;
            context.nBufferDamage = 0;
            context.nOrgAllDamage = 0;
            context.defaultOverlayCount = 0;
            EntityLogic.BuffSystem.AddBuff(context);
        }

        void RemoveTriggerBuff()
        {

        }

        /// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_AttrChangeTrigger otherZ = other as LSBuff_AttrChangeTrigger;
            if (otherZ != null)
            {
                this.m_triggerType = otherZ.m_triggerType;
                this.m_percentValue = otherZ.m_percentValue;
                this.m_triggerBuffID = otherZ.m_triggerBuffID;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
