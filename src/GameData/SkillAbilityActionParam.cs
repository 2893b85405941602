/*
 * Carries a skill damage ability's parameters as a battle action parameter; Overwrite copies every
 * field from another instance after the base copy, and VerifyOverwrite reports each field that
 * differs through OverwriteManager.PushErrorOverwrite.
 */
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Action parameters of a skill damage ability: which ability, for which skill and damage
    /// index ("0" for every index), and its two parameters.
    /// </summary>
    public class SkillAbilityActionParam : BattleActionParam
    {
        public LSDamageAbilityDefine abilityDefine;
        public int skillId;
        public string damageIndex;
        public int param1;
        public int param2;

        public override void Overwrite(BattleActionParam other)
        {
            base.Overwrite(other);
            // When other is null or another subclass, the cast gives null and only the base call
            // has run.
            SkillAbilityActionParam o = other as SkillAbilityActionParam;
            if (o == null)
                return;
            abilityDefine = o.abilityDefine;
            skillId = o.skillId;
            // damageIndex "0" stands for every damage index.
            damageIndex = o.damageIndex;
            param1 = o.param1;
            param2 = o.param2;
        }

        public override void VerifyOverwrite(string path, BattleActionParam other)
        {
            base.VerifyOverwrite(path, other);
            SkillAbilityActionParam o = other as SkillAbilityActionParam;
            if (o == null)
                return;
            // Each mismatch pushes path plus field name, e.g. path "root" gives "root-skillId",
            // with this value then other's; damageIndex goes as the raw string, which may be null.
            if (abilityDefine != o.abilityDefine) OverwriteManager.PushErrorOverwrite($"{path}-abilityDefine", abilityDefine.ToString(), o.abilityDefine.ToString());
            if (skillId != o.skillId) OverwriteManager.PushErrorOverwrite($"{path}-skillId", skillId.ToString(), o.skillId.ToString());
            if (damageIndex != o.damageIndex) OverwriteManager.PushErrorOverwrite($"{path}-damageIndex", damageIndex, o.damageIndex);
            if (param1 != o.param1) OverwriteManager.PushErrorOverwrite($"{path}-param1", param1.ToString(), o.param1.ToString());
            if (param2 != o.param2) OverwriteManager.PushErrorOverwrite($"{path}-param2", param2.ToString(), o.param2.ToString());
        }
    }
}
