/*
 * Logic command identifiers, numbered from 0 in declaration order on an int base.
 */
namespace BattleLogic
{
    public enum LogicCommandType : int
    {
        /// <summary>
        /// Inserting a member here shifts the value of every member after it.
        /// </summary>
        Set_Player_AI,              //设置玩家AI
        Refresh_Player_Enter,       //玩家入场状态刷新命令
        Set_Entity_GameOver,        //设置实体战斗结束状态
        SceneAI_AddBuffToBoss,      //aiscene节点让boss加一个buff避免无限等待boss战斗结束条件
        Set_PlayerTeamState,        //设置组队玩家状态 
        Team_ScenarioActive,        //激活剧情演出状态
        ScenarioAction_ActorReset,  //剧情演出重置
    }
}
