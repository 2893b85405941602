/*
 * Drives a local battle frame by frame to check the hero's W missile. Each test starts the battle,
 * queues stick and key commands tagged with their execute frames, then steps frames and polls
 * entity 30001 until the missile appears. The first test then follows the missile until it is gone
 * and checks the monster lost HP. The second pauses and resumes all AI right after launch and
 * checks that the hit still lands.
 */
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>Turned to the monster, the hero's W skill (100103, hotkey slot 2) launches missile 30001, which flies straight ahead at the monster, hurts it on hit and is gone.</summary>
    public class MissileTests
    {
        [Fact]
        public void WLaunchesMissileThatFliesAndHurtsMonster()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            // Stick at 180 on frame 10 and released (-1) on frame 14, a short step that turns the
            // hero before W fires on 21.
            framework.InputCommand(Battle.Joystick(180, 10));
            framework.InputCommand(Battle.Joystick(-1, 14));
            framework.InputCommand(Battle.Press(InputKeyDefine.W, 21));

            LSEntity missile = null;
            long launchX = 0;
            // Stops on the first frame 30001 exists; launchX keeps its x on that frame, and 50
            // bounds the search.
            for (int frame = 22; frame <= 50 && missile == null; frame++)
            {
                Battle.RunTo(framework, frame);
                missile = Battle.Entity(framework.game, 30001);
                if (missile != null)
                    launchX = missile.Transform.Pos.x;
            }
            Assert.True(missile != null, "W launched no missile");
            Assert.True(launchX > hero.Transform.Pos.x, "the missile did not start ahead of the hero");
            // Full HP at launch, so any later loss comes from this missile's hit.
            Assert.Equal(monster.Attribute.GetMaxHP(), monster.Attribute.GetHp());

            // Read from the model because the search loop could have stopped on any frame from 22
            // to 50.
            int frameNow = framework.game.GameModel.CurFrameIndex;
            Battle.RunTo(framework, frameNow + 2);
            // Same object still under 30001 two frames on, so its x below is the flying missile's.
            Assert.Same(missile, Battle.Entity(framework.game, 30001));
            Assert.True(missile.Transform.Pos.x > launchX, "the missile did not fly ahead");

            for (int frame = frameNow + 3; frame <= frameNow + 40 && Battle.Entity(framework.game, 30001) != null; frame++)
                Battle.RunTo(framework, frame);

            // Checked after the loop so that running out of the 40 frames fails here.
            Assert.Null(Battle.Entity(framework.game, 30001));
            Assert.True(monster.Attribute.GetHp() < monster.Attribute.GetMaxHP(), "the missile did not hurt the monster");
        }

        /// <summary>A cutscene pauses all AI while the missile flies and resumes it; the missile still hurts the monster.</summary>
        [Fact]
        public void MissileHurtsMonsterAfterAIPauseAndResume()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            framework.InputCommand(Battle.Joystick(180, 10));
            framework.InputCommand(Battle.Joystick(-1, 14));
            framework.InputCommand(Battle.Press(InputKeyDefine.W, 21));
            int frame = 22;
            for (; frame <= 50 && Battle.Entity(framework.game, 30001) == null; frame++)
                Battle.RunTo(framework, frame);
            Assert.NotNull(Battle.Entity(framework.game, 30001));

            LSEntityCollection entities = framework.game.Main_EntityWorld.EntityCollection;
            // Paused and resumed with no frame run between them.
            entities.SetAllEntityAIPause(true);
            entities.SetAllEntityAIPause(false);
            // frame continues one past the frame the missile was found on, because the
            // for-increment ran after that RunTo.
            for (int end = frame + 40; frame <= end && Battle.Entity(framework.game, 30001) != null; frame++)
                Battle.RunTo(framework, frame);

            Assert.True(monster.Attribute.GetHp() < monster.Attribute.GetMaxHP(), "the missile did not hurt the monster");
        }
    }
}
