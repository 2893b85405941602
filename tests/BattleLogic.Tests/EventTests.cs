using System;
using System.Collections.Generic;
using System.IO;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// A PvM copy's extra win and lose conditions count what the battle sends them, the fight clock runs out,
    /// and the score rises with hits, pick-ups and kills (the events copies 2601-2604).
    /// </summary>
    public class EventTests
    {
        /// <summary>
        /// The events stage's script (data/commands/events_stage.txt): the stage's scene tree gives the hero a
        /// buff whose battle condition raises its defence by 50; each use of the attack puts buff 326001 on the
        /// hero through the skill's battle condition, further uses add its layers, which the copy counts, as it
        /// counts the herbs picked up beside the stage's doors; the score is 5 for each of the five scored hits, 20 for each of the two herbs and 10 for the kill.
        /// </summary>
        [Fact]
        public void StageAndSkillActThroughBattleConditionsAndScoreRises()
        {
            LSLocalFramework framework = Battle.Start(seedName: "events_stage");
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(game, 10001);
            long defence = hero.Attribute.GetAttr(AttrID.role_normal_defence);

            Run(framework, "events_stage", 50);
            Assert.Equal(defence + 50, hero.Attribute.GetAttr(AttrID.role_normal_defence));
            Assert.Single(hero.BuffsCompData.GetBuffByBuffId(326001));
            Run(framework, "events_stage", 100);
            Assert.Equal(2, game.getCopyOverCondition().beHitBuff[326001]);
            // The copy counts the herb picked up at frame 69 and hands it on to the stage's doors.
            Assert.Equal(1, game.getCopyOverCondition().dictGetItem[42601]);
            Assert.Equal(1, game.CurCopy.lstPickItem[42601]);

            LSGame.GameOverResult result = Run(framework, "events_stage", 600);
            Assert.Equal(LSGame.GameOverResult.win, result);
            Assert.Equal(5 * 5 + 2 * 20 + 10, game.ScoreManager.GetPlayerGameScore(hero.PlayerGUID));
        }

        /// <summary>
        /// Each counter changes the Forest fight's result (a kill win at frame 258 otherwise): two hits taken lose
        /// it (BeHitNum), a herb picked up wins it (GetItemNum), a fight
        /// clock of 5 s loses it when it runs out (the clock starts through the message the ready state sends).
        /// </summary>
        [Theory]
        [InlineData("events_behit", LSGame.GameOverResult.lose, 91)]
        [InlineData("events_pick", LSGame.GameOverResult.win, 69)]
        [InlineData("events_timeout", LSGame.GameOverResult.lose, 150)]
        public void ConditionCountChangesTheResult(string seed, LSGame.GameOverResult expected, int decidedAt)
        {
            LSLocalFramework framework = Battle.Start(seedName: seed);
            LSGame game = framework.game;
            int decided = 0;
            game.GameMessenger.AddListener(DgMsgID.DGMSG_CopyConditionEnabled, () => decided = game.GameModel.CurFrameIndex);
            game.GameDelegate.OnGameOver += r => decided = decided == 0 ? game.GameModel.CurFrameIndex : decided;

            LSGame.GameOverResult result = Run(framework, "forest", 400);

            Assert.Equal(expected, result);
            Assert.Equal(decidedAt, decided);
            Assert.True(Battle.Entity(game, seed == "events_pick" ? 52601 : 20001).Attribute.IsAlive, "the monster was killed");
        }

        /// <summary>
        /// A buff added again while it lasts adds a layer, which the copy counts for the own hero (BuffLayerNum);
        /// a monster's layers do not count.
        /// </summary>
        [Fact]
        public void BuffLayersOfTheOwnHeroAreCounted()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            hero.BuffSystem.AddBuffSelf(326001);
            monster.BuffSystem.AddBuffSelf(326001);
            Battle.RunTo(framework, 3);
            hero.BuffSystem.AddBuffSelf(326001);
            hero.BuffSystem.AddBuffSelf(326001);
            monster.BuffSystem.AddBuffSelf(326001);
            Battle.RunTo(framework, 5);

            Assert.Equal(2, framework.game.getCopyOverCondition().beHitBuff[326001]);
        }

        /// <summary>
        /// A kill counts for the kill conditions: the Forest copy given a lose condition naming the monster's
        /// template (KillTargetMonsterNum) or its net id (killAllTargetMonsters), parsed as the copy parses its
        /// table, is lost by the kill that wins it otherwise.
        /// </summary>
        [Theory]
        [InlineData("5;20001;1")]
        [InlineData("1;100001")]
        public void KillConditionsCountTheKill(string loseCondition)
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSCopyOverCondition over = framework.game.getCopyOverCondition();
            CopyTargetCondition target = new CopyTargetCondition();
            CopyExtraCond condition = CopyExtraCondFactory.CreateCopyExtraCond(framework.game, int.Parse(loseCondition.Split(';')[0]));
            condition.ParseCondition(loseCondition);
            target.AddCondition(condition);
            over.lstCopyExtraLoseCond.Add(target);
            over.allLoseConditionType.Add((CopyExtraConditonType)condition.copyType);

            Assert.Equal(LSGame.GameOverResult.lose, Run(framework, "forest", 400));
            Assert.False(Battle.Entity(framework.game, 20001).Attribute.IsAlive, "the monster lives");
        }

        /// <summary>
        /// The events stage's script: the hero's first attack hits the pit, which one hit activates; once its hit
        /// acting ends the pit reports itself active and the PitActive event completes (frame 23). Then the hero
        /// walks to the crate and pushes it (F2) toward -x past its push limit (3000): the push's end reports the
        /// crate pushed and the BrokenComplete event completes (frame 53), both well before their 8 s limit.
        /// </summary>
        [Fact]
        public void PitAndCrateEventsCompleteFromThePitAndTheCrate()
        {
            LSLocalFramework framework = Battle.Start(seedName: "events_stage");
            LSGameEventManager events = framework.game.GameEventManager;

            Run(framework, "events_stage", 22);
            Assert.False(events.CheckEventComplete(2601), "the pit's event completed before its hit acting ended");
            Run(framework, "events_stage", 23);
            Assert.True(events.CheckEventComplete(2601), "the hit pit did not complete its event");
            Assert.False(events.CheckEventComplete(2602));

            Run(framework, "events_stage", 60);
            Assert.True(events.CheckEventComplete(2602), "the pushed crate did not complete its event");
            LSEntity crate = framework.game.Main_EntityWorld.EntityManager.GetEntity(260413, LSEntityKind.BrokenItem);
            Assert.InRange(crate.Transform.Pos.x, -20500, -20000);
            Assert.False(events.CheckEventFailure(2601) || events.CheckEventFailure(2602));
        }

        /// <summary>
        /// A trace that locks on pits (a missile's m_emTraceLockType Pit) finds, of the events stage's monster, pit
        /// and crate, the pit alone.
        /// </summary>
        [Fact]
        public void PitTraceFindsThePitAlone()
        {
            LSLocalFramework framework = Battle.Start(seedName: "events_stage");
            Battle.RunTo(framework, 2);
            LSEntityWorld world = framework.game.Main_EntityWorld;
            List<LSEntity> found = new List<LSEntity>();

            Assert.True(world.EntitySeekHelper.TraceEntity(world.EntitySelf, found, eTraceType.NearFirst, eTraceLockType.Pit, 0, 3));
            Assert.Equal(new long[] { 260412 }, found.ConvertAll(e => e.BuddyID));
        }

        /// <summary>
        /// A push the hero gives up (it turns toward +x, away from the crate) reports the crate not pushed: the
        /// crate's event stays open and fails at its 8 s limit.
        /// </summary>
        [Fact]
        public void GivenUpPushLeavesTheCrateEventToFail()
        {
            LSLocalFramework framework = Battle.Start(seedName: "events_stage");
            LSGameEventManager events = framework.game.GameEventManager;
            Run(framework, "events_stage", 45);
            Battle.Stick(framework, 180, 46);

            Run(framework, "events_stage", 239);
            Assert.False(events.CheckEventComplete(2602) || events.CheckEventFailure(2602));
            Run(framework, "events_stage", 240);
            Assert.True(events.CheckEventFailure(2602), "the crate's event did not fail at its limit");
            Assert.False(events.CheckEventComplete(2602));
        }

        /// <summary>The push key as the host sends it: a keyboard key, which no input event sends.</summary>
        private static Command PushKey(int frame)
        {
            Command cmd = new Command();
            cmd.type = (uint)EntityActorCommandType.KEYBOARD_EVENT;
            cmd.input = (ushort)InputKeyDefine.F2;
            cmd.ExecuteFrameIndex = frame;
            return cmd;
        }

        /// <summary>
        /// Runs a shipped command script (data/commands/&lt;name&gt;.txt) as the host does, until the frame or the
        /// game's end, and gives the result.
        /// </summary>
        private static LSGame.GameOverResult Run(LSLocalFramework framework, string script, int frame)
        {
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            framework.game.GameDelegate.OnGameOver += r => result = r;
            foreach (string raw in File.ReadAllLines(Path.Combine(Battle.DataDir, "commands", script + ".txt")))
            {
                string[] parts = raw.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2 || raw.StartsWith("#") || int.Parse(parts[0]) <= framework.game.GameModel.CurFrameIndex || int.Parse(parts[0]) > frame)
                    continue;
                RunUntil(framework, int.Parse(parts[0]) - 1, ref result);
                int at = int.Parse(parts[0]);
                if (parts[1] == "IV_JOYSTICK_RIGHT" || parts[1] == "IV_JOYSTICK_LEFT" || parts[1] == "None")
                    Battle.Stick(framework, (short)(parts[1] == "None" ? -1 : parts[1] == "IV_JOYSTICK_LEFT" ? 359 : 180), at);
                else if (parts[1] == "F2")
                    framework.InputCommand(PushKey(at));
                else
                    framework.InputCommand(Battle.Press(Enum.Parse<InputKeyDefine>(parts[1]), at));
            }
            RunUntil(framework, frame, ref result);
            return result;
        }

        private static void RunUntil(LSLocalFramework framework, int frame, ref LSGame.GameOverResult result)
        {
            for (int i = 0; framework.game.GameModel.CurFrameIndex < frame && i < frame + 1000 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }
        }
    }
}
