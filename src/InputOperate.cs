using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Turns input keys into the codes the battle input record counts.
    /// </summary>
    public static class InputOperate
    {
        /// <summary>
        /// The record code (eBattleInputType) of a hotkey (InputKeyDefine); None for keys the
        /// record does not count.
        /// </summary>
        public static int InputKeyConvert(int key)
        {
            switch ((InputKeyDefine)key)
            {
                case InputKeyDefine.Attack: return (int)eBattleInputType.Attack;
                case InputKeyDefine.Q: return (int)eBattleInputType.SkillQ;
                case InputKeyDefine.W: return (int)eBattleInputType.SkillW;
                case InputKeyDefine.E: return (int)eBattleInputType.SkillE;
                case InputKeyDefine.R: return (int)eBattleInputType.SkillR;
                case InputKeyDefine.Dodge: return (int)eBattleInputType.Dodge;
                case InputKeyDefine.UniqueSkill: return (int)eBattleInputType.UniqueSkill;
                case InputKeyDefine.buttonJump2: return (int)eBattleInputType.Jump;
                case InputKeyDefine.SWITCH_CHARACTOR1: return (int)eBattleInputType.SwitchHero1;
                case InputKeyDefine.SWITCH_CHARACTOR2: return (int)eBattleInputType.SwitchHero2;
                default: return (int)eBattleInputType.None;
            }
        }
    }
}
