using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// The skill a copy item casts. It costs nothing; its cool down comes from the item
    /// (SetCDInfo) rather than from a skill level table.
    /// </summary>
    [Snapshot]
    public class LSItemSkill : LSActiveSkill
    {
        public LSItemSkill() : base() { }

        public LSItemSkill(LSEntityWorld entityWorld) : base(entityWorld) { }

        /// <summary>Cool down of the item in milliseconds: the one to run and the full one.</summary>
        public void SetCDInfo(int cd, int maxCd)
        {
            m_nCDTime = new FrameCast(cd);
            m_nMaxCDTime = new FrameCast(maxCd).Value;
        }

        public override bool CostOK()
        {
            return true;
        }

        /// <summary>Casts the item's skill for the entity and starts the item's cool down.</summary>
        public override bool DoUse(LSEntity entity, BattleCopyItem itemData)
        {
            ProcessSkillState();
            StartCoolDown();
            return true;
        }
    }
}
