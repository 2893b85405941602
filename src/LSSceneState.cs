using GameData;
using GFramework;
using libLockstep;

namespace BattleLogic
{
#if DUPLICATE_LSSceneStateType // LSSceneStateType.cs holds the fuller copy of this enum
    /// <summary>
    /// The numeric values are not in order and must not be renumbered, because the factory receives
    /// state ids as ints.
    /// </summary>
    public enum LSSceneStateType
    {
        SST_NONE = 0, //场景空状态
        SST_NEWBIE_COPYNAME = 23,
        SST_NEWBIE_STORYTELL = 24,//新手场景播放剧情
        SST_NEWBIE_BOATHIT = 25,//打开船只
        SST_NEWBIE_READY = 26,//新手场景战前状态
        SST_NEWBIE_NORMAL = 27,//新手场景战中状态

        SST_PVM_READY = 9,//PVM战前状态
        SST_NORMAL = 2,

        SST_TEAM_NORMAL = 18,//组队场景战中状态
        SST_TEAM_READY = 17,//组队场景战前状态
        SST_RAID_READY = 31,
        SST_RAID_NORMAL = 32,
        SST_PVP_READY = 13,//PVP战前状态
        SST_TSPORTS_READY = 33,//团队竞技
        SST_TSPORTS_NORMAL = 34,//团队竞技
        SST_FREEFIGHT_READY = 42,//大乱斗
        SST_PVP_NORMAL = 15,
        SST_FREEFIGHT_NORMAL = 43,

		SST_OFFLINEPK_READY = 29,
        SST_OFFLINEPK_NORMAL = 30,
        SST_KOF_READY = 21,
        SST_KOF_NORMAL = 22,
        SST_KOF_ROUNDREADY = 19,

        
        SST_MOBA_READY = 41,
        SST_MOBA_NORMAL = 40,
        SST_PROMOTION_NORMAL = 35,
        SST_PROMOTION_READY = 38,
    }
#endif

    class LSSceneStateFactory
    {
        /// <summary>
        /// Builds the scene state for a type. Types without a case, such as SST_RAID_READY and
        /// SST_RAID_NORMAL, return null, so callers must handle null.
        /// </summary>
        public static LSState CreateState(LSGame game, LSSceneStateType type, LSState parent)
        {
            LSState state = null;
            switch (type)
            {
                case LSSceneStateType.SST_NONE:
                    state = new LSSceneState_None(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NEWBIE_COPYNAME:
                    state = new LSNewbieScene_CopyName(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NEWBIE_STORYTELL//播放剧情
                    :
                    state = new LSNewbieScene_StoryTell(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NEWBIE_BOATHIT//打开船只
                    :
                    state = new LSNewbieScene_BoatHit(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NEWBIE_READY://新手战前状态
                    state = new LSNewbieScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NEWBIE_NORMAL://新手战中状态
                    state = new LSNewbieScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_PVM_READY:
                    state = new LSPVMScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_NORMAL:
                    state = new LSPVMScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_TEAM_NORMAL:
                    state = new LSTeamScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_TEAM_READY:
                    state = new LSTeamScene_Ready(game, (int)type, parent);
                    break;

                case LSSceneStateType.SST_PVP_READY:
                    state = new LSPVPScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_TSPORTS_READY:
                    state = new LSTSportsScene_Ready(game, (int)type, parent);
                    break;
                 case LSSceneStateType.SST_FREEFIGHT_READY:
                    state = new LSFreeFightScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_PVP_NORMAL:
                    state = new LSPVPScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_TSPORTS_NORMAL:
                    state = new LSTSportsScene_Normal(game, (int)type, parent);
                    break;
                 case LSSceneStateType.SST_FREEFIGHT_NORMAL:
                    state = new LSFreeFightScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_OFFLINEPK_READY:
                    state = new LSOfflinePkScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_OFFLINEPK_NORMAL:
                    state = new LSOfflinePkScene_Normal(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_KOF_READY:
                    state = new LSKofScene_Ready(game, (int)type, parent);
                    break;
                case LSSceneStateType.SST_KOF_NORMAL:
                    state = new LSKofScene_Normal(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_KOF_ROUNDREADY:
                    state = new LSKofScene_RoundReady(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_PROMOTION_NORMAL:
                    state = new LSPromotionScene_Normal(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_PROMOTION_READY:
                    state = new LSPromotionScene_Ready(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_MOBA_READY:
                    state = new LSMobaScene_Ready(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_MOBA_NORMAL:
                    state = new LSMobaScene_Normal(game,(int)type, parent);
                    break;
                case LSSceneStateType.SST_IDLE:
                    state = new LSStandAloneScene_Idle(game, (int)type, parent);
                    break;
				
            }
            return state;
        }
        
    }



    //场景固定类型状态

    public class LSSceneState_None : LSState
    {
        public LSSceneState_None(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        public override void Overwrite(LSState other)
        {
            // Returns early if this state has already been overwritten, so repeated calls copy
            // nothing twice.
            if (LSBase.HasOverwrite(this)) { return; }

            if (other is LSSceneState_None)
            {
                LSSceneState_None state = other as LSSceneState_None;
            }

            // The base state data is copied first and then the custom data, through
            // Overwrite_Custom.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
