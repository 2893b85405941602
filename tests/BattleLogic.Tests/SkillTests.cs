using System;
using System.Collections.Generic;
using System.IO;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The skill yard (data/seeds/skills.xml): hero 52001 with skills 120001.. faces the training
    /// dummy 52002.
    /// </summary>
    public class SkillTests
    {
        private const int HERO = 52001;
        private const int DUMMY = 52002;

        private static LSLocalFramework StartYard()
        {
            LSLocalFramework framework = Battle.Start(seedName: "skills");
            Battle.RunTo(framework, 1);
            return framework;
        }

        private static Command Release(InputKeyDefine key, int frame)
        {
            Command cmd = Battle.Press(key, frame);
            cmd.isKeyPress = false;
            return cmd;
        }

        /// <summary>What the hero is doing on each frame from..to: its state and acting.</summary>
        private static List<(LSEntityStateType, string)> Watch(LSLocalFramework framework, LSEntity hero, int from, int to)
        {
            List<(LSEntityStateType, string)> seen = new List<(LSEntityStateType, string)>();
            for (int frame = from; frame <= to; frame++)
            {
                Battle.RunTo(framework, frame);
                seen.Add((hero.Behavior.StateMain.GetCurrentChildStateID(), hero.BehaviorData.CurActing.ActingName));
            }
            return seen;
        }

        /// <summary>The normal attack hits the dummy and asks the client for its acting's effect; the hit triggers the passive, which adds its buff.</summary>
        [Fact]
        public void AttackHitsAsksForEffectAndTriggersPassive()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            LSEntity dummy = Battle.Entity(framework.game, DUMMY);
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 10));
                Battle.RunTo(framework, 30);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.True(dummy.Attribute.GetHp() < dummy.Attribute.GetMaxHP(), "the attack did not hurt the dummy");
            Assert.Contains("effect EFF_s20_slash for entity " + hero.BuddyID, output.ToString());
            Assert.NotEmpty(hero.BuffsCompData.GetBuffByBuffId(320001));
        }

        /// <summary>The dash's fast move (acting frame 2, 10 frames, 4 m) moves the hero part of the way on the frames between, all of it at the end.</summary>
        [Fact]
        public void DashMovesHeroOverItsFrames()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            long start = hero.Transform.Pos.x;
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 10));
            Battle.RunTo(framework, 16);
            long midway = Math.Abs(hero.Transform.Pos.x - start);
            Battle.RunTo(framework, 30);

            Assert.InRange(midway, 1, 39999);
            Assert.Equal(40000, Math.Abs(hero.Transform.Pos.x - start));
        }

        /// <summary>
        /// Held, the charge skill runs in ChargingSkill and plays a stage acting as each charge stage
        /// begins; let go, it uses the stage's skill 120005. The skill with two charges (type 3) is
        /// used twice, refused the third time, and has a charge back after its cooldown.
        /// </summary>
        [Fact]
        public void ChargeStagesPlayAndReleaseUsesStageSkill()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 10));
            framework.InputCommand(Release(InputKeyDefine.E, 60));
            var seen = Watch(framework, hero, 10, 62);

            Assert.Contains((LSEntityStateType.ChargingSkill, "S20_ChargeStage1"), seen);
            Assert.Contains((LSEntityStateType.ChargingSkill, "S20_ChargeStage2"), seen);
            Assert.Equal((LSEntityStateType.MoveSkill_Run, "S20_ChargeRelease"), seen[seen.Count - 1]);

            LSChargeActiveSkill charges = (LSChargeActiveSkill)hero.LsSkill.GetSkill(120006);
            framework.InputCommand(Battle.Press(InputKeyDefine.R, 100));
            framework.InputCommand(Battle.Press(InputKeyDefine.R, 120));
            framework.InputCommand(Battle.Press(InputKeyDefine.R, 140));
            Battle.RunTo(framework, 141);
            Assert.Equal(0, charges.GetChargeTimes());
            Assert.Equal(LSEntityStateType.Idle, hero.Behavior.StateMain.GetCurrentChildStateID());
            Battle.RunTo(framework, 200);
            Assert.Equal(1, charges.GetChargeTimes());
        }

        /// <summary>A jump attack used at the jump's apex drops the hero; on landing it plays the jump's landing and the hero is back in Idle on the ground.</summary>
        [Fact]
        public void JumpAttackLandsAndEnds()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            framework.InputCommand(Battle.Press(InputKeyDefine.G, 10));
            framework.InputCommand(Battle.Press(InputKeyDefine.F, 32));
            var seen = Watch(framework, hero, 10, 80);

            Assert.Contains((LSEntityStateType.Skill_run_mutation, "S20_JumpAttack"), seen);
            Assert.Contains((LSEntityStateType.Skill_run_mutation, "Jump"), seen);
            Assert.Equal((LSEntityStateType.Idle, "Idle"), seen[seen.Count - 1]);
            Assert.Equal(0, hero.Transform.Pos.y);
            Assert.False(hero.Transform.InAir);
        }
        /// <summary>
        /// In the summoned-entity skill's state (120015) the hero waits for its summon; when a summon it
        /// owns dies, its dead event ("1", play the next acting) reaches the skill logic, which plays the
        /// skill's next acting and then ends in Idle. The summon is made by the first commit's factory
        /// (LSEntityFactory.CreateSummonEntity), the dead event set on its spawn info as a map would.
        /// </summary>
        [Fact]
        public void SummonDeathPlaysSummonedSkillsNextActing()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            Assert.True(hero.LsSkill.RequestUseSkill(120015));
            ObjInfo info = new ObjInfo();
            info.nTemplateID = DUMMY;
            info.nNetID = 900;
            info.eMyCamp = (eCampKind)hero.Camp;
            info.vecPos = hero.Transform.Pos;
            info.vecScale = LSVector.One;
            info.strSummonDeadEvent = "1";
            LSEntity summon = LSEntityFactory.CreateSummonEntity(hero.EntityWorld, info, hero, PredictCreateOption.NoCreate);
            hero.EntityWorld.AddEntity(summon);
            Battle.RunTo(framework, 8);
            Assert.Equal(LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick, hero.Behavior.StateMain.GetCurrentChildStateID());

            summon.Behavior.DoDead(DeadType.ESelfDestroy);
            var seen = Watch(framework, hero, 9, 30);

            Assert.Equal((LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick, "S20_SummonAfter"), seen[0]);
            Assert.Equal((LSEntityStateType.Idle, "Idle"), seen[seen.Count - 1]);
        }

        /// <summary>
        /// The sprint (T) with a target already held (a caught foe sits in the hero's target list):
        /// its tracking step keeps that target and runs the hero after it, and the strike hits it.
        /// </summary>
        [Fact]
        public void SprintTracksTheHeldTarget()
        {
            LSLocalFramework framework = StartYard();
            LSEntity hero = Battle.Entity(framework.game, HERO);
            LSEntity dummy = Battle.Entity(framework.game, DUMMY);
            hero.BehaviorData.TargetList.Add(dummy);
            framework.InputCommand(Battle.Press(InputKeyDefine.KEY_T, 10));
            Battle.RunTo(framework, 50);
            Assert.True(dummy.Attribute.GetHp() < dummy.Attribute.GetMaxHP(), "the sprint did not hit the held target");
        }

        /// <summary>
        /// The camp unite of two players (data/seeds/skills_camp_unite.xml): seat 0 invites and seat 1 joins, then
        /// the other way round. The inviter casts the main skill; both skills end in Idle, the main skill's end
        /// finding its partner in the camp's manager, and their ends free the manager for the next pair.
        /// </summary>
        [Fact]
        public void CampUniteCastsBothWaysOneAfterTheOther()
        {
            LSLocalFramework framework = Battle.Start(seedName: "skills_camp_unite");
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, HERO);
            LSEntity mate = Battle.Entity(framework.game, 52003);
            LSUniteSkillManager camp = framework.game.Main_EntityWorld.CampUniteSkillManager[(eCampKind)hero.Camp];
            foreach ((LSEntity main, LSEntity sub) in new[] { (hero, mate), (mate, hero) })
            {
                int frame = framework.game.GameModel.CurFrameIndex;
                camp.ReqUniteSkill(main);
                Battle.RunTo(framework, frame + 15);
                camp.ReqUniteSkill(sub);
                Assert.Same(main, camp.m_UseMainSkillPlayer);
                Assert.Equal(LSEntityStateType.Skill_unite_main, main.Behavior.StateMain.GetCurrentChildStateID());
                Battle.RunTo(framework, frame + 60);
                Assert.Null(camp.m_UseMainSkillPlayer);
                Assert.Equal(LSEntityStateType.Idle, main.Behavior.StateMain.GetCurrentChildStateID());
                Assert.Equal(LSEntityStateType.Idle, sub.Behavior.StateMain.GetCurrentChildStateID());
            }
        }
    }
}
