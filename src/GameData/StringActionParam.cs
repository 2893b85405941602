using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Action parameters that carry a text, such as the name of the behaviour tree an action
    /// resets the entity's AI to.
    /// </summary>
    public class StringActionParam : BattleActionParam
    {
        public string strParam1;

        public override void Overwrite(BattleActionParam other)
        {
            base.Overwrite(other);
            StringActionParam o = other as StringActionParam;
            if (o == null)
                return;
            strParam1 = o.strParam1;
        }

        public override void VerifyOverwrite(string path, BattleActionParam other)
        {
            base.VerifyOverwrite(path, other);
            StringActionParam o = other as StringActionParam;
            if (o == null)
                return;
            if (strParam1 != o.strParam1) OverwriteManager.PushErrorOverwrite($"{path}-strParam1", strParam1, o.strParam1);
        }
    }
}
