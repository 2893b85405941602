using System.Collections.Generic;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    public class BattleStartTests
    {
        /// <summary>Job 1: the shipped seed starts a battle; its stage loads and the hero and the monster stand in the main world at their template HP.</summary>
        [Fact]
        public void ShippedSeedStartsStageWithHeroAndMonster()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);

            Assert.NotNull(game.CurCopy.CurScene);
            Assert.Equal(10011, game.CurCopy.CurScene.SceneID);
            foreach (int templateID in new[] { 10001, 20001 })
            {
                LSEntity entity = Battle.Entity(game, templateID);
                Assert.NotNull(entity);
                long maxLife = DataLayer.Instance.entityTempData.GetEntityTempByID(templateID).lMaxLife;
                Assert.Equal(maxLife, entity.Attribute.GetMaxHP());
                Assert.Equal(maxLife, entity.Attribute.GetHp());
            }
            Assert.Equal(LSEntityKind.Player, (LSEntityKind)Battle.Entity(game, 10001).Kind);
            Assert.Equal(LSEntityKind.Monster, (LSEntityKind)Battle.Entity(game, 20001).Kind);
        }

        /// <summary>Job 2: a command waits for its frame, then the main world's command manager files it under that frame and seat and the hero's handler takes it.</summary>
        [Fact]
        public void CommandRunsOnItsFrame()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame game = framework.game;
            Battle.RunTo(framework, 5);
            Command cmd = Battle.Joystick(180, 10);
            framework.InputCommand(cmd);

            Battle.RunTo(framework, 9);
            LSCommandManager manager = game.Main_EntityWorld.CommandManager;
            Assert.False(manager.dictCommandCaches.ContainsKey(10));
            LSCommandHandler handler = Battle.Entity(game, 10001).CommandHandler;
            Assert.NotEqual(180, handler.moveAngle);

            Battle.RunTo(framework, 10);
            List<Command> filed = manager.dictCommandCaches[10][game.BattleSeedData.selfSeatid];
            Command got = Assert.Single(filed);
            Assert.Equal(10, got.ExecuteFrameIndex);
            Assert.Equal(180, got.moveAngle);
            Assert.Equal(180, handler.moveAngle);
        }

        /// <summary>A command whose frame has passed runs on the next frame, not never.</summary>
        [Fact]
        public void LateCommandRunsOnNextFrame()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 5);
            Command cmd = Battle.Joystick(180, 2);
            framework.InputCommand(cmd);
            Battle.RunTo(framework, 6);
            Command got = Assert.Single(framework.game.Main_EntityWorld.CommandManager.dictCommandCaches[6][0]);
            Assert.Equal(6, got.ExecuteFrameIndex);
        }

        /// <summary>The seed's gate items fill their slots, listed in any order; the one whose status is its slot is equipped.</summary>
        [Fact]
        public void SeedGateItemEquippedInItsSlot()
        {
            protocol.BattleSeedData seed = Battle.ServerSeed();
            List<protocol.GateItemInfo> gate = seed.players[0].gate;
            gate.Add(new protocol.GateItemInfo { item_id = 41701, level = 1, pos_index = 2, status = -1 });
            gate.Add(new protocol.GateItemInfo { item_id = 40001, level = 1, pos_index = 0, status = 0 });
            LSLocalFramework framework = Battle.Start(serverSeed: seed);
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);

            BattleCopyItem equipped = game.battleDataLayer.mCopyItemDynaData.GetCopyMagicEquipItemData(Battle.Entity(game, 10001).PlayerGUID);
            Assert.NotNull(equipped);
            Assert.Equal(40001, equipped.m_nItemID);
        }
    }
}
