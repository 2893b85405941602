/*
 * Gathers battle handlers bound to one LSGame. UI requests go out as broadcasts, the fight clock
 * starts and stops through game messages 221 and 222, and the camera and hero entrances use the
 * current scene's configured positions. OnSendBattleInfo packs the score records of both sides,
 * the overall score and the battle logs into a single request to the server. Several methods read
 * game.CurScene, so they assume a scene has been activated. The constructor records each player's
 * GUID from the battle seed data, in seed order.
 */
using System;
using System.Collections.Generic;
using GameData;
using libLockstep;
using protocol;

namespace BattleLogic
{
    public class LSDelegateStatic : LSBase
    {
        private int WatchIndex = 0;
        private List<long> playerIdList = new List<long>();

        public LSDelegateStatic(LSGame game) : base(game)
        {
            foreach (LSPlayerSeedData lspSeedData in game.BattleSeedData.listPlayerSeeds)
            {
                this.playerIdList.Add(lspSeedData.playerGuid);
            }
        }

        public void OnHideAllPanel()
        {
            base.Broadcast(DgMsgID.HIDE_ALL_UI);
        }

        public void OnHideAllPanelExcept(List<string> exclude)
        {
            base.Broadcast<List<string>>(DgMsgID.HIDE_ALL_EXCEPT, exclude);
        }

        /// <summary>
        /// Sends one HIDE_LOADING broadcast for each of three loading-control names, so each of
        /// them is covered by a single call.
        /// </summary>
        public void OnHideLoading()
        {
            base.Broadcast<string>(DgMsgID.HIDE_LOADING, "UGUI_Sport_LoadingCtrl");
            base.Broadcast<string>(DgMsgID.HIDE_LOADING, "UIFreeFightBattleLoading2v2Ctrl");
            base.Broadcast<string>(DgMsgID.HIDE_LOADING, "UILoadingCtrl");
        }

        public void OnEnableTouch(bool enable)
        {
            base.Broadcast<bool>(DgMsgID.ENABLE_TOUCH, enable);
        }

        /// <summary>
        /// Before the scene is activated, GetCameraInitPos returns the zero vector, so the camera
        /// is placed at the origin.
        /// </summary>
        public void InitCameraPos()
        {
            LSSingleton<CameraManager>.Instance.SetPos(this.game.CurScene.GetCameraInitPos());
        }

        public void ShowFightControlUI()
        {
            base.Broadcast<string>(DgMsgID.ADD_UI_WIDGET, "UGUI_JoystickCtrl");
            base.Broadcast<string>(DgMsgID.ADD_UI_WIDGET, "UINewBattleSkillControl");
        }

        /// <summary>
        /// The begin and end clock methods send their messages with no entity world and an empty
        /// argument array.
        /// </summary>
        public void BeginTimeClock()
        {
            this.game.ProcessGameMsg(null, 221, new object[0]);
        }

        public void EndTimeClock()
        {
            this.game.ProcessGameMsg(null, 222, new object[0]);
        }

        /// <summary>
        /// A nonzero selfView selects CheckWatchCamera, and zero selects CheckSelfCamera. Both are
        /// given the visual world, not the main world.
        /// </summary>
        public void OnCameraFollow(bool bSmoothStep = false, float speed = 0f)
        {
            if (this.game.BattleSeedData.selfView != 0)
            {
                this.game.CheckWatchCamera(this.game.Visual_EntityWorld, bSmoothStep, speed);
            }
            else
            {
                this.game.CheckSelfCamera(this.game.Visual_EntityWorld, bSmoothStep, speed);
            }
        }

        /// <summary>
        /// A null entity is ignored. Otherwise the entity is made pickable, visible and enabled
        /// before any placement. Camp 20 stops there with no placement. For any other camp, a
        /// missing position entry logs an error, and the entity stays enabled wherever it already
        /// was.
        /// </summary>
        public void ActiveEntityEnter(LSEntity entity, int teamID = -1, bool directEnter = false)
        {
            if (entity != null)
            {
                entity.BehaviorData.EnableGroundPick = true;
                entity.Attribute.BeHitNeedChangeFace = true;
                entity.SetRender(true);
                entity.Enable = true;
                if (entity.Camp == 20)
                {
                }
                else
                {
                    // A positive teamID argument overrides the entity's own team. For example,
                    // teamID 2 looks up the team-2 position, while the default -1 (or 0) falls
                    // back to entity.TeamID.
                    int num = (teamID > 0) ? teamID : entity.TeamID;
                    NamePositionInfo namePositionInfo = this.game.CurScene.GetNamePositionInfo((eCampKind)entity.Camp, num);
                    if (namePositionInfo != null)
                    {
                        EntranceParam entranceParam = new EntranceParam(namePositionInfo.param);
                        if (directEnter)
                        {
                            // A direct entry puts the entity straight at the end position for its
                            // team, switches the main state to sub-state 2 and sends game message
                            // 19 with the buddy ID.
                            entity.Transform.SetPos(entranceParam.GetEndPos(num), false);
                            entity.Transform.FaceRight = namePositionInfo.bFaceRight;
                            entity.Behavior.StateMain.GotoSubState(2);
                            this.game.ProcessGameMsg<long>(entity.EntityWorld, 19, entity.BuddyID);
                        }
                        else
                        {
                            // Otherwise the entity starts at start position 0, and message 20
                            // broadcasts the entrance parameters to the entity's handlers.
                            entity.Transform.SetPos(entranceParam.GetStartPos(0), false);
                            LVector3 lvector = LSDataHelper.LSVector2U3DVector(entity.Transform.Pos);
                            entity.Transform.FaceRight = namePositionInfo.bFaceRight;
                            entity.ProcessMsg<EntranceParam>(20, entranceParam, MsgDispatchDir.BROADCAST, null, 0);
                        }
                    }
                    else
                    {
                        LSLog.LogError(string.Concat(new string[]
                        {
                            "没有配置TeamPos Name:",
                            entity.Attribute.HeroName,
                            "TemplateID:",
                            entity.TemplateID.ToString(),
                            " TeamID:",
                            num.ToString(),
                            " BuddyID:",
                            entity.BuddyID.ToString()
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless connection 0 is up and bConnectBattle is set. Teams with no score
        /// record are skipped. Ally reports carry boss_damage and enemy reports do not. Each report
        /// lists every team member's template ID with current and max HP cast to int.
        /// </summary>
        public void OnSendBattleInfo()
        {
            if (RpcNet.Instance.IsConnect(0) && RpcNet.Instance.bConnectBattle)
            {
                C2GBattleInfoRequest c2GBattleInfoRequest = new C2GBattleInfoRequest();
                List<LSPlayerTeam> allyPlayerTeamList = this.game.Main_EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
                if (allyPlayerTeamList != null)
                {
                    foreach (LSPlayerTeam lsplayerTeam in allyPlayerTeamList)
                    {
                        LSScoreParam scoreParamByGuid = this.game.Main_EntityWorld.MatchFightRecord.GetScoreParamByGuid(lsplayerTeam.PlayerGuid);
                        if (scoreParamByGuid != null)
                        {
                            BattleReportInfo battleReportInfo = new BattleReportInfo();
                            battleReportInfo.player_id = lsplayerTeam.PlayerGuid;
                            battleReportInfo.combo = scoreParamByGuid.nMaxComboCount;
                            battleReportInfo.max_combo_damage = (int)scoreParamByGuid.nMaxComboDamage;
                            battleReportInfo.boss_damage = scoreParamByGuid.GetTotalDamage();
                            List<LSEntity> teamMembers = lsplayerTeam.GetTeamMembers();
                            foreach (LSEntity lsentity in teamMembers)
                            {
                                BattleBuddyItem battleBuddyItem = new BattleBuddyItem();
                                battleBuddyItem.buddy_template_Id = lsentity.TemplateID;
                                battleBuddyItem.cur_hp = (int)lsentity.Attribute.GetHp();
                                battleBuddyItem.max_hp = (int)lsentity.Attribute.GetMaxHP();
                                battleReportInfo.select_buddy_list.Add(battleBuddyItem);
                            }
                            c2GBattleInfoRequest.report_info_list.Add(battleReportInfo);
                        }
                    }
                }
                List<LSPlayerTeam> enemyPlayerTeamList = this.game.Main_EntityWorld.PlayerTeamManager.GetEnemyPlayerTeamList();
                if (enemyPlayerTeamList != null)
                {
                    foreach (LSPlayerTeam lsplayerTeam2 in enemyPlayerTeamList)
                    {
                        LSScoreParam scoreParamByGuid2 = this.game.Main_EntityWorld.MatchFightRecord.GetScoreParamByGuid(lsplayerTeam2.PlayerGuid);
                        if (scoreParamByGuid2 != null)
                        {
                            BattleReportInfo battleReportInfo2 = new BattleReportInfo();
                            battleReportInfo2.player_id = lsplayerTeam2.PlayerGuid;
                            battleReportInfo2.combo = scoreParamByGuid2.nMaxComboCount;
                            battleReportInfo2.max_combo_damage = (int)scoreParamByGuid2.nMaxComboDamage;
                            List<LSEntity> teamMembers2 = lsplayerTeam2.GetTeamMembers();
                            foreach (LSEntity lsentity2 in teamMembers2)
                            {
                                BattleBuddyItem battleBuddyItem2 = new BattleBuddyItem();
                                battleBuddyItem2.buddy_template_Id = lsentity2.TemplateID;
                                battleBuddyItem2.cur_hp = (int)lsentity2.Attribute.GetHp();
                                battleBuddyItem2.max_hp = (int)lsentity2.Attribute.GetMaxHP();
                                battleReportInfo2.select_buddy_list.Add(battleBuddyItem2);
                            }
                            c2GBattleInfoRequest.report_info_list.Add(battleReportInfo2);
                        }
                    }
                }
                // The grade comes from the overall score record, but in a challenge_exp copy it is
                // replaced by the drop-price total from GetExpLevelDropPrice.
                LSScoreParam scoreParam = this.game.Main_EntityWorld.MatchFightRecord.GetScoreParam();
                if (scoreParam != null)
                {
                    c2GBattleInfoRequest.combo = scoreParam.nMaxComboCount;
                    c2GBattleInfoRequest.grade = scoreParam.grade;
                }
                if (this.game.CurCopy.GetCopyType() == CopyAndSceneType.challenge_exp)
                {
                    c2GBattleInfoRequest.grade = this.game.CurCopy.GetExpLevelDropPrice();
                }
                c2GBattleInfoRequest.time = this.game.MatchFightTimer.GetPassingTimeToSecond();
                c2GBattleInfoRequest.lost_rate_state = 0f;
                // With no self entity, cur_hp keeps its default value.
                if (this.game.Main_EntityWorld.EntitySelf != null)
                {
                    c2GBattleInfoRequest.cur_hp = (int)this.game.Main_EntityWorld.EntitySelf.Attribute.GetAttr(AttrID.HP);
                }
                c2GBattleInfoRequest.monster_groups = this.game.Main_EntityWorld.MatchFightRecord.nCurKillMonsBatch;
                // A fresh battle log is filled by five writers in turn before the request is sent.
                c2GBattleInfoRequest.battle_log = new BattleLog();
                this.game.dataRecordManager.SetBattleLog(c2GBattleInfoRequest.battle_log);
                this.game.Main_EntityWorld.MatchFightRecord.SendMoba3v3Log(c2GBattleInfoRequest.battle_log);
                this.game.Main_EntityWorld.MatchFightRecord.SendCopyInfoLog(c2GBattleInfoRequest.battle_log);
                this.game.Main_EntityWorld.MatchFightRecord.SendDeadCampInfo(c2GBattleInfoRequest.battle_log);
                this.game.Main_EntityWorld.MatchFightRecord.SendPredictDataInfo(c2GBattleInfoRequest.battle_log);
                // The request object is captured by the closure and handed to SafeSend with a
                // label, so RpcNet decides when the stub call runs. Watch data is sent right
                // after, whether or not that call has run yet.
                Action action = delegate ()
                {
                    RpcNet.stubBS.CopyBattleInfo(RpcNet.Instance.SetCallBack(null, 0), c2GBattleInfoRequest, null);
                };
                RpcNet.Instance.SafeSend(action, "OnSendBattleInfo");
                this.game.WatchDataManager.SendWatchData();
            }
        }


        /// <summary>
        /// A null entity is ignored. When no position entry is configured, a new NamePositionInfo
        /// is used, so its default colours and sprite paths apply. In watch mode (nonzero selfView)
        /// only the name colour is set, and the blood sprite path stays "". Otherwise the local,
        /// ally or enemy sprite and colour are chosen in that order of checks.
        /// </summary>
        public void SetPlayerNamePosInfo(LSEntity entity, eNamePosInfoType infoType = eNamePosInfoType.TeamName_default)
        {
            if (entity != null)
            {
                NamePositionInfo namePositionInfo = this.game.CurScene.GetNamePositionInfo((eCampKind)entity.Camp, entity.TeamID);
                if (namePositionInfo == null)
                {
                    namePositionInfo = new NamePositionInfo();
                }
                if (entity.HudComp != null)
                {
                    string resPath = "";
                    bool enable = true;
                    bool enable2 = true;
                    bool enable3 = false;
                    bool enable4 = true;
                    if (this.game.BattleSeedData.selfView != 0)
                    {
                        if (entity.IsLocalPlayer)
                        {
                            entity.HudComp.SetNameColor(namePositionInfo.localNameColor);
                        }
                        else
                        {
                            entity.HudComp.SetNameColor(namePositionInfo.watchedNameColor);
                        }
                    }
                    else if (entity.IsLocalPlayer)
                    {
                        resPath = namePositionInfo.localBloodSpr;
                        entity.HudComp.SetNameColor(namePositionInfo.localNameColor);
                    }
                    else if (entity.IsAllyCamp)
                    {
                        resPath = namePositionInfo.allyBloodSpr;
                        entity.HudComp.SetNameColor(namePositionInfo.allyNameColor);
                    }
                    else
                    {
                        resPath = namePositionInfo.enemyBloodSpr;
                        entity.HudComp.SetNameColor(namePositionInfo.enemyNameColor);
                    }
                    // The flags start as true, true, false, true. The four TeamName types clear
                    // the second, third and fourth flags, MonsterName_BOSS clears only the first,
                    // and every other type keeps the starting values.
                    switch (infoType)
                    {
                        case eNamePosInfoType.TeamName_default:
                        case eNamePosInfoType.TeamName_4ZG:
                        case eNamePosInfoType.TeamName_4CY:
                        case eNamePosInfoType.TeamName_3v3:
                            enable3 = false;
                            enable4 = false;
                            enable2 = false;
                            break;
                        case eNamePosInfoType.MonsterName_BOSS:
                            enable = false;
                            break;
                    }
                    // The third and fifth arguments are always false here.
                    entity.HudComp.SetUse(enable, enable2, false, resPath, false, enable3, enable4);
                }
            }
        }

        /// <summary>
        /// The local player is checked first and keeps scale 1, even when it is also an ally. Other
        /// allies get 0.75, and everyone else keeps 1.
        /// </summary>
        public void SetPlayerNameScaleInfo(LSEntity entity, eNamePosInfoType infoType = eNamePosInfoType.TeamName_default)
        {
            if (entity != null)
            {
                if (entity.HudComp != null)
                {
                    float scale = 1f;
                    if (entity.IsLocalPlayer)
                    {
                        scale = 1f;
                    }
                    else if (entity.IsAllyCamp)
                    {
                        scale = 0.75f;
                    }
                    entity.HudComp.SetNameScale(scale);
                }
            }
        }
    }
}
