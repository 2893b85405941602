using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The battle run as the relay client does (framework type 1): prediction, rollback and the game's log files.</summary>
    public class RelayClientTests
    {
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
