using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GameData;
using Tableload;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>Job 4: the data layer, the copy's stage, the generated tables and the battle seed.</summary>
    public class DataTests
    {
        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "battle-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>LSCopy builds the copy's stage from data/Map through DataLayer and ManagerLayer: parts, walk bounds, placed monster, named positions (a missing camp key falls back to PVP_Default).</summary>
        [Fact]
        public void CopyLoadsStageFromMap()
        {
            LSGame game = Battle.Start().game;
            LSScene scene = game.CurCopy.CurScene;
            Assert.Equal("Forest_10011_1", scene.PartDict[1]);
            Assert.True(scene.IsOverKey);

            SceneConfigData config = DataLayer.Instance.sceneConfigData;
            Assert.Equal(-100000, config.GetPartInfo(10011, 1).nWalkBoundLeft);
            ObjInfo monster = config.GetPlaceEntityObjInfo(10011, 100001);
            Assert.Equal(20001, monster.nTemplateID);
            Assert.Equal(new LSVector(30000, 0, 0), monster.vecPos);
            Assert.Equal(new LSVector(-30000, 0, 0), scene.GetNamePositionInfo(eCampKind.TEAM_1, 1).vecPos);
            Assert.Same(config.GetNamePositionInfo(10011, SceneConfigData.PVP_Default_Pos), scene.GetNamePositionInfo(eCampKind.MONSTER, 0));
        }

        /// <summary>Missing table files give empty tables, not errors, in DataLayer and in tablemgr.</summary>
        [Fact]
        public void MissingTableFileGivesEmptyTable()
        {
            string dir = TempDir();
            try
            {
                DataLayer.DataPath = dir;
                Assert.Empty(DataLayer.Instance.entityTempData.dictEntity);
                Assert.Null(DataLayer.Instance.entityTempData.GetEntityTempByID(10001));
                Assert.Empty(tablemgr.Instance.g_oTblStage.m_hTbl);
            }
            finally
            {
                Battle.UseShippedData();
                Directory.Delete(dir, true);
            }
            Assert.NotNull(DataLayer.Instance.entityTempData.GetEntityTempByID(10001));
        }

        /// <summary>tablemgr reads a Stage row from Tableload/Stage.xml, and the copy takes the stage's must-kill flag from it.</summary>
        [Fact]
        public void TableloadRowReachesCopy()
        {
            string dir = TempDir();
            try
            {
                foreach (string file in Directory.GetFiles(Battle.DataDir, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(dir, Path.GetRelativePath(Battle.DataDir, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                Directory.CreateDirectory(Path.Combine(dir, "Tableload"));
                File.WriteAllText(Path.Combine(dir, "Tableload", "Stage.xml"),
                    "<CTable><m_hTbl><StrucCTblStage key=\"10011\" m_nIsBiSha=\"1\" m_strTitle=\"Forest\" /></m_hTbl></CTable>");

                LSGame game = Battle.Start(false, dir).game;
                Assert.Equal("Forest", tablemgr.Instance.g_oTblStage.Get(10011).m_strTitle);
                Assert.Null(tablemgr.Instance.g_oTblStage.Get(10012));
                Assert.True(game.CurCopy.CurScene.IsOverKey);
            }
            finally
            {
                Battle.UseShippedData();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The server seed becomes the battle seed: copy, stage, random seed, the local player and hero with its props; a spectator (camp 20) goes to the watch list after the players.</summary>
        [Fact]
        public void ServerSeedBecomesBattleSeed()
        {
            protocol.BattleSeedData server = Battle.ServerSeed();
            server.players.Add(new protocol.PlayerSeedData { player_guid = 20002, seat_index = 1, camp = 20 });
            LSBattleSeedData seed = LSBattleHelper.ConstructBattleSeed(server);

            Assert.Equal(1001, seed.copyID);
            Assert.Equal(10011, seed.firstSceneID);
            Assert.Equal(20261213, seed.random_seed);
            Assert.Equal(10001, seed.playerGuid);
            Assert.Equal(RoomAngleOfView.ForwardView, seed.selfView);
            Assert.Equal(new uint[] { 10001 }, seed.lstPlayerGuid);
            Assert.Equal(new uint[] { 20002 }, seed.lstWatchPlayerGuid);
            Assert.Equal(new uint[] { 10001, 20002 }, seed.allUserId);
            LSHeroSeedData hero = Assert.Single(seed.lsLocalPlayerSeedData.lstHeros);
            Assert.Equal(10001, hero.templateID);
            Assert.Equal(1000, hero.cur_hp_percent);
            Assert.Equal(1, hero.teamId);
            Assert.Contains(hero.props, p => p.id == 1204 && p.value == 5000);
        }

        /// <summary>The framework turns the forest and pvp seeds and a relay frame into bytes (BinaryFormatter); the forest seed's bytes read back to its copy, players and heroes.</summary>
        [Fact]
        public void SeedAndFrameSerialize()
        {
            LSLocalFramework framework = Battle.Start();
            Assert.NotEmpty(framework.SerializeBattleSeed(LSBattleHelper.ConstructBattleSeed(Battle.ServerSeed("pvp"))));
            Assert.NotEmpty(framework.SerializeCSFrame(new cs_relay.CSFrame()));

            byte[] bytes = framework.SerializeBattleSeed(framework.game.BattleSeedData);
#pragma warning disable SYSLIB0011
            LSBattleSeedData seed = (LSBattleSeedData)new BinaryFormatter().Deserialize(new MemoryStream(bytes));
#pragma warning restore SYSLIB0011
            Assert.Equal(1001, seed.copyID);
            Assert.Equal(10001, Assert.Single(seed.lstPlayersFromServer).player_guid);
            Assert.Equal(10001, Assert.Single(seed.lsLocalPlayerSeedData.lstHeros).templateID);
        }
    }
}
