using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The fight of the shipped battle: the hero walks, attacks and uses a skill; the monster's tree attacks the hero; the kill wins.</summary>
    public class FightTests
    {
        /// <summary>The joystick walks the entered hero right; letting go stops it.</summary>
        [Fact]
        public void HeroWalksOnJoystickAndStopsOnRelease()
        {
            LSLocalFramework framework = Battle.Start();
            LSEntity hero = Battle.Entity(framework.game, 10001);
            Battle.RunTo(framework, 29);
            long start = hero.Transform.Pos.x;

            Battle.Stick(framework, 180, 30);
            Battle.RunTo(framework, 35);
            Battle.Stick(framework, -1, 36);
            Battle.RunTo(framework, 37);
            long stopped = hero.Transform.Pos.x;
            Battle.RunTo(framework, 45);

            Assert.True(stopped > start, "the hero did not walk right");
            Assert.Equal(stopped, hero.Transform.Pos.x);
        }

        /// <summary>The attack key and the Q skill each hit the monster that came up to the hero.</summary>
        [Theory]
        [InlineData(InputKeyDefine.Attack)]
        [InlineData(InputKeyDefine.Q)]
        public void HeroKeyHitsMonster(InputKeyDefine key)
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            framework.InputCommand(Battle.Press(key, 60));
            Battle.RunTo(framework, 100);

            Assert.True(monster.Attribute.GetHp() < monster.Attribute.GetMaxHP(), key + " did not hurt the monster");
        }

        /// <summary>The Q hit puts buff 300001 on the monster: its defence drops by 30 while the buff lasts (90 frames), then the buff is gone and the defence is back.</summary>
        [Fact]
        public void QHitPutsTimedDefenceBuffOnMonster()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            long defence = monster.Attribute.GetAttr(AttrID.role_normal_defence);
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 60));
            int added = 0;
            for (int frame = 61; frame <= 100 && added == 0; frame++)
            {
                Battle.RunTo(framework, frame);
                if (monster.BuffsCompData.GetBuffByBuffId(300001).Count > 0)
                    added = frame;
            }

            Assert.True(added > 0, "the Q hit put no buff on the monster");
            Battle.RunTo(framework, added + 1);
            Assert.Equal(defence - 30, monster.Attribute.GetAttr(AttrID.role_normal_defence));
            Battle.RunTo(framework, added + 95);
            Assert.Empty(monster.BuffsCompData.GetBuffByBuffId(300001));
            Assert.Equal(defence, monster.Attribute.GetAttr(AttrID.role_normal_defence));
        }

        /// <summary>With no input, the monster's behaviour tree brings it to the hero and its skill hurts the hero.</summary>
        [Fact]
        public void MonsterTreeAttacksHero()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            long monsterStart = monster.Transform.Pos.x;
            Battle.RunTo(framework, 200);

            Assert.True(monster.Transform.Pos.x < monsterStart, "the monster did not come to the hero");
            Assert.True(hero.Attribute.GetHp() < hero.Attribute.GetMaxHP(), "the monster did not hurt the hero");
        }

        /// <summary>The shipped script kills the monster and the game ends won.</summary>
        [Fact]
        public void KillingTheMonsterWinsTheGame()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame game = framework.game;
            LSGame.GameOverResult result = LSGame.GameOverResult.none;
            game.GameDelegate.OnGameOver += r => result = r;
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(game, 20001);
            int[] attacks = { 60, 90, 160, 190, 220, 250 };
            foreach (int frame in attacks)
                framework.InputCommand(Battle.Press(InputKeyDefine.Attack, frame));
            framework.InputCommand(Battle.Press(InputKeyDefine.Q, 120));
            for (int i = 0; i < 600 && result == LSGame.GameOverResult.none; i++)
            {
                framework.Update();
                framework.LateUpdate();
            }

            Assert.Equal(0, monster.Attribute.GetHp());
            Assert.Equal(LSGame.GameOverResult.win, result);
        }
    }
}
