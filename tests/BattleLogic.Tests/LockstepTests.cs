using System;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>Job 3: determinism, snapshot and rollback of the lockstep worlds.</summary>
    public class LockstepTests
    {
        private static LSLocalFramework Play(bool predict, int frames)
        {
            LSLocalFramework framework = Battle.Start(predict);
            framework.InputCommand(Battle.Joystick(180, 10));
            framework.InputCommand(Battle.Joystick(-1, 40));
            Battle.RunTo(framework, frames);
            return framework;
        }

        /// <summary>Differences VerifyOverwrite reports between two worlds, with fresh caches as the game clears them.</summary>
        private static int Verify(LSEntityWorld self, LSEntityWorld other)
        {
            OverwriteManager.dictVerifyCache.Clear();
            SnapshotHelper.Clear();
            self.VerifyOverwrite("world", other);
            return OverwriteManager.dictVerifyCache.Count;
        }

        private static byte[] Capture(LSEntityWorld world)
        {
            byte[] buffer = new byte[1 << 24];
            int length = 0;
            world.CaptureSnapshot(buffer, ref length);
            return buffer.AsSpan(0, length).ToArray();
        }

        /// <summary>Two games from one seed and one command script reach the same world state, and a single draw more tells them apart.</summary>
        [Fact]
        public void SameSeedSameCommandsSameWorld()
        {
            LSEntityWorld a = Play(false, 60).game.Main_EntityWorld;
            LSEntityWorld b = Play(false, 60).game.Main_EntityWorld;
            Assert.Equal(Battle.Entity(a.game, 10001).Transform.Pos, Battle.Entity(b.game, 10001).Transform.Pos);
            Assert.Equal(Capture(a), Capture(b));

            b.GameRandom.Range(0, 100);
            Assert.NotEqual(Capture(a), Capture(b));
        }

        /// <summary>The rollback's overwrite copies the main world into the predicted world so that VerifyOverwrite finds them equal; it then reports a single changed field by its path.</summary>
        [Fact]
        public void RollbackOverwriteMakesPredictWorldEqualMain()
        {
            LSGame game = Play(true, 60).game;
            game.Predict_EntityWorld.GameRandom.Range(0, 100);
            Assert.NotEqual(0, Verify(game.Predict_EntityWorld, game.Main_EntityWorld));

            game.DoRollback_Overwrite(false);
            Assert.True(Verify(game.Predict_EntityWorld, game.Main_EntityWorld) == 0, OverwriteManager.GetVerifyResult(60));
            Assert.Equal(game.GameModel.CurFrameIndex, game.GameModel.PredictFrameIndex);

            game.Predict_EntityWorld.GameRandom.Range(0, 100);
            Assert.Equal(1, Verify(game.Predict_EntityWorld, game.Main_EntityWorld));
            Assert.Contains("world-random-m_state", OverwriteManager.GetVerifyResult(60));
        }

        /// <summary>A world captured, played on and changed, then restored, is the captured world again.</summary>
        [Fact]
        public void RestoredSnapshotEqualsCapture()
        {
            LSLocalFramework framework = Play(false, 20);
            LSEntityWorld world = framework.game.Main_EntityWorld;
            LSEntity monster = Battle.Entity(framework.game, 20001);
            LSVector pos = monster.Transform.Pos;
            byte[] captured = Capture(world);
            int draw = world.GameRandom.Range(0, 1000000);

            Battle.RunTo(framework, 50);
            monster.Transform.SetPos(pos + new LSVector(5000, 0, 0));
            int read = 0;
            world.RestoreSnapshot(captured, ref read);
            Assert.Equal(captured.Length, read);
            Assert.Same(monster, Battle.Entity(framework.game, 20001));
            Assert.Equal(pos, monster.Transform.Pos);
            Assert.Equal(draw, world.GameRandom.Range(0, 1000000));
            read = 0;
            world.RestoreSnapshot(captured, ref read);
            Assert.Equal(captured, Capture(world));
        }

        /// <summary>The world's random asked for a value from a non-zero minimum gives one from that minimum up to the maximum.</summary>
        [Fact]
        public void WorldRandomKeepsToTheAskedMinimum()
        {
            LSEntityWorld world = Play(false, 20).game.Main_EntityWorld;
            for (int i = 0; i < 50; i++)
            {
                long value;
                Assert.True(world.GetRandom(out value, 90, 100));
                Assert.InRange(value, 90, 99);
            }
        }

        /// <summary>A hero's component array checked against one slot shorter, either way round, is reported once by its lengths.</summary>
        [Fact]
        public void ComponentArraysOfDifferentLengthsAreReportedByLength()
        {
            LSEntity hero = Battle.Entity(Play(false, 20).game, 10001);
            EntityComponentData[] full = hero.EntityComponentDataArr;
            EntityComponentData[] shorter = full.AsSpan(0, full.Length - 1).ToArray();

            OverwriteManager.dictVerifyCache.Clear();
            shorter.VerifyOverwrite("hero", full);
            Assert.Equal($"length:{full.Length - 1}", Assert.Single(OverwriteManager.dictVerifyCache).Value.Key);

            OverwriteManager.dictVerifyCache.Clear();
            full.VerifyOverwrite("hero", shorter);
            Assert.Equal($"length:{full.Length}", Assert.Single(OverwriteManager.dictVerifyCache).Value.Key);
        }
    }
}
