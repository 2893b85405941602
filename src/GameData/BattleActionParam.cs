/*
 * Holds one battle action's configured type and four int parameters. Overwrite copies all five
 * fields from another instance, and VerifyOverwrite compares the same five and reports each
 * difference to OverwriteManager.PushErrorOverwrite.
 */
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Configured parameters of one battle action: its type and up to four int parameters whose
    /// meaning depends on the type.
    /// </summary>
    public class BattleActionParam
    {
        public LSBattleActionDefine actionType;
        public int intParam1;
        public int intParam2;
        public int intParam3;
        public int intParam4;

        public virtual void Overwrite(BattleActionParam other)
        {
            actionType = other.actionType;
            intParam1 = other.intParam1;
            intParam2 = other.intParam2;
            intParam3 = other.intParam3;
            intParam4 = other.intParam4;
        }

        /// <summary>
        /// Each mismatch is reported on its own, with the field name appended to path, this value
        /// first and other's second. For example, path "a" with intParam2 3 against 5 reports
        /// "a-intParam2", "3", "5". Nothing is changed.
        /// </summary>
        public virtual void VerifyOverwrite(string path, BattleActionParam other)
        {
            if (actionType != other.actionType) OverwriteManager.PushErrorOverwrite($"{path}-actionType", actionType.ToString(), other.actionType.ToString());
            if (intParam1 != other.intParam1) OverwriteManager.PushErrorOverwrite($"{path}-intParam1", intParam1.ToString(), other.intParam1.ToString());
            if (intParam2 != other.intParam2) OverwriteManager.PushErrorOverwrite($"{path}-intParam2", intParam2.ToString(), other.intParam2.ToString());
            if (intParam3 != other.intParam3) OverwriteManager.PushErrorOverwrite($"{path}-intParam3", intParam3.ToString(), other.intParam3.ToString());
            if (intParam4 != other.intParam4) OverwriteManager.PushErrorOverwrite($"{path}-intParam4", intParam4.ToString(), other.intParam4.ToString());
        }
    }
}
