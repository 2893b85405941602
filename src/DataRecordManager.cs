/*
 * Counts player inputs during a battle and copies the totals into an outgoing protocol.BattleLog.
 * AddBattleOperateData keeps a two-level tally: template id, then input, then count.
 * AddCopyFuncData keeps a flat tally of inputs. Both tallies grow until ClearData or
 * ResetDataReacord empties them, so SetBattleLog reports totals since the last clear. SetBattleLog
 * also reads the team members and the fight record from the game's main entity world, adding each
 * member's attributes and damage.
 */
using System;
using System.Collections.Generic;
using BattleLogic;
using GameData;
using protocol;

namespace BattleLogic
{
    //副本行为记录
    public class DataRecordManager : LSBase
    {
        /// <summary>
        /// Keyed by the TplID passed to AddBattleOperateData; each record maps an input value to
        /// how often it was received.
        /// </summary>
        private Dictionary<int, CBattleInputRecord> m_dictSkillRecord;

        /// <summary>
        /// Maps an input value to the number of times AddCopyFuncData received it.
        /// </summary>
        private Dictionary<int, int> m_dictCopyFuncRecord;

        public DataRecordManager(LSGame game) : base(game)
        {  m_dictSkillRecord = new Dictionary<int, CBattleInputRecord>();
		
            m_dictCopyFuncRecord = new Dictionary<int, int>();
        }
        public void Update()
        {
            

        }

        public void Destroy()
        {


        }

        /// <summary>
        /// Starts a count at 1 on first sight and increments it after that; calls with 5, 5 and 7
        /// leave {5:2, 7:1}.
        /// </summary>
        public void AddCopyFuncData(int input)
        {
            if (m_dictCopyFuncRecord.ContainsKey(input))
            {
                ++m_dictCopyFuncRecord[input];
            }
            else
            {
                m_dictCopyFuncRecord.Add(input, 1);
            }
        }

        public void AddBattleOperateData(int TplID, int input)
        {
            CBattleInputRecord record = null;
            // TryGetValue leaves record null for an unseen TplID, which selects the branch below
            // that creates the inner dictionary.
            m_dictSkillRecord.TryGetValue(TplID, out record);
            if (record == null)
            {
                // A new record gets its inner dictionary here, so the else branch can rely on it
                // being non-null; the calls (10,2), (10,2), (10,3) leave record 10 holding {2:2,
                // 3:1}.
                record = new CBattleInputRecord();
                record.m_dictInputData = new Dictionary<int, int>();
                record.m_dictInputData.Add(input, 1);
                m_dictSkillRecord.Add(TplID, record);
            }
            else
            {
                if (record.m_dictInputData.ContainsKey(input))
                {
                    ++record.m_dictInputData[input];
                }
                else
                {
                    record.m_dictInputData.Add(input, 1);
                }
            }
        }

        public void ClearData()
        {
            m_dictSkillRecord.Clear();
            m_dictCopyFuncRecord.Clear();
        }

        /// <summary>
        /// Appends to the log's lists rather than replacing them, so two calls without a clear in
        /// between add every entry twice.
        /// </summary>
        public void SetBattleLog(protocol.BattleLog log)
        {
            #region buddy Skill
            // Produces one BattleSkillLog per TplID, with one SkillLog per recorded input carrying
            // its count.
            foreach (var skilltonLog in m_dictSkillRecord)
            {
                BattleSkillLog wlog = new BattleSkillLog();
                wlog.buddy_id = skilltonLog.Key;
                foreach (var localLog in skilltonLog.Value.m_dictInputData)
                {
                    SkillLog sLog = new SkillLog();
                    sLog.skill_index = localLog.Key;

                    sLog.times = localLog.Value;
                    wlog.skill_log.Add(sLog);
                }
                log.battle_skill_log.Add(wlog);
            }
            #endregion

            #region 指令响应信息

            foreach (var loadRespLog in m_dictCopyFuncRecord)
            {
                protocol.BattleCommonLog prtoLog = new BattleCommonLog();
                // The input key goes out as its decimal string; 12 becomes "12".
                prtoLog.common_action = ((int)loadRespLog.Key).ToString();
                prtoLog.times = loadRespLog.Value;
                log.battle_common_log.Add(prtoLog);
            }
            #endregion

            #region 助战Buddy记录

            // Member attributes are added only when a game and its own entity exist; otherwise the
            // log carries just the two tallies.
            if (game != null && game.Main_EntityWorld.EntitySelf != null)
            {
                // 上阵的buddy的伤害
                List<LSEntity> members = game.Main_EntityWorld.PlayerTeamManager.GetMyTeamMembers();
                foreach (var member in members)
                {
                    if (member != null)
                    {
                        protocol.BattleBuddyAttr attr = new BattleBuddyAttr();
                        attr.template_id = member.TemplateID;
                        attr.normal_attack = member.Attribute.GetAttr(GameData.AttrID.EAttrID_Normal_Attack);
                        attr.life = member.Attribute.GetAttr(GameData.AttrID.EAttrID_Normal_HPMax);
                        attr.normal_defence = member.Attribute.GetAttr(GameData.AttrID.EAttrID_Normal_Defence);
                        long damage = 0;
                        // TryGetValue sets damage to 0 when the member's template id has no entry.
                        game.Main_EntityWorld.MatchFightRecord.BuddyDamageDic.TryGetValue(attr.template_id, out damage);
                        attr.damage = damage;
                        // 机关的
                        MagicItem curMagic;
                        game.Main_EntityWorld.MatchFightRecord.MagicDamageDic.TryGetValue(attr.template_id, out curMagic);
                        // gate_id and gate_damage stay at their defaults when no MagicItem is
                        // recorded for the template id.
                        if (curMagic != null)
                        {
                            attr.gate_id = curMagic.id;
                            attr.gate_damage = curMagic.damage;
                        }
                        log.battle_buddy_attr.Add(attr);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Behaves exactly like ClearData.
        /// </summary>
        public void ResetDataReacord()
        {
            ClearData();
        }
    }

    class CBattleInputRecord
    {
        public Dictionary<int, int> m_dictInputData;
    };
}
