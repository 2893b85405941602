namespace BattleLogic
{
    /// <summary>
    /// Values are implicit from SST_NONE = 0. Inserting a member renumbers every later one, so
    /// append new states at the end.
    /// </summary>
    public enum LSSceneStateType
    {
        SST_NONE,                   //初始态
        SST_MAIN,                   //主状态（保存当前战斗阶段，退出场景时候将所有子状态中）
        
        //副本主状态
        SST_NORMAL,                 //正常战斗
        SST_ENTER,                  //进场状态
        SST_RECONNECT_ENTER,        //重连状态
        SST_LEAVE,                  //退出场景状态（通关或者副本死）
        SST_TRANSPOS,               //玩家位置传送              
        SST_CHANGEBATCH,            //换波状态
        SST_END,                    //结束状态

        SST_PVM_READY,              //开始表演（PVM）
        SST_PVM_SUB_SHOW_COPYNAME,  //副本名称表演子状态
        SST_PVM_SUB_HEROENTER,      //英雄进场
        SST_PVM_SUB_WAITENTERSTAGE, //切换场景

        SST_PVP_READY,              //PVP开场       
        SST_PVP_ENTER,              //PVP进场期   
        SST_PVP_NORMAL,             //PVP正常

        SST_PVM_PUSHMAP,            //推图

        SST_TEAM_READY,             //组队战斗开始前等待时间            
        SST_TEAM_NORMAL,            //组队战斗        

        SST_KOF_ROUNDREADY,         //功夫皇帝轮空
        SST_KOF_ENTER,              //功夫皇帝开场            
        SST_KOF_READY,              //功夫皇帝战斗开始前等待时间   
        SST_KOF_NORMAL,             //功夫皇帝战斗

        SST_NEWBIE_COPYNAME,        //新手副本名称            
        SST_NEWBIE_STORYTELL,       //新手副本剧情             
        SST_NEWBIE_BOATHIT,         //新手副本撞击
        SST_NEWBIE_READY,           //新手副本开战前准备
        SST_NEWBIE_NORMAL,          //新手副本进行中

        SST_OFFLINEPK_ENTER,        //离线PK进入
        SST_OFFLINEPK_READY,        //离线PK准备
        SST_OFFLINEPK_NORMAL,       //离线PK正常

        SST_PVR_READY,		//PvR  准备
        SST_PVR_ENTER,		//PvR  入场

        SST_TSPORTS_READY,          //天界竞技准备
        SST_TSPORTS_NORMAL,         //天界竞技正常状态

        /// <summary>
        /// Numeric order is not phase order: PROMOTION_NORMAL precedes PROMOTION_ENTER and
        /// MOBA_NORMAL precedes MOBA_READY. Test states by equality, not by range.
        /// </summary>
        SST_PROMOTION_NORMAL,       //英雄试炼正常状态
        SST_PROMOTION_ENTER,        //英雄试炼入场
        SST_PROMOTION_ROUNDREADY,   //英雄试炼轮空
        SST_PROMOTION_READY,        //英雄试炼准备
        SST_PROMOTION_WATCH,        //英雄试炼观看

        SST_MOBA_NORMAL,            //moba正常状态
        SST_MOBA_READY,             //moba准备
        SST_FREEFIGHT_READY,        //自由战斗准备
        SST_FREEFIGHT_NORMAL,       //自由战斗正常
        SST_IDLE,                   //单机场景空闲
        SST_PVM,                    //PVM主状态
    }
}
