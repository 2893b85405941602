using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// Hero control on the shipped seeds hero_control.xml (dodge, jump, combo, pick-up with F, auto fight, a fall
    /// from the air, keys while running) and jump_down.xml and jump_down_no_jump.xml (a leave by jumping down).
    /// </summary>
    public class HeroControlTests
    {
        /// <summary>
        /// The inputs of data/commands/hero_control.txt: the roll carries the hero forward and ends in idle, the
        /// E skill jumps and lands, the second Attack chains the combo's second step (both hit), the herb the
        /// monster drops stays on the ground until F picks it up, and the auto-fight button switches auto fight
        /// and the AI on.
        /// </summary>
        [Fact]
        public void HeroDodgesJumpsChainsPicksUpAndSwitchesAutoFightOn()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            Battle.Stick(framework, 180, 20);
            Battle.Stick(framework, -1, 30);
            framework.InputCommand(Battle.Press(InputKeyDefine.Dodge, 40));
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 70));
            Battle.Stick(framework, 180, 115);
            Battle.Stick(framework, -1, 120);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 130));
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 150));
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 190));

            Battle.RunTo(framework, 41);
            Assert.IsType<LSEntityState_Roll>(hero.Behavior.StateMain.CurSubState);
            long rollFrom = hero.Transform.Pos.x;
            Battle.RunTo(framework, 56);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);
            Assert.Equal(rollFrom + 18000, hero.Transform.Pos.x);

            Battle.RunTo(framework, 88);
            Assert.IsType<LSEntityState_Jump>(hero.Behavior.StateMain.CurSubState);
            Assert.True(hero.Transform.Pos.y > 0, "the hero did not leave the ground");
            Battle.RunTo(framework, 107);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);
            Assert.Equal(0, hero.Transform.Pos.y);

            Battle.RunTo(framework, 150);
            LSEntity monster = Battle.Entity(game, 51702);
            long afterStep1 = monster.Attribute.GetHp();
            Assert.True(afterStep1 < monster.Attribute.GetMaxHP(), "step 1 did not hit");
            Battle.RunTo(framework, 170);
            Assert.Equal("Attack_1701_2", hero.BehaviorData.CurActing.ActingName);
            Assert.True(monster.Attribute.GetHp() < afterStep1, "step 2 did not hit");

            Battle.Stick(framework, 359, 230);
            Battle.Stick(framework, -1, 243);
            Battle.RunTo(framework, 249);
            LSEntity herb = Assert.Single(game.Main_EntityWorld.EntityCollection.DropedItems);
            Assert.Equal(41701, herb.TemplateID);
            Assert.Null(game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(hero.PlayerGUID));

            framework.InputCommand(Battle.Press(InputKeyDefine.F, 250));
            Battle.RunTo(framework, 251);
            Assert.IsType<LSEntityState_PickupItem>(hero.Behavior.StateMain.CurSubState);
            Assert.Equal("PickUp", hero.BehaviorData.CurActing.ActingName);
            Battle.RunTo(framework, 261);
            Assert.Empty(game.Main_EntityWorld.EntityCollection.DropedItems);
            Assert.Equal(41701, game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(hero.PlayerGUID).m_nItemID);

            Host.ClientDelegates.PressAutoFight(game);
            Battle.RunTo(framework, 262);
            Assert.True(hero.PlayerAutoFightComp.AutoFight);
            Assert.True(hero.AISystem.GetEnableAI());
        }

        /// <summary>
        /// The two combo steps of data/commands/hero_control.txt each take about 5% of the monster's HP: the herb it
        /// drops once it has lost 10% lies on the ground after the second step, before Q hits.
        /// </summary>
        [Fact]
        public void SmallHitsThatAddUpToTheHurtStageDropTheHerb()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            Battle.Stick(framework, 180, 20);
            Battle.Stick(framework, -1, 30);
            framework.InputCommand(Battle.Press(InputKeyDefine.Dodge, 40));
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 70));
            Battle.Stick(framework, 180, 115);
            Battle.Stick(framework, -1, 120);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 130));
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 150));

            Battle.RunTo(framework, 170);
            Assert.Equal(4486, Battle.Entity(game, 51702).Attribute.GetHp());
            LSEntity herb = Assert.Single(game.Main_EntityWorld.EntityCollection.DropedItems);
            Assert.Equal(41701, herb.TemplateID);
        }

        /// <summary>
        /// A hero running with the stick held (Move, which the first commit also names Run, LSES_MOVE_RUN, STATE_RUN and
        /// EST_Run) takes the keys: Attack uses the normal attack (its template lets it run, m_bRunningUse), Dodge rolls
        /// and Q uses its skill; after each the held stick runs it again. Switching auto fight off while the AI walks
        /// the hero ends that walk, so the stick moves it at once.
        /// </summary>
        [Fact]
        public void RunningHeroAttacksDodgesAndUsesQ()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            Battle.Stick(framework, 180, 20);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 25));
            framework.InputCommand(Battle.Press(InputKeyDefine.Dodge, 55));
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 75));

            Battle.RunTo(framework, 25);
            Assert.Equal("Attack_1701_1", hero.BehaviorData.CurActing.ActingName);
            Battle.RunTo(framework, 54);
            Assert.IsType<LSEntityState_Move>(hero.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 55);
            Assert.IsType<LSEntityState_Roll>(hero.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 75);
            Assert.Equal("Skill_01", hero.BehaviorData.CurActing.ActingName);
        }

        /// <summary>
        /// Auto fight switched off while its AI walks the hero (LSEntityState_MoveTo) ends that walk: the hero stands
        /// where it is and the stick moves it at once.
        /// </summary>
        [Fact]
        public void AutoFightOffEndsTheAIWalk()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            Battle.RunTo(framework, 5);
            Host.ClientDelegates.PressAutoFight(framework.game);
            Battle.RunTo(framework, 8);
            Assert.IsType<LSEntityState_MoveTo>(hero.Behavior.StateMain.CurSubState);

            Host.ClientDelegates.PressAutoFight(framework.game);
            Battle.RunTo(framework, 9);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);
            long stopped = hero.Transform.Pos.x;
            Battle.RunTo(framework, 15);
            Assert.Equal(stopped, hero.Transform.Pos.x);
            Battle.Stick(framework, 180, 16);
            Battle.RunTo(framework, 16);
            Assert.IsType<LSEntityState_Move>(hero.Behavior.StateMain.CurSubState);
        }

        /// <summary>
        /// A hero leaving by jumping down (BornAction.JumpDown; seed jump_down.xml gives it the jump down's speeds)
        /// goes to the jump-down state under its leave step, which hears its jump acting's ends: it takes off, dives through the ground and, out of sight, ends the
        /// leave, which puts the air lock back (the hero lands) and stands in Ready.
        /// </summary>
        [Fact]
        public void JumpDownLeaveRunsToItsEnd()
        {
            LSLocalFramework framework = Battle.Start(seedName: "jump_down");
            LSEntity hero = LeaveByJumpingDown(framework);

            Assert.IsType<LSEntityState_JumpDown>(hero.Behavior.StateEntrance.CurSubState.CurSubState);
            Assert.Equal("Jump", hero.BehaviorData.CurActing.ActingName);
            Assert.Equal("Act1", hero.BehaviorData.CurActing.CurSymbolName);
            Battle.RunTo(framework, 20);
            Assert.True(hero.Transform.Pos.y > 0, "the jump down did not take off");
            Battle.RunTo(framework, 80);
            Assert.Equal((int)LSEntityEntranceStateType.Ready, hero.Behavior.StateEntrance.CurSubState.StateID);
            Assert.False(hero.Transform.EnableAirLock);
            Assert.Equal(0, hero.Transform.Pos.y);
        }

        /// <summary>
        /// A hero without a "Jump" acting (hero 10001, seed jump_down_no_jump.xml) that leaves by jumping down has
        /// nothing to play: the jump-down step ends at once and the leave stands it in Ready.
        /// </summary>
        [Fact]
        public void JumpDownLeaveWithoutJumpActingEnds()
        {
            LSEntity hero = LeaveByJumpingDown(Battle.Start(seedName: "jump_down_no_jump"));

            Assert.Equal((int)LSEntityEntranceStateType.Ready, hero.Behavior.StateEntrance.CurSubState.StateID);
        }

        /// <summary>Sends the own hero on its leave by jumping down at frame 5 and runs to frame 7.</summary>
        private static LSEntity LeaveByJumpingDown(LSLocalFramework framework)
        {
            Battle.RunTo(framework, 5);
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            EntranceParam leave = new EntranceParam();
            leave.actBorn = BornAction.JumpDown;
            hero.Behavior.StateEntrance.GotoSubState((int)LSEntityEntranceStateType.HeroWaitLeave, leave);
            Battle.RunTo(framework, 7);
            return hero;
        }

        /// <summary>
        /// A hero that the jump's run lets off in the air and that lets the stick go stands in the air: Idle sends
        /// it to the in-air state, where it falls, and it stands in Idle once it lands.
        /// </summary>
        [Fact]
        public void HeroLetGoInTheAirFallsAndStands()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 70));
            Battle.Stick(framework, 180, 90);
            Battle.Stick(framework, -1, 94);

            Battle.RunTo(framework, 95);
            Assert.IsType<LSEntityState_InAir>(hero.Behavior.StateMain.CurSubState);
            Assert.True(hero.Transform.Pos.y > 0);
            Battle.RunTo(framework, 110);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);
            Assert.Equal(0, hero.Transform.Pos.y);
        }

        /// <summary>
        /// A logic command of type Set_Player_AI (no callback) turns the AI on only for robots (the hot setting
        /// IS_OPEN_PLAYER_AI is 0), and off for every player.
        /// </summary>
        [Fact]
        public void SetPlayerAICommandEnablesRobotsOnly()
        {
            LSLocalFramework framework = Battle.Start(seedName: "hero_control");
            LSGame game = framework.game;
            Battle.RunTo(framework, 5);
            LSEntity hero = game.Main_EntityWorld.EntitySelf;

            SendSetPlayerAI(game, true, 6);
            Battle.RunTo(framework, 6);
            Assert.False(hero.AISystem.GetEnableAI());

            hero.IsRobot = true;
            SendSetPlayerAI(game, true, 7);
            Battle.RunTo(framework, 7);
            Assert.True(hero.AISystem.GetEnableAI());

            SendSetPlayerAI(game, false, 8);
            Battle.RunTo(framework, 8);
            Assert.False(hero.AISystem.GetEnableAI());
        }

        private static void SendSetPlayerAI(LSGame game, bool enable, int frame)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.commandType = LogicCommandType.Set_Player_AI;
            cmd.args = new object[] { enable };
            cmd.ExecuteFrameIndex = frame;
            game.ProcessGameMsg<LogicCommand>(null, (int)eLOGICMSGDEF.LOCAL_COMMAND, cmd);
        }
    }
}
