/*
 * Reacts on the owner's side when a summoned entity dies. An ELM_FunctionSummonedDead message
 * carries a '|'-separated list of event codes and one integer parameter. Codes are handled left to
 * right: code 1 plays the next action, codes 2 and 3 act on the remaining summons through
 * LSSummonComp, and code 4 removes a buff whose ID is the parameter. Missing components or buff
 * data for code 4 are logged and stop the rest of the list.
 */
using libLockstep;
using DeepCopy;
namespace BattleLogic
{
    /// <summary>
    /// 这个逻辑组件负责 当前ID为召唤会精灵后 的  技能表现。比如 表现 透明度 渐变到不透明。
    /// </summary>
    [Snapshot]
    public class LSSkillLogicSkillSummonedEntity : LSSkillLogicBase
    {
        public LSSkillLogicSkillSummonedEntity() { }
        public LSSkillLogicSkillSummonedEntity(LSGame game, LSEntity entity)
            : base(game, entity)
        {
            // The parameterless constructor does not subscribe, so only instances built with a
            // game and entity handle summon deaths.
            RegisterMsg<string,int>((int)LSEntityEventMsgType.ELM_FunctionSummonedDead, OnSummonedDead);
        }

        public void OnSummonedDead(string deadEventType, int deadEvetParam1)
        {
            // Example: "1|4" with parameter 2001 first plays the next action, then removes buff
            // 2001; unknown codes and empty entries match no branch and are skipped.
            string[] DeadEvents = deadEventType.Split('|');
            for(int i=0;i<DeadEvents.Length;i++)
            {
                if (DeadEvents[i] == "1")
                {
                    PlayNextAction();
                }
                if (DeadEvents[i] == "2")
                {
                    // Code 2 asks the owner's summon component to kill its members; without a
                    // LSSummonComp it does nothing.
                    LSSummonComp kSummonComp = Parent.GetComponent<LSSummonComp>();
                    if (kSummonComp != null)
                    {
                        kSummonComp.KillAllMembersSelf();
                    }
                }
                else if (DeadEvents[i] == "3")
                {
                    // Code 3 calls AllMembersLeave on the same component instead of killing, and
                    // likewise does nothing without one.
                    LSSummonComp kSummonComp = Parent.GetComponent<LSSummonComp>();
                    if (kSummonComp != null)
                    {
                        kSummonComp.AllMembersLeave();
                    }
                }
                else if (DeadEvents[i] == "4")
                {
                    //宝宝死亡，将buff移除,召唤物召唤死亡时buff丢失
                    if (deadEvetParam1 > 0)
                    {
                        GameData.BuffTemplateData buffTemplate = GameData.DataLayer.Instance.buffTemplateData;
                        // The template is only used to confirm that the buff ID exists before
                        // removal is attempted.
                        GameData.BuffTemplate kData = buffTemplate.GetBuffTemp(deadEvetParam1);
                        LSSummonComp kSummonComp = Parent.GetComponent<LSSummonComp>();
                        if (kSummonComp == null)
                        {
                            LSLog.LogError(string.Format("{0} 召唤物死亡事件后主人没有获取到LSSummonComp", Parent.BuddyID));
                            // These returns leave the whole method, so any codes after a failing 4
                            // in the same list are not handled.
                            return;
                        }
                        if (kData == null)
                        {
                            LSLog.LogError(string.Format("获取不到Buff:{0}", deadEvetParam1));
                            return;
                        }
                        LSBuff kBuffComp = Parent.GetComponent<LSBuff>();
                        if (kBuffComp == null)
                        {
                            LSLog.LogError(string.Format("{0} 召唤物死亡事件后主人没有获取到LSBuff", Parent.BuddyID));
                            return;
                        }

                        //此处根据buffID
                        kBuffComp.OnRemoveBuffByBuffID(deadEvetParam1);
                    }
                }
            }
        }

        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSSkillLogicSkillSummonedEntity)
            {
                var o = other as LSSkillLogicSkillSummonedEntity;
            }

            // No fields are copied here; state comes only from the base and custom overwrite.
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
