using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The be-hit reaction: a hit plays the target's be-hit acting in its hit state, then the target goes on.</summary>
    public class BeHitTests
    {
        /// <summary>The hero's attack puts the monster in its BeHit state (acting "Back"); when the acting has played, the monster leaves it for its normal states.</summary>
        [Fact]
        public void AttackStaggersMonsterThenItGoesOn()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity monster = Battle.Entity(framework.game, 20001);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 60));
            int hitFrame = 0;
            for (int frame = 61; frame <= 100 && hitFrame == 0; frame++)
            {
                Battle.RunTo(framework, frame);
                if (monster.Behavior.GetCurrentChildStateID() == LSEntityStateType.BeHit)
                    hitFrame = frame;
            }

            Assert.True(hitFrame > 0, "the attack did not put the monster in its be-hit state");
            Assert.True(monster.Attribute.GetHp() < monster.Attribute.GetMaxHP(), "the hit did not hurt the monster");
            Assert.Equal("Back", monster.BehaviorData.CurBeHitActing.ActingName);
            Battle.RunTo(framework, hitFrame + 20);
            Assert.NotEqual(LSEntityStateType.BeHit, monster.Behavior.GetCurrentChildStateID());
            Assert.True(monster.Attribute.IsAlive, "the monster died");
        }

        /// <summary>With no input, the monster's hit puts the idle hero in its BeHit state (acting "Back"); when the acting has played, the hero is back in Idle.</summary>
        [Fact]
        public void MonsterHitStaggersIdleHeroThenItIdles()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            int hitFrame = 0;
            for (int frame = 2; frame <= 120 && hitFrame == 0; frame++)
            {
                Battle.RunTo(framework, frame);
                if (hero.Behavior.GetCurrentChildStateID() == LSEntityStateType.BeHit)
                    hitFrame = frame;
            }

            Assert.True(hitFrame > 0, "the monster's hit did not put the hero in its be-hit state");
            Assert.True(hero.Attribute.GetHp() < hero.Attribute.GetMaxHP(), "the hit did not hurt the hero");
            Assert.Equal("Back", hero.BehaviorData.CurBeHitActing.ActingName);
            Battle.RunTo(framework, hitFrame + 10);
            Assert.Equal(LSEntityStateType.Idle, hero.Behavior.GetCurrentChildStateID());
        }
    }
}
