using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The AI: a monster's intention AI (data/seeds/ai_intention.xml: monster 52201 without a tree,
    /// monster 52203 whose attack switches it to a script), the hero's AI as auto fight switches
    /// it on, the boss's tree and rage and the scene trees (data/seeds/ai_boss.xml); the taunt and
    /// the assault with its combo (data/seeds/ai_assault.xml: monster 52204, boss 52205 without a rage row); the trees
    /// that fail to load (data/seeds/ai_boss_bad_tree.xml).
    /// </summary>
    public class AITests
    {
        private static int IntentionStateID(LSEntity entity)
        {
            return entity.AISystem.IntentionState.GetSubStateID();
        }

        /// <summary>The intention copy at frame 1 with monster 52203's AI off, so that 52201 alone fights the hero.</summary>
        private static LSLocalFramework StartWithOneIntentionMonster(out LSEntity monster, out LSEntity hero)
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_intention");
            Battle.RunTo(framework, 1);
            monster = Battle.Entity(framework.game, 52201);
            hero = Battle.Entity(framework.game, 10001);
            Battle.Entity(framework.game, 52203).AISystem.SetEnableAI(false);
            return framework;
        }

        /// <summary>The job: the intention monster's AI goes on at birth and it fights through its intentions, engaging the hero and hurting it.</summary>
        [Fact]
        public void IntentionMonsterEngagesAndHitsTheHero()
        {
            LSLocalFramework framework = StartWithOneIntentionMonster(out LSEntity monster, out LSEntity hero);
            Assert.True(monster.AISystem.GetEnableAI(), "the intention monster's AI is off");

            Battle.RunTo(framework, 300);

            Assert.Equal((int)LSAI_State.LSAI_ENGAGE, IntentionStateID(monster));
            Assert.True(hero.Attribute.GetHp() < hero.Attribute.GetMaxHP(), "the monster never hit the hero");
            Assert.Equal(monster.BuddyID, hero.Attribute.BeHitData.uiAttackerID);
        }

        /// <summary>An approach's walk asks to face its target: the monster (facing right) walks in from the hero's right, strikes facing the hero and hits it.</summary>
        [Fact]
        public void MonsterWalkingInFromTheRightStrikesFacingTheHero()
        {
            LSLocalFramework framework = StartWithOneIntentionMonster(out LSEntity monster, out LSEntity hero);
            monster.Transform.SetPos(hero.Transform.Pos + new LSVector(25000, 0, 0), false);
            monster.AISystem.SetTarget(hero);
            monster.AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
            monster.AISystem.IntentionState.GetSubState().GotoSubState((int)LSAI_State.LSAI_APPROACH);
            int frame = 2;
            for (; frame < 200 && monster.LsSkill.UsingSkillID == GlobleDefine.SKL_INVALID; frame++)
                Battle.RunTo(framework, frame);

            Assert.True(monster.Transform.Pos.x > hero.Transform.Pos.x, "the monster struck from the hero's left");
            // FaceRight true faces the negative x (LSTransform.SetFaceRight).
            Assert.True(monster.Transform.FaceRight, "the monster struck facing away from the hero");
            for (; frame < 300 && monster.LsSkill.UsingSkillID != GlobleDefine.SKL_INVALID; frame++)
                Battle.RunTo(framework, frame);
            Assert.True(hero.Attribute.GetHp() < hero.Attribute.GetMaxHP(), "the strike missed the hero");
            Assert.Equal(monster.BuddyID, hero.Attribute.BeHitData.uiAttackerID);
        }

        /// <summary>
        /// A tree that names a method its agent's meta lacks, compares by an unknown operator or whose file is cut short
        /// (stage 22022's bosses 52206, 52207, 52208) is a failed load: the boss has no tree to run and stands, and the
        /// battle goes on.
        /// </summary>
        [Fact]
        public void TreesThatCannotBeReadAreFailedLoads()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_boss_bad_tree");
            Battle.RunTo(framework, 60);
            foreach (int boss in new[] { 52206, 52207, 52208 })
            {
                LSEntity entity = Battle.Entity(framework.game, boss);
                Assert.Equal(behaviac.EBTStatus.BT_INVALID, entity.AIBehaviorTree.g_Agent.btexec());
                Assert.Equal(LSEntityStateType.Idle, entity.Behavior.StateMain.GetCurrentChildStateID());
            }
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

        /// <summary>A boss without a rage row (52205) has its rage off: it fights (uses its attack) and never rages.</summary>
        [Fact]
        public void BossWithoutRageDataFightsWithoutRaging()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_assault");
            Battle.RunTo(framework, 1);
            LSEntity boss = Battle.Entity(framework.game, 52205);
            LSBossSpecialState rage = boss.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).StateBossSpecial;
            bool struck = false;
            for (int frame = 2; frame <= 360; frame++)
            {
                Battle.RunTo(framework, frame);
                struck |= boss.LsSkill.UsingSkillID == 200101;
                Assert.False(rage._isBerserk, "the boss raged at frame " + frame);
            }
            Assert.False(rage.HasBerserk);
            Assert.True(struck, "the boss never attacked");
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

        /// <summary>
        /// The assault copy: the monster whose AI kind provokes taunts at the end of its approach (in
        /// the acting state), then assaults (dash, strike) and plays the combo its behaviour
        /// configures after its prime skill; the boss's tree taunts too; the scene agent counts the
        /// hits the hero took from the monster's template and the skills the hero used.
        /// </summary>
        [Fact]
        public void MonsterTauntsThenAssaultsWithItsCombo()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_assault");
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 52204);
            LSEntity boss = Battle.Entity(framework.game, 52205);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 210));
            System.Collections.Generic.HashSet<int> states = new System.Collections.Generic.HashSet<int>();
            bool monsterTaunted = false, bossTaunted = false;
            for (int frame = 2; frame <= 240; frame++)
            {
                Battle.RunTo(framework, frame);
                for (LSState state = monster.AISystem.IntentionState.GetSubState(); state != null; state = state.GetSubState())
                    states.Add(state.StateID);
                monsterTaunted |= monster.Behavior.StateMain.CurSubState is LSEntityState_SkillAction;
                bossTaunted |= boss.Behavior.StateMain.CurSubState is LSEntityState_SkillAction;
            }

            Assert.True(monsterTaunted && bossTaunted, "the monster or the boss never taunted");
            foreach (LSAI_State state in new[] { LSAI_State.LSAI_PROVOKE, LSAI_State.LSAI_ASSAULT, LSAI_State.OppoAssault_Dash,
                LSAI_State.OppoAssault, LSAI_State.LSAI_OPENING_ACTION_STRIKE })
                Assert.Contains((int)state, states);
            SceneAgent scene = framework.game.gameLogicMgr.sceneLogic.AISceneBehavior.g_Agent;
            Assert.True(scene.GetPlayerBeHitTimesByPit(52204) >= 3, "hits from the monster: " + scene.GetPlayerBeHitTimesByPit(52204));
            Assert.Equal(1, scene.GetPlayerUseSkillTimes());
        }

        /// <summary>The assault's first step goes by the target's distance: too close it backs off, far off it dashes, in the prime skill's range it strikes.</summary>
        [Fact]
        public void PrepareAssaultGoesByTheTargetsDistance()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_assault");
            Battle.RunTo(framework, 2);
            LSEntity monster = Battle.Entity(framework.game, 52204);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            monster.AISystem.SetTarget(hero);
            monster.AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
            LSState engage = monster.AISystem.IntentionState.GetSubState();
            foreach (var step in new[] { (500, LSAI_State.BackAttack), (20000, LSAI_State.OppoAssault_Dash), (4500, LSAI_State.OppoAssault) })
            {
                monster.Transform.SetPos(hero.Transform.Pos + new LSVector(step.Item1, 0, 0), false);
                engage.GotoSubState((int)LSAI_State.LSAI_ASSAULT);
                Assert.Equal((int)step.Item2, engage.GetSubState().GetSubStateID());
            }
        }

        /// <summary>
        /// An acting of the template played through DoAction after a hit (the hit acting is the current
        /// one) runs in the acting state, tells its end and stands the entity again; the director's
        /// combo after a prime skill is a new one each time and ends; other skills have none.
        /// </summary>
        [Fact]
        public void TauntAfterAHitAndTheComboAfterAPrimeSkill()
        {
            LSLocalFramework framework = Battle.Start(seedName: "ai_assault");
            Battle.RunTo(framework, 2);
            LSEntity monster = Battle.Entity(framework.game, 52204);
            monster.AISystem.SetEnableAI(false);
            monster.Behavior.PlayBehitActingAnim("Back_01", monster.BehaviorData.GetBeHitActing("Back"), false);
            string ended = null;
            monster.Behavior.DoAction("Tiaoxin_01", true, (id, name) => ended = id == monster.BuddyID ? name : null);
            Assert.IsType<LSEntityState_SkillAction>(monster.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 40);
            Assert.Equal("Tiaoxin_01", ended);
            Assert.Equal(LSEntityStateType.Idle, monster.Behavior.StateMain.GetCurrentChildStateID());

            for (int i = 0; i < 2; i++)
            {
                BehaviorComboData combo = monster.Director.CheckComboAction(122002);
                Assert.Equal(new[] { 122003, 122003, GlobleDefine.SKL_INVALID },
                    new[] { combo.GetCurComboSkillID(), combo.GetCurComboSkillID(), combo.GetCurComboSkillID() });
            }
            Assert.Null(monster.Director.CheckComboAction(122003));
        }
    }
}
