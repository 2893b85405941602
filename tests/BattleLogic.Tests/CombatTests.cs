using System.Collections.Generic;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// Hit reactions, cool-downs and revive on the shipped seeds reactions.xml, cooldown.xml, team_revive.xml,
    /// team_revive_self.xml and moba_revive.xml, with the inputs of their command scripts.
    /// </summary>
    public class CombatTests
    {
        /// <summary>
        /// The hero hits the monster with Throw, Lay, SmashDown, GroundBounce and BackSpecial and the monster hits the
        /// hero with the same (a monster has no owner, so its GroundBounce hit is the four-entry one): each runs on
        /// its state, lies down, stands up and is back in Idle, and the Lay hit slides to a stop. SmashDown hit on the
        /// ground plays its ground stage, and Idle after BackSpecial plays its idle acting.
        /// </summary>
        [Fact]
        public void ReactionsRunOnHeroAndMonsterAndReturnToIdle()
        {
            LSLocalFramework framework = Battle.Start(seedName: "reactions");
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            LSEntity monster = Battle.Entity(game, 51802);
            PressReactionsScript(framework);
            Battle.Stick(framework, 180, 690);
            Battle.Stick(framework, -1, 706);

            List<string> heroSeen = new List<string>();
            List<string> monsterSeen = new List<string>();
            long layHitX = 0, layIdleX = 0;
            for (int frame = 2; frame <= 900; frame++)
            {
                Battle.RunTo(framework, frame);
                Record(heroSeen, hero);
                Record(monsterSeen, monster);
                if (frame == 149)
                    layHitX = monster.Transform.Pos.x;
                if (frame == 175)
                    layIdleX = monster.Transform.Pos.x;
                // SmashDown hit on the ground keeps its ground stage, and the Idle after BackSpecial its acting.
                if (frame == 195)
                    Assert.Equal("Smash_02", monster.BehaviorData.CurActing.CurSymbolName);
                if (frame == 353 || frame == 835)
                    Assert.False((frame == 353 ? monster : hero).BehaviorData.CurActing.IsFinish, "Idle without its acting at " + frame);
            }

            string[] expected =
            {
                "Idle",
                "LSEntityStateBeAttack_Throw", "LSEntityStateBeAttack_Lay", "LSEntityState_StandUp", "Idle",
                "LSEntityStateBeAttack_Lay", "LSEntityState_StandUp", "Idle",
                "LSEntityStateBeAttack_SmashDown", "LSEntityStateBeAttack_Lay", "LSEntityState_StandUp", "Idle",
                "LSEntityStateBeAttack_GroundBounce", "LSEntityStateBeAttack_Lay", "LSEntityState_StandUp", "Idle",
                "LSEntityStateBeAttack_BackSpecial", "Idle",
            };
            Assert.Equal(expected, monsterSeen);
            Assert.Equal(expected, heroSeen);
            Assert.True(layIdleX - layHitX < 5000, "the Lay hit slid on from " + layHitX + " to " + layIdleX);
        }

        /// <summary>
        /// An attack box is tested where its acting puts it on that frame: the entering hero faces away from the
        /// monster (-x), so its E misses; turned to it by one step, its E and then its R from the same spot, neither
        /// entity moved between them, both hit.
        /// </summary>
        [Fact]
        public void AttackHitsWhereItsActingPutsTheBox()
        {
            LSLocalFramework framework = Battle.Start(seedName: "reactions");
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 51802);
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 20));
            Battle.Stick(framework, 180, 100);
            Battle.Stick(framework, -1, 101);
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 110));
            framework.InputCommand(Battle.Press(InputKeyDefine.R, 290));
            Battle.RunTo(framework, 100);
            Assert.Equal(50000, monster.Attribute.GetHp());
            Battle.RunTo(framework, 280);
            Assert.Equal(49743, monster.Attribute.GetHp());
            Battle.RunTo(framework, 320);
            Assert.Equal(49486, monster.Attribute.GetHp());
        }

        /// <summary>
        /// The normal attack (sort 0) rests its own 3 s after each use, so presses 30 frames apart hit every third; the
        /// escape skill (sort 25, the virtual escape key) instead starts the team's escape cool-down, its level row's
        /// m_nCD times the frame rate.
        /// </summary>
        [Fact]
        public void NormalAttackWaitsItsCoolDownAndEscapeSkillSharesItsOwn()
        {
            LSLocalFramework framework = Battle.Start(seedName: "cooldown");
            Battle.RunTo(framework, 1);
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            LSEntity monster = Battle.Entity(framework.game, 51802);
            Battle.Stick(framework, 180, 10);
            Battle.Stick(framework, -1, 11);
            foreach (int frame in new[] { 20, 50, 80, 110 })
                framework.InputCommand(Battle.Press(InputKeyDefine.Attack, frame));
            Battle.RunTo(framework, 100);
            Assert.Equal(49743, monster.Attribute.GetHp());
            Battle.RunTo(framework, 140);
            Assert.Equal(49486, monster.Attribute.GetHp());

            Assert.True(hero.LsSkill.RequestUseSkill(118007));
            Assert.Equal(5 * LSDefine.LS_FRAME_RATE, hero.LsSkill.GetSkill(118007).GetCurrCoolDownTime());
        }

        /// <summary>
        /// The hero's vanish reaction (sub-state BeAttack), taken as the monster's Lay hits it (frame 561), ends with
        /// the hit acting (12 frames) and stands the hero in Idle; taken again in Idle, the monster's next hit
        /// (SmashDown at 640) leaves it for the hit's own state.
        /// </summary>
        [Fact]
        public void VanishReactionEndsWithItsActingAndLeavesForANewHit()
        {
            LSLocalFramework framework = Battle.Start(seedName: "reactions");
            Battle.RunTo(framework, 1);
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            PressReactionsScript(framework);

            Battle.RunTo(framework, 561);
            Assert.IsType<LSEntityStateBeAttack_Lay>(hero.Behavior.StateMain.CurSubState);
            hero.Behavior.GotoSubState(LSEntityStateType.BeAttack);
            Assert.IsType<LSEntityState_BeAttackDisappear>(hero.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 600);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);

            Battle.RunTo(framework, 630);
            hero.Behavior.GotoSubState(LSEntityStateType.BeAttack);
            Battle.RunTo(framework, 641);
            Assert.IsType<LSEntityStateBeAttack_SmashDown>(hero.Behavior.StateMain.CurSubState);
        }

        /// <summary>The F6 key (revive a team mate) pressed on the keyboard at the frame.</summary>
        private static Command KeyboardF6(int frame)
        {
            Command f6 = new Command();
            f6.type = (uint)EntityActorCommandType.KEYBOARD_EVENT;
            f6.input = (ushort)InputKeyDefine.F6;
            f6.isKeyPress = true;
            f6.ExecuteFrameIndex = frame;
            return f6;
        }

        /// <summary>The hero's keys of data/commands/reactions.txt up to frame 566.</summary>
        private static void PressReactionsScript(LSLocalFramework framework)
        {
            Battle.Stick(framework, 180, 10);
            Battle.Stick(framework, -1, 11);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 20));
            Battle.Stick(framework, 180, 100);
            Battle.Stick(framework, -1, 134);
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 140));
            framework.InputCommand(Battle.Press(InputKeyDefine.W, 180));
            Battle.Stick(framework, 180, 232);
            Battle.Stick(framework, -1, 246);
            framework.InputCommand(Battle.Press(InputKeyDefine.E, 250));
            framework.InputCommand(Battle.Press(InputKeyDefine.R, 330));
            Battle.Stick(framework, 180, 530);
            Battle.Stick(framework, -1, 566);
        }

        /// <summary>Records the entity's reaction states and Idle, each once while it lasts (other states are left out).</summary>
        private static void Record(List<string> seen, LSEntity entity)
        {
            LSState state = entity.Behavior.StateMain.CurSubState;
            string name = state is LSEntityState_Idle ? "Idle"
                : state is LSEntityState_BaseBeAttack || state is LSEntityState_StandUp ? state.GetType().Name : null;
            if (name != null && (seen.Count == 0 || seen[seen.Count - 1] != name))
                seen.Add(name);
        }

        /// <summary>
        /// In the team copy the team mate killed waits in the revive sub-state 52, and the own hero's F6 beside its
        /// soul revives it (the command reaches the rescuer with the mate's seat) with 30% of its maximum HP; both
        /// stand in Idle after the revive, back in play (the mate walks and attacks on its seat's commands); a
        /// fallen own hero nobody helps gets the paid revive's countdown, and its revive button stands it up in Idle
        /// with full HP where its team mate stands; in the moba copy the hero killed is revived by its revive component after the countdown, with full HP, at its
        /// camp's birth point.
        /// </summary>
        [Fact]
        public void KilledHeroIsRevivedByTeamMateOrCountdown()
        {
            LSLocalFramework framework = Battle.Start(seedName: "team_revive");
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            LSEntity mate = game.Main_EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams(1).CurEntity;
            Battle.Stick(framework, 180, 240);
            Battle.Stick(framework, -1, 268);
            framework.InputCommand(KeyboardF6(275));

            Battle.RunTo(framework, 270);
            Assert.IsType<LSEntityState_WaitRevive>(mate.Behavior.StateMain.CurSubState);
            Assert.Equal((int)LSEntityStateType.Dead_DelayRevive, mate.Behavior.StateMain.CurSubState.StateID);
            Battle.RunTo(framework, 300);
            Assert.IsType<LSEntityState_ReviveTeamMate>(game.Main_EntityWorld.EntitySelf.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 400);
            Assert.True(mate.Attribute.IsAlive);
            Assert.Equal(mate.Attribute.GetMaxHP() * 30 / 100, mate.Attribute.GetHp());
            Assert.IsType<LSEntityState_Idle>(mate.Behavior.StateMain.CurSubState);
            Assert.IsType<LSEntityState_Idle>(game.Main_EntityWorld.EntitySelf.Behavior.StateMain.CurSubState);
            game.Main_EntityWorld.CommandManager.InputCommand(Battle.Joystick(180, 401), 1);
            Battle.RunTo(framework, 401);
            Assert.IsType<LSEntityState_Move>(mate.Behavior.StateMain.CurSubState);
            game.Main_EntityWorld.CommandManager.InputCommand(Battle.Press(InputKeyDefine.Attack, 402), 1);
            Battle.RunTo(framework, 402);
            Assert.IsType<LSEntityState_Skill>(mate.Behavior.StateMain.CurSubState);

            framework = Battle.Start(seedName: "team_revive_self");
            game = framework.game;
            LSEntity self = game.Main_EntityWorld.EntitySelf;
            Battle.RunTo(framework, 559);
            Assert.Equal(LSTeamReviveComp.State.eGoldReviveDoing, self.TeamReviveComp.compState);
            Host.ClientDelegates.PressTeamRevive(game, false);
            Battle.RunTo(framework, 561);
            Assert.IsType<LSEntityState_PlayerRevive>(self.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 600);
            Assert.IsType<LSEntityState_Idle>(self.Behavior.StateMain.CurSubState);
            Assert.Equal(self.Attribute.GetMaxHP(), self.Attribute.GetHp());
            Assert.Equal(-20000, self.Transform.Pos.x);

            framework = Battle.Start(seedName: "moba_revive");
            Battle.RunTo(framework, 100);
            LSEntity hero = framework.game.Main_EntityWorld.EntitySelf;
            Assert.False(hero.Attribute.IsAlive);
            Battle.RunTo(framework, 200);
            Assert.True(hero.Attribute.IsAlive);
            Assert.Equal(hero.Attribute.GetMaxHP(), hero.Attribute.GetHp());
            Assert.Equal(-30000, hero.Transform.Pos.x);
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.CurSubState);
        }

        /// <summary>
        /// The rescuer's path command runs the hero to the team mate's soul, and its F6 there (the start command
        /// that follows the path) revives the mate.
        /// </summary>
        [Fact]
        public void TeamMateIsRevivedByF6AfterThePathToIt()
        {
            LSLocalFramework framework = Battle.Start(seedName: "team_revive");
            LSGame game = framework.game;
            Battle.RunTo(framework, 240);
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            LSEntity mate = game.Main_EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams(1).CurEntity;
            hero.TeamReviveComp.OnSendReviveFindPath(mate);
            framework.InputCommand(KeyboardF6(275));

            Battle.RunTo(framework, 274);
            Assert.Equal(mate.Transform.Pos.x, hero.Transform.Pos.x);
            Battle.RunTo(framework, 300);
            Assert.IsType<LSEntityState_ReviveTeamMate>(hero.Behavior.StateMain.CurSubState);
            Battle.RunTo(framework, 400);
            Assert.True(mate.Attribute.IsAlive);
            Assert.Equal(mate.Attribute.GetMaxHP() * 30 / 100, mate.Attribute.GetHp());
        }

        /// <summary>
        /// The revive panel's buttons pressed before the panel shows (the fallen own hero's soul waits for its team mate's
        /// help) do nothing: the hero stays down and the paid revive counts down when its time comes.
        /// </summary>
        [Fact]
        public void ReviveButtonsPressedBeforeThePanelShowsDoNothing()
        {
            LSLocalFramework framework = Battle.Start(seedName: "team_revive_self");
            LSEntity self = framework.game.Main_EntityWorld.EntitySelf;
            Battle.RunTo(framework, 300);
            Host.ClientDelegates.PressTeamRevive(framework.game, false);
            Host.ClientDelegates.PressTeamRevive(framework.game, true);
            Battle.RunTo(framework, 559);
            Assert.False(self.Attribute.IsAlive);
            Assert.Equal(LSTeamReviveComp.State.eGoldReviveDoing, self.TeamReviveComp.compState);
        }
    }
}
