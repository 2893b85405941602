using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// Message and state ids: a listener that waits under one name hears the sender that sends the
    /// same message under another, and a bare state number lands on the state its code means.
    /// </summary>
    public class IdTests
    {
        /// <summary>
        /// The monster's death (DgMsgID.LSMonsterDead, sent by LSMonsterBehavior) reaches the fight
        /// record's kill count, which waits for it as LSMsgID.LS_OnMonsterDead24: the killer's score
        /// counts one kill.
        /// </summary>
        [Fact]
        public void MonsterDeathReachesFightRecordKillCount()
        {
            LSLocalFramework framework = Battle.Start();
            LSGame game = framework.game;
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(game, 10001);
            LSEntity monster = Battle.Entity(game, 20001);
            monster.Attribute.SetCurHp(1);
            framework.InputCommand(Battle.Press(InputKeyDefine.Attack, 60));
            for (int frame = 61; frame <= 150 && monster.Attribute.IsAlive; frame++)
                Battle.RunTo(framework, frame);

            Assert.False(monster.Attribute.IsAlive, "the attack did not kill the monster");
            Assert.Equal(1, game.Main_EntityWorld.MatchFightRecord.GetScoreParamByGuid(hero.PlayerGUID).nAllKillCount);
        }

        /// <summary>
        /// LSBehavior.Reset goes to the bare sub-state 2, which is the idle state: a hero sent to its
        /// pose idle stands in LSEntityState_Idle again after the reset.
        /// </summary>
        [Fact]
        public void BareSubStateTwoIsIdle()
        {
            LSLocalFramework framework = Battle.Start();
            Battle.RunTo(framework, 40);
            LSEntity hero = Battle.Entity(framework.game, 10001);
            hero.Behavior.GotoSubState(LSEntityStateType.PoseIdle);
            Assert.Equal(LSEntityStateType.PoseIdle, hero.Behavior.GetCurrentChildStateID());

            hero.Behavior.Reset();

            Assert.Equal(LSEntityStateType.Idle, hero.Behavior.GetCurrentChildStateID());
            Assert.IsType<LSEntityState_Idle>(hero.Behavior.StateMain.GetCurrentChildState());
        }
    }
}
