using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Configured parameters of one battle condition: its type, how it joins the others of its
    /// cell (andOr 0: and, 1: or) and its int parameters.
    /// </summary>
    public class BattleConditionParam
    {
        public LSBattleConditionDefine conditionEventType;
        public int andOr;
        public int intParam1;

        public void Overwrite(BattleConditionParam other)
        {
            conditionEventType = other.conditionEventType;
            andOr = other.andOr;
            intParam1 = other.intParam1;
        }

        public void VerifyOverwrite(string path, BattleConditionParam other)
        {
            if (conditionEventType != other.conditionEventType) OverwriteManager.PushErrorOverwrite($"{path}-conditionEventType", conditionEventType.ToString(), other.conditionEventType.ToString());
            if (andOr != other.andOr) OverwriteManager.PushErrorOverwrite($"{path}-andOr", andOr.ToString(), other.andOr.ToString());
            if (intParam1 != other.intParam1) OverwriteManager.PushErrorOverwrite($"{path}-intParam1", intParam1.ToString(), other.intParam1.ToString());
        }
    }
}
