using System;
using System.IO;
using AbstractVisual;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The PvP-family modes run from a shipped seed and command script as the host runs them (the
    /// client's mode container, Host.LSDelegateContainer_Pvp, hooked to the game delegate and
    /// connected to the battle server stand-in) from entry through the ready countdown and the fight
    /// to the result their judge decides.
    /// </summary>
    public class PvpModeTests : IDisposable
    {
        private LSGame game;
        private LSGame.GameOverResult result;

        public void Dispose()
        {
            RpcNet.Instance.Disconnect();
        }

        /// <summary>
        /// Starts data/seeds/&lt;name&gt;.xml with the client's mode container and runs it, pressing
        /// data/commands/&lt;name&gt;.txt's keys on their frames, until the game is over or the limit.
        /// </summary>
        private void Run(string name, int frameLimit = 1500)
        {
            protocol.BattleSeedData serverSeed = Battle.ServerSeed(name);
            DataLayer.DataPath = Battle.DataDir;
            LSBattleSeedData seed = LSBattleHelper.ConstructBattleSeed(serverSeed);
            UnityEngine.Time.deltaTime = (float)libLockstep.Config.FRAME_TIME;
            LSClassFactory.Instance = new Host.HostClassFactory();
            game = new LSGame();
            game.BattleSeedData = seed;
            game.gameLogManager = new GameLogManager(game);
            game.GuideManager = new LSGuideManager(game);
            game.InitGameDelegate((CopyAndSceneType)seed.type);
            Host.LSDelegateContainer_Pvp.Attach(game, serverSeed);
            game.Init();
            result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => result = r;
            LSLocalFramework framework = new LSLocalFramework(game);
            game.lsFramework = framework;
            framework.Init(seed);
            foreach (string line in File.ReadAllLines(Path.Combine(Battle.DataDir, "commands", name + ".txt")))
            {
                string[] parts = line.Split(' ');
                if (line.StartsWith("#") || parts.Length != 2)
                    continue;
                int frame = int.Parse(parts[0]);
                if (parts[1] == "Attack")
                    framework.InputCommand(Battle.Press(InputKeyDefine.Attack, frame));
                else
                    framework.InputCommand(Battle.Joystick((short)(parts[1] == "None" ? -1 : 180), frame));
            }
            for (int i = 0; result == LSGame.GameOverResult.none && game.GameModel.CurFrameIndex < frameLimit && i < 2 * frameLimit; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }
        }

        private sFightResult Verdict
        {
            get { return game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult(); }
        }

        /// <summary>
        /// PvP: the robot's death is judged an ally win; the client reports it and the battle server's
        /// score notice (a win, built from that report) ends the match won.
        /// </summary>
        [Fact]
        public void PvpKillIsJudgedAndReportedToAWin()
        {
            Run("pvp");
            Assert.Equal(LSGame.GameOverResult.win, result);
            Assert.Equal(eResultReason.eResultReason_EntityDead, Verdict.reson);
            Assert.True(Verdict.allyWin && Verdict.allOver);
            Assert.Equal(2, Verdict.loser.BuddyID);
            Assert.Contains(RpcNet.Instance.Sent, call => call.method == "CopyBattleInfo");
        }

        /// <summary>Team sports: the robot's death wins.</summary>
        [Fact]
        public void TSportsKillWins()
        {
            Run("tsports");
            Assert.Equal(LSGame.GameOverResult.win, result);
            Assert.True(Verdict.allyWin && Verdict.allOver);
        }

        /// <summary>
        /// Free fight: the ready's poses and back pose pass, the fight clock runs, and the robot's
        /// death (a pause action, then the end showing) wins.
        /// </summary>
        [Fact]
        public void FreeFightPassesItsPosesAndWins()
        {
            Run("free_fight");
            Assert.Equal(LSGame.GameOverResult.PlayerWin, result);
            Assert.Equal(eResultReason.eResultReason_EntityDead, Verdict.reson);
            Assert.True(game.MatchFightTimer.GetPassingTime() > 0);
        }

        /// <summary>2v2: the first robot's death leaves the fight on; the second one's wins it.</summary>
        [Fact]
        public void TwoVersusTwoIsOverWhenOneSideIsDown()
        {
            Run("free_fight_2v2", 2000);
            Assert.Equal(LSGame.GameOverResult.PlayerWin, result);
            Assert.True(Verdict.allyWin && Verdict.allOver);
            Assert.Equal(0, Verdict.enemyAliveHeroNum);
            Assert.True(Verdict.allyAliveHeroNum > 0);
        }

        /// <summary>
        /// Kof: the robot's first hero falls in round 1, its second comes in as the replacer and
        /// falls in round 2, which wins the match.
        /// </summary>
        [Fact]
        public void KofPlaysTwoRoundsToAWin()
        {
            Run("kof");
            Assert.Equal(LSGame.GameOverResult.win, result);
            Assert.Equal(2, game.Main_EntityWorld.MatchFightRecord.KofRound);
            Assert.Equal(3, Verdict.loser.BuddyID);
            Assert.True(Verdict.allOver);
        }

        /// <summary>
        /// Moba: the game events run once the fight has started (the heroes level up), the robot
        /// killed by the player revives, and camp 6's tower falling wins the match; the report carries
        /// both players' moba logs.
        /// </summary>
        [Fact]
        public void MobaTowerFallWinsAfterAKillAndARevive()
        {
            Run("moba");
            Assert.Equal(LSGame.GameOverResult.win, result);
            LSEntity robot = game.Main_EntityWorld.EntityManager.GetEntity(52503);
            Assert.True(robot.Attribute.IsAlive);
            Assert.True(robot.MobaUpgradeAttr.Level >= 1);
            Assert.Equal(2, game.Main_EntityWorld.MatchFightRecord.Moba3v3Logs.Count);
            Assert.Contains(game.Main_EntityWorld.MatchFightRecord.Moba3v3Logs, log => log.player_id == 25001 && log.kill_count == 1 && log.break_towers == 1);
        }

        /// <summary>
        /// Offline PK: neither hero falls before the copy's clock runs out, and the judge gives the
        /// side with the larger share of HP left the win.
        /// </summary>
        [Fact]
        public void OfflinePkEndsOnItsClock()
        {
            Run("offlinepk");
            Assert.Equal(LSGame.GameOverResult.Win, result);
            Assert.Equal(eResultReason.eResultReason_TimeOver, Verdict.reson);
            Assert.Equal(0, game.MatchFightTimer.GetRemainingTime());
        }

        /// <summary>Prelim runs kof's rules: its copy is found in the PvP list and its ready begins.</summary>
        [Fact]
        public void PrelimFindsItsCopyAndStartsAsKof()
        {
            protocol.BattleSeedData serverSeed = Battle.ServerSeed("kof");
            serverSeed.type = (int)CopyAndSceneType.prelim;
            LSLocalFramework framework = Battle.Start(serverSeed: serverSeed);
            game = framework.game;
            Battle.RunTo(framework, 2);
            Assert.Equal("Arena", game.CurCopy.GetCopyInfoData().strCopyName);
            Assert.Equal("LSKofSceneLogic", game.gameLogicMgr.sceneLogic.GetType().Name);
        }
    }
}
