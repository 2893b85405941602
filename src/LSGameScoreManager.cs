/*
 * Keeps per-player score totals for a battle from three message sources: successful hits on
 * monsters, non-boss kills and item pickups. Each handler checks its input and adds to its own
 * category dictionary. For the local player it may also write a tab-separated log line. It then
 * calls AddPlayerScore, which adds to the overall total and broadcasts the new total. Boss kills
 * are kept apart, one entry per monster template, and are read through GetBossKillScore and
 * GetBossKillTotalScore. Initialized must be called after construction before any handler receives
 * messages.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public class LSGameScoreManager : LSBase
    {
        /// <summary>
        /// Static, so all instances share it; the constructor resets it to 0, and each logged score
        /// line increments it as a running sequence number.
        /// </summary>
        public static int index = 0;
        //每个玩家的分数
        private Dictionary<long, int> playerScoreDict = new Dictionary<long, int>();
        //玩家拾取獎勵道具分數
        private Dictionary<long, int> itemScoreDict = new Dictionary<long, int>();
        //玩家打击成功计分
        private Dictionary<long, int> HitSuccessScoreDict = new Dictionary<long, int>();
        //玩家杀怪计分
        private Dictionary<long, int> killScoreDict = new Dictionary<long, int>();
        /// <summary>
        /// Score of the latest kill for each boss template id; a second kill of the same template
        /// overwrites the entry rather than adding to it.
        /// </summary>
        private Dictionary<int, int> bossScoreDict = new Dictionary<int, int>();

        private int bossDefaultScore = 0;
        private int eliteDefaultScore = 0;
        private int monsterDefaultScore = 0;

        public LSGameScoreManager(LSGame ga) : base(ga)
        {
            // These defaults apply when a killed monster's own nKilledScore is 0 or less, chosen
            // by boss, elite or ordinary tier.
            bossDefaultScore = GameData.DataLayer.Instance.miscData.nBossDefaultKilledScore;
            eliteDefaultScore = GameData.DataLayer.Instance.miscData.nEliteDefaultKilledScore;
            monsterDefaultScore = GameData.DataLayer.Instance.miscData.nMonsterDefaultKilledScore;

            itemScoreDict.Clear();
            HitSuccessScoreDict.Clear();
            killScoreDict.Clear();
            index = 0;
        }

        public bool Initialized()
        {
            // Hooks the three handlers onto the message pipe; until this runs, no score is
            // recorded.
            RegisterMsg<GameData.BattleCopyItem, long>(DgMsgID.PickupCopyItem, OnPlayerPickItem);
            RegisterMsg<LSEntity, LSEntity, GameData.DeadType>(LSMsgID.OnEntityDied, OnMonsterKilled);
            RegisterMsg<LSEntity, LSEntity, int, int>(LSMsgID.OnHitSuccess, OnHitSuccess);
            
            return true;
        }

        /// <summary>
        /// 打击成功计分
        /// </summary>
        public void OnHitSuccess(LSEntity entity, LSEntity attacker, int skillID, int score)
        {
            // A hit scores only when its score is positive, the attacker is a character and the
            // target is a monster.
            if (0 >= score)
            {
                return;
            }
            if (null == attacker || !attacker.IsCharacter) { return; }
            if (null == entity || !entity.Attribute.IsMonster) { return; }

            int combo = game.Main_EntityWorld.MatchFightRecord.GetComboCountByGuid(attacker.PlayerGUID);
            //将攻击额外得分计入总分
            int ratio = GameData.DataLayer.Instance.gameConfigData.GetComboRatio(combo);
            // The combo ratio is in ten-thousandths: a base of 100 with ratio 2500 gives 100 *
            // 12500 / 10000 = 125. Integer division truncates, so a base of 7 with ratio 500 stays
            // 7.
            score = score * (10000 + ratio) / 10000;
                       
            if (HitSuccessScoreDict.ContainsKey(attacker.PlayerGUID))
            {
                HitSuccessScoreDict[attacker.PlayerGUID] += score;
            }
            else
            {
                HitSuccessScoreDict[attacker.PlayerGUID] = score;               
            }               
            
//-------------记录hit的得分情况------------------------------------
            if (GameLogManager.canLogBySever && game.BattleSeedData.playerGuid == attacker.PlayerGUID)
            {
                // Logged only for the local player while server logging is on; the fields are the
                // sequence number, the kind, the skill id, this hit's score and the player's
                // running hit total.
                index++;
                string logContent = index.ToString() + "\t Hit \t" + skillID.ToString() + "\t" +score.ToString()+ 
                "\t"+HitSuccessScoreDict[attacker.PlayerGUID].ToString();
                game.gameLogManager.LogScore(logContent, false, false);
            }
            AddPlayerScore(attacker.PlayerGUID, score);
        }

        /// <summary>
        /// 杀怪计分
        /// </summary>
        public void OnMonsterKilled(
            LSEntity entity, 
            LSEntity attacker, 
            GameData.DeadType type = GameData.DeadType.None)
        {
            // Scenario-driven common slays and kills without a character attacker give no score.
            if (
                type == GameData.DeadType.CommonSlay_DontExecuteScenario
                || type == GameData.DeadType.CommonSlay_DirectExecuteScenario
                || attacker == null 
                || !attacker.IsCharacter)
            {
                return;
            }

            int score = entity.Attribute.nKilledScore;
            if (entity.Attribute.IsBoss)
            {
                // Bosses fall back to the boss default and are recorded only by template id; this
                // branch never reaches AddPlayerScore, so boss kills leave every player's total
                // unchanged.
                score = score <= 0 ? bossDefaultScore : score;
                bossScoreDict[entity.TemplateID] = score;
            }
            else
            {
                if (entity.Attribute.IsElite)
                {
                    score = score <= 0 ? eliteDefaultScore : score;
                }
                else
                {
                    score = score <= 0 ? monsterDefaultScore : score;
                }

                // A score that is still 0 or less after the default adds nothing, as when the
                // elite or monster default is 0.
                if (0 >= score) { return; }

                if (killScoreDict.ContainsKey(attacker.PlayerGUID))
                {
                    killScoreDict[attacker.PlayerGUID] += score;
                }
                else
                {
                    killScoreDict[attacker.PlayerGUID] = score;
                }

                //-------------记录Kill的得分情况------------------------------------
                if (GameLogManager.canLogBySever && game.BattleSeedData.playerGuid == attacker.PlayerGUID)
                {
                    // The logged running total is read under the local entity's GUID.
                    index++;
                    string logContent = index.ToString() + "\t Kill \t" + entity.TemplateID.ToString() + "\t" + score.ToString() +
                    "\t" + killScoreDict[game.Main_EntityWorld.EntitySelf.PlayerGUID].ToString();
                    game.gameLogManager.LogScore(logContent, false, false);
                }
                //-----------------------发送Kill分值-----------
                AddPlayerScore(attacker.PlayerGUID, score);
            }
        }

        /// <summary>
        /// 玩家拾取獎勵道具
        /// </summary>
        private void OnPlayerPickItem(GameData.BattleCopyItem itemData, long playerId)
        {
            // Items without a positive pickUpScore are ignored.
            int score = itemData.pickUpScore;
            if (0 >= score)
            {
                return;
            }

            if (itemScoreDict.ContainsKey(playerId))
            {
                itemScoreDict[playerId] += score;
            }
            else
            {
                itemScoreDict[playerId] = score;
            }

//-------------记录拾取道具获得的分数------------------------------------
            if (GameLogManager.canLogBySever && game.BattleSeedData.playerGuid == playerId)
            {
                index++;
                string logContent = index.ToString() + "\t PickItem \t" + itemData.m_nCopyItemID.ToString() + "\t" + score.ToString() +
                    "\t" + itemScoreDict[game.Main_EntityWorld.EntitySelf.PlayerGUID].ToString();
                game.gameLogManager.LogScore(logContent, false, false);
            }
            AddPlayerScore(playerId, score);
        }
      
        /// <summary>
        /// 增加玩家的积分
        /// </summary>
        private void AddPlayerScore(long playerId, int score)
        {
            // The broadcast carries the new total, not the increment: a player at 40 who gains 25
            // broadcasts 65.
            if (playerScoreDict.ContainsKey(playerId))
            {
                playerScoreDict[playerId] += score;
            }
            else
            {
                playerScoreDict[playerId] = score;
            }
            Broadcast<long, int>(DgMsgID.OnPlayerScoreAdd, playerId, playerScoreDict[playerId]);
        }

        /// <summary>
        /// 设置游戏的积分
        /// </summary>
        public void SetPlayerGameScore(long playerId, int score)
        {
            // Overwrites the total without touching the category dictionaries, and sends the same
            // message AddPlayerScore uses.
            playerScoreDict[playerId] = score;
            Broadcast<long, int>(DgMsgID.OnPlayerScoreAdd, playerId, playerScoreDict[playerId]);
        }
        /// <summary>
        /// 获取游戏的积分
        /// </summary>
        public int GetPlayerGameScore(long playerId)
        {
            // A player with no score yet reads as 0.
            if (playerScoreDict.ContainsKey(playerId))
            {
                return playerScoreDict[playerId];
            }
            return 0;
        }

        /// <summary>
        /// 获得波士杀怪选舉分值
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> GetBossKillScore()
        {
            // Returns the live dictionary, so later boss kills show up in it, and a caller's
            // changes affect GetBossKillTotalScore.
            return bossScoreDict;
        }

        /// <summary>
        /// 获得波士杀怪总的选举分数
        /// </summary>
        /// <returns></returns>
        public int GetBossKillTotalScore()
        {
            int score = 0;
            // Sums one score per boss template: two kills of template 5001 at 300 each count as
            // 300.
            foreach(var key in bossScoreDict)
            {
                score += key.Value;
            }
            return score;
        }
    }
}
