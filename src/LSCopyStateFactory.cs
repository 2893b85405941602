/*
 * Maps each LSCopyStateType value to a new concrete state object. The game and parent are passed
 * through, and each state gets its matching StateType id cast to an int. Every call returns a
 * fresh instance. A type with no case returns null, because the result starts as null and the
 * switch has no default.
 */
using GameData;
namespace BattleLogic
{
    class LSCopyStateFactory
    {
        /// <summary>
        /// Any type not listed below returns null, so check the result before using it.
        /// </summary>
        public static LSState CreateState(LSGame game, LSCopyStateType type, LSState parent)
        {
            LSState state = null;
            switch(type)
            {
                // The none state is the only one given a literal id of 0 instead of a StateType
                // value.
                case (LSCopyStateType.CST_NONE):
                    {
                        state =new LSCopyState_None(game, 0, parent);
                        break;
                    }
                // The slow-camera and pause-action states have no mode prefix in their class
                // names, and each is tagged with its own Copy_ id.
                case (LSCopyStateType.CST_SLOWCAMERA):
                    {
                        state = new LSCopyState_SlowCamera(game, (int)StateType.Copy_SlowCamera, parent);
                        break;
                    }
                case (LSCopyStateType.CST_PAUSEACTION):
                    {
                        state = new LSCopyState_PauseAction(game, (int)StateType.Copy_PauseAction, parent);
                        break;
                    }
                // The generic end-showing type builds LSPvmCopyState_EndShowing, not
                // LSCopyState_EndShowing, so changing what this type does means editing the Pvm
                // class.
                case (LSCopyStateType.CST_ENDSHOWING):
                    {
                        state =new LSPvmCopyState_EndShowing(game, (int)StateType.Copy_EndShowing, parent);
                        break;
                    }
                // From here through wait-next, the Pvm stages map to Copy_ ids: normal, room
                // loading, enemy break, copy over, score and wait next, six in all.
                case (LSCopyStateType.CST_PVM_NORMAL):
                    {
                        state = new LSPvmCopyState_Normal(game, (int)StateType.Copy_NORMAL, parent);
                        break;
                    }
                case (LSCopyStateType.CST_PVM_ROOMLOADING):
                    {
                        state =new LSPvmCopyState_RoomLoading(game, (int)StateType.Copy_ROOMLOADING, parent);
                        break; 
                    }
                case (LSCopyStateType.CST_PVM_ENEMYBREAK):
                    {
                        state = new LSPvmCopyState_EnemyBreak(game, (int)StateType.Copy_ENEMYBREAK, parent);
                        break;
                    }
                case (LSCopyStateType.CST_PVM_COPYOVER):
                    {
                        state =new LSPvmCopyState_CopyOverLeave(game, (int)StateType.Copy_COPYOVER, parent);
                        break;
                    }
                case (LSCopyStateType.CST_PVM_SCORE):
                    {
                        state =new LSPvmCopyState_Score(game, (int)StateType.Copy_SCORE, parent);
                        break;
                    }
                case (LSCopyStateType.CST_PVM_WAITNEXT):
                    {
                        state =new LSPvmCopyState_WaitNext(game , (int)StateType.Copy_WaitNext , parent);
                        break;
                    }
                // Standalone copies have only a score stage in this factory, tagged SA_Copy_Score.
                case (LSCopyStateType.CST_STANDALONE_SCORE):
                    {
                        state = new LSStandAloneCopyState_Score(game, (int)StateType.SA_Copy_Score, parent);
                        break;
                    }
                // From here on, each mode follows one pattern: one class and one mode-specific
                // StateType id per stage. Pvp has normal, end-showing and score stages.
                case LSCopyStateType.CST_PVP_NORMAL:
                    {
                        state=new LSPvpCopyState_Normal(game, (int)StateType.PVP_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_PVP_ENDSHOWING:
                    {
                        state = new LSPvpCopyState_EndShowing(game, (int)StateType.PVP_StateType_EndShowing, parent);
                          break;
                    }
                case LSCopyStateType.CST_PVP_SCORE:
                    {
                        state = new LSPvpCopyState_Score(game, (int)StateType.PVP_StateType_SCORE, parent);
                        break;
                    }
                // TSports mirrors the Pvp trio with its own TSports_ ids.
                case LSCopyStateType.CST_TSPORTS_NORMAL:
                    {
                        state = new LSTSportsCopyState_Normal(game, (int)StateType.TSports_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_TSPORTS_ENDSHOWING:
                    {
                        state = new LSTSportsCopyState_EndShowing(game, (int)StateType.TSports_StateType_EndShowing, parent);
                        break;
                    }
                case LSCopyStateType.CST_TSPORTS_SCORE:
                    {
                        state = new LSTSportsCopyState_Score(game, (int)StateType.TSports_StateType_SCORE, parent);
                        break;
                    }
                // Free fight and newbie each add a single stage here: a score stage and a normal
                // stage respectively.
                case LSCopyStateType.CST_FREEFIGHT_SCORE:
                    {
                        state = new LSFreeFightCopyState_Score(game, (int)StateType.FF_StateType_SCORE, parent);
                        break;
                    }
                case LSCopyStateType.CST_NEWBIE_NORMAL:
                    {
                        state = new LSNewbieCopyState_Normal(game, (int)StateType.Newbie_StateType_Normal, parent);
                        break;
                    }
                // Team mode has normal, score and copy-over stages. Its copy-over uses
                // Team_StateType_CopyOver rather than the Pvm Copy_COPYOVER id.
                case LSCopyStateType.CST_TEAM_NORMAL:
                    {
                        state = new LSTeamCopyState_Normal(game, (int)StateType.Team_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_TEAM_SCORE:
                    {
                        state =new LSTeamCopyState_Score(game, (int)StateType.Team_StateType_SCORE, parent);
                        break;
                    }
                 case LSCopyStateType.CST_TEAM_COPYOVER:
                    {
                        state =new LSTeamCopyState_CopyOverLeave(game, (int)StateType.Team_StateType_CopyOver, parent);
                        break;
                    }
                // Kof is the only mode with a round-over stage, which gives it four stages.
                case LSCopyStateType.CST_KOF_NORMAL:
                    {
                        state = new LSKofCopyState_Normal(game,(int)StateType.Kof_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_KOF_SCORE:
                    {
                        state = new LSKofCopyState_Score(game,(int)StateType.Kof_StateType_SCORE, parent);
          
                        break;
                    }
                case LSCopyStateType.CST_KOF_ROUNDOVER:
                    {
                        state = new LSKofCopyState_RoundOver(game,(int)StateType.Kof_StateType_Roundover, parent);
                        break;
                    }
                case LSCopyStateType.CST_KOF_ENDSHOWING:
                    {
                        state = new LSKofCopyState_EndShowing(game, (int)StateType.Kof_StateType_EndShowing, parent);
            
                        break;
                    }
                // OfflinePk lists score before normal and end-showing; the order of the cases has
                // no effect on the mapping.
                case LSCopyStateType.CST_OFFLINEPK_SCORE:
                    {
                        state = new LSOfflinePkCopyState_Score(game, (int)StateType.OfflinePk_StateType_SCORE, parent);
                        break;
                    }
                case LSCopyStateType.CST_OFFLINEPK_NORMAL:
                    {
                        state = new LSOfflinePkCopyState_Normal(game, (int)StateType.OfflinePk_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_OFFLINEPK_ENDSHOWING:
                    {
                        state = new LSOfflinePkCopyState_EndShowing(game, (int)StateType.OfflinePk_StateType_EndShowing, parent);
                        break;
                    }
                // Promotion mode has only normal and score stages.
                case LSCopyStateType.CST_PROMOTION_NORMAL:
                    {
                        state = new LSPromotionCopyState_Normal(game, (int)StateType.Promotion_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_PROMOTION_SCORE:
                    {
                        state = new LSPromotionCopyState_Score(game, (int)StateType.Promotion_StateType_SCORE, parent);
                        break;
                    }
                // Moba ends the list with normal, score and end-showing stages.
                case LSCopyStateType.CST_MOBA_NORMAL:
                    {
                        state = new LSMobaCopyState_Normal(game, (int)StateType.Moba_StateType_Normal, parent);
                        break;
                    }
                case LSCopyStateType.CST_MOBA_SCORE:
                    {
                        state = new LSMobaCopyState_Score(game, (int)StateType.Moba_StateType_SCORE, parent);
                        break;
                    }
                case LSCopyStateType.CST_MOBA_ENDSHOWING:
                    {
                        state = new LSMobaCopyState_EndShowing(game, (int)StateType.Moba_StateType_EndShowing, parent);
                        break;
                    }
            }

            // A new LSCopyStateType value needs its own case above, or this returns the null it
            // started with.
            return state;
        }
    }
}
