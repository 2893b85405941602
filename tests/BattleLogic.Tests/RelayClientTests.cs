using System;
using System.IO;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The battle run as the relay client does (framework type 1): prediction, rollback and the game's log files.</summary>
    public class RelayClientTests
    {
        /// <summary>The frames of the shipped script's keys: the attack key, and Q on frame 120.</summary>
        private static readonly int[] KeyFrames = { 60, 90, 120, 160, 190, 220, 250 };

        private class Outcome
        {
            public LSGame.GameOverResult result = LSGame.GameOverResult.none;
            public int overFrame;
            public long heroHp;
            public int rollbacks;
        }

        /// <summary>
        /// Plays the keys, each handed over before the frame it is due on runs: on the main world's
        /// frame for the local framework, on the relay's next frame for the relay client.
        /// </summary>
        private static Outcome Fight(LSLocalFramework framework, net.LocalRelay<Command> relay)
        {
            Outcome outcome = new Outcome();
            LSGame game = framework.game;
            game.GameDelegate.OnGameOver += r => { outcome.result = r; outcome.overFrame = game.GameModel.CurFrameIndex; };
            game.GameMessenger.AddListener<LSEntityWorld>(DgMsgID.PredictCreateEnd, world => outcome.rollbacks++);
            int next = 0;
            for (int i = 0; i < 800 && outcome.result == LSGame.GameOverResult.none; i++)
            {
                int sendFrame = relay != null ? relay.ClosedFrame : game.GameModel.CurFrameIndex;
                if (next < KeyFrames.Length && KeyFrames[next] == sendFrame + 1)
                {
                    framework.InputCommand(Battle.Press(KeyFrames[next] == 120 ? InputKeyDefine.Q : InputKeyDefine.Attack, KeyFrames[next]));
                    next++;
                }
                framework.Update();
                framework.LateUpdate();
            }
            outcome.heroHp = Battle.Entity(game, 10001).Attribute.GetHp();
            return outcome;
        }

        /// <summary>
        /// The relay client's battle, its commands 4 frames late, is won on the same frame with the
        /// same hero HP as the local one, rolls back, and writes its lag record and the rollback
        /// lines of the predict log into the log folder.
        /// </summary>
        [Fact]
        public void RelayClientWinsAsThePlainRunAndLogs()
        {
            Outcome plain = Fight(Battle.Start(), null);

            InLogFolder(logs =>
            {
                LoggerConfig.FileBasePath = logs;
                GameLogManager.canLogBySever = true;
                net.LocalRelay<Command> relay = new net.LocalRelay<Command>(4);
                LSLocalFramework framework = Battle.Start(frameworkFor: game => new LSRelayFramework(game, relay));
                Assert.Equal((int)LS_FRAMEWORK_TYPE.LFT_RELAY, framework.game.GameModel.CurFrameworkType);
                Outcome relayed = Fight(framework, relay);

                Assert.Equal(LSGame.GameOverResult.win, plain.result);
                Assert.Equal(plain.result, relayed.result);
                Assert.Equal(plain.overFrame, relayed.overFrame);
                Assert.Equal(plain.heroHp, relayed.heroHp);
                Assert.True(relayed.rollbacks > 0, "the predict world was never rolled back");

                string lagRecord = File.ReadAllText(Directory.GetFiles(logs, "lagrecord_*.log", SearchOption.AllDirectories)[0]);
                Assert.Contains("[start game]", lagRecord);
                Assert.Contains("[game over]", lagRecord);
                Assert.Contains("执行回滚", File.ReadAllText(Directory.GetFiles(logs, "main_state_*.log", SearchOption.AllDirectories)[0]));
            });
        }

        /// <summary>
        /// Runs a test with a new log folder, then puts the logger back (no logging as the server would, its earlier
        /// base path) and deletes the folder.
        /// </summary>
        private static void InLogFolder(Action<string> test)
        {
            string logs = Path.Combine(Path.GetTempPath(), "relay-logs-" + Guid.NewGuid().ToString("N"));
            string basePath = LoggerConfig.FileBasePath;
            try
            {
                test(logs);
            }
            finally
            {
                GameLogManager.canLogBySever = false;
                LoggerConfig.FileBasePath = basePath;
                if (Directory.Exists(logs))
                    Directory.Delete(logs, true);
            }
        }

        /// <summary>
        /// A missile that hit and is gone (back in the entity pool) is still held by its launcher's
        /// list; the rollbacks after it, once the next missile (Q) flies, skip it, and the relay
        /// client's dummy has the local run's HP.
        /// </summary>
        [Fact]
        public void RollbacksAfterAMissileIsGoneSkipIt()
        {
            long[] hp = new long[2];
            int rollbacks = 0;
            for (int run = 0; run < 2; run++)
            {
                net.LocalRelay<Command> relay = run == 0 ? null : new net.LocalRelay<Command>(4);
                LSLocalFramework framework = relay == null ? Battle.Start(seedName: "missiles")
                    : Battle.Start(seedName: "missiles", frameworkFor: game => new LSRelayFramework(game, relay));
                LSGame game = framework.game;
                game.GameMessenger.AddListener<LSEntityWorld>(DgMsgID.PredictCreateEnd, world => { if (game.GameModel.CurFrameIndex > 70) rollbacks++; });
                for (int i = 0; i < 200 && game.GameModel.CurFrameIndex < 100; i++)
                {
                    // A step right (10-14) turns the hero to the dummy; W, the straight missile, on frame 30 (it hits the
                    // dummy on 41 and is gone on 42), Q on 70.
                    int next = (relay != null ? relay.ClosedFrame : game.GameModel.CurFrameIndex) + 1;
                    if (next == 10 || next == 14)
                        framework.InputCommand(Battle.Joystick((short)(next == 10 ? 180 : -1), next));
                    if (next == 30 || next == 70)
                        framework.InputCommand(Battle.Press(next == 30 ? InputKeyDefine.W : InputKeyDefine.Q, next));
                    framework.Update();
                    framework.LateUpdate();
                }
                hp[run] = Battle.Entity(game, 52101).Attribute.GetHp();
            }
            Assert.True(hp[0] < 20000, "the missile did not hit");
            Assert.Equal(hp[0], hp[1]);
            Assert.True(rollbacks > 0, "no rollback once Q flew");
        }

        /// <summary>
        /// With the game's switch in the log folder (libLockstep/config.xml) the relay client's
        /// predict world frame dumps print W's missile hit, also once a rollback has copied the hit
        /// after the missile went back to the pool (its attacker gone), and the run goes on.
        /// </summary>
        [Fact]
        public void RelayClientFrameDumpsAMissileHit()
        {
            InLogFolder(logs =>
            {
                Directory.CreateDirectory(Path.Combine(logs, "libLockstep"));
                File.WriteAllText(Path.Combine(logs, "libLockstep", "config.xml"), "<?xml version=\"1.0\"?><Config><Debug enable=\"true\"/></Config>");
                Assert.Contains("---- result at frame 60 ----", Battle.RunHost("missiles", "60", "--relay", "4", "--logs", logs));
                string dump = File.ReadAllText(Directory.GetFiles(logs, "loglockstep_predict_1_*.log", SearchOption.AllDirectories)[0]);
                Assert.Contains("attackerBuddyID:-1 attackerTplID:30001 targetBuddyID:100001", dump);
                Assert.Contains("attackerBuddyID:null attackerTplID:null targetBuddyID:100001", dump);
            });
        }

        /// <summary>
        /// The jump-down copy through the host, plain and as the relay client (4 frames late): the predict
        /// world is rolled back onto the main world after the hero has left by the door's jump down into
        /// stage 17022, and the main world wins there on the plain run's frame with its HP.
        /// </summary>
        [Fact]
        public void RelayClientWinsAcrossAStageChangeAsThePlainRun()
        {
            string plain = Battle.RunHost("jump_down"), relayed = Battle.RunHost("jump_down", "--relay", "4");
            int change = relayed.IndexOf("stage 17022 part 1", StringComparison.Ordinal);
            Assert.True(change > 0 && relayed.IndexOf("rollback: predict world back", change, StringComparison.Ordinal) > 0, "no rollback after the stage change");
            Assert.Contains("game over: True, result: win", plain);
            Assert.Equal(Result(plain), Result(relayed));
        }

        /// <summary>
        /// A rollback carries the camp's unite pair into the predict world: seat 1's main skill, cast in the main
        /// world, ends in the overwritten predict world finding its partner there, and the ends free that pair.
        /// </summary>
        [Fact]
        public void RollbackCarriesTheCampUnitePair()
        {
            LSLocalFramework framework = Battle.Start(true, seedName: "skills_camp_unite");
            Battle.RunTo(framework, 1);
            LSGame game = framework.game;
            LSEntity hero = Battle.Entity(game, 52001), mate = Battle.Entity(game, 52003);
            game.Main_EntityWorld.CampUniteSkillManager[(eCampKind)hero.Camp].ReqUniteSkill(mate);
            Battle.RunTo(framework, 16);
            game.Main_EntityWorld.CampUniteSkillManager[(eCampKind)hero.Camp].ReqUniteSkill(hero);
            game.DoRollback_Overwrite(false);
            LSUniteSkillManager predicted = game.Predict_EntityWorld.CampUniteSkillManager[(eCampKind)hero.Camp];
            LSEntity predictedMate = game.Predict_EntityWorld.EntityManager.GetEntity(52003);
            Assert.Same(predictedMate, predicted.m_UseMainSkillPlayer);
            Battle.RunTo(framework, 60);
            Assert.Null(predicted.m_UseMainSkillPlayer);
            Assert.Equal(LSEntityStateType.Idle, predictedMate.Behavior.StateMain.GetCurrentChildStateID());
        }

        /// <summary>
        /// The relay client (4 frames late) picks up the herb of hero_control.txt with F: the predict world's pick-up,
        /// run again after each rollback, adds nothing to the game's copy items, so the hero holds it once.
        /// </summary>
        [Fact]
        public void RollbacksCountAPickedUpItemOnce()
        {
            net.LocalRelay<Command> relay = new net.LocalRelay<Command>(4);
            LSLocalFramework framework = Battle.Start(seedName: "hero_control", frameworkFor: game => new LSRelayFramework(game, relay));
            LSGame game = framework.game;
            Command[] keys = { Battle.Joystick(180, 20), Battle.Joystick(-1, 30), Battle.Press(InputKeyDefine.Dodge, 40),
                Battle.Press(InputKeyDefine.E, 70), Battle.Joystick(180, 115), Battle.Joystick(-1, 120), Battle.Press(InputKeyDefine.Attack, 130),
                Battle.Press(InputKeyDefine.Attack, 150), Battle.Press(InputKeyDefine.Q, 190), Battle.Joystick(359, 230),
                Battle.Joystick(-1, 243), Battle.Press(InputKeyDefine.F, 250) };
            for (int i = 0, next = 0; game.GameModel.CurFrameIndex < 262 && i < 400; i++)
            {
                if (next < keys.Length && keys[next].ExecuteFrameIndex == relay.ClosedFrame + 1)
                {
                    if (keys[next].isKeyPress)
                        framework.InputCommand(keys[next]);
                    else
                        Battle.Stick(framework, keys[next].moveAngle, keys[next].ExecuteFrameIndex);
                    next++;
                }
                framework.Update();
                framework.LateUpdate();
            }
            Assert.Empty(game.Main_EntityWorld.EntityCollection.DropedItems);
            BattleCopyItem herb = game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(game.Main_EntityWorld.EntitySelf.PlayerGUID);
            Assert.Equal(41701, herb.m_nItemID);
            Assert.Equal(1, herb.pCount);
        }

        /// <summary>The host's closing lines: the frame, each entity's HP and the result.</summary>
        private static string Result(string output)
        {
            int at = output.IndexOf("---- result", StringComparison.Ordinal);
            return output.Substring(at, output.IndexOf("---- sent", at, StringComparison.Ordinal) - at);
        }

        /// <summary>
        /// The predict world's monster dying (its three-argument death message) ends nothing: the
        /// copy does not count it and the game goes on; the main world's monster dying wins.
        /// </summary>
        [Fact]
        public void OnlyTheMainWorldsKillWinsTheGame()
        {
            LSLocalFramework framework = Battle.Start(true);
            LSGame game = framework.game;
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => result = r;
            Battle.RunTo(framework, 5);
            LSEntity monster = Battle.Entity(game, 20001);
            LSEntity predicted = monster.MirrorEntity;
            Assert.True(predicted != null && predicted.EntityWorld == game.Predict_EntityWorld, "the monster has no copy in the predict world");

            predicted.Attribute.SetCurHp(0);
            predicted.Behavior.DoDead(DeadType.Normal);
            Battle.RunTo(framework, 200);
            Assert.Equal(LSGame.GameOverResult.none, result);
            Assert.True(monster.Attribute.IsAlive, "the main world's monster died");

            monster.Attribute.SetCurHp(0);
            monster.Behavior.DoDead(DeadType.Normal);
            for (int i = 0; i < 400 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }
            Assert.Equal(LSGame.GameOverResult.win, result);
        }
    }
}
