/*
 * Holds a player's in-battle data: the challenge-stage dynamic data, which the constructor creates
 * with the game and Destroy tears down after the base teardown.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 玩家局内数据
    /// </summary>
    public class BattleDataLayer : LSBase
    {
        /// <summary>
        /// 挑战关动态数据
        /// </summary>
        public PlayerBattleCopyItemDynaData mCopyItemDynaData;

        public BattleDataLayer(LSGame game) : base(game)
        {
            mCopyItemDynaData = new PlayerBattleCopyItemDynaData(game);
        }

        public override void Destroy()
        {
            base.Destroy();
            mCopyItemDynaData.Destroy();
        }
    }
}
