using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The AI: a monster's intention AI (data/seeds/ai_intention.xml: monster 52201 without a tree,
    /// monster 52203 whose attack switches it to a script), the hero's AI as auto fight switches
    /// it on, the boss's tree and rage and the scene trees (data/seeds/ai_boss.xml).
    /// </summary>
    public class AITests
    {
        private static int IntentionStateID(LSEntity entity)
        {
            return entity.AISystem.IntentionState.GetSubStateID();
        }

        /// <summary>The job: the intention monster's AI goes on at birth and it fights through its intentions, engaging the hero and hurting it.</summary>
        [Fact]
        public void IntentionMonsterEngagesAndHitsTheHero()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 52201);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            Battle.Entity(framework.game, 52203).AISystem.SetEnableAI(false);
            Assert.True(monster.AISystem.GetEnableAI(), "the intention monster's AI is off");

            Battle.RunTo(framework, 300);

            Assert.Equal((int)LSAI_State.LSAI_ENGAGE, IntentionStateID(monster));
            Assert.True(hero.Attribute.GetHp() < hero.Attribute.GetMaxHP(), "the monster never hit the hero");
            Assert.Equal(monster.BuddyID, hero.Attribute.BeHitData.uiAttackerID);
        }

        /// <summary>Only a monster without a tree switches its AI on at birth; a tree's monster is run by its tree.</summary>
        [Fact]
        public void OnlyAMonsterWithoutATreeSwitchesItsAIOnAtBirth()
        {
            LSLocalFramework forest = Battle.Start();
            Battle.RunTo(forest, 5);
            Assert.False(Battle.Entity(forest.game, 20001).AISystem.GetEnableAI());

            LSLocalFramework intention = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(intention, 5);
            Assert.True(Battle.Entity(intention.game, 52201).AISystem.GetEnableAI());
        }

        /// <summary>The AI decides only while its entity stands: held in another state, the enabled intention stays Idle; standing again, it leaves Idle.</summary>
        [Fact]
        public void IntentionWaitsWhileTheEntityDoesNotStand()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 52201);
            monster.Behavior.StateMain.GotoSubState(LSEntityStateType.Provoke);
            Battle.RunTo(framework, 20);
            Assert.Equal((int)LSAI_State.LSAI_IDLE, IntentionStateID(monster));

            monster.Behavior.StateMain.GotoSubState(LSEntityStateType.Idle);
            Battle.RunTo(framework, 25);
            Assert.NotEqual((int)LSAI_State.LSAI_IDLE, IntentionStateID(monster));
        }

        /// <summary>A hero whose AI is switched on (as auto fight does) leaves its intention's Idle for Engage at once (and again from sleep) and hurts a monster that stands still.</summary>
        [Fact]
        public void HeroWithItsAIOnFights()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 2);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity monster = Battle.Entity(framework.game, 52201);
            monster.AISystem.SetEnableAI(false);
            Battle.Entity(framework.game, 52203).AISystem.SetEnableAI(false);

            hero.AISystem.SetEnableAI(true);
            Battle.RunTo(framework, 3);
            Assert.Equal((int)LSAI_State.LSAI_ENGAGE, IntentionStateID(hero));
            // Asleep (as when the AI is switched off), the intention wakes when the AI goes on again.
            ((LSAIIntention_MainState)hero.AISystem.IntentionState).OnSleepEvent();
            Assert.Equal((int)LSAI_State.LSAI_SLEEP, IntentionStateID(hero));
            hero.AISystem.SetEnableAI(true);
            Battle.RunTo(framework, 4);
            Assert.Equal((int)LSAI_State.LSAI_ENGAGE, IntentionStateID(hero));

            Battle.RunTo(framework, 200);
            Assert.True(monster.Attribute.GetHp() < monster.Attribute.GetMaxHP(), "the hero's AI never hurt the monster");
        }

        /// <summary>
        /// An unknown AI script leaves the intention as it was; the script a skill names
        /// (LSNotWalkAI) takes over from the intention and keeps attacking where the monster
        /// stands, a new attack as the last one ends.
        /// </summary>
        [Fact]
        public void SkillScriptTakesOverAndKeepsAttacking()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 2);
            LSEntity monster = Battle.Entity(framework.game, 52203);
            LSState intention = monster.AISystem.IntentionState;
            monster.AISystem.SetAIScript("NoSuchScript");
            Assert.Same(intention, monster.AISystem.IntentionState);

            int frame = 3;
            for (; frame < 200 && !(monster.AISystem.IntentionState is LSNotWalkAI); frame++)
                Battle.RunTo(framework, frame);
            Assert.IsType<LSNotWalkAI>(monster.AISystem.IntentionState);
            LSVector standing = monster.Transform.Pos;
            int attacking = 0;
            for (int end = frame + 150; frame < end; frame++)
            {
                Battle.RunTo(framework, frame);
                if (monster.LsSkill.UsingSkillID == 122001)
                    attacking++;
            }

            Assert.True(attacking > 60, "the script attacked " + attacking + " frames of 150");
            Assert.Equal(standing, monster.Transform.Pos);
        }

        /// <summary>The scene tree reads its wait from its parameter row and waits that many lockstep frames, however often its owner ticks it.</summary>
        [Fact]
        public void SceneTreeWaitsItsFrames()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 30);
            SceneAgent scene = framework.game.gameLogicMgr.sceneLogic.AISceneBehavior.g_Agent;
            Assert.Equal(30, scene._get_Tem_curLayTimes());
            Assert.Equal(1, scene.TempInt);

            Battle.RunTo(framework, 31);
            Assert.Equal(31, scene.TempInt);
        }

        /// <summary>
        /// The boss's tree takes note of its HP and of the scene's stage change (and clears the
        /// flag), the boss rages faster for a while, and the boss's death wins the copy.
        /// </summary>
        [Fact]
        public void BossFightsRagesAndItsDeathWinsTheCopy()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_boss");
            LSGame game = framework.game;
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => result = r;
            Battle.RunTo(framework, 1);
            LSEntity boss = Battle.Entity(game, 52202);
            BossAgent agent = boss.AIBehaviorTree.g_Agent as BossAgent;
            Battle.Stick(framework, 180, 30);
            Battle.Stick(framework, -1, 40);
            for (int frame = 70; frame <= 550; frame += 30)
                framework.InputCommand(Battle.Press(InputKeyDefine.Attack, frame));
            long fastest = 0;
            for (int i = 0; i < 900 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
                fastest = System.Math.Max(fastest, boss.Transform.SpeedRadio);
            }

            Assert.Equal(1, agent._get_ai_stage());
            Assert.False(agent._get_bStateChange(), "the boss's tree did not clear the scene's stage change");
            Assert.True(game.gameLogicMgr.sceneLogic.AISceneBehavior.g_Agent.bBossStateChange, "the scene tree never changed the boss's stage");
            Assert.Equal(1500, fastest);
            Assert.Equal(LSGame.GameOverResult.win, result);
        }

        /// <summary>A wander point lies within its range of the entity; a random point around the target lies between the two radii (units), on the other side each time.</summary>
        [Fact]
        public void AgentPointsLieWithinTheirRanges()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_boss");
            Battle.RunTo(framework, 2);
            BossAgent agent = Battle.Entity(framework.game, 52202).AIBehaviorTree.g_Agent as BossAgent;
            Vec2 target = new Vec2 { x = 5000, y = 0 };
            int lastSide = 0;
            for (int i = 0; i < 20; i++)
            {
                Vec2 wander = agent.GetWanderPos(30000);
                Assert.InRange(wander.x, -30000, 30000);
                Assert.InRange(wander.y, -30000, 30000);

                Vec2 around = agent.GetTargetRandomPos(1, 2, target);
                long dx = around.x - target.x, dz = around.y - target.y;
                Assert.InRange(dx * dx + dz * dz, 9998L * 9998L, 20002L * 20002L);
                int side = System.Math.Sign(dz);
                Assert.NotEqual(lastSide, side);
                lastSide = side;
            }
        }
    }
}
