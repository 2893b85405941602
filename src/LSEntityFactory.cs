/*
 * Builds battle entities by filling a pooled or newly constructed LSEntity with a set of
 * components chosen by kind. Most creators follow one path. When spawn data (an ObjInfo or a hero
 * seed) is given, they take an entity from the world's EntityPoolManager and copy ids, camp, kind
 * and placement onto it; without it they build a bare LSEntity. Components are then added in a
 * fixed order, with attribute template setup ahead of the model because the model name is read
 * from the attribute. PostInit follows the last component when data was given, and most creators
 * then pass the entity to CreatePredictEntity when the game has prediction open.
 */
using System;
using GameData;
using ProtoSeri = ProtoBuf;
using AbstractVisual;
using ProtoBuf;
using UnityEngine;

namespace BattleLogic
{
    //用于创建LSEntity工厂类 用于区分复杂的组件化过程
    public class LSEntityFactory
    {
        /// <summary>
        /// Decides whether the Default predict option mirrors an entity. The int kind is cast to
        /// LSEntityKind and tested against an inclusive range from LSEntityKind_ENTITY to
        /// LSEntityKind_SCENEMANAGER. The test compares the enum's numeric values, so which kinds
        /// qualify follows their order in the enum, and adding or reordering members changes the
        /// answer. An int that matches no named member is still compared by value and can pass.
        /// </summary>
        public static bool CheckEntityUsePredict(int nEntityKind)
        {
            bool bResult = false;
            LSEntityKind nKind = (LSEntityKind)nEntityKind;
            // Both ends are inclusive, so the ENTITY kind and the SCENEMANAGER kind themselves
            // return true.
            if (nKind >= LSEntityKind.LSEntityKind_ENTITY && nKind <= LSEntityKind.LSEntityKind_SCENEMANAGER)
            {
                bResult = true;
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Gives an entity a mirror in the game's predict world according to CreateOption. Default
        /// mirrors only kinds that CheckEntityUsePredict accepts, NoCreate leaves the entity alone,
        /// and ForceCreate mirrors regardless of kind. Any other option value matches no case and
        /// does nothing. The creators below call it last, after PostInit, so the copy is taken from
        /// the fully assembled entity.
        /// </summary>
        public static void CreatePredictEntity(LSEntity entity, PredictCreateOption CreateOption)
        {
            switch (CreateOption)
            {
                case PredictCreateOption.Default:
                    {
                        if (CheckEntityUsePredict(entity.Kind))
                        {
                            LSEntity mirrorEntity = null;
                            // Passes null as the target, so the mirror is whatever object
                            // SnapshotHelper returns from copying the entity. The next lines call
                            // methods on that result without a null check.
                            mirrorEntity = SnapshotHelper.Overwrite_LSEntity(mirrorEntity, entity);
                            // Moves the copy into the predict world, then hands the bVisual flag
                            // over: the mirror gets true and the original gets false. The original
                            // keeps a reference to its copy in MirrorEntity.
                            mirrorEntity.SetEntityWorld(entity.game.Predict_EntityWorld);
                            mirrorEntity.bVisual = true;
                            entity.MirrorEntity = mirrorEntity;
                            entity.bVisual = false;
                        }
                        break;
                    }
                case PredictCreateOption.NoCreate:
                    {
                        break;
                    }
                case PredictCreateOption.ForceCreate:
                    {
                        // Same steps as the Default case without the kind check. The steps are
                        // written out twice, so a change to mirroring has to be made in both
                        // cases.
                        LSEntity mirrorEntity = null;
                        mirrorEntity = SnapshotHelper.Overwrite_LSEntity(mirrorEntity, entity);
                        mirrorEntity.SetEntityWorld(entity.game.Predict_EntityWorld);
                        mirrorEntity.bVisual = true;
                        entity.MirrorEntity = mirrorEntity;
                        entity.bVisual = false;
                        break;
                    }
            }            
        }
        /// <summary>
        /// Builds a player entity from a hero seed. With a seed it takes an ENTITY-kind entity from
        /// the pool, or constructs one when the pool returns null, copies player identity and
        /// placement fields onto it, and ends with PostInit. Without a seed it builds a bare entity
        /// whose Kind is LSEntityKind_MONSTER and skips every seed-driven step. Unlike the other
        /// creators it never calls CreatePredictEntity, though it still adds an LSPredictHandler.
        /// </summary>
        public static LSEntity CreatePlayerEntity(LSEntityWorld entityWorld, LSHeroSeedData heroSeedData = null, bool isLocalPlayer = false, bool isSameCamp = false)
        {
            //玩家进入战斗
            string REMark = "";
            LSEntity entity = null;
            // init gates every seed-dependent step below; with a null heroSeedData the seed is
            // never dereferenced.
            bool init = heroSeedData != null;
            if (init)
            {
                EntityTplData tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(heroSeedData.templateID);
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_ENTITY);

                // A pool miss is handled here by constructing a new entity already tagged with the
                // ENTITY kind.
                if (entity == null)
                {
                    entity = new LSEntity(entityWorld) { Kind = (int)LSEntityKind.LSEntityKind_ENTITY };
                }

                entity.IsLocalPlayer = isLocalPlayer;
                entity.IsAllyCamp = isSameCamp;
                entity.PlayerGUID = heroSeedData.playerGuid;
                entity.PlayerName = heroSeedData.nickName + REMark;

                entity.FashionAvatarID = heroSeedData.fashionAvatarID;
                entity.DesignationID = heroSeedData.designation;

                // Data Set
                entity.BuddyID = heroSeedData.buddyGuid;
                // Seat, position index, camp, team and template id are copied straight from the
                // seed with no checks.
                entity.SeatIndex = heroSeedData.seatIndex;
                entity.PosIndex = heroSeedData.nPosIndex;
                entity.Camp = heroSeedData.camp;
                entity.TeamID = heroSeedData.teamId;
                entity.TemplateID = heroSeedData.templateID;
                // Kind is written explicitly here, so a pooled entity gets the ENTITY tag as well
                // and does not rely on what the pool handed back.
                entity.Kind = (int)LSEntityKind.LSEntityKind_ENTITY;
                entity.IsRobot = heroSeedData.isRobot;

                // Scale and transform come first on both paths. Scale starts at LSVector.One, and
                // no position is set on the transform in this method.
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
                transform.Scale = LSVector.One;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_MONSTER;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
                transform.Scale = LSVector.One;
            }

            // The attribute is filled from the seed before LSModel is added further down, because
            // the model name passed to LSModel is read from attribute.ModelName. Moving the model
            // above this point would make it read the name before InitFromHeroSeed has run.
            LSAttribute attribute = entity.AddComponent<LSAttribute>(null);
            if (init) attribute.InitFromHeroSeed(heroSeedData);
            entity.Attribute = attribute;

            // This is the only component in this method that receives isLocalPlayer as its init
            // argument.
            entity.Visual = entity.AddComponent<AbstractVisual.LSVisual>(isLocalPlayer);

            entity.AddComponent<AbstractVisual.LSAudio>(null);

            if (init) entity.Model = entity.AddComponent<LSModel>(attribute.ModelName);
            else entity.Model = entity.AddComponent<LSModel>(null);

            entity.AddComponent<LSAvatar>(null);

            entity.AddComponent<LSGodComp>(null);

            // The behavior is added with two type arguments, LSPlayerBehavior and LSBehavior, the
            // same form the other creators use for their kind-specific behaviors.
            entity.AddComponent<LSPlayerBehavior, LSBehavior>(null);

            entity.AddComponent<LSUseItemComp>(null);

            // Talent ids and the skill list come from the seed; both components get null on the
            // bare path.
            entity.AddComponent<LSTalen>(init ? heroSeedData.talenIDList : null);

            entity.LsSkill = entity.AddComponent<LSSkill>(init ? heroSeedData.lstSkills : null);

            entity.CommandHandler = entity.AddComponent<LSCommandHandler>(null);

            entity.AddComponent<LSCommandLostComp>(null);
            entity.AddComponent<LSHudComp>(null); // 拆分新组件 HUD

            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSShadowComp>(null);

            entity.AddComponent<LSSteadyComp>(null);

            entity.AddComponent<LSWarnEffComp>(null);

            entity.AddComponent<LSCountProtectComp>(null);

            entity.AddComponent<LSBoxing>(null);

            entity.AddComponent<LSGravityComp>(null);

            entity.AddComponent<LSMulDamageComp>(null);

            entity.AddComponent<LSTaiqingdanjingComp>(null);

            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSAdsorbComp>(null);
            entity.AddComponent<LSGhostingComp>(null);

            entity.AddComponent<LSShadowTailComp>(null);

            entity.AddComponent<LSMissileLauncher>(null);

            entity.AddComponent<LSSwitchBrother>(null);

            entity.Director = entity.AddComponent<LSBehaviorDirector>(null);

            // The AI component gets the seed's robot flag and section id. Monsters pass false and
            // 0 in the same position.
            if (init) entity.AddComponent<LSAIPlayer, LSAISystem>(heroSeedData.isRobot, heroSeedData.sectionId);
            else entity.AddComponent<LSAIPlayer, LSAISystem>(null);

            entity.AddComponent<LSCollisionEntityHurtList>(null);

            entity.AddComponent<LSPlayerAutoFightComp>(null);

            entity.AddComponent<LSPlayerOperationLimitComp>(null);

            entity.AddComponent<LSEntityTriggerComp>(null);

            entity.AddComponent<LSPlayerReviveComp>(null);

            entity.AddComponent<LSTeamReviveComp>(null);

            entity.AddComponent<LSSummonComp>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSImmuneSkillList>(null);

            entity.AddComponent<LSComboCollectEnergyComp>(null);

            entity.AddComponent<LSBehaviorTree>(null);
            entity.AddComponent<LSBlackDataComp>(null);
            entity.AddComponent<LSChangeSkill>(null);
            entity.AddComponent<LSPredictHandler>(null);
            // The passive skill component always gets a one-element array: the seed's
            // _passiveSkillID, or 0 on the bare path. For example, a seed with _passiveSkillID
            // 2001 yields new int[] { 2001 }.
            var passiveskillid = init ? heroSeedData._passiveSkillID : 0;
            entity.PassiveSkillComp = entity.AddComponent<LSPassiveSkillComp>(new int[] { passiveskillid });
            // PostInit runs only for seeded entities and only after every component is attached.
            if (init)
            {
                entity.PostInit();
            }

            return entity;
        }


        /// <summary>
        /// Creates the monster.
        /// </summary>
        /// <returns> The monster.</returns>
        /// <param name="objInfo">Object info.</param>
        public static LSEntity CreateMonster(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate, int addBuddyID = 0)
        {
            // Builds a monster. With objInfo, the entity comes from the MONSTER pool and takes its
            // template, net id, camp, kill requirement, group and placement from objInfo; without
            // it, a bare entity gets the same component list with null arguments. The default
            // CreateOption is NoCreate, so a monster is mirrored into the predict world only when
            // the caller passes another option.
            bool init = objInfo != null;

            LSEntity entity = null;
            if (init)
            {
                EntityTplData tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(objInfo.nTemplateID);

                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_MONSTER);
                
                entity.Kind = (int)LSEntityKind.LSEntityKind_MONSTER;
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                // BuddyID is offset by addBuddyID while PID keeps the raw net id. For example,
                // nNetID 40 with addBuddyID 1000 gives BuddyID 1040 and PID 40. With the default
                // addBuddyID of 0 the two match.
                entity.BuddyID = objInfo.nNetID + addBuddyID;
                entity.PID = (int)objInfo.nNetID;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.NeedKill = objInfo.bNeedKilled;
                
                // Group data is optional. When present, the entity takes objInfo's group data, and
                // its behavior type list is filled from the shared group table using the group's
                // GroupType.
                if (objInfo.cEntityGroupData != null)
                {
                    entity.EntityGroup = objInfo.cEntityGroupData;

                    EntityGroupData groupData = DataLayer.Instance.entityGroupData;
                    entity.EntityGroup.listGroupBehaviorType = groupData.GetEntityGroupBehavior(entity.EntityGroup.GroupType);
                }
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
                // Position, scale and facing come straight from objInfo. The bare path leaves the
                // transform as LSTransform creates it.
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_MONSTER;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            LSAttribute attribute = entity.AddComponent<LSAttribute>(null);
            // The monster template fills the attribute before LSModel below reads
            // attribute.ModelName.
            if (init) attribute.InitFromMonsterTemplate(entity.TemplateID);
            entity.Attribute = attribute;
            // 怪物和一般英雄/召唤物都适用的组件
            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);
            if (init)
            {
                entity.Model = entity.AddComponent<LSModel>(attribute.ModelName);
                // Monsters pass objInfo.colorSeq to the avatar; the other creators here pass null.
                entity.AddComponent<LSAvatar>(objInfo.colorSeq);
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
                entity.AddComponent<LSAvatar>(null);
            }

            entity.AddComponent<LSGodComp>(null);
            // The behavior receives objInfo as given, which is null on the bare path.
            entity.AddComponent<LSMonsterBehavior, LSBehavior>(objInfo);
            LSSkill skillComp = entity.AddComponent<LSSkill>(null);
            // Skill warnings are switched on for monsters right after the skill component is
            // added; the other creators here do not set this flag.
            skillComp.ComponentData.UseSkillWarning = true;
            entity.LsSkill = skillComp;
            entity.AddComponent<LSMissileLauncher>(null);
            entity.AddComponent<LSAdsorbComp>(null);

            // 这是怪物才有的组件
            entity.AddComponent<LSMonsterDrop>(null);
            entity.AddComponent<LSMonsterStage>(null);
            entity.AddComponent<LSHudComp>(null); // 拆分新组件 HUD

            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSShadowComp>(null);

            entity.AddComponent<LSSteadyComp>(null);
            entity.AddComponent<LSSteadyShieldComp>(null);
            entity.AddComponent<LSFiveEleShieldComp>(null);

            entity.AddComponent<LSWarnEffComp>(null);

            entity.AddComponent<LSCountProtectComp>(null);

            entity.AddComponent<LSGravityComp>(null);

            entity.AddComponent<LSMulDamageComp>(null);
            entity.AddComponent<LSTaiqingdanjingComp>(null);
            // The AI system gets false and 0 where the player creator passes the seed's robot flag
            // and section id.
            entity.AddComponent<LSAIPlayer, LSAISystem>(false, 0);
            entity.AddComponent<LSBehaviorTree>(null);
            entity.AddComponent<LSBlackDataComp>(null);

            entity.Director = entity.AddComponent<LSBehaviorDirector>(null);
            if (init)
            {
                // Awake and death triggers take their parameters from objInfo, and the entity
                // keeps both components in AwakeTri and DeadTri.
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(objInfo.awakeParam);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(objInfo.deadParam);
            }
            else
            {
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(null);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(null);
            }
            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSCollisionEntityHurtList>(null);

            entity.AddComponent<LSEntityTriggerComp>(null);

            entity.AddComponent<LSSummonComp>(null);

            entity.AddComponent<LSChangeSkill>(null);

            entity.AddComponent<LSImmuneSkillList>(null);

            entity.AddComponent<LSShadowTailComp>(null);

            entity.AddComponent<LSGhostingComp>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                // PostInit follows the last AddComponent. The predict mirror is made after it, so
                // the snapshot copies the post-initialised entity.
                entity.PostInit();
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }


        /// <summary>
        /// Creates the pit item.
        /// </summary>
        /// <returns> The pit item.</returns>
        /// <param name="objInfo">Object info.</param>
        /// <param name="createPoolPitItemKind">Create pool pit item kind.</param>
        public static LSEntity CreatePitItem(LSEntityWorld entityWorld, ObjInfo objInfo, PredictCreateOption CreateOption, string createPoolPitItemKind = null)
        {
            // Builds a pit item or, when the kind string is "RuderEntity", a ruder entity. With
            // objInfo, the kind string is read from the PitTplData template and overrides the
            // createPoolPitItemKind argument. Without objInfo the argument decides, and null or
            // any other string yields a pit. The same variable later picks LSRuderBehavior or
            // LSPitBehavior, so kind and behavior are chosen by one test.
            bool init = objInfo != null;

            LSEntity entity = null;
            PitTplData templeteData = null;
            if (init)
            {
                // The as-cast yields null for a template that is not PitTplData, and the next line
                // reads strKind from it, so objInfo must name a pit template.
                templeteData = DataLayer.Instance.entityTempData.GetEntityTempByID(objInfo.nTemplateID) as PitTplData;
                createPoolPitItemKind = templeteData.strKind;

                LSEntityKind kind = createPoolPitItemKind == "RuderEntity" ? LSEntityKind.LSEntityKind_RUDER : LSEntityKind.LSEntityKind_PIT;
                entity = entityWorld.EntityPoolManager.GetEntity(kind);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nNetID;
                entity.PID = (int)objInfo.nNetID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)kind;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                // Unlike in the monster creator, the transform here is created with the template
                // id as its argument.
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                LSEntityKind kind = createPoolPitItemKind == "RuderEntity" ? LSEntityKind.LSEntityKind_RUDER : LSEntityKind.LSEntityKind_PIT;
                entity.Kind = (int)kind;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            if (init)
            {
                // Pit attributes come from the pit template, followed by MakeBlockAttr; both run
                // only with objInfo.
                attriComp.InitFromPitTemplate(entity.TemplateID);
                attriComp.MakeBlockAttr();
            }
            entity.Attribute = attriComp;
            entity.AddComponent<LSEffectVisual>(null);
            if (init)
            {
                // The model asset name is resolved from the template's main asset id through the
                // resource list, not read from the attribute as for monsters.
                string asseName = DataLayer.Instance.resListdata.GetAssetName(templeteData.strMainAssetID);

                entity.Model = entity.AddComponent<LSModel>(asseName);
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }

            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);
            entity.AddComponent<LSAvatar>(null);
            entity.AddComponent<LSGodComp>(null);

            entity.AddComponent<LSAdsorbComp>(null);
            // The test repeats the kind choice above on the same string, so a ruder entity always
            // gets LSRuderBehavior and a pit gets LSPitBehavior.
            if (createPoolPitItemKind == "RuderEntity")
            {
                entity.AddComponent<LSRuderBehavior, LSBehavior>(objInfo);
            }
            else
            {
                entity.AddComponent<LSPitBehavior, LSBehavior>(objInfo);
            }
            entity.AddComponent<LSBuffSystem>(null);
            entity.AddComponent<LSPitEntityPickCheck>(null);

            entity.LsSkill = entity.AddComponent<LSSkill>(null);
            entity.AddComponent<LSShadowComp>(null);
            entity.AddComponent<LSSteadyComp>(null);
            entity.AddComponent<LSSteadyShieldComp>(null);
            entity.AddComponent<LSWarnEffComp>(null);
            entity.AddComponent<LSCountProtectComp>(null);
            entity.AddComponent<LSGravityComp>(null);
            entity.AddComponent<LSMissileLauncher>(null);
            entity.AddComponent<LSMulDamageComp>(null);

            if (init)
            {
                // Born, awake and death parameters all come from objInfo, and the pit AI is added
                // through the two-type form with LSAISystem.
                entity.AddComponent<LSAIPit, LSAISystem>(objInfo.bornParam);
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(objInfo.awakeParam);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(objInfo.deadParam);
            }
            else
            {
                entity.AddComponent<LSAIPit, LSAISystem>(null);
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(null);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(null);
            }

            entity.AddComponent<LSBehaviorTree>(null);
            entity.AddComponent<LSBlackDataComp>(null);
            entity.Director = entity.AddComponent<LSBehaviorDirector>(null);

            entity.AddComponent<LSEntityColorTwinkle>(null);

            entity.AddComponent<LSCollisionEntityHurtList>(null);

            LSHudComp hudComponent = entity.AddComponent<LSHudComp>(null); // 拆分新组件 HUD

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                // 设置为不显示
                hudComponent.SetUse(false, false, false, null, false, false, false);

                // PostInit runs after the HUD SetUse call above, the reverse of the order used in
                // CreateNpc and CreateSceneManager.
                entity.PostInit();
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }
        /// <summary>
        /// Creates the broken item.
        /// </summary>
        /// <returns> The broken item.</returns>
        /// <param name="objInfo">Object info.</param>
        public static LSEntity CreateBrokenItem(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            // Builds a breakable scene object from the BROKEN pool. Push movement and trigger
            // events are configured from objInfo, and the rotation and model asset come from the
            // BrokenTplData template. MakeBlockAttr and PostInit run at the end, once all
            // components exist. The default CreateOption is NoCreate.
            bool init = objInfo != null;

            LSEntity entity = null;
            BrokenTplData templeteData = null;
            if (init)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_BROKEN);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nNetID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)LSEntityKind.LSEntityKind_BROKEN;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
                // The template is looked up after the transform is set and is read only further
                // down inside the init branches. A template that is not BrokenTplData gives null
                // here.
                templeteData = DataLayer.Instance.entityTempData.GetEntityTempByID(entity.TemplateID) as BrokenTplData;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_BROKEN;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            entity.AddComponent<LSEffectVisual>(null);

            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            entity.Attribute = attriComp;
            // The push component is added on both paths but is configured below only when objInfo
            // gives a move limit.
            LSPushComponent pushComponent = entity.AddComponent<LSPushComponent>(null);
            if (init)
            {
                attriComp.InitFromBrokenTemplate(entity.TemplateID);
                // Push events and limits are set only when at least one limit is non-zero. For
                // example, min (0,0,0) with max (3,0,0) configures the push, while both at zero
                // leave the component as added.
                if (objInfo.pushMoveLimitMin != LSVector.Zero || objInfo.pushMoveLimitMax != LSVector.Zero)
                {
                    pushComponent.SetEvent(objInfo.eventCollection);
                    pushComponent.SetMoveLimit(objInfo.pushMoveLimitMin, objInfo.pushMoveLimitMax);
                }
                // Rotation is written through entity.Transform, relying on it referring to the
                // LSTransform added at the top of the init branch.
                entity.Transform.Rotation = templeteData.vecRotat;
                string asseName = DataLayer.Instance.resListdata.GetAssetName(templeteData.strMainAssetID);
                entity.Model = entity.AddComponent<LSModel>(asseName);
                // PID is assigned here, late in setup, from the same nNetID that BuddyID uses
                // above.
                entity.PID = (int)objInfo.nNetID;
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }


            entity.Visual = entity.AddComponent<LSVisual>(null);  //越界会用到 是必须实现的
            entity.AddComponent<LSAudio>(null);
            entity.AddComponent<LSAvatar>(null);
            entity.AddComponent<LSGodComp>(null);


            if (init) entity.AddComponent<LSBrokenBehavior, LSBehavior>(objInfo);
            else entity.AddComponent<LSBrokenBehavior, LSBehavior>(null);

            if (init) entity.DeadTri = entity.AddComponent<LSDeadTri>(objInfo.deadParam);
            else entity.DeadTri = entity.AddComponent<LSDeadTri>(null);

            entity.AddComponent<LSShadowComp>(null); //层级需要高一些

            entity.AddComponent<LSSteadyComp>(null);
            entity.AddComponent<LSWarnEffComp>(null);

            entity.AddComponent<LSCountProtectComp>(null);

            entity.AddComponent<LSGravityComp>(null);

            entity.AddComponent<LSMulDamageComp>(null);

            entity.AddComponent<LSEntityColorTwinkle>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            // The trigger check gets the same objInfo event collection that is passed to the push
            // component above.
            LSBrokenEntityTriggerCheck brokenEntityTriggerCheck = entity.AddComponent<LSBrokenEntityTriggerCheck>(null);
            if (init)
            {
                brokenEntityTriggerCheck.SetEvent(objInfo.eventCollection);

                // MakeBlockAttr runs after all components are added and just before PostInit. In
                // CreatePitItem it comes right after the template init instead.
                attriComp.MakeBlockAttr();
                entity.PostInit();
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }
        /// <summary>
        /// Creates the jump point.
        /// </summary>
        /// <returns> The jump point.</returns>
        /// <param name="objInfo">Object info.</param>
        /// <param name="sceneID">Scene I.</param>
        public static LSEntity CreateJumpPoint(LSEntityWorld entityWorld, ObjInfo objInfo, int sceneID, PredictCreateOption CreateOption = PredictCreateOption.Default)
        {
            // Builds a jump point from the JUMPPOINT pool. Its BuddyID comes from nObjID rather
            // than the net id, its model gets a zero collision box, and its attribute stores the
            // sceneID argument. The default CreateOption is Default, so mirroring depends on
            // CheckEntityUsePredict.
            bool bInit = objInfo != null;

            LSEntity entity = null;
            JumpPointTplData templeteData = null;
            if (bInit)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_JUMPPOINT);

                entity.objInfo = objInfo;
                entity.Kind = (int)LSEntityKind.LSEntityKind_JUMPPOINT;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nObjID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
                templeteData = DataLayer.Instance.entityTempData.GetEntityTempByID(objInfo.nTemplateID) as JumpPointTplData;
            }
            else
            {
                entity = new LSEntity(entityWorld);

                entity.Kind = (int)LSEntityKind.LSEntityKind_JUMPPOINT;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            // The jump point visual is given objInfo directly, which is null on the bare path.
            entity.AddComponent<LSJumpPointVisual>(objInfo);

            if (bInit)
            {
                // With objInfo, a model is added only when the template names a main asset. A null
                // or empty id means this call adds no LSModel and does not assign entity.Model.
                if (string.IsNullOrEmpty(templeteData.strMainAssetID) == false)
                {
                    string assetName = DataLayer.Instance.resListdata.GetAssetName(templeteData.strMainAssetID);
                    entity.Model = entity.AddComponent<LSModel>(assetName);
                    entity.Model.ChangeBoxScale(LSVector.Zero);//跳跃点不需要碰撞区域
                }
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }

            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            if (bInit)
            {
                // sceneID is stored on the attribute before InitFromJumpPointTemplate, which also
                // receives objInfo's jumpPointParam.
                attriComp.sceneID = sceneID;
                attriComp.InitFromJumpPointTemplate(entity.TemplateID, objInfo.jumpPointParam);
            }
            entity.Attribute = attriComp;
            entity.AddComponent<LSJumpPointBehavior, LSBehavior>(null);

            entity.AddComponent<LSJumpPointEntityPickCheck>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (bInit)
            {
                entity.PostInit();
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }
        /// <summary>
        /// 载具准备了
        /// </summary>
        public static LSEntity CreateVehicle(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            // Builds a vehicle from the VEHICLE pool. Only template id, kind and placement come
            // from objInfo; BuddyID, PID and camp are not set here. The model name is taken from
            // the VehicleTplData template, and the vehicle visual, vehicle component and frame
            // animation are added on both paths.
            bool isAvailable = objInfo != null;
            LSEntity entity = null;
            VehicleTplData templeteData = null;
            if (isAvailable)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_VEHICLE);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.Kind = (int)LSEntityKind.LSEntityKind_VEHICLE;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
                // A template that is not VehicleTplData gives null here, and GetModelName is
                // called on it further down.
                templeteData = DataLayer.Instance.entityTempData.GetEntityTempByID(entity.TemplateID) as VehicleTplData;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_VEHICLE;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            entity.Attribute = entity.AddComponent<LSAttribute>(null);
            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSVehicleBehavior, LSBehavior>(null);
            entity.AddComponent<LSEffectVisual>(null);
            if (isAvailable)
            {
                entity.Model = entity.AddComponent<LSModel>(templeteData.GetModelName());
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }

            entity.AddComponent<LSVehicleVisual>(null);

            LSVehiclComponent vechicleComp = entity.AddComponent<LSVehiclComponent>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSFrameAnimation>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (isAvailable)
            {
                entity.PostInit();
            }

            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }

        /// <summary>
        /// 创建弹道或者吊车实体
        /// </summary>
        /// <param name="objInfo"></param>
        /// <param name="missileLaunch"></param>
        /// <param name="param"></param>
        /// <param name="owner"></param>
        /// <param name="CreateOption"></param>
        /// <param name="strKind"></param>
        /// <returns></returns>
        public static LSEntity CreateMissile(LSEntityWorld entityWorld, ObjInfo objInfo, XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch, LSMissileLaunchingParam param, LSEntity owner, PredictCreateOption CreateOption, string strKind = null)
        {
            // Builds a missile or a missile launcher. With objInfo, the template's strKind picks
            // the kind ("Missile" gives MISSILE, any other string gives MISSILE_LAUNCHER) and the
            // transform is set from the launch data and launch parameters. Without objInfo, the
            // strKind argument decides in the same way. The behavior is chosen further down by an
            // exact match on "Missile" or "MissileLauncher", so any other string keeps the
            // launcher kind but gets no behavior component.
            bool init = objInfo != null;
            LSEntity entity = null;
            MissileTplData templeteData = null;
            if (init)
            {
                templeteData = DataLayer.Instance.entityTempData.GetEntityTempByID(objInfo.nTemplateID) as MissileTplData;
                strKind = templeteData.strKind;
                LSEntityKind kind = strKind == "Missile" ? LSEntityKind.LSEntityKind_MISSILE : LSEntityKind.LSEntityKind_MISSILE_LAUNCHER;

                entity = entityWorld.EntityPoolManager.GetEntity(kind);

                entity.objInfo = objInfo;
                entity.Kind = (int)kind;
                entity.TemplateID = objInfo.nTemplateID;
                // BuddyID is taken from the world's GUID maker rather than from objInfo; auras are
                // the only other kind here that do this.
                entity.BuddyID = entityWorld.m_GuidMaker.GUID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                // Mirror and face matching come from the launch data, while FaceRight comes from
                // the launch parameter rather than objInfo.bFaceRight.
                transform.Mirror             = missileLaunch.m_bIsMirror;
                transform.matchFace          = missileLaunch.m_bMatchFace;
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = param.bFaceRight;
                // Ground blocking follows the launch data's stay-at-boundary flag. Gravity is
                // turned off and the on-ground check is forced on for every missile and launcher
                // built with objInfo.
                transform.EnableGroundBlock = missileLaunch.m_bMoveToStayBoundary;
                transform.EnableGravity = false;
                transform.ForceCheckOnGround = true;
                // Rotation is set only when the launch data carries one, and bFlip then marks a
                // non-zero rotation. For example, (0,0,45) sets bFlip true and (0,0,0) sets it
                // false. With no rotation object, both Rotation and bFlip keep their existing
                // values.
                if (missileLaunch.m_oRotation != null)
                {

                    transform.Rotation = new LSVector(missileLaunch.m_oRotation.m_nX, missileLaunch.m_oRotation.m_nY, missileLaunch.m_oRotation.m_nZ);
                    if (transform.Rotation != LSVector.Zero)
                    {
                        transform.bFlip = true;
                    }
                    else
                    {
                        transform.bFlip = false;
                    }
                }
            }
            else
            {
                entity = new LSEntity(entityWorld);
                LSEntityKind kind = strKind == "Missile" ? LSEntityKind.LSEntityKind_MISSILE : LSEntityKind.LSEntityKind_MISSILE_LAUNCHER;
                entity.Kind = (int)kind;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);
            entity.Attribute = entity.AddComponent<LSAttribute>(null);
            entity.AddComponent<LSMulDamageComp>(null);

            // Owner is assigned on both paths, before the model and behaviors are added.
            entity.Owner = owner;

            // A model with a real asset is added only with objInfo and a non-empty main asset id;
            // otherwise LSModel gets null.
            if (init && !string.IsNullOrEmpty(templeteData.XplMissileData.m_strMainAssetID))
            {
                string asseName = DataLayer.Instance.resListdata.GetAssetName(templeteData.XplMissileData.m_strMainAssetID);
                // When the resource list gives no name for the asset id, an error is logged only
                // if the missile data's own kind is "Missile". A fixed fallback asset is then
                // looked up instead.
                if (string.IsNullOrEmpty(asseName))
                {
                    if (templeteData.XplMissileData.m_strKind == "Missile")
                    {
                        LSLog.LogErrorFormat("资源不存在：{0}", templeteData.XplMissileData.m_strMainAssetID);
                    }
                    asseName = DataLayer.Instance.resListdata.GetAssetName("REMJ_jinjiaodawang_lunch");
                }

                // The asset name is lower-cased before it is passed to LSModel. The missile box
                // facing is refreshed after the transform's facing has already been set above.
                LSModel lsModel = entity.AddComponent<LSModel>(asseName.ToLower());
                lsModel.RefreshMissileBoxFaceRight();
                entity.Model = lsModel;
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }

            if (strKind == "Missile")
            {
                // Kind is written again here with the same value the pool lookup used for this
                // string.
                entity.Kind = (int)LSEntityKind.LSEntityKind_MISSILE;
                LSMissileBehavior behavior = entity.AddComponent<LSMissileBehavior, LSBehavior>(null) as LSMissileBehavior;
                if (init)
                {
                    behavior.MissileLaunch = missileLaunch;
                    behavior.TriggerSkillID = param.TriggerSkillID;
                    behavior.MissileParam = param;
                    LSTransform giverTransform = entity.Transform;
                    // The missile's initial facing copies entity.Transform.FaceRight, which was
                    // set from param.bFaceRight above.
                    behavior.bMissileFaceRight = giverTransform.FaceRight;
                    behavior.Lancher = param.launcher;
                    // The launcher's template id is recorded only when a launcher is given;
                    // otherwise lancherTemplateId keeps the value the behavior starts with.
                    if (param.launcher != null)
                        behavior.lancherTemplateId = param.launcher.TemplateID;
                    // The missile enters its Moving sub-state at once, while a launcher enters
                    // CrateFly below. Neither state is entered on the bare path.
                    behavior.StateMain.GotoSubState((int)MissileState.Moving);
                }
            }
            else if (strKind == "MissileLauncher")
            {
                entity.Kind = (int)LSEntityKind.LSEntityKind_MISSILE_LAUNCHER;
                entity.AddComponent<LSMissileLauncher>(null);
                LSMissileLauncherBehavior behavior = entity.AddComponent<LSMissileLauncherBehavior, LSBehavior>(null) as LSMissileLauncherBehavior;
                if (init)
                {
                    behavior.MissileLaunch = missileLaunch;
                    behavior.TriggerSkillID = param.TriggerSkillID;
                    behavior.MissileParam = param;
                    // A parasitic launcher rides the entity it is launched onto (its lock target).
                    behavior.ParasiticHost = param.transLockTarget;

                    behavior.StateMain.GotoSubState((int)MissileState.CrateFly);
                }
            }
            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSAdsorbComp>(null);
            entity.AddComponent<LSMulDamageComp>(null);
            entity.AddComponent<LSAudio>(null);
            entity.AddComponent<LSShadowComp>(null);
            entity.AddComponent<LSCollisionEntityHurtList>(null);
            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                entity.PostInit();
            }

            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }
        /// <summary>
        /// Builds an NPC from the NPC pool, with skills, buffs, missiles, a HUD that is hidden
        /// after PostInit, and a predict handler. BuddyID comes from nObjID. InitFromNpcTemplate
        /// runs on both paths, so on the bare path it receives whatever TemplateID the new entity
        /// starts with.
        /// </summary>
        public static LSEntity CreateNpc(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            bool init = objInfo != null;
            LSEntity entity = null;
            if (init)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_NPC);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nObjID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)LSEntityKind.LSEntityKind_NPC;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_NPC;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            attriComp.InitFromNpcTemplate(entity.TemplateID);
            entity.Attribute = attriComp;

            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);
            if (init)
            {
                // With objInfo, the model name is read from the attribute that InitFromNpcTemplate
                // has just filled.
                entity.Model = entity.AddComponent<LSModel>(attriComp.ModelName);
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null);
            }

            entity.AddComponent<LSAvatar>(null);

            entity.AddComponent<LSGodComp>(null);

            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSNpcBehavior, LSBehavior>(objInfo);

            entity.AddComponent<LSSteadyComp>(null);

            entity.LsSkill = entity.AddComponent<LSSkill>(null);
            entity.AddComponent<LSMulDamageComp>(null);

            entity.AddComponent<LSTaiqingdanjingComp>(null);

            entity.AddComponent<LSCountProtectComp>(null);

            entity.AddComponent<LSMissileLauncher>(null);
            LSHudComp hudComponent = entity.AddComponent<LSHudComp>(null); // 拆分新组件 HUD
            entity.AddComponent<LSShadowComp>(null);

            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSCollisionEntityHurtList>(null);

            entity.AddComponent<LSEntityTriggerComp>(null);

            entity.AddComponent<LSSummonComp>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSWarnEffComp>(null);
            // An NPC is mirrored in the predict world (its spawner asks for it), whose rollback
            // records every entity through its predict handler, as the other kinds carry.
            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                // The HUD is hidden right after PostInit, using the same SetUse arguments as for
                // pits and scene managers.
                entity.PostInit();
                // 设置为不显示
                hudComponent.SetUse(false, false, false, null, false, false, false);
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }

        /// <summary>
        /// Builds a dropped item from the DROPITEM pool. Its transform is the LSTransformDropItem
        /// variant, given objInfo's position, scale and rotation but no facing. Its attribute
        /// carries objInfo.itemData before the copy-item template init. The HUD is the
        /// LSHudDropItemComp variant, added through the two-type form with LSHudComp.
        /// </summary>
        public static LSEntity CreateDropItemEntity(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            bool init = objInfo != null;

            LSEntity entity = null;
            if (init)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_DROPITEM);
                entity.objInfo = objInfo;
                entity.BuddyID = objInfo.nObjID;
                entity.TemplateID = objInfo.nTemplateID;
                entity.Kind = (int)LSEntityKind.LSEntityKind_DROPITEM;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransformDropItem, LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.Rotation = objInfo.vecRotaion;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_DROPITEM;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            if (init)
            {
                // itemData is assigned before InitFromCopyItemTemplate runs.
                attriComp.itemData = objInfo.itemData;
                attriComp.InitFromCopyItemTemplate(objInfo.nTemplateID);
            }
            entity.Attribute = attriComp;

            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSDropItemVisual>(null);
            entity.AddComponent<LSAudio>(null);

            entity.AddComponent<LSDropedItemBehavior, LSBehavior>(objInfo);
            entity.AddComponent<LSShadowComp>(null);
            // The existence component gets the item data cast as BattleCopyItem; the as-cast
            // passes null when itemData is of another type.
            if (init)
                entity.AddComponent<LSDropItemExistComp>(attriComp.itemData as BattleCopyItem);
            else
                entity.AddComponent<LSDropItemExistComp>(null);
            entity.AddComponent<LSHudDropItemComp, LSHudComp>(objInfo);
            entity.AddComponent<LSAvatar>(null);
            entity.AddComponent<LSFlyComp>(null);
            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }

        /// <summary>
        /// Builds an aura from an SAuraParam. With a param, a new ObjInfo is built that holds only
        /// the aura id as template and the position. The entity takes its template, camp and player
        /// GUID from that object, while BuddyID comes from the world's GUID maker.
        /// </summary>
        public static LSEntity CreateAura(LSEntityWorld entityWorld, SAuraParam param = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            bool init = param != null;

            LSEntity entity = null;
            if (init)
            {
                // 这般构造对象是为了参照客户端内存泄漏
                ObjInfo objInfo = new ObjInfo();
                objInfo.nTemplateID = param.auraId;
                objInfo.vecPos = param.vecPos;

                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_AURA);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = entityWorld.m_GuidMaker.GUID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)LSEntityKind.LSEntityKind_AURA;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                // The transform gets the template id but no SetPos call. The position is kept only
                // on objInfo, which the aura visual receives next.
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                entity.AddComponent<LSAuraVisual>(objInfo);
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_AURA;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);

                entity.AddComponent<LSAuraVisual>(null);
            }

            entity.Attribute = entity.AddComponent<LSAttribute>(null);

            entity.AddComponent<LSAuraBehavior, LSBehavior>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                entity.PostInit();
            }

            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }

        /// <summary>
        /// Routes a summon request by the type of objInfo's template: DropedTplData makes a drop
        /// item, PitTplData a pit, and HeroTplData a summon through CreateSummon. Any other
        /// template type returns null. objInfo must be non-null because its template id is read
        /// before any check. owner and attrExtendRatio reach only the HeroTplData path.
        /// </summary>
        public static LSEntity CreateSummonEntity(LSEntityWorld entityWorld, ObjInfo objInfo, LSEntity owner, PredictCreateOption CreateOption, int liveTime = 0, bool followOwner = false, int attrExtendRatio = 0)
        {
            LSEntity entity = null;

            EntityTplData tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(objInfo.nTemplateID);
            if (tplData is DropedTplData)
            {
                entity = CreateDropItemEntity(entityWorld, objInfo, CreateOption);

            }
            else if (tplData is PitTplData)
            {
                // CreatePitItem is called with its default kind string, but since objInfo is
                // given, the pit template's strKind decides between pit and ruder.
                entity = CreatePitItem(entityWorld, objInfo, CreateOption);
                BehaviorData_CommanderSurvive pitBehaviorData = entity.BehaviorData.GetBehaviorData<BehaviorData_CommanderSurvive>(BehaviorDataIndex
                    .CommanderSurvive);
                // A liveTime of 0 marks the pit as living forever. For example, liveTime 0 gives
                // PitLiveForever true, while liveTime 300 gives LiveTime 300 and PitLiveForever
                // false.
                pitBehaviorData.LiveTime = liveTime;
                pitBehaviorData.PitLiveForever = liveTime == 0;
                // The follow flag is stored on the pit's behavior data; the owner entity itself is
                // not passed to CreatePitItem.
                entity.BehaviorData.FollowOwner = followOwner;
            }
            else if (tplData is HeroTplData)
            {
                entity = CreateSummon(entityWorld, objInfo, owner, CreateOption, liveTime, followOwner, attrExtendRatio);
            }
            return entity;
        }

        /// <summary>
        /// 创建召唤物实体
        /// </summary>
        /// <param name="objInfo"></param>
        /// <param name="owner"></param>
        /// <param name="liveTime"></param>
        /// <param name="followOwner"></param>
        /// <returns></returns>
        public static LSEntity CreateSummon(LSEntityWorld entityWorld, ObjInfo objInfo = null, LSEntity owner = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate, int liveTime = 0, bool followOwner = false, int attrExtendRatio = 0)
        {
            // Builds a summoned unit from the SUMMON pool, owned by owner and listed in the
            // owner's Lst_Summon. Its transform is either a lock-path variant or a plain
            // LSTransform, depending on objInfo.isLockPath. Its attribute is set from the template
            // with attrExtendRatio and the owner. Live time and the follow flag go into behavior
            // data after the monster behavior is added.
            bool init = objInfo != null;

            LSEntity entity = null;
            if (init)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_SUMMON);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nNetID;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)LSEntityKind.LSEntityKind_SUMMON;
                entity.Owner = owner;
                //召唤物初始位置和锁路径相关的流程

                if (objInfo.isLockPath)
                {
                    entity.AddComponent<LSEntityScaleComp>(null);
                    // The plain transform is removed first, so the lock-path transform can be
                    // added in its place under LSTransform. The else branch does the reverse,
                    // removing LSTransformLockPath before adding the plain transform.
                    entity.RemoveComponent<LSTransform>();
                    LSTransform transform = entity.AddComponent<LSTransformLockPath, LSTransform>(objInfo.nTemplateID);
                    // The lock path end point comes from the first born parameter only. With a
                    // null or empty list, no lock path position is set, but SetPos below still
                    // places the summon.
                    if (objInfo.listBornParam != null && objInfo.listBornParam.Count > 0)
                        (transform as LSTransformLockPath).SetLockPathPos(objInfo.vecPos, objInfo.listBornParam[0].VecEndPos);
                    transform.SetPos(objInfo.vecPos, false);
                    transform.Scale = objInfo.vecScale;
                    transform.FaceRight = objInfo.bFaceRight;
                }
                else
                {
                    // Scale 组件
                    entity.AddComponent<LSEntityScaleComp>(null);
                    // 如果存在锁路径的移动组件，需要先移除该组件
                    entity.RemoveComponent<LSTransformLockPath>();
                    LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                    transform.SetPos(objInfo.vecPos, false);
                    transform.Scale = objInfo.vecScale;
                    transform.FaceRight = objInfo.bFaceRight;
                }

            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_SUMMON;
                entity.AddComponent<LSTransform>(null);
            }

            LSAttribute attri = entity.AddComponent<LSAttribute>(null);
            entity.Attribute = attri;

            entity.AddComponent<LSGodComp>(null);   //用于计算无敌状态

            if (init)
            {
                // The template init takes attrExtendRatio and the owner, and it runs before the
                // model reads attri.ModelName.
                attri.InitFromSummonTemplate(entity.TemplateID, attrExtendRatio, owner);
                entity.Model = entity.AddComponent<LSModel>(attri.ModelName); //初始化模型
            }
            else
            {
                entity.Model = entity.AddComponent<LSModel>(null); //初始化模型
            }

            entity.AddComponent<LSImmuneSkillList>(null);

            LSBehavior behavior = entity.AddComponent<LSMonsterBehavior, LSBehavior>(objInfo);

            // The AI receives objInfo's born parameters in addition to false and 0.
            if (init) entity.AddComponent<LSAIPlayer, LSAISystem>(false, 0, objInfo.listBornParam);  //ai组件
            else entity.AddComponent<LSAIPlayer, LSAISystem>(null);

            // LiveTime and FollowOwner are written through entity.BehaviorData on both paths,
            // after LSMonsterBehavior has been added.
            entity.BehaviorData.GetBehaviorData<BehaviorData_CommanderSurvive>(BehaviorDataIndex.CommanderSurvive).LiveTime = liveTime;
            entity.BehaviorData.FollowOwner = followOwner;

            entity.AddComponent<LSBehaviorTree>(null);
            entity.AddComponent<LSBlackDataComp>(null);

            //visual 展示部分
            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);
            entity.AddComponent<LSAvatar>(null);

            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSPreload>(null);
            entity.LsSkill = entity.AddComponent<LSSkill>(null);
            entity.AddComponent<LSAdsorbComp>(null);

            entity.AddComponent<LSMissileLauncher>(null);

            entity.AddComponent<LSHudComp>(null);

            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSShadowComp>(null);

            entity.AddComponent<LSSteadyComp>(null);
            entity.AddComponent<LSSteadyShieldComp>(null);
            entity.AddComponent<LSWarnEffComp>(null);
            entity.AddComponent<LSCountProtectComp>(null);
            entity.AddComponent<LSGravityComp>(null);
            entity.AddComponent<LSMulDamageComp>(null);

            entity.Director = entity.AddComponent<LSBehaviorDirector>(null);
            if (init)
            {
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(objInfo.awakeParam);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(objInfo.deadParam);
            }
            else
            {
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(null);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(null);
            }

            entity.AddComponent<LSCollisionEntityHurtList>(null);
            entity.AddComponent<LSPredictHandler>(null);
            if (init)
            {
                entity.PostInit();
            }

            // 召唤物维护相关列表
            if (owner != null && owner.Lst_Summon != null)
            {
                // The summon is appended only when both owner and its list exist. This happens
                // before predict mirroring, so the list holds this entity rather than its mirror.
                owner.Lst_Summon.Add(entity);
            }
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);


            return entity;
        }

        /// <summary>
        /// 创建召唤师/指挥官
        /// </summary>
        /// <param name="objInfo"></param>
        /// <returns></returns>
        public static LSEntity CreateCommander(LSEntityWorld entityWorld, ObjInfo objInfo = null, PredictCreateOption CreateOption = PredictCreateOption.NoCreate)
        {
            // Builds a commander from the COMMANDER pool with a commander visual, AI system,
            // behavior tree and triggers, but no model, general visual or skill component. Its
            // LSAISystem is added with a single type argument, not through LSAIPlayer as for
            // players, monsters and summons.
            bool init = objInfo != null;

            LSEntity entity = null;
            if (init)
            {
                entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_COMMANDER);
                entity.objInfo = objInfo;
                entity.TemplateID = objInfo.nTemplateID;
                entity.BuddyID = objInfo.nNetID;
                entity.PID = (int)objInfo.nNetID;
                entity.PlayerGUID = objInfo.nPlayerGuid;
                entity.Camp = (int)objInfo.eMyCamp;
                entity.Kind = (int)LSEntityKind.LSEntityKind_COMMANDER;

                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
                transform.SetPos(objInfo.vecPos, false);
                transform.Scale = objInfo.vecScale;
                transform.FaceRight = objInfo.bFaceRight;
            }
            else
            {
                entity = new LSEntity(entityWorld);
                entity.Kind = (int)LSEntityKind.LSEntityKind_COMMANDER;
                entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
                LSTransform transform = entity.AddComponent<LSTransform>(null);
            }

            entity.AddComponent<LSAdsorbComp>(null);
            entity.AddComponent<LSGodComp>(null);

            entity.Attribute = entity.AddComponent<LSAttribute>(null);

            entity.AddComponent<LSCommanderVisual>(objInfo);
            entity.AddComponent<LSAISystem>(null);

            entity.AddComponent<LSBehaviorTree>(null);
            entity.AddComponent<LSBlackDataComp>(null);
            entity.AddComponent<LSCommanderBehavior, LSBehavior>(objInfo);

            if (init)
            {
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(objInfo.awakeParam);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(objInfo.deadParam);
            }
            else
            {
                entity.AwakeTri = entity.AddComponent<LSAwakeTri>(null);
                entity.DeadTri = entity.AddComponent<LSDeadTri>(null);
            }

            entity.AddComponent<LSSummonComp>(null);

            entity.AddComponent<LSPredictHandler>(null);

            if (init)
            {
                entity.PostInit();
            }

            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);

            return entity;
        }


        /// <summary>
        /// 场景管理器实体组件
        /// </summary>
        /// <param name="objInfo"></param>
        /// <returns></returns>
        public static LSEntity CreateSceneManager(LSEntityWorld entityWorld, ObjInfo objInfo, PredictCreateOption CreateOption)
        {
            // Builds the scene manager from the SCENEMANAGER pool. objInfo is required: it is
            // dereferenced at once, there is no bare path, and PostInit runs unconditionally. Its
            // component set resembles an NPC's, with a monster behavior, a model from the
            // scene-manager template and a hidden HUD. Its kind is the upper end of the
            // CheckEntityUsePredict range, so the Default option mirrors it.
            LSEntity entity = entityWorld.EntityPoolManager.GetEntity(LSEntityKind.LSEntityKind_SCENEMANAGER);
            entity.objInfo = objInfo;
            entity.TemplateID = objInfo.nTemplateID;
            entity.BuddyID = objInfo.nObjID;
            entity.PlayerGUID = objInfo.nPlayerGuid;
            entity.Camp = (int)objInfo.eMyCamp;
            entity.Kind = (int)LSEntityKind.LSEntityKind_SCENEMANAGER;

            entity.AddComponent<LSEntityScaleComp>(null); // Scale 组件
            LSTransform transform = entity.AddComponent<LSTransform>(objInfo.nTemplateID);
            // Only position is set from objInfo; scale and facing keep the values LSTransform
            // starts with.
            transform.SetPos(objInfo.vecPos, false);
            LSAttribute attriComp = entity.AddComponent<LSAttribute>(null);
            attriComp.InitFromSceneManagerTemplate(entity.TemplateID);
            entity.Attribute = attriComp;

            entity.Visual = entity.AddComponent<LSVisual>(null);
            entity.AddComponent<LSAudio>(null);

            // The model name comes from the attribute filled by InitFromSceneManagerTemplate
            // above.
            entity.Model = entity.AddComponent<LSModel>(attriComp.ModelName);

            entity.AddComponent<LSAvatar>(null);

            entity.AddComponent<LSGodComp>(null);

            entity.AddComponent<LSBuffSystem>(null);

            entity.AddComponent<LSMonsterBehavior, LSBehavior>(objInfo);

            entity.AddComponent<LSSteadyComp>(null);

            entity.LsSkill = entity.AddComponent<LSSkill>(null);
            entity.AddComponent<LSMulDamageComp>(null);

            entity.AddComponent<LSMissileLauncher>(null);

            LSHudComp hudComponent = entity.AddComponent<LSHudComp>(null); // 拆分新组件 HUD
            entity.AddComponent<LSShadowComp>(null);

            entity.AddComponent<LSEffectVisual>(null);

            entity.AddComponent<LSCollisionEntityHurtList>(null);

            entity.AddComponent<LSEntityTriggerComp>(null);

            entity.AddComponent<LSSummonComp>(null);

            entity.AddComponent<LSPreload>(null);

            entity.AddComponent<LSWarnEffComp>(null);

            // PostInit runs before the HUD is hidden, the same order as in CreateNpc.
            entity.PostInit();

            // 设置为不显示
            hudComponent.SetUse(false, false, false, null, false, false, false);
            if (entityWorld.game.IsOpenPredict()) CreatePredictEntity(entity, CreateOption);
            return entity;
        }

    }
}
