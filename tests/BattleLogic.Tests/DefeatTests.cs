using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The hero's death: at 0 HP it dies, and the PvM copy's over condition (all players dead) ends the game lost.</summary>
    public class DefeatTests
    {
        /// <summary>With the hero at 1 HP and no input, the monster's tree kills it: the hero is dead in its death state and the game is lost.</summary>
        [Fact]
        public void HeroKilledByMonsterLosesTheGame()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame game = framework.game;
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => result = r;
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(game, 10001);
            LSEntity monster = Battle.Entity(game, 20001);
            hero.Attribute.SetCurHp(1);
            for (int i = 0; i < 600 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }

            Assert.Equal(0, hero.Attribute.GetHp());
            Assert.True(hero.Attribute.IsDead, "the hero is not flagged dead");
            Assert.Equal(LSEntityStateType.Player_Die, hero.Behavior.GetCurrentChildStateID());
            Assert.True(monster.Attribute.IsAlive, "the monster died too");
            Assert.Equal(LSGame.GameOverResult.lose, result);
        }
    }
}
