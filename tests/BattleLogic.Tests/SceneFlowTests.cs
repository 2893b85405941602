using System;
using System.IO;
using System.Reflection;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The scene flow copy (2301, data/seeds/scene_flow.xml): stage 23011's two parts and waves, its
    /// pit, crate and door to stage 23012, run with the host's class factory (its ground pick loader
    /// reads the parts' pick grids).
    /// </summary>
    public class SceneFlowTests
    {
        /// <summary>
        /// The ground pick loader is a process-wide singleton made by the first class factory that
        /// asks for it; a test of another battle may have made the library's own (no grids).
        /// </summary>
        private static void UseHostPickLoader()
        {
            typeof(LSSingleton<LSGroundPickLoader>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static LSLocalFramework Start(protocol.BattleSeedData seed = null, string dataDir = null)
        {
            UseHostPickLoader();
            return Battle.Start(dataDir: dataDir, seedName: "scene_flow", serverSeed: seed);
        }

        /// <summary>The client's scenario panels, which the player reads and closes.</summary>
        private readonly Host.HostScenarioUI m_scenarioUI = new Host.HostScenarioUI();

        private void Run(LSLocalFramework framework, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Battle.RunTo(framework, framework.game.GameModel.CurFrameIndex + 1);
                m_scenarioUI.Update(framework.game);
            }
        }

        /// <summary>Runs through the opening scenario until the hero has entered stage 23011.</summary>
        private void RunToEntered(LSLocalFramework framework)
        {
            LSGame game = framework.game;
            for (int i = 0; i < 300 && (game.scenarioManager.IsScenarioActive() || Hero(game).Behavior.StateEntrance.GetCurrentChildStateID() != LSEntityEntranceStateType.Ready); i++)
                Run(framework, 1);
            Assert.Equal(new LSVector(-50000, 0, 0), Hero(game).Transform.Pos);
        }

        /// <summary>
        /// Starts stage 23011 (in the framework given, else the seed's), kills part 1's waves and puts the
        /// heroes into part 2, whose wave comes.
        /// </summary>
        private LSLocalFramework StartInPartTwo(LSLocalFramework framework = null)
        {
            framework = framework ?? Start();
            LSGame game = framework.game;
            RunToEntered(framework);
            Kill(game, 230111);
            Run(framework, 2);
            Kill(game, 230112);
            Run(framework, 2);
            foreach (LSEntity hero in game.Main_EntityWorld.EntityCollection.Player)
                hero.Transform.SetPos(new LSVector(5000, 0, 0), false);
            Run(framework, 2);
            return framework;
        }

        /// <summary>The scene flow copy with a second hero (seat 1, a robot) beside the seed's.</summary>
        private static LSLocalFramework StartWithARobotSecondHero()
        {
            protocol.BattleSeedData seed = Battle.ServerSeed("scene_flow");
            protocol.PlayerSeedData second = Battle.ServerSeed("scene_flow").players[0];
            second.player_guid = 10002;
            second.seat_index = 1;
            second.is_robot = 1;
            second.buddys[0].buddy_guid = 2;
            seed.players.Add(second);
            return Start(seed);
        }

        private static LSEntity Hero(LSGame game)
        {
            return game.Main_EntityWorld.EntityCollection.Player[0];
        }

        /// <summary>Kills the monster as a hit from the hero does (its death goes out as LSMonsterDead).</summary>
        private static void Kill(LSGame game, int buddyID)
        {
            LSEntity monster = game.Main_EntityWorld.EntityManager.GetEntity(buddyID, LSEntityKind.Monster);
            Assert.NotNull(monster);
            monster.Attribute.DoAttackHurt(monster.Attribute.GetHp(), Hero(game));
        }

        private static LSJumpPointBehavior Door(LSGame game, long doorID)
        {
            return (LSJumpPointBehavior)game.Main_EntityWorld.EntityCollection.JumpPoints.Find(e => e.BuddyID == doorID).Behavior;
        }

        /// <summary>
        /// The shipped seed and script through the host: the opening scenario ends, part 1's two
        /// waves fall and part 2 follows, the hero steps into and out of the pit, breaks the crate,
        /// the door opens, a cart takes the hero through it to stage 23012, whose imp's death wins.
        /// </summary>
        [Fact]
        public void ShippedScriptClearsStageOneAndWinsInStageTwo()
        {
            UseHostPickLoader();
            string text = Battle.RunHost("scene_flow");
            string[] expected =
            {
                "scenario ends", "monster 230112 (52301) appears", "stage 23011 part 2", "acting Pit_Enter", "acting Pit_Exit",
                "jumppoint 1 (52304) opens", "brokenitem 230115 (52303) dies", "entrance HeroWaitLeave/Vehicle",
                "vehicle -1 (52305) appears", "stage 23012 part 1", "monster 230121 (52301) dies", "game over: True, result: win",
            };
            int at = 0;
            foreach (string line in expected)
            {
                int found = text.IndexOf(line, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing, or out of order: " + line + "\n" + text);
                at = found;
            }
        }

        /// <summary>
        /// Part 1 cleared, the left walk bound opens onto part 2 (x grows toward the screen's left)
        /// while the right one follows the rearmost hero, so a second hero left behind stays inside
        /// it; part 2's wave comes only once a hero has crossed into part 2 (x &gt;= 0).
        /// </summary>
        [Fact]
        public void PartTransitionOpensTheNextPartAndKeepsTheRearmostHeroInBounds()
        {
            LSLocalFramework framework = StartWithARobotSecondHero();
            LSGame game = framework.game;
            RunToEntered(framework);
            LSEntity behind = game.Main_EntityWorld.EntityCollection.Player[1];
            behind.Transform.SetPos(new LSVector(-40000, 0, 0), false);
            Kill(game, 230111);
            Run(framework, 2);
            Kill(game, 230112);
            Run(framework, 2);
            Assert.Equal(2, game.CurScene.CurPartID);

            LSEntity hero = Hero(game);
            hero.Transform.SetPos(new LSVector(-5000, 0, 0), false);
            Run(framework, 2);
            Assert.Null(game.Main_EntityWorld.EntityManager.GetEntity(230113, LSEntityKind.Monster));
            Assert.True(game.GroundPickManager.PointInBoundLR(30000), "part 2 is not open");
            hero.Transform.SetPos(new LSVector(5000, 0, 0), false);
            Run(framework, 2);
            Assert.NotNull(game.Main_EntityWorld.EntityManager.GetEntity(230113, LSEntityKind.Monster));
            Assert.True(game.GroundPickManager.PointInBoundLR(behind.Transform.Pos.x), "the hero left behind is out of the walk bound");
        }

        /// <summary>
        /// Part 2 lies at the larger x, so the right walk bound follows the rearmost hero as the left
        /// one does in a cut the other way, half a camera width less a model width (5000) behind it:
        /// a hero 5000 into part 2 has brought it to part 2's right edge (x 0), and part 1 is closed.
        /// </summary>
        [Fact]
        public void PartTransitionClosesPartOneOnceTheHeroIsHalfACameraIntoPartTwo()
        {
            LSLocalFramework framework = StartInPartTwo();
            LSGame game = framework.game;
            Assert.Equal(2, game.CurScene.CurPartID);
            Assert.True(game.GroundPickManager.PointInBoundLR(0), "part 2's edge is out of the walk bound");
            Assert.False(game.GroundPickManager.PointInBoundLR(-1), "part 1 is still open behind the hero");
        }

        /// <summary>
        /// A part passed when its second wave is born (PassConditions CurMonsterBatch = 2): the part
        /// changes as the wave comes, before it is killed (the spawner tells each wave's birth).
        /// </summary>
        [Fact]
        public void PartPassedWhenItsSecondWaveIsBorn()
        {
            WithEditedData(Path.Combine("Map", "SceneFlow", "SceneFlow_23011_1.xml"), text => text.Replace("<dictStageBatch>", "<PassConditions><i key=\"2\" value=\"2\" /></PassConditions><dictStageBatch>"), dir =>
            {
                LSLocalFramework framework = Start(dataDir: dir);
                LSGame game = framework.game;
                RunToEntered(framework);
                Assert.Equal(1, game.CurScene.CurPartID);
                Kill(game, 230111);
                Run(framework, 2);
                LSEntity wave2 = game.Main_EntityWorld.EntityManager.GetEntity(230112, LSEntityKind.Monster);
                Assert.True(wave2 != null && wave2.Attribute.IsAlive, "wave 2 did not come");
                Assert.Equal(2, game.CurScene.CurPartID);
            });
        }

        /// <summary>
        /// A stage-leave trigger unit (ScenarioTriggerType.ONSTAGELEAVE, type 2) of stage 23011 starts
        /// its scenario when part 1's first wave is cleared (the spawner tells BATTLEWAVE_FINISH).
        /// </summary>
        [Fact]
        public void StageLeaveTriggerStartsItsScenarioWhenTheWaveIsCleared()
        {
            WithEditedData(Path.Combine("Table", "ScenarioData.xml"), text => text
                .Replace("</m_stageTrigger>", "<Stage_TriggerUnit id=\"2\" nType=\"2\" trigger=\"2\" nScenarioID=\"23002\" nActorType=\"0\" nDelayTime=\"0\" /></m_stageTrigger>")
                .Replace("</dictScenario>", "<ScenarioUnit key=\"23002\" nScenarioID=\"23002\"><listStep><StepUnit><listActorUnit><ActorUnit nActorType=\"0\" nActorID=\"0\" nShowType=\"0\" nShowID=\"23001\" /></listActorUnit></StepUnit></listStep></ScenarioUnit></dictScenario>"), dir =>
            {
                LSLocalFramework framework = Start(dataDir: dir);
                LSGame game = framework.game;
                RunToEntered(framework);
                Assert.Equal(23001, game.scenarioManager.CurScenario.nScenarioID);
                Kill(game, 230111);
                Run(framework, 2);
                Assert.Equal(23002, game.scenarioManager.CurScenario.nScenarioID);
            });
        }

        /// <summary>
        /// The doors open only when every must-kill monster of the stage is dead (the deaths reach
        /// them as 165); a hero on a closed door stays, on the open door 2 it sinks into the ground
        /// (its exit) and goes through (183) into the door's stage.
        /// </summary>
        [Fact]
        public void DoorOpensOnTheLastKillAndTakesTheHeroToTheNextStage()
        {
            LSLocalFramework framework = StartInPartTwo();
            LSGame game = framework.game;

            Hero(game).Transform.SetPos(new LSVector(57000, 0, -6000), false);
            Run(framework, 30);
            Assert.False(Door(game, 2).IsOpen, "the door opened with a must-kill monster alive");
            Assert.Equal(23011, game.CurScene.SceneID);
            Assert.Equal(LSEntityEntranceStateType.Ready, Hero(game).Behavior.StateEntrance.GetCurrentChildStateID());

            Kill(game, 230113);
            Run(framework, 2);
            Assert.True(Door(game, 1).IsOpen && Door(game, 2).IsOpen, "the doors did not open on the last kill");
            long deepest = 0;
            for (int i = 0; i < 300 && game.CurScene.SceneID == 23011; i++)
            {
                Run(framework, 1);
                deepest = Math.Min(deepest, Hero(game).Transform.Pos.y);
            }
            Assert.True(deepest < -2000, "the hero did not sink through door 2");
            Assert.Equal(23012, game.CurScene.SceneID);
        }

        /// <summary>
        /// Two heroes, each of its own team, step on door 2 a few frames apart: their passages end at
        /// different times in the door's one manager, and both seats are through as the later one ends,
        /// so the stage changes at once, not after the door's wait for a missing seat (10 s).
        /// </summary>
        [Fact]
        public void TwoTeamsThroughOneDoorAtDifferentTimesChangeTheStageTogether()
        {
            LSLocalFramework framework = StartInPartTwo(StartWithARobotSecondHero());
            LSGame game = framework.game;
            LSEntity other = game.Main_EntityWorld.EntityCollection.Player[1];
            Kill(game, 230113);
            Run(framework, 2);
            Assert.True(Door(game, 2).IsOpen, "door 2 did not open on the last kill");

            Hero(game).Transform.SetPos(new LSVector(57000, 0, -6000), false);
            Run(framework, 5);
            other.Transform.SetPos(new LSVector(57000, 0, -6000), false);
            int frames = 0;
            for (; frames < 600 && game.CurScene.SceneID == 23011; frames++)
                Run(framework, 1);
            Assert.Equal(23012, game.CurScene.SceneID);
            Assert.True(frames < 10 * libLockstep.Config.FRAME_RATE, "the stage changed only after the wait for a seat, at frame " + frames);
        }

        /// <summary>
        /// A door whose passage has two nodes (enterDoorAnimProto "a|b") takes the hero through as a
        /// door of one node does.
        /// </summary>
        [Fact]
        public void DoorOfTwoPassageNodesTakesTheHeroToTheNextStage()
        {
            WithEditedData(Path.Combine("Table", "DoorData.xml"), text => text.Replace("nDestStageId=\"23012\" enterDoorAnimProto=\"2;1;0;2;0\"", "nDestStageId=\"23012\" enterDoorAnimProto=\"2;1;0;2;0|2;1;0;2;0\""), dir =>
            {
                LSLocalFramework framework = StartInPartTwo(Start(dataDir: dir));
                LSGame game = framework.game;
                Kill(game, 230113);
                Run(framework, 2);
                Hero(game).Transform.SetPos(new LSVector(57000, 0, -6000), false);
                for (int i = 0; i < 300 && game.CurScene.SceneID == 23011; i++)
                    Run(framework, 1);
                Assert.Equal(23012, game.CurScene.SceneID);
            });
        }

        /// <summary>
        /// The entrances copy (2302, data/seeds/scene_entrances.xml): the soldier-matrix captain's commander
        /// entrance starts on the activation a placed monster gets, drops it and, done, takes it off the field;
        /// the sleeper sleeps until the hero comes within its sight, and its entrance is done when its wake-up
        /// acting ends, not before.
        /// </summary>
        [Fact]
        public void CommanderAndSleepingEntrancesRunToTheirEnd()
        {
            UseHostPickLoader();
            LSLocalFramework framework = Battle.Start(seedName: "scene_entrances");
            LSGame game = framework.game;
            Run(framework, 5);
            LSEntity captain = game.Main_EntityWorld.EntityManager.GetEntity(230211, LSEntityKind.Monster);
            Assert.IsType<LSCommanderEntranceState_Active>(captain.Behavior.StateEntrance.CurSubState);
            Run(framework, 20);
            Assert.False(captain.Attribute.IsAlive, "the captain's entrance did not end");

            LSEntity sleeper = game.Main_EntityWorld.EntityManager.GetEntity(230212, LSEntityKind.Monster);
            LSEntityEntranceState enter = (LSEntityEntranceState)sleeper.Behavior.StateEntrance.CurSubState;
            Assert.Equal(LSEntityEntranceStateType.Sleep, enter.GetCurrentChildStateID());
            Hero(game).Transform.SetPos(new LSVector(-9000, 0, 0), false);
            Run(framework, 2);
            Assert.Equal("WakeUp", sleeper.BehaviorData.CurActing.ActingName);
            Run(framework, 10);
            Assert.Equal(LSEntityEntranceStateType.Sleep, enter.GetCurrentChildStateID());
            Run(framework, 10);
            Assert.Equal(LSEntityEntranceStateType.MonsWaitEnter, sleeper.Behavior.StateEntrance.GetCurrentChildStateID());
        }

        /// <summary>
        /// Runs the test on a copy of data/ in which edit has rewritten the file (a path under data/);
        /// the copy is deleted after.
        /// </summary>
        private static void WithEditedData(string file, Func<string, string> edit, Action<string> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "sceneflow-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(Battle.DataDir, dir);
            string path = Path.Combine(dir, file);
            File.WriteAllText(path, edit(File.ReadAllText(path)));
            try
            {
                test(dir);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private static void CopyDirectory(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to));
        }
    }
}
