/*
 * Temporarily transforms the local player's self entity into another hero and later switches back.
 * ConstructTransEntity, driven by an actor-unit config, or SetTransPitEntity builds a hero seed
 * copied from the self entity, creates the new entity and starts polling. Update waits for the new
 * entity's preload to finish, then TransfigureHero swaps it in and OnTransfigureEnd is broadcast.
 * Update also counts down m_nTimeDown frames and calls ResetTransHero, which swaps the original
 * back in and destroys the created entity. Destroy releases that entity and its preloaded assets.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using UnityEngine;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSTransfigurationManager : LSBase_Entity
    {
        /// <summary>
        /// Transformed hero created by ConstructTransEntity or SetTransPitEntity; this class
        /// destroys it in ResetTransHero or Destroy.
        /// </summary>
        private LSEntity m_entity;
        /// <summary>
        /// Set when an entity is created; Update polls its preload on each call and clears this
        /// flag once TransfigureHero has run.
        /// </summary>
        private bool m_bCheckFinish = false;
        /// <summary>
        /// Frames left before automatic reversion; 0 means no timer is running.
        /// </summary>
        private int m_nTimeDown = 0;
        private bool m_bTrans = true;
        /// <summary>
        /// When set, OnPreLoadFinish broadcasts OnTransfigureEnd after transforming; both creation
        /// methods set it to true.
        /// </summary>
        private bool m_bSendMSGEnd = false;

        private string m_effTransStr = "EFF_bianshen";
        private string m_audioTranStr = "RAB_ui_zhuangbeijinglian";
        /// <summary>
        /// Chosen at creation; it decides whether the scene effect and audio play both on
        /// transforming and on reverting.
        /// </summary>
        private bool m_ShowTransEffect = false;

        public LSTransfigurationManager() : base() { }
        public LSTransfigurationManager(LSEntityWorld entityWorld) : base(entityWorld)
        {

        }

        /// <summary>
        /// The preload check runs before the countdown in the same call, and the countdown
        /// decrements whether or not preload has finished; with SetTransPitEntity's value of 5, the
        /// revert happens on the fifth Update.
        /// </summary>
        public void Update()
        {
            if (m_bCheckFinish)
            {
                if (m_entity != null)
                {
                    if (m_entity.Preload.PreLoadOK())
                    {
                        OnPreLoadFinish();
                        m_bCheckFinish = false;
                    }
                }
            }

            if (m_nTimeDown > 0)
            {
                m_nTimeDown--;
                if (m_nTimeDown <= 0)
                {
                    ResetTransHero();
                }
            }
        }

        public override void Destroy()
        {
            // Destroys the entity before unloading its preloaded assets, then clears the game
            // reference.
            if (m_entity != null)
            {
                m_entity.Destroy();
                if (m_entity.Preload != null)
                {
                    m_entity.Preload.UnLoadAsset();
                }
                m_entity = null;
            }
            game = null;
        }

        /// <summary>
        /// nShowSet values: -1 reverts, other negatives do nothing, 0 transforms with no timer, and
        /// a positive value is a duration converted by LSDefine.TimeToFrame into the frame
        /// countdown.
        /// </summary>
        public void ConstructTransEntity(ActorUnit actorUnit)
        {
            if (null == actorUnit)
            {
                LSLog.LogError("请检查剧情配置");
                return;
            }

            // 变回来
            if (actorUnit.nShowSet == -1)
            {
                ResetTransHero();
                return;
            }

            if (actorUnit.nShowSet < 0)
                return;

            int heroId = 0;
            m_nTimeDown = 0;
            m_bTrans = true;
            m_bCheckFinish = true;
            m_bSendMSGEnd = true;
            // If nShowID does not parse, heroId stays 0 and template 0 is requested.
            int.TryParse(actorUnit.nShowID, out heroId);

            // The seed copies identity, seat, camp, team and level from the current self entity so
            // the new hero acts as the same player; skills come from the template's default-range
            // list, each at level 1.
            LSHeroSeedData seed = new LSHeroSeedData();
            seed.templateID = heroId;
            seed.playerGuid = EntityWorld.EntitySelf.PlayerGUID;
            seed.nickName = EntityWorld.EntitySelf.PlayerName;
            seed.designation = EntityWorld.EntitySelf.DesignationID;
            seed.buddyGuid = EntityWorld.EntitySelf.BuddyID;
            seed.level = (int)EntityWorld.EntitySelf.Attribute.GetAttr(AttrID.ATTRID_LVL);
            seed.seatIndex = EntityWorld.EntitySelf.SeatIndex;
            seed.camp = EntityWorld.EntitySelf.Camp;
            seed.teamId = EntityWorld.EntitySelf.TeamID;
            seed.isRobot = EntityWorld.EntitySelf.IsRobot;
            seed.bReadLocalBattleAttr = true;
            seed.lstSkills = new List<LSSkillSeed>();

            HeroTplData m_herotmp = DataLayer.Instance.entityTempData.GetEntityTempByID(heroId) as HeroTplData;
            // Loads the template's skills before the default-range list is read below.
            DataLayer.Instance.entityTempData.LoadBuddySkill(m_herotmp);
            for (int i = 0; i < m_herotmp.dicListSkill[(int)SkillRangeType.SkillRangeType_Default].Count; i++)
            {
                LSSkillSeed skillseed = default(LSSkillSeed);
                skillseed.id = m_herotmp.dicListSkill[(int)SkillRangeType.SkillRangeType_Default][i];
                skillseed.level = 1;
                seed.lstSkills.Add(skillseed);
            }

            m_ShowTransEffect = actorUnit.showEffect;
            m_entity = LSEntityFactory.CreatePlayerEntity(EntityWorld, seed, true);       // 变身创建时， 要开启 createtomanager
            // With prediction off the entity is visible in any world; with prediction on it is
            // visible only in Predict_EntityWorld.
            m_entity.bVisual = !game.IsOpenPredict() || EntityWorld == game.Predict_EntityWorld; // 只有预测的主世界不显示
            // Facing is copied so that the swap keeps the current direction.
            m_entity.Transform.FaceRight = EntityWorld.EntitySelf.Transform.FaceRight;

            if (actorUnit.nShowSet > 0)
            {
                m_nTimeDown = LSDefine.TimeToFrame(actorUnit.nShowSet);
            }
        }

        /// <summary>
        /// Builds the entity the same way as ConstructTransEntity but for the given template, with
        /// a fixed 5-frame countdown and the effect flag taken from the caller; the returned entity
        /// becomes active only once Update sees its preload finish.
        /// </summary>
        public LSEntity SetTransPitEntity(int pit_templateId, bool transEffect = true)
        {
            m_nTimeDown = 5;
            m_bTrans = true;
            m_bCheckFinish = true;
            m_bSendMSGEnd = true;

            LSHeroSeedData seed = new LSHeroSeedData();
            seed.templateID = pit_templateId;
            seed.playerGuid = EntityWorld.EntitySelf.PlayerGUID;
            seed.nickName = EntityWorld.EntitySelf.PlayerName;
            seed.designation = EntityWorld.EntitySelf.DesignationID;
            seed.buddyGuid = EntityWorld.EntitySelf.BuddyID;
            seed.level = (int)EntityWorld.EntitySelf.Attribute.GetAttr(AttrID.ATTRID_LVL);
            seed.seatIndex = EntityWorld.EntitySelf.SeatIndex;
            seed.camp = EntityWorld.EntitySelf.Camp;
            seed.teamId = EntityWorld.EntitySelf.TeamID;
            seed.isRobot = EntityWorld.EntitySelf.IsRobot;
            seed.bReadLocalBattleAttr = true;
            seed.lstSkills = new List<LSSkillSeed>();

            seed.bReadLocalBattleAttr = true;
            seed.lstSkills = new List<LSSkillSeed>();

            HeroTplData m_herotmp = DataLayer.Instance.entityTempData.GetEntityTempByID(pit_templateId) as HeroTplData;
            DataLayer.Instance.entityTempData.LoadBuddySkill(m_herotmp);
            for (int i = 0; i < m_herotmp.dicListSkill[(int)SkillRangeType.SkillRangeType_Default].Count; i++)
            {
                LSSkillSeed skillseed = default(LSSkillSeed);
                skillseed.id = m_herotmp.dicListSkill[(int)SkillRangeType.SkillRangeType_Default][i];
                skillseed.level = 1;
                seed.lstSkills.Add(skillseed);
            }

            m_ShowTransEffect = transEffect;
            m_entity = LSEntityFactory.CreatePlayerEntity(EntityWorld, seed, true);       // 变身创建时， 要开启 createtomanager
            m_entity.bVisual = !game.IsOpenPredict() || EntityWorld == game.Predict_EntityWorld; // 只有预测的主世界不显示
            m_entity.Transform.FaceRight = EntityWorld.EntitySelf.Transform.FaceRight;

            return m_entity;
        }

        public void TransfigureHero()
        {
            if (m_entity == null) return;

            // 变身也要更换预制对兄弟的引用
            foreach (var brother in EntityWorld.EntitySelf.SwitchBrother.GetBrothers())
            {
                m_entity.SwitchBrother.AddBrother(brother.Key, brother.Value);
            }
            // BeTransHero stores the original self entity; ResetTransHero reads it back to revert
            // and refuses to run when it is null.
            m_entity.SwitchBrother.BeTransHero = EntityWorld.EntitySelf;


            // Gives the new entity the self entity's teamAttr.
            m_entity.Attribute.teamAttr = EntityWorld.EntitySelf.Attribute.teamAttr;
            // The in-use flags move from the self entity to the new one here, and ResetTransHero
            // moves them back.
            m_entity.IsCurEntityInUse = true;       // 赋值变身后对象，为使用呢
            EntityWorld.EntitySelf.IsCurEntityInUse = false;

            // The swap is made both in SwitchBrother and in the team manager, keyed by player
            // GUID, which the new entity shares through its seed.
            EntityWorld.EntitySelf.SwitchBrother.TransfigureHeroBrother(m_entity);
            EntityWorld.PlayerTeamManager.TransHeroByPlayerGUID(m_entity.PlayerGUID, m_entity);

            if (m_ShowTransEffect)
            {
                AbstractVisual.LSEffectVisual.PlaySceneEffect(m_effTransStr, EntityWorld.EntitySelf, EntityWorld.EntitySelf.Transform.Pos);
                EntityWorld.EntitySelf.Audio.PlayActionAudio(m_audioTranStr);
            }

            // SwitchCurHero is sent only while the original self entity is alive.
            if (EntityWorld.EntitySelf.Attribute.IsAlive)
            {
                game.ProcessGameMsg(EntityWorld, (int)DgMsgID.SwitchCurHero, true, (object)m_entity);
            }
        }

        /// <summary>
        /// 变回前身
        /// </summary>
        public void ResetTransHero()
        {
            // Without a recorded original there is nothing to restore, so this logs and returns; a
            // timer reaching zero also ends up here.
            if (EntityWorld.EntitySelf.SwitchBrother.BeTransHero == null)
            {
                LSLog.LogError("请先变身才能结束变身");
                return;
            }

            m_bTrans = false;
            // Zeroing the countdown keeps Update from calling this again.
            m_nTimeDown = 0;

            // Reverts by passing the stored original to the same two swap calls used when
            // transforming.
            LSEntity entity = EntityWorld.EntitySelf.SwitchBrother.BeTransHero;
            EntityWorld.EntitySelf.SwitchBrother.TransfigureHeroBrother(entity);
            EntityWorld.PlayerTeamManager.TransHeroByPlayerGUID(entity.PlayerGUID,entity);
            if (m_ShowTransEffect)
            {
                AbstractVisual.LSEffectVisual.PlaySceneEffect(m_effTransStr, EntityWorld.EntitySelf, EntityWorld.EntitySelf.Transform.Pos);
                EntityWorld.EntitySelf.Audio.PlayActionAudio(m_audioTranStr);
            }
            Broadcast(DgMsgID.OnTransfigureEnd);
            m_entity.IsCurEntityInUse = false;
            EntityWorld.EntitySelf.IsCurEntityInUse = true;	// 赋值变身后对象，为使用
            // Tests the transformed entity's life, not the self entity's, before sending
            // SwitchCurHero for the original.
            if (m_entity.Attribute.IsAlive)
            {
                game.ProcessGameMsg(EntityWorld, (int)DgMsgID.SwitchCurHero, true, (object)EntityWorld.EntitySelf);
            }
            // The transformed entity is destroyed last, after the messages, and cleared so that a
            // later transform creates a new one.
            if (m_entity != null)
            {
                m_entity.Destroy();
                m_entity = null;
            }
        }

        /// <summary>
        /// Called once by Update when preload completes; it transforms, then broadcasts when
        /// m_bSendMSGEnd is set.
        /// </summary>
        private void OnPreLoadFinish()
        {
            if (m_entity == null) return;

            TransfigureHero();
            if (m_bSendMSGEnd)
            {
                Broadcast(DgMsgID.OnTransfigureEnd);
            }
        }
    }
}
