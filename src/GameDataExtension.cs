/*
 * Extension helpers that battle logic applies to GameData records: forwarding Overwrite overloads,
 * choosing an animation name by weapon index, rolling a random integer vector, and stepping a
 * state-driven skill timeline. The random choices draw from the entity world's GameRandom, so each
 * call consumes values from that world's sequence. GetTimeAttack keeps its progress in fields of
 * the CStateTimeActionData it extends: current action and step, last action time and cycle end
 * time. It is meant to be called repeatedly, and it reads m_fCurrTime but never writes it.
 */
using GameData;
using System.Collections.Generic;
namespace BattleLogic
{

    public static class GameDataExtension
    {
        /// <summary>
        /// The Overwrite helpers of GameData.GameDataExtension, for code that names this class.
        /// </summary>
        public static T Overwrite<T>(T obj, T other) where T : struct { return GameData.GameDataExtension.Overwrite(obj, other); }
        public static List<T> Overwrite<T>(List<T> obj, List<T> other) { return GameData.GameDataExtension.Overwrite(obj, other); }
        public static T[] Overwrite<T>(T[] obj, T[] other) { return GameData.GameDataExtension.Overwrite(obj, other); }
        public static Dictionary<K, V> Overwrite<K, V>(Dictionary<K, V> obj, Dictionary<K, V> other) { return GameData.GameDataExtension.Overwrite(obj, other); }

        /// <summary>
        /// Reads the weapon index from the entity's attributes and the shape-shifting flag from its
        /// LSTaiqingdanjingComp, if present. It then defers to the overload below with isChanging
        /// false. With no entity it uses the acting's own GetAniName.
        /// </summary>
        public static string GetAniName(this GameData.Acting acting, LSEntityWorld entityWorld, LSEntity lsentity)
        {


            if (lsentity == null)
                return acting.GetAniName();
            int weaponIndex = lsentity.Attribute.WeaponIndex;
            bool isShapeShifting = false;
            LSTaiqingdanjingComp comp = lsentity.GetComponent<LSTaiqingdanjingComp>();
            if (null != comp)
                isShapeShifting = comp.IsShapeShifting;
            return GetAniName(acting,entityWorld, weaponIndex, isShapeShifting, false);
        }

        public static string GetAniName(this GameData.Acting acting, LSEntityWorld entityWorld, int weaponIndex, bool isShapeShifting, bool isChanging)
        {
            // Shape-shifting forces the weapon-0 animation list.
            if (isShapeShifting)
            {
                weaponIndex = 0;
            }
            string ani = "";
            List<string> values;
            // Example: dicAnimName {0: [a], 2: [b, c]} with weapon 2 picks b or c at random.
            // Weapon 3 has no entry, so it falls back to a, the first name under key 0.
            if (acting.dicAnimName.TryGetValue(weaponIndex, out values))
            {
                if (values.Count == 1)
                {
                    ani = values[0];
                }
                else
                {
                    //取动画
                    int index = entityWorld.GameRandom.Range(0, values.Count, -1);
                    ani = values[index];
                }
            }
            else
            {
                // The fallback needs key 0 with at least one entry, or the lookup throws.
                ani = acting.dicAnimName[0][0];
            }
            return ani;
        }


        /// <summary>
        /// Each bound is cast to int before the draw, which drops any fractional part, so vecMin
        /// 1.7 and vecMax 4.2 become bounds 1 and 4. Each call makes three draws, in x, y, z order.
        /// </summary>
        public static LSVector GetRandomVector3(this GameData.RandomVector3 randomVec3, LSEntityWorld entityWorld)
        {
            int x = entityWorld.GameRandom.Range((int)randomVec3.vecMin.x, (int)randomVec3.vecMax.x, -1);
            int y = entityWorld.GameRandom.Range((int)randomVec3.vecMin.y, (int)randomVec3.vecMax.y, -1);
            int z = entityWorld.GameRandom.Range((int)randomVec3.vecMin.z, (int)randomVec3.vecMax.z, -1);
            return new LSVector(x, y, z);
        }

        /// <summary>
        /// Returns the skill ID to cast now, or SKL_INVALID. m_bInActionCycleTime switches between
        /// two phases. Inside a cycle, it steps through stateTimeAction[m_curActionIndex]. Outside
        /// one, it evaluates conditions to choose which action table to start.
        /// </summary>
        public static int GetTimeAttack(this GameData.CStateTimeActionData stateTimeActionData, LSGame game, LSEntity m_parent)
        {
            int skillId = GlobleDefine.SKL_INVALID;
            // All three tables are required; if any is missing, it returns SKL_INVALID without
            // touching state.
            if (stateTimeActionData.stateTimeAction != null && stateTimeActionData.stateActionCycleTime != null && stateTimeActionData.stateCondition1 != null)
            {
                if (m_parent == null)
                {
                    return skillId;
                }
                if (stateTimeActionData.m_bInActionCycleTime)
                {
                    // Index 0 means no current action or step; with either at 0 this branch does
                    // nothing and the cycle stays open.
                    if (stateTimeActionData.m_curActionIndex != 0 && stateTimeActionData.stateTimeAction.ContainsKey(stateTimeActionData.m_curActionIndex))
                    {
                        if (stateTimeActionData.m_curIndex != 0 && stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex].ContainsKey(stateTimeActionData.m_curIndex))
                        {
                            SStateTimeAction stateAction = stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex];

                            // cd is scaled by LS_FRAME_RATE before comparing with the elapsed
                            // time, so a cd of 2 needs a gap of 2 × LS_FRAME_RATE.
                            if (stateTimeActionData.m_fCurrTime - stateTimeActionData.m_lastActionTime >= stateAction.cd * LSDefine.LS_FRAME_RATE)
                            {
                                // Steps are keyed 1, 2, 3 and so on. When step N+1 exists it is
                                // tried. Otherwise the cycle closes and its end time is recorded
                                // for the same-action wait below.
                                if (stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex].ContainsKey(stateTimeActionData.m_curIndex + 1))
                                {
                                    // All three checks must pass. If any fails, the step does not
                                    // advance and no time is recorded, so the same next step is
                                    // tried again on a later call.
                                    if (m_parent.AISystem.CanSkillShot(stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex + 1].skillId) == true && m_parent.AISystem.CanSkillUse(stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex + 1].skillId) == true && m_parent.LsSkill.CheckUsable(stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex + 1].skillId,false) == true )
                                    {
                                        stateTimeActionData.m_curIndex = stateTimeActionData.m_curIndex + 1;
                                        stateTimeActionData.m_lastActionTime = stateTimeActionData.m_fCurrTime;
                                        return stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex].skillId;
                                    }
                                    else
                                    {
                                        return GlobleDefine.SKL_INVALID;
                                    }
                                }
                                else
                                {
                                    stateTimeActionData.m_lastCycleEndTime = stateTimeActionData.m_fCurrTime;
                                    stateTimeActionData.m_bInActionCycleTime = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // conditionCheck starts true, so when no logicalOperation entry applies, the
                    // start gate rests on nextActionCheck alone.
                    bool conditionCheck = true;
                    bool nextActionCheck = false;
                    // Every condition key is scanned, and each match overwrites m_newActionIndex,
                    // so the last match in enumeration order wins. Type 1 compares the HP percent
                    // and type 2 the SteadyShieldComp body percent against value. Example: HP 333
                    // of 1000 gives 33 by integer division, which passes a value of 33 or more.
                    foreach (int actionIndex in stateTimeActionData.stateCondition1.Keys)
                    {
                        if (stateTimeActionData.stateCondition1[actionIndex].type == 1)
                        {
                            long curHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp);
                            long maxHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp_max);
                            long curBp = (curHp * 100) / maxHp;
                            if (curBp <= stateTimeActionData.stateCondition1[actionIndex].value)
                            {
                                nextActionCheck = true;
                                stateTimeActionData.m_newActionIndex = actionIndex;
                            }
                        }
                        else if (stateTimeActionData.stateCondition1[actionIndex].type == 2)
                        {
                            long maxBp = m_parent.SteadyShieldComp.MaxBodyValue();
                            long curBp = (m_parent.SteadyShieldComp.CurBodyValue() * 100) / maxBp;
                            if (curBp <= stateTimeActionData.stateCondition1[actionIndex].value)
                            {
                                nextActionCheck = true;
                                stateTimeActionData.m_newActionIndex = actionIndex;
                            }
                        }
                    }
                    // The chosen action's logical operation brings in the secondary condition: 0
                    // leaves conditionCheck true, 1 requires both checks and 2 requires either.
                    // For 1 or 2 with no secondary entry, conditionCheck stays true; the start
                    // gate below still requires nextActionCheck.
                    if (stateTimeActionData.logicalOperation != null && stateTimeActionData.logicalOperation.ContainsKey(stateTimeActionData.m_newActionIndex))
                    {
                        bool stateCheck = false;
                        if (stateTimeActionData.logicalOperation[stateTimeActionData.m_newActionIndex] == 0)
                        {
                            stateCheck = true;
                        }
                        else if (stateTimeActionData.logicalOperation[stateTimeActionData.m_newActionIndex] == 1)
                        {
                            if (stateTimeActionData.stateCondition2 != null && stateTimeActionData.stateCondition2.ContainsKey(stateTimeActionData.m_newActionIndex))
                            {
                                if (stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].type == 1)
                                {
                                    long curHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp);
                                    long maxHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp_max);
                                    long curBp = (curHp * 100) / maxHp;
                                    if (curBp <= stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].value)
                                    {
                                        stateCheck = true;
                                    }
                                }
                                else if (stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].type == 2)
                                {
                                    long maxBp = m_parent.SteadyShieldComp.MaxBodyValue();
                                    long curBp = (m_parent.SteadyShieldComp.CurBodyValue() * 100) / maxBp;
                                    if (curBp <= stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].value)
                                    {
                                        stateCheck = true;
                                    }
                                }
                                conditionCheck = (stateCheck && nextActionCheck);
                            }
                        }
                        else if (stateTimeActionData.logicalOperation[stateTimeActionData.m_newActionIndex] == 2)
                        {
                            if (stateTimeActionData.stateCondition2 != null && stateTimeActionData.stateCondition2.ContainsKey(stateTimeActionData.m_newActionIndex))
                            {
                                if (stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].type == 1)
                                {
                                    long curHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp);
                                    long maxHp = m_parent.Attribute.GetAttr(GameData.AttrID.attr_hp_max);
                                    long curBp = (curHp * 100) / maxHp;
                                    if (curBp <= stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].value)
                                    {
                                        stateCheck = true;
                                    }
                                }
                                else if (stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].type == 2)
                                {
                                    long maxBp = m_parent.SteadyShieldComp.MaxBodyValue();
                                    long curBp = (m_parent.SteadyShieldComp.CurBodyValue() * 100) / maxBp;
                                    if (curBp <= stateTimeActionData.stateCondition2[stateTimeActionData.m_newActionIndex].value)
                                    {
                                        stateCheck = true;
                                    }
                                }
                                conditionCheck = (stateCheck || nextActionCheck);
                            }
                        }
                    }
                    // Repeating the same action waits stateActionCycleTime × LS_FRAME_RATE after
                    // the last cycle end; switching to a different action waits nothing. Example:
                    // a cycle time of 3 needs m_fCurrTime − m_lastCycleEndTime ≥ 3 ×
                    // LS_FRAME_RATE.
                    int timespan = 0;
                    if (stateTimeActionData.m_newActionIndex == stateTimeActionData.m_curActionIndex)
                    {
                        if (stateTimeActionData.stateActionCycleTime.ContainsKey(stateTimeActionData.m_curActionIndex))
                        {
                            timespan = stateTimeActionData.stateActionCycleTime[stateTimeActionData.m_curActionIndex] * LSDefine.LS_FRAME_RATE;
                        }
                    }
                    else
                    {
                        timespan = 0;
                    }
                    if (stateTimeActionData.m_fCurrTime - stateTimeActionData.m_lastCycleEndTime >= timespan)
                    {
                        // Starting an action needs step 1 in its table and that skill passing the
                        // same three usability checks. Only then does the cycle open and
                        // m_curActionIndex switch.
                        if (conditionCheck && nextActionCheck)
                        {
                            if (stateTimeActionData.stateTimeAction.ContainsKey(stateTimeActionData.m_newActionIndex) && stateTimeActionData.stateTimeAction[stateTimeActionData.m_newActionIndex].ContainsKey(1))
                            {
                                stateTimeActionData.m_curIndex = 1;
                                if (m_parent.AISystem.CanSkillShot(stateTimeActionData.stateTimeAction[stateTimeActionData.m_newActionIndex][stateTimeActionData.m_curIndex].skillId) == true && m_parent.AISystem.CanSkillUse(stateTimeActionData.stateTimeAction[stateTimeActionData.m_newActionIndex][stateTimeActionData.m_curIndex].skillId) == true && m_parent.LsSkill.CheckUsable(stateTimeActionData.stateTimeAction[stateTimeActionData.m_newActionIndex][stateTimeActionData.m_curIndex].skillId ,false) == true)
                                {
                                    stateTimeActionData.m_lastActionTime = stateTimeActionData.m_fCurrTime;
                                    stateTimeActionData.m_bInActionCycleTime = true;
                                    stateTimeActionData.m_curActionIndex = stateTimeActionData.m_newActionIndex;
                                    return stateTimeActionData.stateTimeAction[stateTimeActionData.m_curActionIndex][stateTimeActionData.m_curIndex].skillId;
                                }
                                else
                                {
                                    return GlobleDefine.SKL_INVALID;
                                }
                            }
                        }
                        else
                        {
                            // Resets the chosen action to 0. If no condition matches on the next
                            // call, the logicalOperation lookup and the same-action wait then use
                            // 0 instead of this value.
                            stateTimeActionData.m_newActionIndex = 0;
                        }
                    }
                }
            }
            return skillId;
        }
    }
}
