/*
 * Offline PK callbacks raised by the ready, normal and score states.
 */
namespace BattleLogic
{
    public class LSDelegate_OfflinePk : LSGameDelegate
    {
        public System.Action<bool> OnEnablePlayerAI;        //控制电脑人逻辑
        
        public System.Action OnPlayFightBeginAnimtion;      //播放战斗开始动画
    }
}
