/*
 * Buff component that makes the owner immune to a set of skill IDs while the buff is active.
 * OnInit parses every parameter into skillIds. OnEnter hands that whole list to the entity's
 * ImmuneSkillList, and OnExit removes the same list again, so the field must still point at the
 * same list when the buff exits. Overwrite copies another instance's list for snapshot restore.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_ImmuneSkillAttack : LSBuffComponent
    {
        List<int> skillIds = new List<int>();

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // A null parameter array is logged as a configuration error instead of thrown, and
            // skillIds stays empty.
            if (param == null)
            {
                LSLog.LogError($"buffid:{Parent.buffId} AttributeEff字段配置错误");
                return;
            }
            if (param.Length < 1) return;
            // Each entry must be a plain integer, since int.Parse throws on anything else.
            for (int i = 0; i < param.Length; i++)
            {
                skillIds.Add(int.Parse(param[i]));
            }
        }

        public override void OnEnter()
        {
            if (EntityLogic.ImmuneSkillList != null)
            {
                EntityLogic.ImmuneSkillList.Add(skillIds);
            }
        }

        public override void OnExit()
        {
            if (EntityLogic.ImmuneSkillList != null)
            {
                EntityLogic.ImmuneSkillList.Remove(skillIds);
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_ImmuneSkillAttack)
            {
                var o = other as LSBuff_ImmuneSkillAttack;
                if (o.skillIds == null)
                {
                    skillIds = null;
                }
                else
                {
                    if (skillIds == null)
                        skillIds = new List<int>();
                    skillIds.Overwrite(o.skillIds);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
