using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>Client-side prediction: the predict world runs ahead of the main world and is rolled back onto it.</summary>
    public class PredictTests
    {
        /// <summary>The frames of the shipped script's keys: the attack key, and Q on frame 120.</summary>
        private static readonly int[] KeyFrames = { 60, 90, 120, 160, 190, 220, 250 };

        private class Outcome
        {
            public LSGame game;
            public LSGame.GameOverResult result = LSGame.GameOverResult.none;
            public int killFrame;
            public long heroHp;
            public long monsterHp;
            public int maxLead;
            public int rollbacks;
            public int rollbackDiffs;
        }

        /// <summary>
        /// Plays the shipped script (as FightTests.KillingTheMonsterWinsTheGame) until the game is over,
        /// handing each key over the frame before it is due as the host does: the predict world,
        /// which has run ahead, gets it late and the main world's frame check rolls it back.
        /// </summary>
        private static Outcome Fight(bool predict)
        {
            Outcome outcome = new Outcome();
            LSLocalFramework framework = Battle.Start(predict);
            LSGame game = outcome.game = framework.game;
            game.GameDelegate.OnGameOver += r => outcome.result = r;
            // Right after each rollback's overwrite the predict world must equal the main world.
            game.GameMessenger.AddListener<LSEntityWorld>(DgMsgID.PredictCreateEnd, world =>
            {
                outcome.rollbacks++;
                OverwriteManager.dictVerifyCache.Clear();
                SnapshotHelper.Clear();
                world.VerifyOverwrite("world", game.Main_EntityWorld);
                outcome.rollbackDiffs += OverwriteManager.dictVerifyCache.Count;
            });
            Battle.RunTo(framework, 1);
            LSEntity hero = Battle.Entity(game, 10001);
            LSEntity monster = Battle.Entity(game, 20001);
            int next = 0;
            for (int i = 0; i < 600 && outcome.result == LSGame.GameOverResult.none; i++)
            {
                if (next < KeyFrames.Length && KeyFrames[next] == game.GameModel.CurFrameIndex + 1)
                {
                    framework.InputCommand(Battle.Press(KeyFrames[next] == 120 ? InputKeyDefine.Q : InputKeyDefine.Attack, KeyFrames[next]));
                    next++;
                }
                framework.Update();
                framework.LateUpdate();
                if (outcome.killFrame == 0 && monster.Attribute.GetHp() == 0)
                    outcome.killFrame = game.GameModel.CurFrameIndex;
                if (predict)
                    outcome.maxLead = System.Math.Max(outcome.maxLead, game.GameModel.PredictFrameIndex - game.GameModel.CurFrameIndex);
            }
            outcome.heroHp = hero.Attribute.GetHp();
            outcome.monsterHp = monster.Attribute.GetHp();
            return outcome;
        }

        /// <summary>With prediction on, the scripted battle is won as without it: the monster dies on the same frame and the hero keeps the same hit points; the predict world ran ahead and every rollback left it equal to the main world.</summary>
        [Fact]
        public void PredictedBattleIsWonAsWithoutPrediction()
        {
            Outcome plain = Fight(false);
            Outcome predicted = Fight(true);

            Assert.Equal(LSGame.GameOverResult.win, predicted.result);
            Assert.Equal(0, predicted.monsterHp);
            Assert.Equal(plain.killFrame, predicted.killFrame);
            Assert.Equal(plain.heroHp, predicted.heroHp);
            Assert.True(predicted.maxLead > 0, "the predict world never ran ahead of the main world");
            Assert.True(predicted.rollbacks >= KeyFrames.Length, "the predict world was not rolled back on each late key");
            Assert.Equal(0, predicted.rollbackDiffs);

            LSGame game = predicted.game;
            game.DoRollback_Overwrite(false);
            OverwriteManager.dictVerifyCache.Clear();
            SnapshotHelper.Clear();
            game.Predict_EntityWorld.VerifyOverwrite("world", game.Main_EntityWorld);
            Assert.True(OverwriteManager.dictVerifyCache.Count == 0, OverwriteManager.GetVerifyResult(game.GameModel.CurFrameIndex));
        }
    }
}
