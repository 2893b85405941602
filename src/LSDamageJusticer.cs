using System;
using System.Collections.Generic;
using GameData;
using libLockstep;
using net;
using net.Controller;
using protocol;

namespace BattleLogic
{
#if DUPLICATE_DelayPhysicalEffect // DelayPhysicalEffect.cs holds the fuller copy of this class
    public class DelayPhysicalEffect
    {
        public int delayTime;
        public LSHitContext context;
    }
#endif

    /// <summary>
    /// Resolves one hit at a time for an entity world. It decides whether the attack may land,
    /// computes damage or healing, applies buffs and hit effects, and reports the result. Every
    /// field that affects the simulation is checked in VerifyOverwrite and copied in Overwrite, so
    /// any new state field must be added to both.
    /// </summary>
    public class LSDamageJusticer : LSBase_Entity
    {
        // 命中列表    
        private Dictionary<HitType, long> dictHitRatio = new Dictionary<HitType, long>();
        private bool isPVM = true;
        private bool isTsports = true;
        private int fightScore = 0;
        private bool fightSuppressMtoH = false;
        //genum 疲劳值是否生效(怪物对我)
        private bool fightSuppressHtoM = false;
        //genum 疲劳值是否生效(我对怪物)
        private LSHitContext tempHitContext = new LSHitContext();

        private List<SBuffAddContext> m_itemSkillBuffCache = new List<SBuffAddContext>();
        private List<SBuffAddContext> m_buffCache = new List<SBuffAddContext>();
        [IgnoreSnapshot]
        C2GAttackHurtRequest hurtRequest = new C2GAttackHurtRequest();

        List<DelayPhysicalEffect> m_DelayPhysicalEffectList = new List<DelayPhysicalEffect>();

        MiscData miscData
        {
            get
            {
                return DataLayer.Instance.miscData;
            }
        }

        GameConfigData configData
        {
            get
            {
                return DataLayer.Instance.gameConfigData;
            }
        }

        AttrExchangeData attrData
        {
            get
            {
                return DataLayer.Instance.attrExchangeData;
            }
        }

        public LSDamageJusticer()
        {

        }

        /// <summary>
        /// The fields are assigned again here so that an instance built through this overload
        /// starts from the same values as a fresh one. The two message handlers are registered
        /// before CheckPVMAndFight reads the battle seed data.
        /// </summary>
        public LSDamageJusticer(LSEntityWorld entityWorld) : base(entityWorld)
        {
            dictHitRatio = new Dictionary<HitType, long>();
            isPVM = true;
            isTsports = true;
            fightScore = 0;
            fightSuppressMtoH = false;
            fightSuppressHtoM = false;
            tempHitContext = new LSHitContext();
            m_itemSkillBuffCache = new List<SBuffAddContext>();
            m_buffCache = new List<SBuffAddContext>();
            m_DelayPhysicalEffectList = new List<DelayPhysicalEffect>();
            hurtRequest = new C2GAttackHurtRequest();
            RegisterMsg<DamagePerSecondParam>((int)DgMsgID.DG_SEED_DAMAGE_PERSECOND, OnDamagePerSecond);
            RegisterMsg<LSEntity, int>((int)DgMsgID.DG_SEED_REDOHP_PERCENT, OnRedoHpPercent);

            CheckPVMAndFight();
        }

        /// <summary>
        /// Recomputes isPVM, the fight-suppress flags and isTsports from the current battle seed
        /// data. Group types guide, experience, ordinary copy and georgeopol turn isPVM off. Every
        /// other group type keeps it on.
        /// </summary>
        public void CheckPVMAndFight()
        {
            isPVM = true;
            TblGroupData level = DataLayer.Instance.pvmData.GetGroupData(game.BattleSeedData.groupID);
            switch ((eGroupType)level.typeId)
            {
                case eGroupType.georgeopol_level:
                case eGroupType.ordinary_copy_level:
                case eGroupType.experience:
                case eGroupType.guide:
                    isPVM = false;
                    break;
                default:
                    break;
            }
            fightSuppressMtoH = false;
			fightSuppressHtoM = false;

			// The suppress flags only change in PVM groups, and only when the copy info is found.
			// Otherwise both stay false, so the scaling branch in CalculateDamage is skipped.
			if (isPVM)
            {
                sCopyInfo info;
                DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(game.BattleSeedData.groupID, game.BattleSeedData.copyID, out info);
                if (info != null)
                {
                    fightScore = info.copyTbl.nFightScore;
                    foreach (int levelId in DataLayer.Instance.copyLevelData.levelCopyIDList)
                    {
                        // The copy table's difficulty flags are only refreshed when levelID is 1.
                        // A table value of "1" means on; any other string means off.
                        if(levelId == info.copyTbl.nCopyId && game.BattleSeedData.levelID == 1)
                        {
                            string hardLevel = DataLayer.Instance.copyLevelData.GetSuggestionFight(info.copyTbl.nCopyId, game.BattleSeedData.levelID).m_strFightSuppress_HeroToMonster;
                            string simpleLevel = DataLayer.Instance.copyLevelData.GetSuggestionFight(info.copyTbl.nCopyId, game.BattleSeedData.levelID).m_strFightSuppress_MonsterToHero;
                            info.copyTbl.bFightPressHtoMDiffi = hardLevel == "1";
                            info.copyTbl.bFightPressMtoHDiffi = simpleLevel == "1";
                            break;
                        }
                    }
                    // A levelID of zero or below reads the normal flags, and a levelID of 1 reads
                    // the difficulty flags. Any higher levelID leaves both flags false.
                    if (game.BattleSeedData.levelID <= 0)
                    {
                        fightSuppressMtoH = info.copyTbl.bFightPressMtoH;
                        fightSuppressHtoM = info.copyTbl.bFightPressHtoM;
                    }
                    else if(game.BattleSeedData.levelID == 1)
                    {
                        fightSuppressMtoH = info.copyTbl.bFightPressMtoHDiffi;
                        fightSuppressHtoM = info.copyTbl.bFightPressHtoMDiffi;
                    }
                    
                }
            }
            switch ((CopyAndSceneType)game.BattleSeedData.type)
            {
                case CopyAndSceneType.tsports:
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                    isTsports = true;
                    break;
                default:
                    isTsports = false;
                    break;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            m_DelayPhysicalEffectList.Clear();
            tempHitContext = null;
            game = null;
        }

        /// <summary>
        /// Entry point for a collision. Vehicle targets and temporary-camp entities produce
        /// nothing. Camps that cannot hit each other go down the heal path; all others take the
        /// damage path.
        /// </summary>
        public void DoCollisonDamage(LSHitContext context, bool enterTrigger)
        {
            // Note that context.attacker is read here before the null check below, so this logging
            // needs a non-null context.
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, context.attacker, "DoCollisonDamage");
            }
            if (context == null || context.target == null)
                return;



            LSVehicleBehavior vehicleBehavior = context.target.Behavior as LSVehicleBehavior;
            if (vehicleBehavior != null)
            {
            }
            else
            {
                LSEntity attacker = context.attacker;
                LSEntity target = context.target;
                if (attacker.Camp == (int)eCampKind.CAMP_TEMPORARY || target.Camp == (int)eCampKind.CAMP_TEMPORARY)  //临时敌人 不会产生命中
                {
                    return;
                }

                if (!BattleInfoDefine.CanHitByCamp((eCampKind)attacker.Camp, (eCampKind)target.Camp))
                {
                    DoCollisionHeal_LocalTarget(context, enterTrigger);
                }
                else
                {
                    DoCollisionDamage_LocalTarget(context, enterTrigger);
                }
            }
        }

        /// <summary>
        /// Reports a resolved hit. The game message is always sent. Only the team copy types also
        /// broadcast to the client for damage colouring. A server request is filled only when the
        /// local player is the target or the attacking owner.
        /// </summary>
        void ReportAttackHurt(LSHitContext context)
        {
            if (context == null) return;
            if (context.target == null) return;
            if (context.attackOwner == null) return;

            game.ProcessGameMsg(context.target.EntityWorld, (int)DgMsgID.DG_ATTACK_HURT, context);
            if (game.seedType == CopyAndSceneType.team_mythic ||
                    game.seedType == CopyAndSceneType.team_mythic_elimit ||
                    game.seedType == CopyAndSceneType.team_normal ||
                    game.seedType == CopyAndSceneType.team_elimit ||
                    game.seedType == CopyAndSceneType.team_nightmare
            )          //MYTHIC伤害发送给客户端做伤害染色
            {
                Broadcast((int)DgMsgID.DG_SEED_ATTACK_HURT_TO_CLIENT, context);
            }

            //自己被打 不响应
            if (context.target.IsLocalPlayer &&
                context.attackOwner.Kind == ActorKind.ACTOR_BUDDY)
            {
                // 只需要发送受击方的情况即可
                return;
            }

            bool bNeedSend = false;
            // 处理本地玩家的情况
            if (context.target.IsLocalPlayer &&
                context.attackOwner.Kind != ActorKind.ACTOR_BUDDY)
            {
                hurtRequest.buddy_guid = context.target.BuddyID;
                // When the local player is hit, the hurt is negative. When the local player deals
                // the damage, the same value is sent as positive.
                hurtRequest.hurt_hp = -(int)context.damage.nFinalDamage;

                bNeedSend = true;
            }
            else if (context.attackOwner.IsLocalPlayer)
            {
                hurtRequest.buddy_guid = context.attackOwner.BuddyID;
                hurtRequest.hurt_hp = (int)context.damage.nFinalDamage;

                bNeedSend = true;
            }

            if (bNeedSend)
            {
                hurtRequest.buff_id = 0;        // 可能为buff，先不处理
                hurtRequest.frame_num = LSGame.Damage_Guid;               // 伤害发生的帧数
                hurtRequest.is_boss = context.target.Attribute.IsBoss;
                hurtRequest.target_max_hp = context.target.Attribute.GetMaxHP();
                hurtRequest.attacker_id = context.attacker.TemplateID;
                if (!string.IsNullOrEmpty(context.damageData.sAttackIndex))
                {
                    string subIndex = context.damageData.sAttackIndex;
                    // Strips "index" from the attack index, so "index3" gives section 3. int.Parse
                    // throws a FormatException if what remains is not an integer.
                    string section = subIndex.Replace("index", "");

                    hurtRequest.skill_id = context.damageData.nSkillID;
                    hurtRequest.skill_section = int.Parse(section);
                }
            }

            bool bNeedRecord = false;
            FightDamageRecord fight = null;
            // A damage record is kept only for hits dealt by the local player's owner, and is
            // keyed by the same frame id as the request.
            if (context.attackOwner.IsLocalPlayer)
            {
                fight = new FightDamageRecord();
                fight.buddy_guid = context.attackOwner.BuddyID;
                fight.hurt_hp = context.damage.nFinalDamage;

                bNeedRecord = true;
            }

            if (bNeedRecord)
            {
                fight.Damage_Index = LSGame.Damage_Guid;               // 伤害发生的帧数
                fight.is_boss = context.target.Attribute.IsBoss;
                fight.target_max_hp = context.target.Attribute.GetMaxHP();
                fight.attacker_id = context.attacker.TemplateID;
                if (!string.IsNullOrEmpty(context.damageData.sAttackIndex))
                {
                    string subIndex = context.damageData.sAttackIndex;
                    string section = subIndex.Replace("index", "");

                    fight.skill_id = context.damageData.nSkillID;
                    fight.skill_section = int.Parse(section);
                }
                context.target.EntityWorld.MatchFightRecord.AddFightDamageRecord(fight);
            }
        }

        /// <summary>
        /// Sends a death log only when the hit target is the local player's own character and every
        /// member of that player's team is dead.
        /// </summary>
        void ReportDeadLog(LSHitContext context)
        {
            //只上报玩家G集团的，也不限定世界类型
            if (context.target != null &&
                context.target.IsCharacter && 
                EntityWorld.EntitySelf.PlayerGUID == context.target.PlayerGUID) 
            {
                LSPlayerTeam team = EntityWorld.PlayerTeamManager.GetMyPlayerTeam();
                if (team != null && team.IsAllMemberDead() == true) 
                {
                    C2SSubmitClientLogRequest req = new C2SSubmitClientLogRequest();

					req.event_name = "player_dead_log";
					req.copy_id = game.BattleSeedData.copyID;
					req.stage_id = game.CurScene.SceneID;
					req.battle_id =  game.BattleSeedData.roomID.ToString();
					req.level_id = game.BattleSeedData.mythic_level;
					req.dead_time = (ulong)TimeUtil.TimeStamp;

                    // 伤害类型或是buff
                    // 真实ID已经重置成了灼伤id
                    if (context.damageData.nBuffID > 0)
                    {
                        req.reason = context.damageData.nBuffID.ToString();
                    }
                    else
                    {
                        req.reason = context.damageData.nSkillID.ToString();
                    }

                    RpcNet.stubDynamicS.SubmitClientLog(RpcNet.Instance.SetCallBack((MessageCBDelegate)null, ServerType.Fight), req, null);
                }
            }
        }

        void OnDamagePerSecond(DamagePerSecondParam param)
        {
            // The buffs name the tick's attacker by its net id (the buff's trigger) and give its power
            // alone: the attacker is found by that id and the power weighs whole (10000, as an attack
            // power's nDamageWeight), so the tick is the damage formula's on the buff's value.
            if (param.attacker == null)
                param.attacker = EntityWorld.EntityCollection.GetEntityByBuddyID(param.attackerNetID, true);
            if (param.weight == 0)
                param.weight = LSDefine.LS_TEN_THOUSAND_RATE;
            OnDamagePerSecond(param.target, param.attacker, param.damageValue, param.weight);
        }
        /// <summary>
        /// Handles damage-per-second ticks. With an attacker it uses the full CalculateDamage.
        /// Without one it uses the flat formula below, which needs no attacker attributes.
        /// </summary>
        void OnDamagePerSecond(LSEntity target, LSEntity attacker, long value, int weight)
        {
            LSHitContext context = new LSHitContext();
            context.attacker = attacker;
            context.target = target;
            context.Standard();
            context.damageData = new LSDamageData();
            context.damageData.nNoSkillAttackPower = value;
            context.damageData.nNoSkillAttackWeight = weight;
            // The hit position is raised one unit above the target's position, so the damage label
            // appears above it.
            context.vecHitPos = target.Visual.GetU3DPos() + new LVector3(0f, 1f, 0f);
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, context.attacker, "OnDamagePerSecond");
            }

            if (!CanAttackTarget(context))
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, "不可以攻击");
                }
            }
            else
            {
                if (attacker != null)
                {
                    CalculateDamage(context);
                }
                else
                {
                    context.damage = new LSFinalDamage();

                    long actk = context.damageData.nNoSkillAttackPower;
                    long df = context.target.Attribute.GetAttr(AttrID.AT_DEFENSE);

                    // (attack - defense) × weight / LS_TEN_THOUSAND_RATE, raised to at least 1 on
                    // the next line. For example, attack 500, defense 200 and weight 5000 give 300
                    // × 5000 / LS_TEN_THOUSAND_RATE.
                    context.damage.nFinalDamage = ((int)(actk - df) * context.damageData.nNoSkillAttackWeight) / LSDefine.LS_TEN_THOUSAND_RATE;

                    context.damage.nFinalDamage = Math.Max(1, context.damage.nFinalDamage);
                }

                //处理表现
                AttackUIEffect(context);

                //处理伤害
                AttackDamage(context);
                if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                    game.DebugLogger.LogHitContext(context);
            }
        }

        /// <summary>
        /// Changes current HP by a percent of max HP. For example, max HP 8000 at 25 percent gives
        /// 2000. Integer division truncates, and a negative percent gives a negative change.
        /// </summary>
        void OnRedoHpPercent(LSEntity entity, int percent)
        {
            long hpMex = entity.Attribute.GetAttr(AttrID.AT_MAX_HP);
            long hpVal = (hpMex * percent) / 100;
            entity.Attribute.ChangeCurHp(hpVal, true);
        }

        #region 接受请求

        //伤害
        /// <summary>
        /// 此方法调用前，context 已经盛放了动作的基本信息
        /// </summary>
        /// <param name="context"></param>
        public void DoCollisionDamage_LocalTarget(LSHitContext context, bool enterTrigger)
        {
            if (context == null)
                return;

            // Standard() must run before IsValid, because every later check reads the fields it
            // fills in.
            context.Standard();

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, context.attacker, "DoCollisionDamage_LocalTarget");
            }

            if (!context.IsValid())
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, "有攻击者或者受击者 无效");
                }
                return;
            }

            // A halted attacker deals nothing, and neither the hit-box flag nor the skill-cooldown
            // reduction is set.
            if (context.attacker.Behavior.Halt)
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, "攻击者被定身，攻击伤害无效");
                }
                //被定身后不产生攻击

                return;
            }

            if (context.target.Kind == ActorKind.ACTOR_PIT)
            {
                // A pit only takes hits while its x position is inside the ground-pick left/right
                // bounds.
                if (!game.GroundPickManager.PointInBoundLR(context.target.Transform.Pos.x))
                {
                    return;
                }
            }

            #region BehaviorData.DamageTargetOnly攻击目标看本身的容器判断是否可以造成伤害

            // An owner limited to its target container may only damage entities that are in that
            // container.
            if (context.attackOwner.BehaviorData.DamageTargetOnly && !context.attackOwner.BehaviorData.IsContainsTarget(context.target))
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, "不在目标列表中");
                }
                return;
            }

            #endregion

            // These run before CanAttackTarget. A hit that is then refused, for example by a dodge
            // or by invincibility, still marks the box as hit and still reduces the linked skill's
            // cooldown.
            SendBoxHitSuccess(context);
            CheckDecreaseSkillCD(context);

            if (!CanAttackTarget(context))
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, "不可以攻击");
                }
                return;
            }

            // Must run before the catch logic, because a boxing-throw hit blocks adding a catch
            // target.
            bool isStrikeStyle = ProcessFourStrikeStyle(ref context);

            CheckEnterTrigger(context, enterTrigger);

            //如果角色发起了抓取下雷则，确认周围有可抓取的对方角色
            bool bIsAddCatch = false;
            if (context.attacker.IsCanCatch)
            {
                //已被抓取的，可连击
                if (!context.target.IsCatchBegin && !context.target.Attribute.NotCatch)
                {
                    bool inChargingState = false;
                    if (context.target.Behavior.StateMain.CurSubState.StateID ==
                        (int)eLSCharacterStateType.CHARACTER_STATE_CHARGING)
                    {
                        inChargingState = true;
                    }
                    bool bIsBrokenSteady = (!context.target.Attribute.NotCatch) && context.target.SteadyComp.GetSteady() > 0 &&
                                           !context.damageData.sPhysData.m_bBrokenSteady;
                    bool bJudgeSkillClass = ((!inChargingState) &&
                                             context.damageData.JudgeCatchSkillClass(context.target.Attribute.SkillClass));
                    // A steady shield or five-element shield blocks the catch. A steady that this
                    // hit does not break blocks it too, as does a skill state whose class the
                    // catch skill does not beat.
                    if (context.target.SteadyShieldComp != null && context.target.SteadyShieldComp.IsInSteadyShield() ||(context.target.FiveSteadyComp!=null&&context.target.FiveSteadyComp.IsInFiveShield()))
                    {
                    }
                    else if ((!bJudgeSkillClass && context.target.BehaviorData.InSkillState) || bIsBrokenSteady)
                    {
                        //特效
                    }
                    else if ((context.target.IsCharacter || context.target.IsMonster || context.target.IsSummon) &&
                             context.target.Attribute.IsAlive)
                    {
                        LSEntity target = context.target;
                        BehaviorData_Catch cth = context.attacker.BehaviorData.GetBehaviorData<BehaviorData_Catch>(2);
                        if (cth.CanAddTarget() && !isStrikeStyle)
                        {
                            context.attacker.ProcessMsg((int)LSEntityMessage.CMD_CATCH_ADD, context);
                            bIsAddCatch = true;

                            cth.OnAddCatchTarget(target);
                        }
                        else if (!context.attacker.BehaviorData.IsContainsTarget(target))
                        {
                            //处理特效或表现
                        }
                    }
                }
            }

            // A missile from a launcher can only hurt each buddy up to the launcher's max hit
            // count. A count of zero means unlimited. Once the count is reached, the hit is
            // dropped before the hit roll.
            if (context.attacker.IsMissile)
            {
                LSMissileBehavior behavior = (LSMissileBehavior) context.attacker.Behavior;
                if (behavior.Lancher != null && behavior.Lancher.IsMissileLauncher)
                {
                    LSMissileLauncherBehavior lancherBehavior = (LSMissileLauncherBehavior) behavior.Lancher.Behavior;
                    int hurtTime = 1;
                    MissileTplData tplData = null;
                    if (lancherBehavior.MissileLaunch == null)
                    {
                        tplData = DataLayer.Instance.entityTempData.GetMissileTplData(behavior.lancherTemplateId);
                        hurtTime = tplData.nMaxHitCount;
                    }
                    else
                    {
                        tplData = DataLayer.Instance.entityTempData.GetMissileTplData(lancherBehavior.MissileLaunch.m_nMissileTplID);
                        hurtTime = lancherBehavior.MissileLaunch.m_tMaxHurt;
                    }
                    // When both the launch data and the template give zero, the first "param"
                    // entry supplies the limit, provided its value is non-zero.
                    if (tplData.XplMissileData != null && tplData.XplMissileData.m_oMissileParamDatas != null && hurtTime == 0)
                    {
                        foreach (XplMissileLaunch.StructMissileLaunch.MissileParamData item in tplData.XplMissileData.m_oMissileParamDatas)
                        {
                            if (item.m_strMissileParamType == "param")
                            {
                                if (item.m_tMaxHurt != 0)
                                {
                                    hurtTime = item.m_tMaxHurt;
                                }
                                break;
                            }
                        }
                    }
                    if (hurtTime == 0 || hurtTime > lancherBehavior.GetBuddyHurtTimes(context.target.BuddyID))
                    {
                        lancherBehavior.AddHurtTimesBuddyDic(context.target.BuddyID);
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (!CheckCalculateHitJustice(context))
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("未命中 target:{0}", context.target.BuddyID));
                    PredictLogManager.GetInstance().AddData(game, context.target, string.Format("未被命中 attacker:{0}", context.attacker.BuddyID));
                }
            }
            else
            {
                // A predict world never sends the net attack-success message, so predicted hits
                // are not reported twice.
                if (!EntityWorld.IsPredictWorld())
                {
                    if (context.damageData.sAttackPower != null)
                    {
                        game.ProcessGameMsg(context.target.EntityWorld,(int)DgMsgID.DG_NET_ATTACK_SUCCESS, context.target, context.attackOwner, context.damageData.nSkillID,
                                context.damageData.sAttackPower.nHitScore);
                    }
                }

                // Once the missile damage ceiling is reached, or when this hit index is set to
                // deal no damage, only the physical reaction plays. No damage, combo or buff
                // follows.
                if (HitMissileDamageceiling(context))
                {
                    AttackHurtPhysEffect(context,false,bIsAddCatch);
                }
                else if (!context.damageData.IsCurHitCountDamageActive())
                {
                    AttackHurtPhysEffect(context,false,bIsAddCatch);
                }
                else
                {
                    if (context.target != null)
                    {
                        if (context.target.IsMonster)
                        {
                            if (context.target.Behavior != null)
                            {
                                if (context.target.Behavior.StateEntrance != null)
                                {
                                    // A monster still in its entrance state, and not yet in pick
                                    // data, ignores the hit completely.
                                    if (context.target.Behavior.StateEntrance.GetSubState().StateID ==(int)LSEntranceStateType.ENTRANCE_STATE_ENTER)
                                    {
                                        LSMonsterEntranceState_Enter state = context.target.Behavior.StateEntrance.GetSubState() as LSMonsterEntranceState_Enter;
                                        if (!state.isInPickData)
                                        {
                                            return;
                                        }
                                    }
                                }
                                
                            }
                            
                        }
                    }

                    CheckProcessAttackTarget(context);

                    CheckHitCombo(context);

                    // For a four-strike hit, count protection is set only when the target has
                    // neither a steady shield nor a five-element shield. A FiveSteadyComp, when
                    // present, replaces the steady-shield result.
                    if (isStrikeStyle)
                    {
                        bool bIsInSteadyShield = false;
                        if (context.target.SteadyShieldComp != null)
                        {
                            bIsInSteadyShield = context.target.SteadyShieldComp.IsInSteadyShield();
                        }
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("四招一式 IsInSteadyShield bIsHasBody:{0}", bIsInSteadyShield));
                        }
                        //四招一式 五行等级低于技能五行等级且IsInSteadyShield()
                        if (context.target.FiveSteadyComp != null)
                        {
                            bIsInSteadyShield = context.target.FiveSteadyComp.IsInFiveShield();
                        }
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("四招一式 IsInFiveShield bIsHasBody:{0}", bIsInSteadyShield));
                        }
                        
                        if (!bIsInSteadyShield)
                        {
                            if (context.target != null && context.target.CountProtectComp != null)
                            {
                                context.target.CountProtectComp.SetSkillCountProtect(true);
                            }
                        }
                    }
                    else
                    {
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("四招一式 isStrikeStyle:{0}", isStrikeStyle));
                        }
                    }
                    
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.target, string.Format("AttackHurt attacker:{0}", context.attacker.BuddyID));
                    }
                    // The order matters here. AttackHurt fills context.damage, and the buff step
                    // and the be-damage message both read the final damage from it.
                    AttackHurt(context);

                    AttackTriBuff(context);

                    context.target.ProcessMsg((int) LSEntityMessage.CMD_BE_DAMAGE, (int) context.damage.nFinalDamage);
                    if (context.target != null && context.attackOwner != null && context.target.BlackDataComp != null)
                    {
                        context.target.BlackDataComp.DoBeHit(context.attackOwner,(int)context.damage.nFinalDamage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and marks the throw for clearing when the owner is in a boxing throw. For a
        /// missile or launcher the owner is the missile's owner. In every other case the attacker,
        /// or that owner, receives its current boxing index.
        /// </summary>
        private bool ProcessFourStrikeStyle(ref LSHitContext context)
        {
            if (!context.target.IsCharacter && !context.target.IsMonster)
                return false;

            LSEntity owner = context.attacker;
            if (context.attacker.IsMissile || context.attacker.IsMissileLauncher)
                owner = context.attacker.Owner;

            if (owner.GetIsBoxingThrow())
            {
                owner.SetBoxingThrowNeedClear(true);
                return true;
            }

            if (context.attacker != null)
            {
                if (context.attacker.IsMissile || context.attacker.IsMissileLauncher)
                {
                    if (context.attacker.Owner != null)
                    {
                        context.attacker.Owner.ProcessMsg((int)LSEntityMessage.CMD_HIT_FIVE_WORD_NOT_CLEAR, context.attacker.Owner.GetBoxingIndex());
                    }
                }
                else
                {
                    context.attacker.ProcessMsg((int)LSEntityMessage.CMD_HIT_FIVE_WORD_NOT_CLEAR, context.attacker.GetBoxingIndex());
                }
            }

            return false;
        }

        /// <summary>
        /// Only a living owner records the attack, and only a living target updates its AI with who
        /// attacked it.
        /// </summary>
        private void CheckProcessAttackTarget(LSHitContext context)
        {
            if (context.attackOwner.Attribute.IsAlive)
            {
                context.attackOwner.ProcessMsg((int)LSEntityMessage.CMD_ATTACK_ENTITY, new object[] { context.target });

                context.attackOwner.ProcessMsg((int)LSEntityMessage.CMD_UPDATE_CALL_ENTITY_LIST, context.attackOwner);
            }

            if (context.target.Attribute.IsAlive)
            {
                if (context.target.AISystem != null) context.target.AISystem.OnBeAttack(new object[] { context.attacker });//兼容没有客户端的macross
                if (context.target.AIBehaviorTree != null)
                {
                    context.target.AIBehaviorTree.SetBeAttack(context.attacker);
                }
            }
        }

        /// <summary>
        /// Combo, attack-count and watcher updates are skipped while a cutscene plays.
        /// </summary>
        private void CheckHitCombo(LSHitContext context)
        {
            if (game.GameModel.CurGameStateType != GameStateType.PlayingCutscene)
            {
                //Combo次数
                bool bIsPlayer = CheckIsPlayer(context.attacker);
                bool bMissileAutoClearHurt = context.attacker.IsMissile;
                if (bMissileAutoClearHurt)
                {
                    bMissileAutoClearHurt = ((LSMissileBehavior)context.attacker.Behavior).MissileLaunch.m_bAutoClearHurt;
                }
                game.ProcessGameMsg(context.attacker.EntityWorld,(int)DgMsgID.DG_COMBO_ADD, context.attackOwner.PlayerGUID, context);

                LSScoreParam param = EntityWorld.MatchFightRecord.GetScoreParamByGuid(context.attackOwner.PlayerGUID);
                // The combo number is shown for a player attacker only when a score record
                // exists for that player.
                if (bIsPlayer && param != null)
                {
                    Broadcast((int)DgMsgID.DG_COMBO_STATE_CHANGE, (int)eComboState.COMBO_STATE_SHOW, new object[] { });
                    Broadcast((int)DgMsgID.DG_SEED_SHOW_COMBO_NUM, context.attackOwner, param.nCurNowComboCount);
                }

                if (param != null)
                    context.attacker.ProcessMsg((int)LSEntityMessage.CMD_SHOW_COMBO, param.nCurNowComboCount);

                CheckSendAttackSuccessMsg(context.target);

                game.WatcherActingManager.CheckWatcherActing(true);
                if (context.attacker != null)
                {
                    if (context.attacker.IsMissile || context.attacker.IsMissileLauncher)
                    {
                        context.attacker.Owner.ProcessMsg((int)LSEntityMessage.CMD_ADD_ATTACK_COUNT);
                    }
                    else
                    {
                        context.attacker.ProcessMsg((int)LSEntityMessage.CMD_ADD_ATTACK_COUNT);
                    }
                }
            }
        }

        /// <summary>
        /// Characters are identified by player GUID and boss monsters by template id. Every other
        /// target sends nothing.
        /// </summary>
        void CheckSendAttackSuccessMsg(LSEntity target)
        {
            long BuddyId = -1;
            if (target.IsCharacter)
            {
                BuddyId = target.PlayerGUID;
            }
            else if (target.IsMonster && target.Attribute.IsBoss)
            {
                BuddyId = target.TemplateID;
            }

            if (BuddyId != -1)
            {
                Broadcast((int)DgMsgID.DG_SEED_ATTACK_SUCCESS_NOTIFY, BuddyId);
            }
        }

        void SendBoxHitSuccess(LSHitContext context)
        {
            LSBattleConditionComponentData bconData =
                    context.attacker.GetEntityComponentData<LSBattleConditionComponentData>(
                        ComponentDataType.LSConditionActionComponent);
            if (bconData != null)
            {
                bconData.OnBeAttackBox = true;
            }
        }

        /// <summary>
        /// A hit with a skill that has decrease-CD data shortens the cooldown of the linked skill
        /// by the configured time.
        /// </summary>
        void CheckDecreaseSkillCD(LSHitContext context)
        {
            //击中技能Id触发减CD
            if (context.attackOwner.LsSkill != null)
            {
                LSActiveSkill attacker = context.attackOwner.LsSkill.GetActiveSkill(context.damageData.nSkillID) as LSActiveSkill;
                if (attacker != null && attacker.LeveBaseData.m_nDecreaseCD != null)
                {
                    LSActiveSkill skill = context.attackOwner.LsSkill.GetActiveSkill(attacker.LeveBaseData.m_nDecreaseCD.nSkillId) as LSActiveSkill;
                    if (skill != null)
                        skill.DecreaseCD(attacker.LeveBaseData.m_nDecreaseCD.CdTime);
                }
            }
        }

        /// <summary>
        /// Only the entering trigger frame adds the pair to the hurt lists. Staying inside the
        /// trigger does not add it again.
        /// </summary>
        void CheckEnterTrigger(LSHitContext context, bool enterTrigger)
        {
            if (enterTrigger)
            {
                //记录命中列表
                if (context.target.MulDamageComp != null)
                {
                    context.target.MulDamageComp.AddToHurtList(context.attacker, ref context.damageData);
                }
                context.attacker.EntityHurtList.AddHurtList(context.target);
            }
        }

        /// <summary>
        /// On a miss, the local player and everyone else see different miss texts through the same
        /// broadcast.
        /// </summary>
        bool CheckCalculateHitJustice(LSHitContext context)
        {
            if (!CalculateHitJustice(context))
            {
                string message = string.Empty;
                if (context.target.IsLocalPlayer)
                {
                    string result = "";
                    DataLayer.Instance.languageData.GetLanguageTextValue("key_Item_language_root_Property_item_1017_name", ref result);
                    message = result;
                }
                else
                {
                    string result = "";
                    DataLayer.Instance.languageData.GetLanguageTextValue("key_PromptData_PromptDesc_MissTips", ref result);
                    message = result;
                }
                Broadcast((int)DgMsgID.DG_SEED_PLAYER_MISS, context.target, new object[] { ShowDamageLabType.DLT_Miss_HCD, context.target.Transform.FaceRight, context.vecHitPos, message });

                return false;
            }
            return true;
        }
        #endregion

        //治疗
        public void DoCollisionHeal_LocalTarget(LSHitContext context, bool enterTrigger)
        {
            if (context == null)
                return;

            context.Standard();

            if (!context.IsValid()) return;

            LSEntity attack = context.attacker;
            LSEntity target = context.target;

            if (!target.Attribute.IsAlive) return;

            SendBoxHitSuccess(context);
            CheckDecreaseSkillCD(context);
            CheckEnterTrigger(context, enterTrigger);

            if (!context.damageData.IsCurHitCountDamageActive())
            {
                return;
            }

            if(context.attackOwner != null && context.attackOwner.Attribute.IsAlive)
            {
                context.attackOwner.ProcessMsg((int)LSEntityMessage.CMD_ATTACK_ENTITY, new object[] { context.target });
            }            

            AttackHeal(context);

            AttackTriBuff(context);

            //被动触发
            bool buffProcess = ProcessSkillTriBuff(ref context);

            SAttackPower sAttack = context.damageData.sAttackPower;
            //被动触发或者吸血
            bool suckBlood = buffProcess || (sAttack != null && sAttack.nHealWeight > 0);

            if (suckBlood)
            {
                context.attacker.ProcessMsg((int)LSEntityMessage.CMD_ATTACK_SUCK_BLOOD, context);
            }
        }

        private void CalculateDamageLog(LSHitContext context, string log)
        {
            if (!string.IsNullOrEmpty(log))
            {
                context.calculateDamageLog = context.calculateDamageLog + log + "\r\n";
            }
        }

        #region 伤害或治疗

        private void AttackHeal(LSHitContext context)
        {
            CalculateHeal(context);
        }

        //治疗
        private void CalculateHeal(LSHitContext context)
        {
            if (!context.IsValid()) return;

            context.damage = new LSFinalDamage();

            //根据权重和治疗量进行治疗
            SAttackPower sAttack = context.damageData.sAttackPower;

            bool bLog  = game.gameLogManager != null && game.gameLogManager.CanLog(GameLogModule.lockstep, LogLevel.Intermediate, LogType.Log);

            // With no attack power the weight stays at 100, which heals for exactly the owner's
            // attack. A weight of zero means no heal and no lifesteal.
            int weight = 100;
            if (sAttack != null)
            {
                weight = sAttack.nHealWeight;
                CalculateDamageLog(context, bLog ? string.Format("权重值的计算 nHealWeight:{0}", sAttack.nHealWeight) : "");
            }

            if (weight == 0) return;    //无治疗量与吸血

            if (context.target.Attribute.IsProtect)
            {
                game.ProcessGameMsg(context.target.EntityWorld, (int)DgMsgID.DG_PROTECT_UPDATE, context.target.BuddyID, false);
            }
            long attack = context.attackOwner.Attribute.GetAttr(AttrID.AT_ATTACK);
            long heal = (attack * weight) / 100;

            long healRate = context.target.Attribute.GetAttr(AttrID.AT_HealEffect);
            int divValue = attrData.GetAttrRatioBase(AttrID.AT_HealEffect);
            heal = heal * (divValue  + healRate) / divValue;

            context.damage.nFinalDamage = (int)heal;
            context.target.Attribute.ChangeCurHp(heal, true);
        }

        #endregion

        #region buff

        private void AttackTriBuff(LSHitContext context)
        {
            if (context == null)
                return;
            //触发buff
            ProcessSkillTriBuff(ref context);
        }

        bool HitMissileDamageceiling(LSHitContext context)
        {
            if (context.attacker.IsMissile)
            {
                LSEntity owner = context.attackOwner;
                return owner.MissileLauncher.IsHitMissileDamageceiling(context.target.BuddyID);
            }
            return false;
        }

        #endregion

        #region 计算

        /// <summary>
        /// Pits take the owner's physical attack for normal skills and magic attack for any other
        /// kind, with a floor of 1. AttackDamage later sets the damage on pits to 1 anyway.
        /// </summary>
        private void CalculateDamage_Pit(LSHitContext context)
        {
            if (!context.IsValid())
                return;

            context.damage = new LSFinalDamage();

            if (context.attackOwner.LsSkill == null)
                return;

            eSkillKind skillKind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
            GameConfigData gameConfig = DataLayer.Instance.gameConfigData;
            SAttackPower sAttack = context.damageData.sAttackPower;

            bool bLog  = game.gameLogManager != null && game.gameLogManager.CanLog(GameLogModule.lockstep, LogLevel.Intermediate, LogType.Log);

            long damage = 0;
            long powerVal = 0;

            CalculateDamageLog(context, bLog ? string.Format("CalculateDamage_Pit kind:{0}", skillKind) : "");

            if (skillKind == eSkillKind.NORMAL)
            {
                powerVal = context.attackOwner.Attribute.GetAttr(AttrID.AT_PHYSICS_ATTACK);
                CalculateDamageLog(context, bLog ? string.Format("CalculateDamage_Pit nAttackPower:{0}", powerVal) : "");
            }
            else
            {
                powerVal = context.attackOwner.Attribute.GetAttr(AttrID.AT_MAGIC_ATTACK);
                CalculateDamageLog(context, bLog ? string.Format("CalculateDamage_Pit nAttackPower:{0}", powerVal) : "");
            }

            if (!(powerVal > 0))
                powerVal = 1;

            damage = powerVal;

            context.damage.nFinalDamage = (int)damage;

            CalculateDamageLog(context, bLog ? string.Format("CalculateDamage_Pit nFinDamage:{0}", context.damage.nFinalDamage) : "");
        }

        /// <summary>
        /// The order matters: damage first, then shields and energy, statistics, labels, HP change,
        /// hit callbacks, hit reaction, lifesteal, physics. Each step reads what the previous ones
        /// wrote to context.damage.
        /// </summary>
        private void AttackHurt(LSHitContext context)
        {
            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 计算产生的伤害", EntityWorld, GameLogModule.lockstep);

            if (context.target.IsPit)
            {
                CalculateDamage_Pit(context);
            }
            else
            {
                CalculateDamage(context);
            }

            AttackBodyBar(context);

            AttackEleBodyBar(context);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 处理灵气恢复", EntityWorld, GameLogModule.lockstep);

            JugeAddEnergy(context);

            RecordDamageSelf(context);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt UI特效表现", EntityWorld, GameLogModule.lockstep);

            AttackUIEffect(context);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 伤害处理", EntityWorld, GameLogModule.lockstep);

            // HP only changes while the owner is alive, the target is alive or being caught, and
            // the target is not hurt-protected. The later steps run either way.
            if (context.attackOwner.Attribute.IsAlive && (context.target.Attribute.IsAlive || context.target.IsBeCatching) && !context.target.Attribute.HurtProtect)
            {
                AttackDamage(context);
            }

            if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                game.DebugLogger.LogHitContext(context);

            // 目标是否进入技能状态
            if (context.target.BehaviorData.InSkillState && context.target.SkillLogic != null)
                context.target.SkillLogic.ProcessMsg((int)LSEntityMessage.CMD_STATE_SKL_BEHIT);

            game.ProcessGameMsg(context.target.EntityWorld, (int)DgMsgID.DG_SEED_BE_HIT, context.target,context.attackOwner); 

            if (context.target.PassiveSkillComp != null)
                context.target.PassiveSkillComp.ProcessBeHitMessage((int)eLSPassiveTriggerType.TRIGGER_TYPE_GET_HIT, context.attacker);
            if (context.attackOwner.PassiveSkillComp != null)
                context.attackOwner.PassiveSkillComp.ProcessHitMessage((int)eLSPassiveTriggerType.TRIGGER_TYPE_HIT_SUCCESS, context);
            if (context.attackOwner.AISystem != null)
                context.attackOwner.AISystem.ProcessMsg((int)LSEntityMessage.CMD_HIT_SUCCESS, context);
            if (context.attackOwner.Behavior != null)
                context.attackOwner.Behavior.ProcessMsg((int)LSEntityMessage.CMD_HIT_SUCCESS, context);
            if (context.attackOwner.SkillLogic != null)
                context.attackOwner.SkillLogic.ProcessMsg((int)LSEntityMessage.CMD_HIT_SUCCESS, context);
            // A missile or launcher is told it landed a hit; its flight state then removes it, explodes or bounces.
            if ((context.attacker.IsMissile || context.attacker.IsMissileLauncher) && context.attacker.Behavior != null)
                context.attacker.Behavior.ProcessMsg((int)eLSEngine.LSSCE_EntityHitSuc, context);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 处理受击", EntityWorld, GameLogModule.lockstep);
            context.target.Behavior.DoAttackBeHit(context);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 受击保护值处理", EntityWorld, GameLogModule.lockstep);
            if (context.target.Attribute.IsAlive && context.target.CountProtectComp != null)
            {
            }

            // Lifesteal is applied after the hit reaction. When no lifesteal was computed,
            // nSuckBlood is zero and HP does not change.
            context.attackOwner.Attribute.ChangeCurHp(context.damage.nSuckBlood, true);

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug("AttackHurt 物理效果", EntityWorld, GameLogModule.lockstep);

            AttackHurtPhysEffect(context);

            if (context.target.GravityComp != null && context.damageData.sAttackPower != null &&
                context.target.Transform.InAir)
            {
                context.target.GravityComp.GetHitFloatValue(context.damageData.sAttackPower.nComboGravValue);
            }
        }

        /// <summary>
        /// Attack energy goes to a character attacker, or to a character that owns the missile. The
        /// damage data decides whether each energy gain applies to this hit.
        /// </summary>
        private void JugeAddEnergy(LSHitContext context)
        {
            LSEntity owner = null;
            if (context.attacker.IsCharacter)
            {
                owner = context.attacker;
            }
            else if (context.attacker.IsMissile || context.attacker.IsMissileLauncher)
            {
                if (context.attackOwner != null && context.attackOwner.IsCharacter)
                {
                    owner = context.attackOwner;
                }
            }
            if (owner != null)
            {
                owner.Attribute.damageData.HitAddEngergyTotal += context.damageData.sAttackPower.nAddHitEnergy;
                if (context.damageData.CheckHitAddEnergy())
                {
                    owner.CollectEnergyComp.OnEnergyChange(context.damageData.sAttackPower.nAddHitEnergy);
                }
                if (context.damageData.CheckHitAddBlueEnergy())
                {
                    owner.Attribute.ModifyTeamCurEnergy(context.damageData.sAttackPower.nAddHitBlueEnergy);
                    owner.Attribute.damageData.HitAddBlueEngergyTotal += context.damageData.sAttackPower.nAddHitBlueEnergy;
                }
            }
            if (context.target.IsCharacter)
            {
                // Be-hit energy is granted once per player for each damage data, which is tracked
                // through the dictionary written just after it.
                if (context.damageData.CheckBehitAddEnergyDic(context.target.PlayerGUID))
                {
                    if (context.target.CollectEnergyComp == null)
                    {
                        LSLog.LogError("CollectEnergyComp" + context.target.TemplateID);
                    }
                    if (context.damageData.sAttackPower == null)
                    {
                        LSLog.LogError("sAttackPower" + context.target.TemplateID);
                    }
                    context.target.CollectEnergyComp.OnEnergyChange(context.damageData.sAttackPower.nAddBeHitEnergy);
					context.damageData.AddBehitEnergyDic(context.target.PlayerGUID, context.damageData.sAttackPower.nAddBeHitEnergy);
                }
                GameConfigData gameConfig = DataLayer.Instance.gameConfigData;
                //被击回蓝
                if (context.damageData.CheckBehitAddBlueEnergyDic(context.target.PlayerGUID))
                {
                    context.target.Attribute.ModifyTeamCurEnergy(gameConfig.m_nBeHitAddEnergy);
					context.damageData.AddBehitBlueEnergyDic(context.target.PlayerGUID, gameConfig.m_nBeHitAddEnergy);
                }
            }
        }

        /// <summary>
        /// The five-element shield only breaks when the element of the attacker's attack power
        /// matches the shield's element. A configured value of 0 falls back to 10.
        /// </summary>
        private void AttackEleBodyBar(LSHitContext content)
        {
            if (content.target == null || content.target.FiveSteadyComp == null)
                return;
            if ((int)content.attacker.Attribute.damageData.sAttackPower.refDamage.eEleType != content.target.FiveSteadyComp.GetShiledEleType())
                return;
            if (content.target == null || content.target.FiveSteadyComp == null)
                return;
            int hurt =DataLayer.Instance.gameConfigData.GetFiveEleShieldValue()==0? 10:DataLayer.Instance.gameConfigData.GetFiveEleShieldValue();
            content.target.FiveSteadyComp.BrokenShield(hurt);
        }

        /// <summary>
        /// Shield damage = hurt-body value × (base + owner's body-bar bonus) / base. For example,
        /// 100 with a bonus of 5000 on a base of 10000 gives 150.
        /// </summary>
        private void AttackBodyBar(LSHitContext context)
        {
            if (context.target != null && context.target.SteadyShieldComp != null && context.damageData.sAttackPower != null)
            {
                long bodyRate = context.attackOwner.Attribute.GetAttr(AttrID.AT_BODYBAR);
                int divValue = attrData.GetAttrRatioBase(AttrID.AT_BODYBAR);
                long value = context.damageData.sAttackPower.nHurtBodyValue * (divValue + bodyRate) / divValue;

                context.target.SteadyShieldComp.DoCheckBody((int)value, context);
            }            
        }

        /// <summary>
        /// Damage labels are shown only for a living target. A critical hit and each element
        /// outcome (upper hand, disadvantage, normal) choose different label types for the local
        /// player and for others.
        /// </summary>
        private void AttackUIEffect(LSHitContext context)
        {
            if (context.target == null ||
                !context.target.Attribute.IsAlive)
                return;
            if (context.damage.bCritical)
            {
                // 需要加上被谁击中
                if (context.target.IsLocalPlayer)
                    Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_CRITICAL, context.target, new object[] { ShowDamageLabType.DLT_Critical_SELF, context.target.Transform.FaceRight, context.vecHitPos, context.damage.nFinalDamage, context.damage.nFiveDamage });
                else
                    Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_SELF, context.target, new object[] { context.target.Transform.FaceRight, context.vecHitPos, context.damage.nFinalDamage.ToString(),context.damage.nFiveDamage.ToString() });
            }
            else
            {
                string myValueStr = "";
                if (context.damage.nRestraint != (long)DataConvert.Five_Factor_Restraint.NORMAL)
                {
                    if (context.damage.nRestraint == (long)DataConvert.Five_Factor_Restraint.UPPERHAND)     //我的属性克制对方则弹绿字
                    {
                        if (context.target.Visual.EnableDamageVisual)
                        {
                            myValueStr = context.damage.nFinalDamage.ToString();
                            if (context.target.IsLocalPlayer)
                            {
                                Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB, context.target, new object[] { ShowDamageLabType.DLT_DeRestrain_SELF, context.target.Transform.FaceRight, context.vecHitPos, myValueStr });
                            }
                            else
                            {
                                Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_MONSTER, context.target, new object[] { ShowDamageLabType.DLT_DeRestrain_MONSTER, context.target.Transform.FaceRight, context.vecHitPos, myValueStr });
                            }
                        }
                    }
                    else if (context.damage.nRestraint == (long)DataConvert.Five_Factor_Restraint.DISADVANTAGE)         //我被对方属性克制而弹黄字
                    {
                        myValueStr = context.damage.nFinalDamage.ToString();

                        if (context.target.Visual.EnableDamageVisual)
                        {
                            if (context.target.IsLocalPlayer)
                            {
                                Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_LOCAL, context.target, new object[] { ShowDamageLabType.DLT_Restrain_SELF, context.target.Transform.FaceRight, context.vecHitPos, myValueStr });
                            }
                            else
                            {
                                Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_MONSTER, context.target, new object[] { ShowDamageLabType.DLT_Restrain_MONSTER, context.target.Transform.FaceRight, context.vecHitPos, myValueStr });
                            }
                        }
                    }
                }
                else
                {

                    if (context.target.Visual.EnableDamageVisual)
                    {
                        if (context.target.IsLocalPlayer)
                            Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB_LOCAL, context.target, new object[] { ShowDamageLabType.DLT_NORMAL_SELF, context.target.Transform.FaceRight, context.vecHitPos, context.damage.nFinalDamage, context.damage.nFiveDamage });
                        else
                            Broadcast((int)DgMsgID.DG_SHOW_DAMAGE_LAB, context.target, new object[] { ShowDamageLabType.DLT_NORMAL_ENEMY, context.target.Transform.FaceRight, context.vecHitPos, context.damage.nFinalDamage, context.damage.nFiveDamage });
                    }
                }
            }

            if (context.target.ColorTwinkle != null)
                context.target.ColorTwinkle.StartColorTwinkle();
        }

        //伤害
        private void AttackDamage(LSHitContext context)
        {
            // The no-kill debug switch skips everything below, including the reports and rebound
            // damage.
            if (DebugModel.bNoKill)
                return;

            bool bLog  = game.gameLogManager != null && game.gameLogManager.CanLog(GameLogModule.lockstep, LogLevel.Intermediate, LogType.Log);

            if (context.target.Kind == ActorKind.ACTOR_PIT)
            {
                context.damage.nFinalDamage = 1;
            }
            // Only a living target records the hurt and triggers the reports.
            if (context.target.Attribute.IsAlive)
            {
                if (context.attacker != null)
                    game.ProcessGameMsg(context.attacker.EntityWorld, (int)DgMsgID.DG_ATTACK_DAMAGE, context.attacker, context.damage.nFinalDamage); // 用于程序发送战斗伤害
                context.target.Attribute.DoAttackHurt(context.damage.nFinalDamage, context.attackOwner, context.damage.bCritical);

                ReportAttackHurt(context);

                ReportDeadLog(context);  
            }

            if (context.target.Attribute.IsProtect)
            {
                game.ProcessGameMsg(context.target.EntityWorld, (int)DgMsgID.DG_PROTECT_UPDATE, context.target.BuddyID, true);
            }

            //反弹伤害
            if (context.damage.nReboundDamage > 0)
            {
                tempHitContext.attacker = context.target;
                tempHitContext.attackerGuid = context.target.BuddyID;
                tempHitContext.target = context.attackOwner;
                tempHitContext.damage = new LSFinalDamage();
                tempHitContext.damage.nFinalDamage = context.damage.nReboundDamage;
                tempHitContext.damage.nReboundDamage = 0;
                tempHitContext.vecHitPos = context.attackOwner.Avatar.GetChestPos();
                tempHitContext.Standard();
                ReportAttackHurt(tempHitContext);
                tempHitContext.target.Attribute.DoAttackHurt(tempHitContext.damage.nFinalDamage, context.target, false);

                ReportDeadLog(context);

                AttackUIEffect(tempHitContext);
            }
        }

        #region 暴击判定

        /// <summary>
        /// Critical chance = max ratio × diff / (|diff| + constant), plus attacker crit points
        /// minus target anti-crit points, capped at the configured maximum. The first term always
        /// stays below the max ratio in size. For example, a diff of 300 with max 5000 and constant
        /// 700 gives 1500.
        /// </summary>
        protected bool BaojiJustice(LSHitContext context)
        {
            LSAttribute targetAttr = context.target.Attribute;
            LSAttribute attackAttr = context.attacker.Attribute;

            long att_baoji = attackAttr.GetAttr(AttrID.AT_BAO_JI_LV);
            long def_kangbao = targetAttr.GetAttr(AttrID.AT_BAO_JI_JIAN_SHAO_LV);
            long jian = att_baoji - def_kangbao;
            long baoji_rate_1 = (jian * DataLayer.Instance.gameConfigData._m_nBaoJiMaxRatio) /
                                (Math.Abs(jian) + DataLayer.Instance.gameConfigData._m_nBaoJiChangShu);
            long baoji_rate_2 = attackAttr.GetAttr(AttrID.AT_BAO_JI_DIAN);
            long baoji_rate_3 = targetAttr.GetAttr(AttrID.AT_BAO_JI_JIAN_SHAO_DIAN);

            long baoji_rate = baoji_rate_1 + baoji_rate_2 - baoji_rate_3;

            GameConfigData gameConfig = DataLayer.Instance.gameConfigData;

            if (baoji_rate > gameConfig.m_nMaxBaoJiLv)
                baoji_rate = gameConfig.m_nMaxBaoJiLv;

            return RandProb(baoji_rate);
        }

        /// <summary>
        /// The result is 1000 plus the level difference (PVP) or fight-score difference (PVE) times
        /// the ratio, clamped to the configured min and max. For example, a level difference of 5
        /// at ratio 20 gives 1100 before the clamp.
        /// </summary>
        private long GetConfrontRatio(ref LSHitContext context)
        {
            long result = 0;

            TblGroupData level = DataLayer.Instance.pvmData.GetGroupData(game.BattleSeedData.groupID);
            switch ((eGroupType)level.typeId)
            {
                case eGroupType.georgeopol_level:

                    result = Math.Max(configData.m_nPvpConfrontRatioMin, Math.Min(configData.m_nPvpConfrontRatioMax, 1000L +
                             (context.attacker.Attribute.GetAttr(AttrID.AT_LEVEL) - context.target.Attribute.GetAttr(AttrID.AT_LEVEL)) * configData.m_nPvpConfrontRatio));

                    break;
                default:

                    result = Math.Max(configData.m_nPveConfrontRatioMin, Math.Min(configData.m_nPveConfrontRatioMax, 1000L + 
                             (context.attacker.Attribute.GetAttr(AttrID.AT_FIGHT_SCORE) - context.target.Attribute.GetAttr(AttrID.AT_FIGHT_SCORE)) * configData.m_nPveConfrontRatio));

                    break;
            }

            return result;
        }

        /// <summary>
        /// An unlisted element maps to the all-element attribute.
        /// </summary>
        private AttrID GetFiveAttrValueByFiveEle(FiveElements ele, bool attackValue = true)
        {
            AttrID atr = AttrID.AT_ELEMENT_BONUS_RATIO_BASE;
            switch (ele)
            {
                case FiveElements.FIVE_ELEMENTS_JIN:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_JINELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_JINELE_VALUE;
                    break;
                case FiveElements.FIVE_ELEMENTS_MU:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_MUELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_MUELE_VALUE;
                    break;
                case FiveElements.FIVE_ELEMENTS_SHUI:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_SHUIELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_SHUIELE_VALUE;
                    break;
                case FiveElements.FIVE_ELEMENTS_HUO:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_HUOELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_HUOELE_VALUE;
                    break;
                case FiveElements.FIVE_ELEMENTS_TU:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_TUELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_TUELE_VALUE;
                    break;
                default:
                    if (attackValue) atr = AttrID.AT_ATTACK_ELE_ALLELE_VALUE;
                    else atr = AttrID.AT_DEF_ELE_ALLELE_VALUE;
                    break;
            }
            return atr;
        }

        /// <summary>
        /// Used in place of CalculateDamage when the hot-misc DamageOn switch is set. Any null in
        /// the context, attributes or attack power leaves a zeroed damage record.
        /// </summary>
        void CalculateDamageReplace(LSHitContext context)
        {
            if (context != null && context.target != null && context.attacker != null && context.attackOwner != null)
            {

            }
            else
            {
                return;
            }

            context.damage = new LSFinalDamage();

            LSAttribute targetAttr = context.target.Attribute;
            LSAttribute attackerAttr = context.attackOwner.Attribute;

            SAttackPower sAttack = context.damageData.sAttackPower;

            if (!(targetAttr != null && attackerAttr != null
                 && sAttack != null))
            {
                return;
            }
            
            GameConfigData gameConfig = DataLayer.Instance.gameConfigData;

            long damage = 0;
            long attack = 0;
            long defense = 0;
            long floatValue = 1000;
            int multiRatio = 1;

            if (sAttack != null && sAttack.PercentDamage_MaxHp > 0)
            {
                if (context.target != null)
                {
                    // Percent-of-max-HP damage uses the attacker's own max HP, in per-mille. For
                    // example, 20000 at 50 gives 1000. This skips every modifier up to absorption.
                    damage = attackerAttr.GetAttr(AttrID.AT_MAX_HP) * sAttack.PercentDamage_MaxHp / 1000;
                }
            }
            else
            {
                //计算百分比
                if (!context.attacker.IsMissile)
                    attack = attackerAttr.GetAttr(AttrID.AT_ATTACK);
                else
                {
                    int fall = ((LSMissileBehavior)context.attacker.Behavior).MissileLaunch.m_nAttackFallOffRate;
                    // The missile fall-off is given in percent. A fall-off of 30 keeps attack ×
                    // 7000 / 10000, which is 70%. Any fall-off above zero returns straight away
                    // with that value as the final damage.
                    attack = (attackerAttr.GetAttr(AttrID.AT_ATTACK) * (10000 - fall * 100)) / (10000);
                    if (fall > 0)
                    {
                        context.damage.nFinalDamage = attack;
                        return;
                    }
                }
                    

                long hitValue = 0;
                long hitRatio = LSDefine.LS_TEN_THOUSAND_RATE;
                if (sAttack != null && sAttack.refDamage != null)
                {
                    var refData = sAttack.refDamage;
                    try
                    {
                        if (refData.dictAttr == null)
                        {
                            return;
                        }
                        // Key 1201 is a ratio plus a bonus for the skill sort. 1201 wins when both
                        // keys are present, so 1200 is then ignored.
                        if (refData.dictAttr.ContainsKey(1201))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1201];
                            hitRatio = sectionVal.nValue + sectionVal.nSection;

                            long powerVal = attackerAttr.GetAttrBySortAndType(eAttrSkillUseType.Type_SkillSort, context.damageData.nSkillSort);
                            hitRatio += powerVal;
                        }
                        else if (refData.dictAttr.ContainsKey(1200))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1200];
                            hitValue = sectionVal.nValue + sectionVal.nSection;
                        }
                        floatValue = sAttack.nDamageWeight;
                        multiRatio = sAttack.nDataCount;
                    }
                    catch (Exception e)
                    {
                        LSLog.LogError(e.Message);
                    }
                }

                damage = (attack * hitRatio) / LSDefine.LS_TEN_THOUSAND_RATE + hitValue;

                defense = (targetAttr.GetAttr(AttrID.AT_DEFENSE) * (LSDefine.LS_TEN_THOUSAND_RATE - attackerAttr.GetAttr(AttrID.AT_DEFENSE_IGNORE_RATE))) /
                          LSDefine.LS_TEN_THOUSAND_RATE -
                          attackerAttr.GetAttr(AttrID.AT_DEFENSE_IGNORE);

                // Uses the form attack / (attack + weighted defense). Zero attack and zero defense
                // make the divisor zero.
                damage = (damage * attack) / (attack + defense * gameConfig.m_nDivisionDefendConstant_1 / LSDefine.LS_TEN_THOUSAND_RATE);

                
                FiveElements elements = FiveElements.FIVE_ELEMENTS_UNKNOWN;
                if (context.damageData.sAttackPower.refDamage != null)
                    elements = context.damageData.sAttackPower.refDamage.eEleType;
                FiveElements elementsTarget = (FiveElements)context.target.Attribute.baseFiveElement;
                FiveEleRelation result = FiveEleData.GetFiveEleRelation(elements, elementsTarget);

                long fiveRatio = 1000L;
                FiveElements elementsAttack = (FiveElements)context.attacker.Attribute.baseFiveElement;
                FiveElements elementsDef = (FiveElements)context.target.Attribute.baseFiveElement;

                long fiveValue = context.attackOwner.Attribute.GetAttr(GetFiveAttrValueByFiveEle(elementsAttack, true)) +
                                 context.attackOwner.Attribute.GetAttr(AttrID.AT_ELEMENT_BONUS_RATIO_BASE) -
                                 context.target.Attribute.GetAttr(GetFiveAttrValueByFiveEle(elementsDef, false)) -
                                 context.target.Attribute.GetAttr(AttrID.AT_ELEMENT_PER);

                if (result == FiveEleRelation.IS_BY_RESTRAINED)
                {
                    fiveRatio = Math.Max(1000L, gameConfig.m_nDamageFiveConst
                                + (fiveValue * 1000L) / (Math.Abs(fiveValue) + gameConfig.m_nDamageIgnoreFiveConst));
                }
                else if (result == FiveEleRelation.RESTRAIN)
                {
                    fiveRatio = gameConfig.m_nDamageIgnoreFiveDivisor
                                + (fiveValue * 1000L) / (Math.Abs(fiveValue) + gameConfig.m_nDamageIgnoreFiveConst);
                }
                // The flat element term is added first and the per-mille element ratio applied
                // after. The IS_BY_RESTRAINED ratio never goes below 1000.
                damage = Math.Max(1, damage + fiveValue * gameConfig.m_nDamageFiveDivisor / 1000L);             
                damage = damage * fiveRatio / 1000L;

                // The multiplier is 1 plus the melee add minus the melee reduce, floored at 0.
                // These are whole-number multipliers, not rates.
                damage = damage * Math.Max(0, 1L + (attackerAttr.GetAttr(AttrID.AT_HURT_ADD_MELEE) - targetAttr.GetAttr(AttrID.AT_HURT_REDUCE_MELEE)));
                //浮动值
                int floatingRanking = configData.m_floatingCoefficient;
                // With a floating coefficient of 5, the roll lies around 95 to 105 and is applied
                // as a percent.
                int float_value = EntityWorld.GameRandom.Range(100 - floatingRanking, 100 + floatingRanking, -1);
                damage = damage * float_value / 100L;

                //固伤
                if (damage < 0)
                    damage = 0;
                damage += -targetAttr.GetAttr(AttrID.AT_FIXED_DAMAGE_DEDUCTION);

                if (damage < 1)
                    damage = 1;

                //除以10000 将设计基础百分比转为实际伤害百分比
                if (multiRatio < 1)
                {
                    multiRatio = 1;
                }
                // The weight is split evenly across nDataCount data points. Values below 1 count
                // as 1, so the division cannot be by zero.
                floatValue = floatValue / multiRatio;

                damage = damage * floatValue / LSDefine.LS_TEN_THOUSAND_RATE;

                damage = damage + attackerAttr.GetAttr(AttrID.AT_FIXED_DAMAGE_INCREASE) - targetAttr.GetAttr(AttrID.AT_FIXED_DAMAGE_REDUCTION_CONTINUOUS);

                if (damage < 1)
                    damage = 1;

                // 暴击判断
                bool bBaoji = BaojiJustice(context);
                if (bBaoji)
                {
                    // Critical damage is the attacker's crit damage minus the target's reduction,
                    // floored at 0 and capped by config. It is used as a full multiplier out of
                    // LS_TEN_THOUSAND_RATE, not added on top of the damage.
                    long baojiDamage = Math.Max(0, attackerAttr.GetAttr(AttrID.AT_BAO_JI_SHANG_HAI) - targetAttr.GetAttr(AttrID.AT_BAO_JI_JIAN_SHAO_SHANGHAI));
                    baojiDamage = Math.Min(baojiDamage, (long)gameConfig.m_nMaxBaoJiDamage);
                    context.damage.bCritical = true;

                    damage = damage * baojiDamage / LSDefine.LS_TEN_THOUSAND_RATE;
                }
            }
            int fund_ratio = LSDefine.LS_THOUSAND_RATE;

            fund_ratio = attrData.GetAttrRatioBase(AttrID.AT_ABSORPTION);
            damage = (damage * (fund_ratio - context.target.Attribute.GetAttr(AttrID.AT_ABSORPTION))) / (fund_ratio);

            //减少免疫伤害
            damage = damage * (10000 - context.target.Attribute.GetAttr(AttrID.AT_IMMUNE_DAMAGE)) / 10000L;

            //等级PVP联功与PVE联功
            damage = damage * Math.Max(0, LSDefine.LS_TEN_THOUSAND_RATE + LSDefine.LS_PERCENT_RATE * (attackerAttr.GetAttr(AttrID.AT_GROUND_CONTACT_PVP) -
                                     targetAttr.GetAttr(AttrID.AT_MELEE_REDUCE_PVP))) / LSDefine.LS_TEN_THOUSAND_RATE;


            long confrontRatio = GetConfrontRatio(ref context);
            // The LS_TEN_THOUSAND_RATE factors cancel, so damage is scaled by confrontRatio /
            // LS_THOUSAND_RATE, with a floor of 1.
            damage = Math.Max(1, (damage * (LSDefine.LS_TEN_THOUSAND_RATE * confrontRatio)) / (LSDefine.LS_TEN_THOUSAND_RATE * LSDefine.LS_THOUSAND_RATE));

            // The hit-stun rate is clamped to ±limit and then shifted by 1000.
            // AttackHurtPhysEffect uses it as a per-mille factor on slow-down time.
            context.damage.nYingzhiRate = (attackerAttr.GetAttr(AttrID.AT_REPEL_EFFECTS) - targetAttr.GetAttr(AttrID.AT_REPEL_EFFECTS_DEFENSE)) * gameConfig.m_nJiangzhiParam / 1000L;

            if (context.damage.nYingzhiRate > gameConfig.m_nJiangzhiLimit)
                context.damage.nYingzhiRate = gameConfig.m_nJiangzhiLimit;

            if (context.damage.nYingzhiRate < -gameConfig.m_nJiangzhiLimit)
                context.damage.nYingzhiRate = -gameConfig.m_nJiangzhiLimit;

            context.damage.nYingzhiRate += 1000L;

            long blood = 0;
            long blood_ratio = 0;

            eLSCharacterStateType airType = (eLSCharacterStateType)context.attackOwner.Behavior.GetCurrentChildStateID();
            if (airType == eLSCharacterStateType.CHARACTER_STATE_AIR)
                blood_ratio = attackerAttr.GetAttr(AttrID.AT_SUCK_BLOOD_IN_AIR_RATE);
            else
                blood_ratio = attackerAttr.GetAttr(AttrID.AT_SUCK_BLOOD_GROUND_RATE);

            if (blood_ratio > 0)
            {
                blood = (blood_ratio * damage / 1000);
                context.damage.nSuckBlood = blood;
            }

            blood_ratio = targetAttr.GetAttr(AttrID.AT_DAMAGE_REBOUND);
            blood_ratio -= attackerAttr.GetAttr(AttrID.AT_REBOUND_IGNORE);
            if (blood_ratio > 0)
            {
                blood = (blood_ratio * damage);
                context.damage.nReboundDamage = blood;
            }

            context.damage.nFinalDamage = damage;
        }

        /// <summary>
        /// Main damage formula. Values are kept scaled by LS_THOUSAND_RATE until the division near
        /// the end, so the fractional percent steps keep their precision.
        /// </summary>
        void CalculateDamage(LSHitContext context)
        {
            if (GameHotMiscManager.Instance().DamageOn)
            {
                CalculateDamageReplace(context);
                return;
            }
            if (!context.IsValid())
                return;

            context.damage = new LSFinalDamage();

            if (context.attackOwner.LsSkill == null)
                return;

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug(string.Format("CalculateDamageBegin-{0},{1},{2},{3},{4},{5}", context.attackOwner.TemplateID, context.attackOwner.PID, context.target.TemplateID, context.target.PID, context.damageData.nSkillID
                                          , context.damageData.nCurIndex), EntityWorld, GameLogModule.editor);

            int base_ratio = LSDefine.LS_THOUSAND_RATE;
            long damage = 0;
            int realDamage = 0;
            int multiValue = 0;
            int baseRatio = LSDefine.LS_TEN_THOUSAND_RATE;
            int fixedDamage = 0;

            // Watcher and game-test matches start with a base ratio of zero. Unless key 1201 sets
            // it, they deal only fixed damage.
            if (game.GameModel.matchType == MatchType.MATCH_TYPE_WATCHER || game.GameModel.matchType == MatchType.MATCH_TYPE_GAME_TEST)
            {
                baseRatio = 0;
            }

            int floatValue = 0;
            int multiRatio = 1;

            FiveElements ele = FiveElements.FIVE_ELEMENTS_UNKNOWN;
            eSkillDamageType skillDamageType = eSkillDamageType.PHYSICS;

            SAttackPower sAttack = context.damageData.sAttackPower;
            if (sAttack != null)
            {
                skillDamageType = context.damageData.sAttackPower.skillDamageType;
                multiRatio = context.damageData.sAttackPower.nDataCount;
                floatValue = context.damageData.sAttackPower.nDamageWeight;
                if (sAttack.refDamage != null)
                {
                    var refData = sAttack.refDamage;
                    try
                    {
                        ele = refData.eEleType;

                        // Key 10000 in the damage attributes makes this hit deal no damage. The
                        // damage record stays zeroed.
                        if (refData.dictAttr.ContainsKey(10000))
                        {
                            return;
                        }
                        if (refData.dictAttr.ContainsKey(1202))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1202];
                            realDamage = sectionVal.nValue;

                            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                                game.DebugLogger.LogDebug(string.Format("造成真实伤害:{0}", realDamage), EntityWorld, GameLogModule.editor);
                        }
                        if (refData.dictAttr.ContainsKey(1203))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1203];
                            multiValue = sectionVal.nValue;
                        }
                        //伤害系数
                        if (refData.dictAttr.ContainsKey(1201))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1201];
                            baseRatio = sectionVal.nValue;
                        }
                        //固杀
                        if (refData.dictAttr.ContainsKey(1200))
                        {
                            SectionAttrValue sectionVal = refData.dictAttr[1200];
                            fixedDamage = sectionVal.nValue;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        LSLog.LogWarning(ex.Message);
                    }
                }
            }
            else
            {
                floatValue = context.damageData.nNoSkillAttackWeight;
            }

            // True damage skips defense, hit type and every ratio. For example, real 500 minus a
            // reduction of 100, plus max HP 20000 × 300 / 10000, gives 400 + 600 = 1000.
            if (realDamage > 0 || multiValue > 0)
            {
                damage = Math.Max(0, realDamage - context.target.Attribute.GetAttr(AttrID.AT_TRUE_DAMAGE_REDUCE))
                         + context.target.Attribute.GetAttr(AttrID.AT_MAX_HP) * multiValue / 10000L;

                DebugLogDamage(string.Format("真实伤害:{0}", damage));
            }
            else
            {
                long attack = 0;

                // A skill id of 0 marks a hit that comes from no skill, so the raw power in the
                // damage data is used in place of the owner's attack.
                if (context.damageData.nSkillID == 0)
                {
                    attack = context.damageData.nNoSkillAttackPower;
                }
                else
                {
                    attack = context.attackOwner.Attribute.GetAttr(AttrID.AT_ATTACK);
                }

                long defense = context.target.Attribute.GetAttr(AttrID.AT_DEFENSE);

                DebugLogDamageEditor(string.Format("PVE:{0}  攻击力:{1}  防御力:{2}", isPVM, attack, defense));

                defense = Math.Max(0, defense - context.attackOwner.Attribute.GetAttr(AttrID.AT_DEFENSE_IGNORE));

                long defenceRatio = context.attackOwner.Attribute.GetAttr(AttrID.AT_DEFENSE_IGNORE_RATE);
                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_DEFENSE_IGNORE_RATE);
                defense = defense * (base_ratio - defenceRatio) / base_ratio;

                if (defense < 0)
                    defense = 0;

                // PVM uses subtraction and other modes use attack² / (attack + weighted defense).
                // Both floor at 0 and stay ×1000 scaled.
                if (isPVM)
                {
                    damage = Math.Max((attack - defense) * LSDefine.LS_THOUSAND_RATE, 0);
                }
                else
                {
                    damage = Math.Max(attack * attack * LSDefine.LS_THOUSAND_RATE / (attack + defense * configData.m_nDivisionDefendConstant_1 / LSDefine.LS_TEN_THOUSAND_RATE), 0);
                }

                DebugLogDamage(string.Format("基础伤害:{0}", damage));
                DebugLogDamageEditor(string.Format("基础伤害:{0} (数值已*1000)", damage));

                //缩放 打架[BASE_RATIO GE1000]  试炼PVE[BASE_RATIO GE10000]
                if (fightSuppressMtoH || fightSuppressHtoM)
                {
                    int finalRatio = 0;
                    //试炼中的情况
                    if (context.attackOwner.IsCharacter && fightSuppressHtoM)
                    {
                        finalRatio = context.attackOwner.Attribute.attackRatio;
                    }
                    else if (context.target.IsCharacter && fightSuppressMtoH)
                    {
                        finalRatio = context.target.Attribute.beAttackRatio;
                    }
                    if (finalRatio != 0)
                    {
                        damage = damage * finalRatio / LSDefine.LS_TEN_THOUSAND_RATE;
                    }
                }

                // A magic-weapon skill in PVM overrides fixed damage and base ratio from its own
                // attributes. This path reads sAttack without a null check.
                if (isPVM && context.damageData.skillKind == eSkillKind.GEM)
                {
                    if (sAttack.magicWeaponAttrDic != null)
                    {
                        if(sAttack.magicWeaponAttrDic.ContainsKey(AttrID.AT_BASE_DAMAGE_RATIO))
                        {
                            fixedDamage = sAttack.magicWeaponAttrDic[AttrID.AT_BASE_DAMAGE_RATIO];
                        }
                        if(sAttack.magicWeaponAttrDic.ContainsKey(AttrID.AT_BASE_DAMAGE_MULTIPLE))
                        {
                            baseRatio = sAttack.magicWeaponAttrDic[AttrID.AT_BASE_DAMAGE_MULTIPLE];
                        }
                    }
                }


                if (multiRatio < 1)
                {
                    multiRatio = 1;
                }
                floatValue = floatValue / multiRatio;

                // Divides by two ten-thousand rates, one for baseRatio and one for the per-datum
                // weight.
                damage = damage * baseRatio * floatValue / (LSDefine.LS_TEN_THOUSAND_RATE * LSDefine.LS_TEN_THOUSAND_RATE);

                //浮动值与固伤
                damage = damage + fixedDamage * LSDefine.LS_THOUSAND_RATE;

                DebugLogDamageEditor(string.Format("当前伤害:{0}  基础伤害百分比：{1}   Hit权重：{2}  固伤：{3}", damage, baseRatio, floatValue, fixedDamage));

                //暴击改为命中判定类型！
                HitType hitType = CalcuateHitType(context);
                switch (hitType)
                {
                    case HitType.ReduceDamage:
                        {
                            //减伤
                            base_ratio = attrData.GetAttrRatioBase(AttrID.AT_DMG_REDUCE);
                            long refDmID = context.target.Attribute.GetAttr(AttrID.AT_DMG_REDUCE);
                            damage = damage * Math.Max(0, base_ratio - refDmID) / base_ratio;

                            DebugLogDamage(string.Format("免伤:{0}", damage));
                            DebugLogDamageEditor(string.Format("免伤后伤害:{0}  免伤强度{1}", damage, refDmID));
                        }
                        break;
                    case HitType.Critical:
                        {
                            base_ratio = attrData.GetAttrRatioBase(AttrID.AT_BAO_JI_SHANG_HAI);
                            long baojiDamAdd = context.attackOwner.Attribute.GetAttr(AttrID.AT_BAO_JI_SHANG_HAI);
                            long kangbaoDamAdd = context.target.Attribute.GetAttr(AttrID.AT_BAO_JI_JIAN_SHAO_SHANGHAI);

                            damage = damage * Math.Max(0, base_ratio + baojiDamAdd - kangbaoDamAdd) / base_ratio;
                            context.damage.bCritical = true;

                            DebugLogDamage(string.Format("暴击:{0}", damage));
                            DebugLogDamageEditor(string.Format("暴击后伤害:{0}  伤害增加:{1}  伤害减免:{2}", damage, baojiDamAdd, kangbaoDamAdd));
                        }
                        break;
                    case HitType.Normal:
                        DebugLogDamageEditor(string.Format("正常命中伤害不变:{0}", damage));
                        break;
                }

                long damageAdd = 0;
                long damageDec = 0;

                //计算五行伤害
                if ((int)ele > -1 && (int)ele < 6)
                {
                    AttrID addType = GetAttrDamageByFiveEle(ele);
                    AttrID decType = GetAttrDamageIgnoreByFiveEle(ele);

                    damageAdd = context.attackOwner.Attribute.GetAttr(addType);
                    damageDec = context.target.Attribute.GetAttr(decType);
                    DebugLogDamageEditor(string.Format("技能五行属性:{0}  伤害增加：{1}   伤害减免：{2}  （单项）", ele, damageAdd, damageDec));
                }

                //计算伤害类型 物理  魔法  技能

                AttrID kindAddAttr = GetDamageAttrIDBySkillHitType(skillDamageType);

                AttrID kindDecAttr = GetDamageIgnoreAttrIDBySkillHitType(skillDamageType);

                long kindAdd = context.attackOwner.Attribute.GetAttr(kindAddAttr);
                long kindDec = context.target.Attribute.GetAttr(kindDecAttr);

                DebugLogDamageEditor(string.Format("技能打击类型:{0}  技能Id:{1}  伤害增加：{2}   伤害减免：{3}  (单项)", skillDamageType, context.damageData.nSkillID,
                                                   kindAdd, kindDec));
                damageAdd += kindAdd;
                damageDec += kindDec;

                //计算法宝五行伤害
                if (skillDamageType == eSkillDamageType.MAGICWEAPON)
                {
                    FiveElements eleMag = (FiveElements)context.damageData.sAttackPower.copyItemFiveElement;
                    FiveEleBornRelation bornRelation = FiveEleData.GetFiveEleBornRelation(eleMag, (FiveElements)context.attackOwner.Attribute.baseFiveElement);

                    Int32 retio = GetRatioByBornRelation(bornRelation);

                    damageAdd += retio;

                    DebugLogDamageEditor(string.Format("法宝属性:{0}   关系：{1}   系数：{2}", eleMag, bornRelation, retio));
                }

                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_DAMAGE_INCREASE);
                long allDamageAdd = context.attackOwner.Attribute.GetAttr(AttrID.AT_DAMAGE_INCREASE);
                long allDamageDec = context.target.Attribute.GetAttr(AttrID.AT_DAMAGE_REDUCE_ALL);

                // The increase and decrease are applied one after the other, not netted. For
                // example, +2000 and then -2000 on a base of 10000 gives ×1.2 × 0.8 = 0.96.
                damage = damage * (base_ratio + damageAdd + allDamageAdd) / base_ratio;
                damage = damage * (base_ratio - damageDec - allDamageDec) / base_ratio;

                DebugLogDamageEditor(string.Format("总伤害:{0}   全伤害增加：{1}   全伤害减少：{2}", damage, allDamageAdd, allDamageDec));

                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_ABSORPTION);
                damage = (damage * (base_ratio - context.target.Attribute.GetAttr(AttrID.AT_ABSORPTION))) / (base_ratio);

                // This removes the ×1000 scaling. The floor of 1 keeps every damaging hit at least
                // 1.
                damage = damage / LSDefine.LS_THOUSAND_RATE;
                damage = Math.Max(1, damage);
                
                DebugLogDamageEditor(string.Format("最终伤害:{0} (数值已/1000) ", damage));
            }
            // Ability bonuses for this skill and index, where an index of "0" matches any index,
            // add per-mille damage. The bonus applies flat, or once for each overlay of each buff
            // of the given type. For example, 200 becomes ×1.2.
            int damAbilityRatio = 0;
            if (context.attackOwner != null && context.attackOwner.Attribute.LSDamageAbilityDic != null)
            {
                foreach (KeyValuePair<int, SkillAbilityActionParam> item in context.attackOwner.Attribute.LSDamageAbilityDic)
                {
                    if (item.Value.abilityDefine == LSDamageAbilityDefine.LSDamageAbility_EnemyBuffDamageRatio &&
                        item.Value.skillId == context.damageData.nSkillID && (item.Value.damageIndex == context.damageData.sAttackIndex || item.Value.damageIndex == "0"))
                    {
                        if (context.target.BuffsCompData != null)
                        {
                            if (item.Value.param1 == 0)
                            {
                                damAbilityRatio += item.Value.param2;
                            }
                            else
                            {
                                List<LSBuffInstanceData> buffList = context.target.BuffsCompData.GetBuffByBuffType(item.Value.param1);
                                for (int i = 0; i < buffList.Count; i++)
                                {
                                    damAbilityRatio += item.Value.param2 * buffList[i].overlayCount;
                                }
                            }
                        }
                    }
                }
            }
            damage = damage * (1000 + damAbilityRatio) / 1000;
            GameConfigData gameConfig = DataLayer.Instance.gameConfigData;
            context.damage.nYingzhiRate = (context.attackOwner.Attribute.GetAttr(AttrID.AT_REPEL_EFFECTS) - context.target.Attribute.GetAttr(AttrID.AT_REPEL_EFFECTS_DEFENSE)) * gameConfig.m_nJiangzhiParam / 1000L;

            if (context.damage.nYingzhiRate > gameConfig.m_nJiangzhiLimit)
                context.damage.nYingzhiRate = gameConfig.m_nJiangzhiLimit;

            if (context.damage.nYingzhiRate < -gameConfig.m_nJiangzhiLimit)
                context.damage.nYingzhiRate = -gameConfig.m_nJiangzhiLimit;

            context.damage.nYingzhiRate += 1000L;

            long blood = 0;
            eLSCharacterStateType airType = (eLSCharacterStateType)context.attackOwner.Behavior.GetCurrentChildStateID();
            if (airType == eLSCharacterStateType.CHARACTER_STATE_AIR)
            {
                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_SUCK_BLOOD_IN_AIR_RATE);
                blood = context.attackOwner.Attribute.GetAttr(AttrID.AT_SUCK_BLOOD_IN_AIR_RATE);
            }
            else
            {
                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_SUCK_BLOOD_GROUND_RATE);
                blood = context.attackOwner.Attribute.GetAttr(AttrID.AT_SUCK_BLOOD_GROUND_RATE);
            }

            if (blood > 0)
            {
                context.damage.nSuckBlood = (int)(blood * damage / base_ratio);
            }

            // Crit lifesteal is added on top of the air or ground lifesteal, and only when it
            // comes out positive.
            if (context.damage.bCritical)
            {
                base_ratio = attrData.GetAttrRatioBase(AttrID.AT_BAOJI_SUCK_BLOOD_RATE);
                blood = context.attackOwner.Attribute.GetAttr(AttrID.AT_BAOJI_SUCK_BLOOD_RATE);
                int bloodByBaoji = (int)(blood * damage / base_ratio);
                if (bloodByBaoji > 0)
                {
                    context.damage.nSuckBlood += bloodByBaoji;
                }
            }

            // Rebound uses the target's rebound minus the owner's rebound ignore.
            base_ratio = attrData.GetAttrRatioBase(AttrID.AT_DAMAGE_REBOUND);
            blood = context.target.Attribute.GetAttr(AttrID.AT_DAMAGE_REBOUND);
            blood -= context.attackOwner.Attribute.GetAttr(AttrID.AT_REBOUND_IGNORE);
            if (blood > 0)
            {
                context.damage.nReboundDamage = (int)(blood * damage / base_ratio);
            }

            context.damage.nFinalDamage = (int)damage;

            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug(string.Format("CalculateDamageEnd-{0},{1},{2},{3},{4},{5},{6}", context.attackOwner.TemplateID, context.attackOwner.PID, context.target.TemplateID, context.target.PID, context.damageData.nSkillID
                                                        , context.damageData.nCurIndex, damage), EntityWorld, GameLogModule.editor);
        }

        /// <summary>
        /// Rolls the hit type. An active scenario always gives Normal, and a matching crit ability
        /// forces Critical. Otherwise a roll in [0, percentage) falls into bands: below evade is
        /// ReduceDamage, below evade + crit is Critical, and anything else is Normal. For example,
        /// evade 1000, crit 500 and a roll of 1200 give Critical.
        /// </summary>
        HitType CalcuateHitType(LSHitContext context)
        {
            if (game.scenarioManager != null && game.scenarioManager.IsScenarioActive())
            {
                return HitType.Normal;
            }
            if (context.attackOwner != null && context.attackOwner.Attribute.LSDamageAbilityDic != null)
            {
                foreach (KeyValuePair<int, SkillAbilityActionParam> item in context.attackOwner.Attribute.LSDamageAbilityDic)
                {
                    if (item.Value.abilityDefine == LSDamageAbilityDefine.LSDamageAbility_CriticalHit &&
                        item.Value.skillId == context.damageData.nSkillID && (item.Value.damageIndex == context.damageData.sAttackIndex || item.Value.damageIndex == "0"))
                    {
                        if (item.Value.param1 == 0)
                        {
                            return HitType.Critical;
                        }
                        else
                        {
                            if (context.target.BuffsCompData != null)
                            {
                                List<LSBuffInstanceData> buffList = context.target.BuffsCompData.GetBuffByBuffType(item.Value.param1);
                                for (int i = 0; i < buffList.Count; i++)
                                {
                                    if (buffList[i].buffTempData.nBuffType == item.Value.param1)
                                    {
                                        return HitType.Critical;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            int percentage = attrData.GetAttrRatioBase(AttrID.AT_SHAN_BI_LV);

            // The dictionary is rebuilt on every call and holds upper bounds, not per-type
            // chances. It is snapshot state, so it must be filled the same way on every peer.
            dictHitRatio.Clear();
            dictHitRatio[HitType.ReduceDamage] = 0;

            long evadeRatio = context.target.Attribute.GetAttr(AttrID.AT_SHAN_BI_LV);
            dictHitRatio[HitType.Critical] = evadeRatio;

            DebugLogDamageEditor(string.Format("受击者免伤率:{0}", evadeRatio));

            long attackerCritical = context.attackOwner.Attribute.GetAttr(AttrID.AT_BAO_JI_DIAN);
            long defenderAnticritical = context.target.Attribute.GetAttr(AttrID.AT_BAO_JI_JIAN_SHAO_DIAN);

            long criticalRatio = Math.Max(attackerCritical - defenderAnticritical, 0);
            dictHitRatio[HitType.Normal] = evadeRatio + criticalRatio;

            DebugLogDamageEditor(string.Format("攻击者暴击率:{0}  受击者抗暴率:{1}", attackerCritical, defenderAnticritical));

            long rand;

            if (EntityWorld.GetRandom(out rand, 0, percentage))
            {
                var result = HitType.Normal;
                if (rand >= dictHitRatio[HitType.ReduceDamage] && rand < dictHitRatio[HitType.Critical])
                {
                    result = HitType.ReduceDamage;
                }
                else if (rand >= dictHitRatio[HitType.Critical] && rand < dictHitRatio[HitType.Normal])
                {
                    result = HitType.Critical;
                }
                DebugLogDamageEditor(string.Format("随机数:{0}  结果:{1}", rand, result));
                return result;
            }

            return HitType.Normal;
        }

        void DebugLogDamage(string str)
        {
            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug(str, EntityWorld, GameLogModule.editor);
        }

        void DebugLogDamageEditor(string str)
        {
        }

        int GetRatioByBornRelation(FiveEleBornRelation rela)
        {
            switch (rela)
            {
                case FiveEleBornRelation.BORN_RELATION_NON:
                    return DataLayer.Instance.gameConfigData.m_nFiveEleBornNone;
                case FiveEleBornRelation.BORN_RELATION_BE_BORNED:
                    return DataLayer.Instance.gameConfigData.m_nFiveEleBorn;
                case FiveEleBornRelation.BORN_RELATION_BE_RESTRAINED:
                    return DataLayer.Instance.gameConfigData.m_nFiveEleBornBeRestrained;
                case FiveEleBornRelation.BORN_RELATION_EQUAL:
                    return DataLayer.Instance.gameConfigData.m_nFiveEleBornEqual;
                default:
                    return LSDefine.LS_TEN_THOUSAND_RATE;
            }
        }

        AttrID GetAttrDamageByFiveEle(FiveElements fiveEle)
        {
            switch (fiveEle)
            {
                case FiveElements.FIVE_ELEMENTS_UNKNOWN:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_NONE;
                case FiveElements.FIVE_ELEMENTS_JIN:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_JIN;
                case FiveElements.FIVE_ELEMENTS_MU:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_MU;
                case FiveElements.FIVE_ELEMENTS_SHUI:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_SHUI;
                case FiveElements.FIVE_ELEMENTS_HUO:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_HUO;
                case FiveElements.FIVE_ELEMENTS_TU:
                    return AttrID.AT_ELEMENT_INCREASE_DAMAGE_ATTACK_TU;
                default:
                    return (AttrID)(-1);
            }
        }

        AttrID GetAttrDamageIgnoreByFiveEle(FiveElements fiveEle)
        {
            switch (fiveEle)
            {
                case FiveElements.FIVE_ELEMENTS_UNKNOWN:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_NONE;
                case FiveElements.FIVE_ELEMENTS_JIN:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_JIN;
                case FiveElements.FIVE_ELEMENTS_MU:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_MU;
                case FiveElements.FIVE_ELEMENTS_SHUI:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_SHUI;
                case FiveElements.FIVE_ELEMENTS_HUO:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_HUO;
                case FiveElements.FIVE_ELEMENTS_TU:
                    return AttrID.AT_ELEMENT_REDUCE_DAMAGE_ATTACK_TU;
                default:
                    return (AttrID)(-1);
            }
        }

        AttrID GetDamageAttrIDBySkillHitType(eSkillDamageType type)
        {
            switch (type)
            {
                case eSkillDamageType.PHYSICS:
                    return AttrID.AT_PHYSICS_ATTACK_ADD_DAMAGE_PERCENT;
                case eSkillDamageType.MAGIC:
                    return AttrID.AT_MAGIC_ATTACK_ADD_DAMAGE_PERCENT;
                case eSkillDamageType.CENTERHEART_SKILL:
                    return AttrID.AT_CENTERHEART_SKILL_ADD_DAMAGE_PERCENT;
                case eSkillDamageType.MAGICWEAPON:
                    return AttrID.AT_MAGICITEM_SKILL_ADD_DAMAGE_PERCENT;
                default:
                    return (AttrID)(-1);
            }
        }

        AttrID GetDamageIgnoreAttrIDBySkillHitType(eSkillDamageType type)
        {
            switch (type)
            {
                case eSkillDamageType.PHYSICS:
                    return AttrID.AT_PHYSICS_ATTACK_REDUCE_DAMAGE_PERCENT;
                case eSkillDamageType.MAGIC:
                    return AttrID.AT_MAGIC_ATTACK_REDUCE_DAMAGE_PERCENT;
                case eSkillDamageType.CENTERHEART_SKILL:
                    return AttrID.AT_CENTERHEART_SKILL_REDUCE_DAMAGE_PERCENT;
                case eSkillDamageType.MAGICWEAPON:
                    return AttrID.AT_MAGICITEM_SKILL_REDUCE_DAMAGE_PERCENT;
                default:
                    return (AttrID)(-1);
            }
        }
        #endregion

        #endregion

        //加配饰伤害
        public void DoAttckAddAccessoryDamage(List<double> addDamageList, int skillSlot, int attckerFive, IntDoubleClass cl)
        {
            //AAAAAAAADDDDDDDDDDDDDDDDDDDDDD   A :五行属性 D: 技能编号
            int cfgfive = (cl.nKey % 1000) / 100;		//配置属性,五行      A1 表示 w

            int cfgslot = (cl.nKey % 100) / 10;			//配置属性，技能栏位      A2 表示 j

            int cfgType = (cl.nKey % 10);				//配置属性，加成方式      0 固定    其他 百分比

            double cfgValue = cl.nValue;				//配置属性，加成值

            bool needAdd = false;
            if (cfgfive == 0 && cfgslot == 0)	//无限制
            {
                needAdd = true;
            }
            else	//有限制
            {
                if (cfgfive == 0)		//没五行限制
                {
                    if (skillSlot == cfgslot)
                        needAdd = true;
                }
                else if (cfgslot == 0)	//没技能限制
                {
                    if (attckerFive == cfgfive)
                        needAdd = true;
                }
                else		//全有限制
                {
                    if (attckerFive == cfgfive && skillSlot == cfgslot)
                        needAdd = true;
                }
            }

            if (needAdd == true)    //满足加成条件，添加加成效果
            {
                if (cfgType == 0)			//固定值加成
                    addDamageList[0] += cfgValue;
                else		//百分比加成（万分比）
                    addDamageList[1] += cfgValue * 0.0001;
            }

        }

        /// <summary>
        /// Records magic-item damage and the attacker's own damage for the local buddy, plus entity
        /// damage. In ray_trace, entity damage is recorded only against big bosses.
        /// </summary>
        public void RecordDamageSelf(LSHitContext context)
        {
            if (context.attacker != null)
            {
                #region 法宝
                if (context.damageData.sAttackPower != null && context.damageData.sAttackPower.nMagicItemId > 0)
                {
                    if (context.attacker.Owner != null && EntityWorld.EntitySelf != null && context.attacker.Owner.BuddyID == EntityWorld.EntitySelf.BuddyID)
                    {
                        EntityWorld.MatchFightRecord.AddSelfMagicDamageRecord(context.attacker.Owner.TemplateID, context.damageData.sAttackPower.nMagicItemId, context.damage.nFinalDamage);
                    }
                }
                #endregion

                if (context.damageData.sAttackPower != null)
                {
                    #region 统计本体伤害
                    if (EntityWorld.EntitySelf != null && context.attackOwner.BuddyID == EntityWorld.EntitySelf.BuddyID)
                    {
                        EntityWorld.MatchFightRecord.AddSelfBuddyDamageRecord(context.attacker.TemplateID, context.damage.nFinalDamage);
                    }
                    #endregion

                    if (game.BattleSeedData.type == (int)CopyAndSceneType.ray_trace)
                    {
                        if (context.target.Attribute.IsBigBoss)
                            EntityWorld.MatchFightRecord.AddEntityDamageRecord(context.attackOwner.PlayerGUID, context.attackOwner.BuddyID, context.damage.nFinalDamage);
                    }
                    else
                    {
                        EntityWorld.MatchFightRecord.AddEntityDamageRecord(context.attackOwner.PlayerGUID, context.attackOwner.BuddyID, context.damage.nFinalDamage);
                    }
                } 
            }
        }

        #region 接受命中

        /// <summary>
        /// Clamps in place. When minVal is above maxVal, the result is maxVal.
        /// </summary>
        private void Clamp(ref long BaseVal, long minVal, long maxVal)
        {
            if (BaseVal >= maxVal)
            {
                BaseVal = maxVal;
            }
            else
                BaseVal = Math.Max(BaseVal, minVal);
        }

        bool CalculateHitJusticeReplace(LSHitContext context)
        {
            if (context.attackOwner == null)
                return false;

            LSAttribute attackAttr = context.attackOwner.Attribute;
            LSAttribute targetAttr = context.target.Attribute;
            if (attackAttr == null || targetAttr == null)
                return false;

            GameConfigData gameConfig = DataLayer.Instance.gameConfigData;

            // 基础命中
            long att_minzhong = attackAttr.GetAttr(AttrID.AT_MING_ZHONG);
            long def_shanbi = targetAttr.GetAttr(AttrID.AT_SHAN_BI);

            // Both parts are multiplied by LS_TEN_THOUSAND_RATE, which cancels out. The result is
            // a bounded diff/(|diff|+constant) term, added to the base ratio and clamped to the
            // config range.
            long ming_rate_1 = ((att_minzhong - def_shanbi) * gameConfig._m_nMingZhongMaxRatio * LSDefine.LS_TEN_THOUSAND_RATE) 
                               / ((LSMathUtil.Abs(att_minzhong - def_shanbi) + gameConfig._m_nMingZhongChangShu) * LSDefine.LS_TEN_THOUSAND_RATE);
            long ming_rate_2 = attackAttr.GetAttr(AttrID.AT_MING_ZHONG_DIAN);
            long ming_rate_3 = targetAttr.GetAttr(AttrID.AT_SHAN_BI_DIAN);

            long player_ming_rate = gameConfig._m_nMingZhongBaseRatio + ming_rate_1 + ming_rate_2 - ming_rate_3;

            Clamp(ref player_ming_rate, gameConfig.m_nMinMingZhong, gameConfig.m_nMaxMingZhong);            

            bool bHit = RandProb(player_ming_rate);

            return bHit;
        }

        /// <summary>
        /// Pits and practice always hit. Otherwise the chance is capped at LS_TEN_THOUSAND_RATE and
        /// floored at 500, then rolled per ten thousand.
        /// </summary>
        bool CalculateHitJustice(LSHitContext context)
        {
            if (GameHotMiscManager.Instance().DamageOn)
            {
                return CalculateHitJusticeReplace(context);
            }
            if (context.attackOwner == null)
                return false;

            LSAttribute attackAttr = context.attackOwner.Attribute;
            LSAttribute targetAttr = context.target.Attribute;
            if (attackAttr == null || targetAttr == null)
                return false;

            // 机关的免疫处理
            if (context.target.Kind == ActorKind.ACTOR_PIT)
                return true;

            // 助战模式下总是命中
            if (game.seedType == CopyAndSceneType.practice)
            {
                return true;
            }

            long att_minzhong = attackAttr.GetAttr(AttrID.AT_MING_ZHONG);
            long def_shanbi = targetAttr.GetAttr(AttrID.AT_SHAN_BI);

            long ming_rate_1 = (att_minzhong * LSDefine.LS_TEN_THOUSAND_RATE + configData.m_nMingZhongConstant_1) * configData.m_nMingZhongConstant_2 /
                               LSDefine.LS_TEN_THOUSAND_RATE;
            long ming_rate_2 = att_minzhong * LSDefine.LS_TEN_THOUSAND_RATE + configData.m_nMingZhongConstant_1 + def_shanbi * LSDefine.LS_TEN_THOUSAND_RATE +
                               configData.m_nShanBiConstant_1;

            long ming_ratio = Math.Min(ming_rate_1 / (ming_rate_2 / LSDefine.LS_TEN_THOUSAND_RATE), LSDefine.LS_TEN_THOUSAND_RATE);

            ming_ratio = Math.Max(ming_ratio, 500L);

            return RandProb(ming_ratio);
        }

        /// <summary>
        /// The chance is out of 10000. 10000 or more always succeeds and 0 or less never does. An
        /// active scenario always succeeds, and with no random generator the roll fails.
        /// </summary>
        bool RandProb(long prob)
        {
            if (prob >= 10000L)
            {
                return true;
            }
            else if (prob <= 0)
            {
                return false;
            }

            if (game.scenarioManager != null && game.scenarioManager.IsScenarioActive())
            {
                return true;
            }

            if(EntityWorld.GameRandom != null && EntityWorld.GameRandom.Range(0, 10000, -1) < prob)
                return true;

            return false;
        }

        /// <summary>
        /// Same as the long overload, but the chance is out of 100. Callers that pass a long use
        /// the overload out of 10000.
        /// </summary>
        bool RandProb(int prob)
        {
            if (prob >= 100)
            {
                return true;
            }
            else if (prob <= 0)
            {
                return false;
            }

            if (game.scenarioManager != null && game.scenarioManager.IsScenarioActive())
            {
                return true;
            }

            if (EntityWorld.GameRandom != null && EntityWorld.GameRandom.Range(0, 100, -1) < prob)
                return true;

            return false;
        }

        private bool CanAttackTarget(LSHitContext context)
        {
            LSEntity attacker = context.attacker;
            LSEntity target = context.target;

            // A pit whose broken template says it cannot be hit is refused. The template is
            // assumed to be a BrokenTplData.
            if (target.Kind == ActorKind.ACTOR_PIT)
            {
                EntityTplData tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(target.TemplateID);
                BrokenTplData broken = tplData as BrokenTplData;
                if (!broken.bCanBeHit)
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] brokenTpl Can not BeHit"));
                    }
                    return false;
                }
            }

            // 目标已经死亡
            if (!target.Attribute.IsAlive && !target.IsBeCatching)
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget]!target.Attribute.IsAlive && !target.IsBeCatching"));
                }
                return false;
            }

            if (attacker != null)
            {
                if (!BattleInfoDefine.CanHitByCamp((eCampKind)attacker.Camp, (eCampKind)target.Camp))
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 阵营无效"));
                    }
                    return false;
                }

                // 完美躲闪只针对完美角色才有效
                if (target.LsSkill != null)
                {
                    AbilityData_PerfectDodge abData = target.GetSkillAbilityData<AbilityData_PerfectDodge>();
                    // A dodge in progress refuses the hit and records the attacker so the dodge
                    // can react to it.
                    if (abData.IsPerfectDodgeStart)
                    {
                        if (!abData.CanTriggerActing)
                        {
                            abData.IsToTriggerPerfect = true;
                        }

                        abData.AttackerId = attacker.BuddyID;
                        abData.attackOwner = attacker.Owner;

                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 完美躲闪"));
                        }

                        return false;
                    }
                }
            }

            // While invincible, only physical data with the break-god flag gets through.
            if (target.GodComp != null && target.GodComp.GetGod() > 0)
            {
                if (context.damageData.sPhysData == null)
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 无敌保护1"));
                    }
                    return false;
                }
                if (context.damageData.sPhysData != null && !context.damageData.sPhysData.m_bBrokenGod)
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 该攻击破无敌"));
                    }
                    return false;
                }
            }

            //在隐身状态不受伤害
            bool inHurtDisappear = false;
            BehaviorData_HurtDisappear hurtDisappear = target.BehaviorData.GetBehaviorData<BehaviorData_HurtDisappear>((int)LSBehaviorDataType.LSBehaviorData_HurtDisappear);
            if (hurtDisappear != null)
            {
                inHurtDisappear = hurtDisappear.IsInHurtDisappear;
            }
            if (target.Behavior != null && inHurtDisappear)
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 目标是否处于被击隐身状态"));
                }
                return false;
            }

            // 保护状态下不会发起攻击
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("Before CountProtectComp"));
            }
            if (target.CountProtectComp != null)
            {
                if (target.CountProtectComp.IsInForceProtectedTime())
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 强制保护"));
                    }
                    return false;
                }

                // A hit with the protect-break flag clears protection and is let through. Forced
                // protection above is never broken this way.
                if (target.CountProtectComp.IsProtect() || target.CountProtectComp.IsInProtectedTime())
                {
                    if (context.damageData.sPhysData != null && context.damageData.sPhysData.m_bHitProtect)
                    {
                        target.CountProtectComp.SetBrokeProtect(true);
                        target.CountProtectComp.SetProtect(false);
                        target.CountProtectComp.ClearProtectedTime();
                        if (target.EntityWorld.twinkleManager != null)
                            target.EntityWorld.twinkleManager.StopAlphaTwinkle(target);
                        return true;
                    }
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 保护判断"));
                    }
                    return false;
                }
            }

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("After CountProtectComp"));
            }

            //免疫技能伤害
            if (target.BehaviorData.ImmuneSkillDamage)
            {
                // Skill immunity blocks every skill kind except normal, jump and put.
                if (context.attackOwner.LsSkill != null)
                {
                    eSkillKind kind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                    if (kind != eSkillKind.NORMAL && kind != eSkillKind.JUMP && kind != eSkillKind.PUT)
                    {
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] 免疫技能伤害"));
                        }
                        return false;
                    }
                }
            }

            if (target.ImmuneSkillList != null)
            {
                if (target.ImmuneSkillList.CheckImmuneSkill(context.damageData.nSkillID))
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, context.attacker, string.Format("[CanAttackTarget] CheckImmuneSkill"));
                    }
                    return false;
                }
            }


            return true;
        }
        #endregion

        #region 破招数据处理
        /// <summary>
        /// Decides whether the hit breaks the target's steady state. A lock steady is never broken.
        /// For freeze and stoic, the break type must match and its level must be at least the
        /// steady level. Other steady types, or no steady, always break.
        /// </summary>
        private bool IsSteadyStatusBroken(LSHitContext context)
        {
            if (context.target.SteadyComp != null && context.target.SteadyComp.GetSteady() > 0)
            {
                if (context.target.SteadyComp.LsSteadyType == lSSteadyType.lsStead_Lock)
                    return false;
                if (context.target.SteadyComp.LsSteadyType == lSSteadyType.lsStead_Freeze)
                {
                    if (context.target.SteadyComp.LsSteadyLevel == lSSteadyLevel.Level_Unstable)
                    {
                        if (context.damageData.sPhysData.m_oBrokenSteadyData != null
                           && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadyType == lSSteadyType.lsStead_Freeze
                            && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadylevel >= lSSteadyLevel.Level_Unstable)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (context.target.SteadyComp.LsSteadyLevel == lSSteadyLevel.Level_Steady)
                    {
                        if (context.damageData.sPhysData.m_oBrokenSteadyData != null
                            && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadyType == lSSteadyType.lsStead_Freeze
                             && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadylevel >= lSSteadyLevel.Level_Steady)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                else if (context.target.SteadyComp.LsSteadyType == lSSteadyType.lsStead_Stoic)
                {
                    if (context.target.SteadyComp.LsSteadyLevel == lSSteadyLevel.Level_Unstable)
                    {
                        if (context.damageData.sPhysData.m_oBrokenSteadyData != null
                            && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadyType == lSSteadyType.lsStead_Stoic
                             && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadylevel >= lSSteadyLevel.Level_Unstable)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (context.target.SteadyComp.LsSteadyLevel == lSSteadyLevel.Level_Steady)
                    {
                        if (context.damageData.sPhysData.m_oBrokenSteadyData != null
                            && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadyType == lSSteadyType.lsStead_Stoic
                             && context.damageData.sPhysData.m_oBrokenSteadyData.m_emBrokenSteadylevel >= lSSteadyLevel.Level_Steady)
                        {
                            return true;
                        }
                        return false;
                    }


                }
                else
                {
                    return true;
                }
            }
            return true;
        }
        #endregion

        //命中以后产生物理效果
        public void AttackHurtPhysEffect(LSHitContext context, bool samedirection = false,bool isCatch = false)
        {
            XplCommon.AttackPhysEffect physData = context.damageData.sPhysData;
            if (physData == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                    game.DebugLogger.LogDebug("AttackHurt 攻击物理效果为null", EntityWorld, GameLogModule.lockstep);
                return;
            }
            LSEntity target = context.target;
            LSEntity owner = context.attacker;
            bool dealSlowdown = true;
            bool beAttacked = false;

            bool dotSteady = false;

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, target, string.Format("[受击] attacker:{0}技能Id:{1} target:{2} 目标阶级:{3}",
                    owner.BuddyID, context.damageData.nSkillID, target.BuddyID, target.Attribute.SkillClass));
                PredictLogManager.GetInstance().AddData(game, owner, string.Format("[击中目标] attacker:{0} 技能Id:{1} 攻击方阶级:{2} 技能index:{3} target:{4}"
                , owner.BuddyID, context.damageData.nSkillID, owner.Attribute.SkillClass, context.damageData.sAttackIndex, target.BuddyID));
            }
            bool bCheckSteadyDataShit = false;
            if (context.target.SteadyComp != null)
            {
                bCheckSteadyDataShit = context.target.SteadyComp.GetSteady() > 0;
            }
            bool IsBeatshield = false;
            bool isInSteadyShield = false;
            bool isInFiveShield = false;
            if (context.target.SteadyShieldComp != null)
            {
                isInSteadyShield = target.SteadyShieldComp.IsInSteadyShield();
            }
            if (context.target.FiveSteadyComp != null)
            {
                isInFiveShield = target.FiveSteadyComp.IsInFiveShield();
            }
            
            IsBeatshield = isInSteadyShield||isInFiveShield;
            bool bInChargingState = false;
            if (context.target.Behavior.StateMain.CurSubState.StateID ==
                (int)eLSCharacterStateType.CHARACTER_STATE_CHARGING)
            {
                bInChargingState = true;
                PredictLogManager.GetInstance().AddData(game, owner, "充能状态：" + bInChargingState.ToString());
            }
            
            if (bInChargingState)
            {
                
            }
            else if (bCheckSteadyDataShit && physData.m_oBrokenSteadyData == null
                && IsBeatshield==false)
            {
                target.Behavior.BeAttack_Steady(context);
            }
            else if (physData.m_oBrokenSteadyData != null
                     && IsBeatshield == false)
            {
                if (IsSteadyStatusBroken(context))
                {
                    TargetBeAttackCommon(context, samedirection);
                    beAttacked = true;
                }
                else
                {
                    //状态让角色抵抗攻击
                    target.Behavior.BeAttack_Steady(context);
                }
            }
            else if (IsBeatshield == true)
            {
                owner.Behavior.SlowDown(DataLayer.Instance.miscData.HitSteadyShieldStuck, 0);
                target.Behavior.BeAttack_SteadyShield(context);
            }
            else if (context.target.BehaviorData.InSkillState)
            {
                BehaviorData_Visual vis = target.BehaviorData.GetBehaviorData<BehaviorData_Visual>((int)LSBehaviorDataType.LSBehaviorData_Visual);
                if (context.damageData.JudgeSkillClass(target.Attribute.SkillClass,target.BehaviorData.AttackFrameBegin,isCatch))
                {
                    if (vis != null)
                    {
                        vis.StartOutline(FresnelAndOutlineLayer.BeAttack, miscData.skillStageBeBreakOutline.lastTime, 
                            miscData.skillStageBeBreakOutline.width, miscData.skillStageBeBreakOutline.color);
                    }
                    TargetBeAttackCommon(context, samedirection);
                    beAttacked = true;
                }
                else
                {
                    if (vis != null)
                    {
                        vis.StartFresnelShaderEffect(FresnelAndOutlineLayer.BeAttack, miscData.skillStageBeAttackEffect.fresnelLastTime, miscData.skillStageBeAttackEffect.fresnelDisappearTime,
                            miscData.skillStageBeAttackEffect.colorPower, miscData.skillStageBeAttackEffect.color);
                        vis.StartOutline(FresnelAndOutlineLayer.BeAttack, miscData.skillStageBeAttackEffect.fresnelLastTime + miscData.skillStageBeAttackEffect.fresnelDisappearTime ,
                            miscData.skillStageBeAttackEffect.outlineWidth,miscData.skillStageBeAttackEffect.outlineColor);
                    }
                    dealSlowdown = false;
                }
            }
            else
            {
                TargetBeAttackCommon(context, samedirection);
                beAttacked = true;
            }

            if (beAttacked)
            {
                // The slow-down time is scaled by the per-mille hit-stun rate. With no damage
                // record it uses 1000, which leaves the time unchanged. A target that cannot be
                // caught always gets 6.
                long ratioCoeff = context.damage == null ? 1000 : context.damage.nYingzhiRate;
                var time = (int)(target.Behavior.GetSlowDwonTargetByRatio(physData.m_nSlowDownTime_Target) * ratioCoeff / 1000);
                if (context.target.Attribute.NotCatch)
                    target.Behavior.SlowDown(6,physData.m_nSlowDownMut_Target);
                else
                    target.Behavior.SlowDown(time,physData.m_nSlowDownMut_Target);
            }

            if (dealSlowdown)
            {
                var sd = owner.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>((int)LSBehaviorDataType.LSBehaviorData_SlowDown);
                // The attacker's own hit-stop starts only when it has no slow-down running and
                // none counted.
                if (sd.SlowDownDuration <= 0 && sd.nSlowDownCount < 1)
                    owner.Behavior.SlowDown(target.Behavior.GetSlowDownByRatio(physData.m_nSlowDownTime), physData.m_nSlowDownMut);
                owner.BehaviorData.EnableAnimSlowDownTextKey = true;
            }

            if (context.attacker.IsMissile)
            {
                if (context.attacker.Owner.IsLocalPlayer || context.target.IsLocalPlayer)
                {
                    if (!context.attacker.IsInPredictControl()) LSSingleton<CameraManager>.Instance.ShakeCamera(context.damageData.sPhysData.m_oHitCameraShake);
                }
            }
            else
            {
                if (context.attacker.IsLocalPlayer || context.target.IsLocalPlayer)
                {
                    //预测中的不处理本地CameraManager
                    if (!context.attacker.IsInPredictControl()) LSSingleton<CameraManager>.Instance.ShakeCamera(context.damageData.sPhysData.m_oHitCameraShake);
                }
            }

            // Delayed effects are queued and counted down by Update. Otherwise they show at once.
            if (context.damageData.sPhysData.m_ndelayEffectTime > 0)
            {
                DelayPhysicalEffect delayPhysicalEffect = new DelayPhysicalEffect();
                delayPhysicalEffect.delayTime = context.damageData.sPhysData.m_ndelayEffectTime;
                delayPhysicalEffect.context = context;
                m_DelayPhysicalEffectList.Add(delayPhysicalEffect);
            }
            else
            {
                ShowPhysicalEffect(context);
            }
        }

        void TargetBeAttackCommon(LSHitContext context, bool samedirection = false)
        {
            LSEntity target = context.target;
            if (context.damageData.IsForbidEscape || context.damageData.forbidEscapeTime > 0)
            {
                if (context.attacker.IsMissile || context.attacker.IsMissileLauncher)
                {
                    target.ProcessMsg((int)LSEntityMessage.CMD_FORBIDDEN_ESCAPE, context.attackOwner, context.damageData.forbidEscapeTime);
                }
                else
                {
                    target.ProcessMsg((int)LSEntityMessage.CMD_FORBIDDEN_ESCAPE, context.attacker, 0);
                    context.attacker.ProcessMsg((int)LSEntityMessage.CMD_FORBIDDEN_ESCAPE_ATTACKER, target);
                }
            }
            target.Behavior.BeAttack_Common(context.attacker, context.damageData, samedirection);
        }

        void ShowPhysicalEffect(LSHitContext context)
        {
            if (context.attacker == null || context.target == null) return;

            // When both sides are under predict control, nothing is shown, so prediction does not
            // double the effects.
            if (context.attacker.IsInPredictControl() && context.target.IsInPredictControl()) return;

            if (CheckIsPlayer(context.attacker))
                LSSingleton<CameraManager>.Instance.DoCameraBlur(context.vecHitPos, context.damageData.sPhysData.m_oAttackBlurEffect);
            if (context.attacker.Audio != null)
                context.attacker.Audio.OnAttackSuc(context);

            bool showBeHit;
            if (context.damageData.sPhysData.m_oBeHitEffect != null &&
                (context.target == null || context.target.SteadyShieldComp == null || !context.target.SteadyShieldComp.IsInSteadyShield()))
            {
                showBeHit = context.target != null && (context.target.FiveSteadyComp == null || !context.target.FiveSteadyComp.IsInFiveShield());
            }
            else
            {
                showBeHit = false;
            }

            if (showBeHit)
            {
                if (context.target.EffectVisual != null)
                    context.target.EffectVisual.OnAttackBeHit(context);
            }
        }

        /// <summary>
        /// False in any view other than self view. True for the local player's entities and for
        /// missiles owned by them.
        /// </summary>
        public bool CheckIsPlayer(LSEntity target)
        {
            if (game.BattleSeedData.selfView != 0)
            {
                return false;
            }

            if (EntityWorld.EntitySelf == null)
            {
                return false;
            }

            if (EntityWorld.EntitySelf.PlayerGUID == target.PlayerGUID)
                return true;

            if (target.IsMissile)
            {
                LSEntity owner = target.Owner;
                if (EntityWorld.EntitySelf.PlayerGUID == owner.PlayerGUID)
                {
                    return true;
                }
            }

            return false;
        }

        #region BUFF

        /// <summary>
        /// Clears its cache on entry and exit so that no entries carry over between calls.
        /// </summary>
        private void ProcessItemSkillTriBuff(ref LSHitContext context)
        {
            m_itemSkillBuffCache.Clear();
            if (context.damageData.BuffIDList == null || !(context.damageData.BuffIDList.Count > 0))
                return;

            int buffid = 0;
            int allBuffDamageFromSkill = 0;

            bool bLog  = game.gameLogManager.CanLog(GameLogModule.lockstep, LogLevel.Intermediate, LogType.Log);

            CalculateDamageLog(context, bLog ? string.Format("context.damageData.BuffIDList:{0}", context.damageData.BuffIDList.Count) : "");

            for (int idx = 0; idx < context.damageData.BuffIDList.Count; idx++)
            {
                buffid = context.damageData.BuffIDList[idx];
            }
            context.damage.nFinalDamage = context.damage.nFinalDamage - (int)allBuffDamageFromSkill;

            CalculateDamageLog(context,bLog ? string.Format(" nFinalDamage:{0} nAllBuffDamageFromSkill:{1}", context.damage.nFinalDamage, (int)allBuffDamageFromSkill) : "");

            for(int idx =0;idx < m_itemSkillBuffCache.Count;idx++)
            {
                SBuffAddContext pAddBuffSelf = m_itemSkillBuffCache[idx];
                pAddBuffSelf.nFinalDamage = context.damage.nFinalDamage;
                if (context.target.BuffSystem != null)
                    context.target.BuffSystem.AddBuff(pAddBuffSelf);
            }

            m_itemSkillBuffCache.Clear();
        }

        /// <summary>
        /// Adds the hit's buffs to the target and returns true when any were added. Normal skills
        /// add every buff. Other skill kinds only add the absorb buff on a hittable camp and the
        /// drug buff otherwise.
        /// </summary>
        private bool ProcessSkillTriBuff(ref LSHitContext context)
        {
            bool result = false;
            m_buffCache.Clear();
            if (!(context != null && context.damageData.BuffIDList != null
                && context.damageData.BuffIDList.Count > 0) || context.attackOwner == null)
            {
                return result;
            }
            if (LSLogger.ENABLE_DEBUGLOG && (object)game.DebugLogger != null)
                game.DebugLogger.LogDebug(string.Format("ProcessSkillTriBuff"), EntityWorld, GameLogModule.lockstep);

            int allBuffDamageFromSkill = 0;

            bool bLog =  game.gameLogManager != null && game.gameLogManager.CanLog(GameLogModule.lockstep, LogLevel.Intermediate, LogType.Log);

            CalculateDamageLog(context,bLog ? string.Format("context.damageData.BuffIDList:{0}", context.damageData.BuffIDList.Count) : "");

            for (int idx = 0; idx < context.damageData.BuffIDList.Count; idx++)
            {
                SBuffAddContext m_buffAddContext = SBuffAddContext.New();
                m_buffAddContext.nBuffID = context.damageData.BuffIDList[idx];
                m_buffAddContext.nStartFrame = context.attackOwner.EntityWorld.GetFrameIndex();
                m_buffAddContext.eTypeUse = eUseType.SKILL;
                m_buffAddContext.addPath = new List<eSrcPath>();

                m_buffAddContext.addPath.Add(eSrcPath.SKILL);
                m_buffAddContext.triggerNetID = context.attackOwner.BuddyID;
                m_buffAddContext.nBufferDamage = 0;
                m_buffAddContext.nOrgAllDamage = (int)context.damage.nOrigAllDamage;
                m_buffAddContext.defaultOverlayCount = 0;
                m_buffAddContext.nFinalDamage = 0;
                m_buffAddContext.bIsAddSelf = false;

                int buffPerValue = 0;
                eSkillKind skillKind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                if (skillKind != eSkillKind.NORMAL)
                {
                    //请勿移动此代码
                    BuffTemplateData buffTplData = DataLayer.Instance.buffTemplateData;
                    BuffTemplate temp = buffTplData.GetBuffTemp(context.damageData.BuffIDList[idx]);
                    if (temp != null)
                    {
                        bool bSameTeam = BattleInfoDefine.CanHitByCamp((eCampKind)context.target.Camp, (eCampKind)context.attacker.Camp);
                        if ((bSameTeam && temp.ebuffKind == eBuffKind.eBuff_AbsorbOnPut3011) ||
                            (!bSameTeam && temp.ebuffKind == eBuffKind.eBuff_Drug_012))
                        {
                            m_buffAddContext.nBufferDamage = Math.Max(0, m_buffAddContext.nBufferDamage);

                            CalculateDamageLog(context,bLog ? string.Format("BuffDamage nFinalDamage:{0} BuffID:{1} buffPerValue:{2} nBufferDamage:{3}"
                                                , context.damage.nFinalDamage, context.damageData.BuffIDList[idx], buffPerValue, m_buffAddContext.nBufferDamage) : "");

                            allBuffDamageFromSkill += m_buffAddContext.nBufferDamage;
                            m_buffCache.Add(m_buffAddContext);
                        }
                    }
                }
                else
                {
                    m_buffCache.Add(m_buffAddContext);
                }
            }

            context.damage.nFinalDamage = context.damage.nFinalDamage - (int)allBuffDamageFromSkill;

            CalculateDamageLog(context,bLog ? string.Format(" nFinalDamage:{0} nAllBuffDamageFromSkill:{1}",context.damage.nFinalDamage, (int)allBuffDamageFromSkill) : "");

            for (int idx = 0; idx < m_buffCache.Count; idx++)
            {
                SBuffAddContext pAddBuffSelf = m_buffCache[idx];
                pAddBuffSelf.nFinalDamage = context.damage.nFinalDamage;
                if (context.target.BuffSystem != null)
                    context.target.BuffSystem.AddBuff(pAddBuffSelf);

                result = true;
            }

            m_buffCache.Clear();

            return result;
        }

        #endregion

        #region Update

        /// <summary>
        /// Runs once per tick. It iterates backwards, so RemoveAt does not skip the next entry.
        /// </summary>
        public void Update()
        {
            for (int idx = m_DelayPhysicalEffectList.Count - 1; idx >= 0; idx--)
            {
                m_DelayPhysicalEffectList[idx].delayTime--;
                if (m_DelayPhysicalEffectList[idx].delayTime <= 0)
                {
                    ShowPhysicalEffect(m_DelayPhysicalEffectList[idx].context);
                    m_DelayPhysicalEffectList.RemoveAt(idx);
                }
            }
        }

        #endregion

        #region Snapshot

        /// <summary>
        /// Compares each simulated field with another instance and pushes a mismatch for each
        /// difference. Fields marked IgnoreSnapshot are left out.
        /// </summary>
        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            LSDamageJusticer b = other as LSDamageJusticer;
            if (b != null)
            {
                if (dictHitRatio == null)
                {
                    if (b.dictHitRatio != null)
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-dictHitRatio", path), "null", "not null");
                }
                else
                {
                    BattleLogicEx_Verify.VerifyOverwrite(dictHitRatio, string.Format("{0}-dictHitRatio", path), b.dictHitRatio);
                }
                if (isPVM != b.isPVM)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isPVM", path), isPVM.ToString(), b.isPVM.ToString());
                if (isTsports != b.isTsports)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isTsports", path), isTsports.ToString(), b.isTsports.ToString());
                if (fightScore != b.fightScore)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-fightScore", path), fightScore.ToString(), b.fightScore.ToString());
                if (fightSuppressMtoH != b.fightSuppressMtoH)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-fightSuppressMtoH", path), fightSuppressMtoH.ToString(), b.fightSuppressMtoH.ToString());
                if (fightSuppressHtoM != b.fightSuppressHtoM)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-fightSuppressHtoM", path), fightSuppressHtoM.ToString(), b.fightSuppressHtoM.ToString());

                if (tempHitContext == null)
                {
                    if (b.tempHitContext != null)
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-tempHitContext", path), "null", "not null");
                }
                else if (b.tempHitContext == null)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-tempHitContext", path), "not null", "null");
                }
                else if (tempHitContext.GetType() != b.tempHitContext.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-tempHitContext", path), "type:" + tempHitContext.GetType(), "type:" + b.tempHitContext.GetType());
                }
                else
                {
                    tempHitContext.VerifyOverwrite(string.Format("{0}-tempHitContext", path), b.tempHitContext);
                }

                if (m_itemSkillBuffCache == null)
                {
                    if (b.m_itemSkillBuffCache != null)
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_itemSkillBuffCache", path), "null", "not null");
                }
                else
                {
                    GameDataEx_Verify.VerifyOverwrite(m_itemSkillBuffCache, string.Format("{0}-m_itemSkillBuffCache", path), b.m_itemSkillBuffCache);
                }

                if (m_buffCache == null)
                {
                    if (b.m_buffCache != null)
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_buffCache", path), "null", "not null");
                }
                else
                {
                    GameDataEx_Verify.VerifyOverwrite(m_buffCache, string.Format("{0}-m_buffCache", path), b.m_buffCache);
                }

                if (m_DelayPhysicalEffectList == null)
                {
                    if (b.m_DelayPhysicalEffectList != null)
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_DelayPhysicalEffectList", path), "null", "not null");
                }
                else
                {
                    BattleLogicEx_Verify.VerifyOverwrite(m_DelayPhysicalEffectList, string.Format("{0}-m_DelayPhysicalEffectList", path), b.m_DelayPhysicalEffectList);
                }
            }
            base.VerifyOverwrite(path, other);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            // Guards against overwriting the same object twice while copying a snapshot.
            if (LSBase.HasOverwrite(this))
                return;

            LSDamageJusticer source = other as LSDamageJusticer;
            if (source != null)
            {
                if (source.dictHitRatio == null)
                {
                    dictHitRatio = null;
                }
                else
                {
                    if (dictHitRatio == null)
                        dictHitRatio = new Dictionary<HitType, long>();
                    BattleLogicExtension.Overwrite(dictHitRatio, source.dictHitRatio);
                }

                isPVM = source.isPVM;
                isTsports = source.isTsports;
                fightScore = source.fightScore;
                fightSuppressMtoH = source.fightSuppressMtoH;
                fightSuppressHtoM = source.fightSuppressHtoM;

                if (source.tempHitContext == null)
                {
                    tempHitContext = null;
                }
                else
                {
                    if (tempHitContext == null)
                        tempHitContext = new LSHitContext();
                    tempHitContext.Overwrite(source.tempHitContext);
                }

                if (source.m_itemSkillBuffCache == null)
                {
                    m_itemSkillBuffCache = null;
                }
                else
                {
                    if (m_itemSkillBuffCache == null)
                        m_itemSkillBuffCache = new List<SBuffAddContext>();
                    GameDataExtension.Overwrite(m_itemSkillBuffCache, source.m_itemSkillBuffCache);
                }

                if (source.m_buffCache == null)
                {
                    m_buffCache = null;
                }
                else
                {
                    if (m_buffCache == null)
                        m_buffCache = new List<SBuffAddContext>();
                    GameDataExtension.Overwrite(m_buffCache, source.m_buffCache);
                }

                // A null list in the source makes this one null. Otherwise the list is reused and
                // overwritten in place.
                if (source.m_DelayPhysicalEffectList == null)
                {
                    m_DelayPhysicalEffectList = null;
                }
                else
                {
                    if (m_DelayPhysicalEffectList == null)
                        m_DelayPhysicalEffectList = new List<DelayPhysicalEffect>();
                    BattleLogicExtension.Overwrite(m_DelayPhysicalEffectList, source.m_DelayPhysicalEffectList);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        #endregion
    }
}
