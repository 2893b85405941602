/*
 * Adds team energy when the entity uses a skill whose sort appears in the configured list.
 * param[0] is the percentage of team max energy to add, and every later parameter is a skill sort.
 * OnUseSkill looks up the active skill, and the amount is added at most once per use, on the first
 * matching sort.
 */
using System.Collections.Generic;
namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_UseSkillRecoverEnergy : LSBuffComponent
    {

        /// <summary>
        /// Whole-number percentage of teamMaxEnergy added per matching skill use.
        /// </summary>
        int per;
        private List<int> lstSkillSorts = new List<int>();
        /// <summary>
        /// Null params throw an exception that names the buff id, and int.Parse throws on any
        /// non-numeric entry. With only one parameter the sort list stays empty, so no skill ever
        /// matches. The list is not cleared here, so running init again appends to it.
        /// </summary>
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                per = int.Parse(param[0]);
                if (param.Length > 1)
                {
                    for(int i = 1;i< param.Length;i++)
                    {
                        lstSkillSorts.Add(int.Parse(param[i]));
                    }
                }
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }
        public override void OnEnter()
        {

        }

        public override void OnExit()
        {
        }

        public override void OnUseSkill(int skillid)
        {
            // Skills that are missing or are not an LSActiveSkill do nothing.
            LSActiveSkill cSkill = EntityLogic.LsSkill.GetActiveSkill(skillid) as LSActiveSkill;
            if (cSkill != null)
            {
                int sort = cSkill.GetSkillSort();
                for (int i = 0; i < lstSkillSorts.Count; i++)
                {
                    if (sort == lstSkillSorts[i])
                    {
                        // Integer division truncates: max 250 at 10% gives 25, while max 99 at 1%
                        // gives 0.
                        int AddEnergy = (EntityLogic.Attribute.teamAttr.teamMaxEnergy * per) / 100;
                        if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                            game.DebugLogger.LogDebug(string.Format("LSBuff_UseSkillRecoverEnergy SeatID {0} TemplateID {1} AddEnergy {2}" ,
                                EntityLogic.SeatIndex, EntityLogic.TemplateID, AddEnergy),
                                EntityLogic.EntityWorld, GameLogModule.lockstep);
                        EntityLogic.Attribute.ModifyTeamCurEnergy(AddEnergy);
                        // Stops at the first match, so a sort listed twice still adds energy only
                        // once.
                        break;
                    }
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSBuff_UseSkillRecoverEnergy castOther)
            {
                // Copies per and the sort list for snapshots.
                per = castOther.per;
                if (castOther.lstSkillSorts == null)
                {
                    lstSkillSorts = null;
                }
                else
                {
                    if (lstSkillSorts == null)
                        lstSkillSorts = new List<int>();
                    GameData.GameDataExtension.Overwrite(lstSkillSorts, castOther.lstSkillSorts);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
