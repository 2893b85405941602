/*
 * Keeps one player's team in a lockstep battle: its member entities, the member now fighting,
 * revive and help-revive counters, and per-frame energy timers. Each lockstep tick, UpdateLockstep
 * advances swap cooldowns for every member, grants timed energy to a living current member, then
 * updates skills and buffs of the other members. AddEntity fills the roster, and its first
 * accepted member fixes camp, team id and the current entity. OnSwitchEntity and TransEntity
 * reorder or replace list slots, while a template-id map keeps each member's insertion index.
 * VerifyOverwrite reports every field that differs from another team, and Overwrite copies those
 * same fields across.
 */
using System.Collections.Generic;
using UnityEngine;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// VerifyOverwrite and Overwrite handle fields one by one, so a field missing from either is
    /// neither checked nor copied between teams.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSPlayerTeam : LSBase_Entity
    {
        public static readonly int MAX_TEAM_MEM = 5;
        //玩家名
        public string PlayerName;
        //玩家等级
        public int nPlayerLevel;

        public int getAwayAllEnergy = 0; 
        /// <summary>
        /// The constructor and ResetFleeSkillUseTimes set this from miscData.skill_Escape_BeHit;
        /// getAwayAllEnergy only changes here through Overwrite.
        /// </summary>
        public int getAwaySkillCurrentEnergy = 0;

        /// <summary>
        /// Starts at LSDefine.LS_FRAME_RATE; in this class it is only compared in VerifyOverwrite
        /// and copied in Overwrite.
        /// </summary>
        private int getAwaySkillEnergyAddTimeCell = LSDefine.LS_FRAME_RATE;    //可以获得能量吸收值的cd
        //玩家id
        private long m_iPlayerGuid;
        //该队伍在房间中的位置索引
        private int m_iSeatIndex;
        //复活相关     
        protected bool bGiveUpRevive = false;             //是否放弃复活
        /// <summary>
        /// The constructor seeds this from miscData.ReviveTeamMateAllTimes, and CheckCanHelpRevive
        /// compares it with cur_help_revive_times.
        /// </summary>
        protected int can_help_revive_times = 0;          //可以协助复活的次数
        protected int cur_help_revive_times = 0;          //已协助复活的次数
        /// <summary>
        /// CheckCanRevive and GetRemainReviveTimes compare this with cur_revive_times, and
        /// cur_revive_times also indexes reviveNeedDiamonds in GetReviveNeedDiamonds.
        /// </summary>
        protected int can_revive_times = 0;               //可以复活的次数
        protected int revive_itemID = 0;                  //复活道具id
        protected int cur_revive_times = 0;               //已经复活的次数
        //所在的阵容()
        protected int m_iCamp = 0;
        //当前队伍所在的队伍
        protected int m_iTeamId = 0;

        //当前正在战斗的Entity(非玩家)
        private LSEntity m_curEntity;
        //队伍属性
        private LSTeamAttr m_cTeamAttr = null;
        //是否进入下一个传送门
        public bool OnProtalFinish = false;
        /// <summary>
        /// 复活
        /// </summary>
        private List<int> reviveNeedDiamonds = new List<int>();

        
        /// <summary>
        /// 队伍里的成员列表
        /// </summary>
        private List<LSEntity> m_teamMemberList = new List<LSEntity>();

        /// <summary>
        /// 角色tempid和角色配置pos的index
        /// </summary>
        private Dictionary<int, int> m_EntityTempIdToPosIndexList = new Dictionary<int, int>();
        //Cache
        private int m_nLastAddEnergyFrame = 0;
        /// <summary>
        /// Only reset, compared and copied here; UpdateRecoverEnergy counts with
        /// m_nLastAddEnergyFrame alone.
        /// </summary>
        private int m_nLastAddEnergyFrame_NotAlive = 0;
        /// <summary>
        /// Keyed by member TemplateID with value 0 when AddEntity adds a member; TransEntity resets
        /// entries and ResetAddEnergyFrame and Destroy clear it, but nothing here reads the values.
        /// </summary>
        private Dictionary<int, int> dict_m_nAddEnergyTimeValue = new Dictionary<int, int>();
        private int useSwitchSkillLastTime;
        private bool bInSkillSwitch = false;
        /// <summary>
        /// Created by the two-argument constructor and used by DoUniteSkill; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public LSTeamUniteSkill teamUniteSkill;
        
        public long PlayerGuid
        {
            get { return m_iPlayerGuid; }
            set { m_iPlayerGuid = value; }
        }

        public bool BGiveUpRevive
        {
            get { return bGiveUpRevive; }
            set { bGiveUpRevive = value; }
        }

        public int Can_help_revive_times
        {
            get { return can_help_revive_times; }
            set { can_help_revive_times = value; }
        }

        public int Cur_help_revive_times
        {
            get { return cur_help_revive_times; }
            set { cur_help_revive_times = value; }
        }

        public int Can_revive_times
        {
            get { return can_revive_times; }
            set { can_revive_times = value; }
        }

        public int Revive_itemID
        {
            get { return revive_itemID; }
            set { revive_itemID = value; }
        }

        public int Cur_revive_times
        {
            get { return cur_revive_times; }
            set { cur_revive_times = value; }
        }

        public int SeatIndex
        {
            get { return m_iSeatIndex; }
            set { m_iSeatIndex = value; }
        }

        public int Camp
        {
            get { return m_iCamp; }
            set { m_iCamp = value; }
        }

        public int TeamID
        {
            get { return m_iTeamId; }
            set { m_iTeamId = value; }
        }
        
        public LSEntity CurEntity
        {
            get { return m_curEntity; }
            set { m_curEntity = value; }
        }

        public LSTeamAttr TeamAttr
        {
            get
            {
                // Built on first read with this team and game; Overwrite instead builds one with
                // the parameterless constructor and then copies the other team's attributes into
                // it.
                if (m_cTeamAttr == null)
                    m_cTeamAttr = new LSTeamAttr(this,game);
                return m_cTeamAttr;
            }
        }
        public int UseSwitchSkillLastTime
        {
            get { return useSwitchSkillLastTime; }
            set { useSwitchSkillLastTime = value; }
        }
        /// <summary>
        /// Stored and copied only; BgUpdate reads each member's own SwitchBrother.m_bInSkillSwitch,
        /// not this team flag.
        /// </summary>
        public bool InSkillSwitch { get { return bInSkillSwitch; }
                                    set { bInSkillSwitch = value; }
    }

        //重置TeamAddEnergyFrame
        public void ResetAddEnergyFrame()
        {
            // After this, UpdateRecoverEnergy counts from zero, so the next timed grant needs a
            // full interval of living frames; template keys seeded by AddEntity are dropped as
            // well.
            m_nLastAddEnergyFrame = 0;
            m_nLastAddEnergyFrame_NotAlive = 0;
            dict_m_nAddEnergyTimeValue.Clear();
        }
        /// <summary>
        /// Sets no player id, seat, escape energy, help-revive count or unite skill, so
        /// teamUniteSkill stays null until it is assigned or copied in by Overwrite.
        /// </summary>
        public LSPlayerTeam()
        {

        }
        /// <summary>
        /// Seeds escape energy and the help-revive allowance from miscData and creates the unite
        /// skill against the same entity world.
        /// </summary>
        public LSPlayerTeam(LSEntityWorld entityWorld, long playerID, int seatIndex) : base(entityWorld)
        {
            m_teamMemberList.Clear();
            m_iPlayerGuid = playerID;
            m_iSeatIndex = seatIndex;
            getAwaySkillCurrentEnergy = miscData.skill_Escape_BeHit;
            dict_m_nAddEnergyTimeValue.Clear();
            can_help_revive_times = miscData.ReviveTeamMateAllTimes;
            teamUniteSkill = new LSTeamUniteSkill(entityWorld);
        }
        /// <summary>
        /// 销毁一个队伍
        /// </summary>
        public override  void Destroy()
        {
            // For each non-null member, the preview is detached and stripped before the entity
            // itself; null slots are skipped.
            foreach (var entity in m_teamMemberList)
            {
                if (entity != null)
                {
                    if (entity.Preview != null)
                    {
                        entity.Preview.DetachFromWorld();
                        entity.Preview.RemoveAllComp();
                    }
                    entity.DetachFromWorld();
                    entity.RemoveAllComp();
                }
            }
            // Only the roster and energy table are cleared; revive counters, CurEntity and the
            // template-to-position map keep their values, so GetTeamMenberDefaultPosIndex still
            // answers for removed members.
            m_teamMemberList.Clear();

            dict_m_nAddEnergyTimeValue.Clear();            
        }

        public void UpdateLockstep()
        {

            // Order per tick: swap cooldowns for all members, then timed energy for the current
            // member, then skill and buff updates for the rest.
            UpdateSwopCD();
            UpdateRecoverEnergy();
            BgUpdate();
        }

        private void BgUpdate()
        {
            // The current entity is skipped, and so is any member whose SwitchBrother reports it
            // is in a skill switch; a member with no skill or buff system just skips that part.
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (m_teamMemberList[i]!= CurEntity)
                {
                     if (!m_teamMemberList[i].SwitchBrother.m_bInSkillSwitch)
                     {
                        if (m_teamMemberList[i].LsSkill != null)
                        {
                            m_teamMemberList[i].LsSkill.Update();
                        }
                        if (m_teamMemberList[i].BuffSystem != null)
                        {
                            m_teamMemberList[i].BuffSystem.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for every member, current or benched, alive or dead.
        /// </summary>
        private void UpdateSwopCD()
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                m_teamMemberList[i].SwitchBrother.UpdateSwopCD();
            }
        }
        /// <summary>
        /// 每帧回复能量
        /// </summary>
        private void UpdateRecoverEnergy()
        {
            // The counter advances only while the current entity is alive and holds its value
            // while it is dead. With a threshold of 30, ticks 1 to 29 only count, tick 30 adds
            // m_nTimeAddEnergyValue through ModifyTeamCurEnergy and resets to 0. A threshold of 1
            // or less grants on every living tick.
            if ((CurEntity != null) && CurEntity.Attribute.IsAlive)
            {
                m_nLastAddEnergyFrame++;
                if (m_nLastAddEnergyFrame >= DataLayer.Instance.gameConfigData.m_nAddEnergyTimeValue.Value)
                {
                    CurEntity.Attribute.ModifyTeamCurEnergy(DataLayer.Instance.gameConfigData.m_nTimeAddEnergyValue);
                    m_nLastAddEnergyFrame = 0;
                }                
            }
        }

        /// <summary>
        /// 全新所有技能
        /// </summary>
        public void ResetAllSkillCd()
        {
            // Clears active skill cooldowns on every non-null member, benched members included.
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (m_teamMemberList[i] != null)
                {
                    m_teamMemberList[i].LsSkill.ComponentData.ClearAllAcitveSkillCD();
                }
            }
        }

        public void SetReviveNeedDiamonds(List<int> Diamonds)
        {
            // Keeps the caller's list reference, so later changes the caller makes to that list
            // change the prices read here.
            reviveNeedDiamonds = Diamonds;
        }

        public int  GetReviveNeedDiamonds()
        {
            // Indexed by the number of revives already used: with prices [10, 20, 50] and one
            // revive used the result is 20, and once three or more are used it is 0.
            if (Cur_revive_times < reviveNeedDiamonds.Count)
            {
                return reviveNeedDiamonds[Cur_revive_times];
            }

            return 0;
        }

        public int GetRemainReviveTimes()
        {
            // No lower bound: with Can 3 and Cur 1 this gives 2, and if Cur ever exceeds Can the
            // result is negative.
            return  Can_revive_times - Cur_revive_times;
        }

        public bool CheckCanRevive()
        {
            // Both conditions must hold, so giving up blocks revival even when revives remain.
            if(Cur_revive_times < Can_revive_times && !BGiveUpRevive)
            {
                return true;
            }
            return false;
        }
        public bool CheckCanHelpRevive()
        {
            // Outside the six team copy types this is false whatever the counters are; inside
            // them, with Can 2 and Cur 2 it is still false.
            CopyAndSceneType copyAndSceneType = game.CurCopy.GetCopyType();
            if (!(copyAndSceneType == CopyAndSceneType.team_mythic ||
                copyAndSceneType == CopyAndSceneType.team_mythic_elimit ||
                copyAndSceneType == CopyAndSceneType.team_normal ||
                copyAndSceneType == CopyAndSceneType.team_elimit ||
                copyAndSceneType == CopyAndSceneType.team_nightmare ||
                copyAndSceneType == CopyAndSceneType.team_classic))
            {
                return false;
            }
            if (Cur_help_revive_times < Can_help_revive_times )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 添加队伍成员
        /// </summary>
        /// <param name="entity"></param>
        public void AddEntity(LSEntity entity)
        {
            // An entity owned by another player is ignored without any signal to the caller.
            if (entity.PlayerGUID != m_iPlayerGuid)
                return;

            // The first accepted member sets the team's camp and team id and becomes the current
            // entity; later members never change these.
            if (m_teamMemberList.Count == 0)
            {
                m_iCamp = entity.Camp;
                m_iTeamId = entity.TeamID;
                CurEntity = entity;
            }

            // Stores the insertion position by template id, so adding A (101) then B (102) gives
            // 101→0 and 102→1. A repeated template id overwrites its earlier position, and later
            // list reordering never updates this map.
            m_EntityTempIdToPosIndexList[entity.TemplateID] = m_teamMemberList.Count;
            m_teamMemberList.Add(entity);

            // The null check matters because Overwrite sets this dictionary to null when the
            // source team's is null.
            if (dict_m_nAddEnergyTimeValue!=null && !dict_m_nAddEnergyTimeValue.ContainsKey(entity.TemplateID) )
            {
                dict_m_nAddEnergyTimeValue.Add(entity.TemplateID, 0);
            }                              
        }

        public List<LSEntity> GetTeamMembers()
        {
            // Returns the live list, so callers that add, remove or reorder change the team
            // directly.
            return m_teamMemberList;
        }
        public void SetTeamMembers(List<LSEntity> lsEntity )
        {
            // Replaces only the list; CurEntity, the template-to-position map and the energy table
            // are left as they were.
            m_teamMemberList = lsEntity;
        }

        public int GetTeamMemberCount()
        {
            return m_teamMemberList.Count;
        }

        /// <summary>
        /// Answers from the insertion map rather than the current list order, and gives -1 for an
        /// unknown template.
        /// </summary>
        public int GetTeamMenberDefaultPosIndex(int templateID)
        {
            if(m_EntityTempIdToPosIndexList.ContainsKey(templateID))
                return m_EntityTempIdToPosIndexList[templateID];
            return -1;
        }

        public bool Contain(LSEntity entity)
        {
            return m_teamMemberList.Contains(entity);
        }

        //是否团灭
        public bool IsAllMemberDead(LSEntity except = null)
        {
            // Skips the excepted entity and null slots; an empty team, or one whose only living
            // member is the exception, counts as all dead.
            foreach (var entity in m_teamMemberList)
            {
                if (except != null && entity == except)
                    continue;

                if (entity != null && (entity.Attribute.IsAlive))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The count is reset to zero first, so a null roster yields 0.
        /// </summary>
        public void GetAliveHeroNums(out int aliveCount)
        {
            aliveCount = 0;
            if (m_teamMemberList != null)
            {
                for (int i = 0; i < m_teamMemberList.Count; i++)
                {
                    if (m_teamMemberList[i].Attribute.IsAlive)
                        aliveCount++;
                }
            }
        }

        /// <summary>
        /// Gives the member at that list slot, or null for a negative index or one past the end.
        /// </summary>
        public LSEntity GetMemberByIndex(int index)
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (i == index)
                {
                    return m_teamMemberList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first slot whose member is == to the entity, or -1 when none matches.
        /// </summary>
        public int GetIndexByMember(LSEntity entity)
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (entity == m_teamMemberList[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Puts transEntity into the current member's slot and makes it current; if CurEntity is
        /// not in the list nothing changes, and the template-to-position map is not updated.
        /// </summary>
        public void TransEntity(LSEntity transEntity)
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (m_teamMemberList[i] == CurEntity)
                {
                    m_teamMemberList[i] = transEntity;
                    CurEntity = transEntity;
                    // CurEntity has already been reassigned, so both checks use the new entity's
                    // TemplateID: an existing entry for it is reset to 0, the old member's entry
                    // stays, and no entry is added if the new template had none.
                    if (dict_m_nAddEnergyTimeValue != null && dict_m_nAddEnergyTimeValue.ContainsKey(CurEntity.TemplateID))
                    {
                        dict_m_nAddEnergyTimeValue.Remove(CurEntity.TemplateID);
                        if (!dict_m_nAddEnergyTimeValue.ContainsKey(transEntity.TemplateID) )
                        {
                            dict_m_nAddEnergyTimeValue.Add(transEntity.TemplateID, 0);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false for null, a non-member, the current entity, or a missing index, and leaves
        /// state untouched in those cases.
        /// </summary>
        public bool OnSwitchEntity(LSEntity brother)
        {
            if (brother == null)
                return false;
            
            if (!m_teamMemberList.Contains(brother))
                return false;
            
            if (m_curEntity == brother)
                return false;
            
            var idx = GetIndexByMember(brother);
            if (idx < 0)
                return false;
            
            // The outgoing entity's buff system is told about the switch before the list and
            // current entity change.
            var buffSystem = m_curEntity.BuffSystem;
            if (buffSystem != null)
            {
                buffSystem.OnSwitchHero(brother);
            }

            // Swaps list slots rather than moving members: [A, B, C] with A current and C chosen
            // becomes [C, B, A] with C current, while GetCurMemberIndex still reports C's
            // insertion index 2.
            var indexCur = GetIndexByMember(m_curEntity);
            if (indexCur < m_teamMemberList.Count && idx < m_teamMemberList.Count)
            {
                var curEntity = m_curEntity;
                m_teamMemberList[indexCur] = brother;
                m_teamMemberList[idx] = curEntity;
                m_curEntity = brother;
            }
            return true;
        }
        /// <summary>
        /// Starts the escape-skill cooldown with the same value on every member that has a skill
        /// component, so the cooldown is shared across the team.
        /// </summary>
        public void OnEscapeSkillShareCD(int cd)
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (m_teamMemberList[i] != null)
                {
                    var lsSkill = m_teamMemberList[i].LsSkill;
                    if (lsSkill != null)
                    {
                        lsSkill.EscapeSkillStartCoolDown(cd);
                    }
                }
            }
        }
        /// <summary>
        /// Passes the same cooldown value to every member's fast-move skill; null members and
        /// members with no skill component are skipped.
        /// </summary>
        public void OnAllFastMoveSkillChangeCD(int cd)
        {
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                if (m_teamMemberList[i] != null)
                {
                    var lsSkill = m_teamMemberList[i].LsSkill;
                    if (lsSkill != null)
                    {
                        lsSkill.FastMoveSkillChangeCd(cd);
                    }
                }
            }
        }
        /// <summary>
        /// Reports the current member's insertion position from the template map, not its slot in
        /// the reordered list, and gives -1 for an unknown template.
        /// </summary>
        public int GetCurMemberIndex()
        {
            return GetTeamMenberDefaultPosIndex(m_curEntity.TemplateID);
        }
        /// <summary>
        /// Refills escape-skill energy to the configured miscData value, the same value the
        /// constructor uses.
        /// </summary>
        public void ResetFleeSkillUseTimes()
        {
            getAwaySkillCurrentEnergy = miscData.skill_Escape_BeHit;
        }

        /// <summary>
        /// After the unite skill runs, each member's unite main skill, where one exists, starts its
        /// cooldown.
        /// </summary>
        public void DoUniteSkill(LSEntity main,LSEntity sub)
        {
            teamUniteSkill.DoUniteSkill(main,sub);
            for (int i = 0; i < m_teamMemberList.Count; i++)
            {
                LSEntity tempmember = m_teamMemberList[i];
                LSBaseSkill skill = tempmember.LsSkill.GetUniteMainSkill();
                if (skill != null)
                {
                    skill.StartCoolDown();
                }
            }
        }
        //连击
        public int CollectionMaxCD = 3 * LSDefine.LS_FRAME_RATE;
        /// <summary>
        /// CollectionMaxCD is 3 × LS_FRAME_RATE; these three fields change in this class only
        /// through Overwrite.
        /// </summary>
        public int CollectionCurCD = 0;
        public bool CollectionIsInCD = false;
        /// <summary>
        /// Read through from DataLayer on each access and not stored, so neither VerifyOverwrite
        /// nor Overwrite touches it.
        /// </summary>
        public RunningHeroModuleData runningheroData
        {
            get
            {
                return DataLayer.Instance.runningHeroData;
            }
        }
        /// <summary>
        /// The config source for escape energy and the help-revive allowance; like runningheroData
        /// it is looked up on each access, not stored.
        /// </summary>
        private MiscData miscData
        {
            get
            {
                return DataLayer.Instance.miscData;
            }
        }
        #region Overwrite
        /// <summary>
        /// When other is an LSPlayerTeam, each field is compared and each mismatch is pushed as
        /// path plus field name with both values, so path "t0" yields "t0-getAwayAllEnergy". For
        /// any other type only the base check runs.
        /// </summary>
        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            if (other is LSPlayerTeam)
            {
                var target = other as LSPlayerTeam;
                if (getAwayAllEnergy != target.getAwayAllEnergy)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-getAwayAllEnergy", path), getAwayAllEnergy.ToString(), target.getAwayAllEnergy.ToString());
                }
                if (getAwaySkillCurrentEnergy != target.getAwaySkillCurrentEnergy)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-getAwaySkillCurrentEnergy", path), getAwaySkillCurrentEnergy.ToString(), target.getAwaySkillCurrentEnergy.ToString());
                }
                if (getAwaySkillEnergyAddTimeCell != target.getAwaySkillEnergyAddTimeCell)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-getAwaySkillEnergyAddTimeCell", path), getAwaySkillEnergyAddTimeCell.ToString(), target.getAwaySkillEnergyAddTimeCell.ToString());
                }
                if (PlayerName != target.PlayerName)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-PlayerName", path), PlayerName.ToString(), target.PlayerName.ToString());
                }
                if (nPlayerLevel != target.nPlayerLevel)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-nPlayerLevel", path), nPlayerLevel.ToString(), target.nPlayerLevel.ToString());
                }
                if (m_iPlayerGuid != target.m_iPlayerGuid)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_iPlayerGuid", path), m_iPlayerGuid.ToString(), target.m_iPlayerGuid.ToString());
                }
                if (bGiveUpRevive != target.bGiveUpRevive)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-bGiveUpRevive", path), bGiveUpRevive.ToString(), target.bGiveUpRevive.ToString());
                }
                if (can_help_revive_times != target.can_help_revive_times)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-can_help_revive_times", path), can_help_revive_times.ToString(), target.can_help_revive_times.ToString());
                }
                if (cur_help_revive_times != target.cur_help_revive_times)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-cur_help_revive_times", path), cur_help_revive_times.ToString(), target.cur_help_revive_times.ToString());
                }
                if (can_revive_times != target.can_revive_times)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-can_revive_times", path), can_revive_times.ToString(), target.can_revive_times.ToString());
                }
                if (revive_itemID != target.revive_itemID)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-revive_itemID", path), revive_itemID.ToString(), target.revive_itemID.ToString());
                }
                if (cur_revive_times != target.cur_revive_times)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-cur_revive_times", path), cur_revive_times.ToString(), target.cur_revive_times.ToString());
                }
                if (m_iSeatIndex != target.m_iSeatIndex)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_iSeatIndex", path), m_iSeatIndex.ToString(), target.m_iSeatIndex.ToString());
                }
                if (m_iCamp != target.m_iCamp)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_iCamp", path), m_iCamp.ToString(), target.m_iCamp.ToString());
                }
                if (m_iTeamId != target.m_iTeamId)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_iTeamId", path), m_iTeamId.ToString(), target.m_iTeamId.ToString());
                }
                // The current entity is compared through SnapshotHelper, not field by field here.
                SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-m_curEntity", path), m_curEntity, target.m_curEntity);
                // Reports null against non-null, then a type mismatch, and only with both present
                // and of the same type passes the check to the team attributes.
                if (m_cTeamAttr == null)
                {
                    if (target.m_cTeamAttr != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_cTeamAttr", path), "null", "not null");
                }
                else
                {
                    // A null value on the other side counts as different.
                    if (target.m_cTeamAttr == null)
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_cTeamAttr", path), "not null", "null");
                    }
                    else if (m_cTeamAttr.GetType() != target.m_cTeamAttr.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_cTeamAttr", path), "type:" + m_cTeamAttr.GetType(), "type:" + target.m_cTeamAttr.GetType());
                    }
                    else
                    {
                        m_cTeamAttr.VerifyOverwrite(string.Format("{0}-m_cTeamAttr", path), target.m_cTeamAttr);
                    }
                }
                if (OnProtalFinish != target.OnProtalFinish)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-OnProtalFinish", path), OnProtalFinish.ToString(), target.OnProtalFinish.ToString());
                }
                // Only this side's null is handled here; when this list exists the helper receives
                // the target list as it is.
                if (reviveNeedDiamonds == null)
                {
                    if (target.reviveNeedDiamonds != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-reviveNeedDiamonds", path), "null", "not null");
                }
                else
                {
                    GameData.GameDataEx_Verify.VerifyOverwrite(reviveNeedDiamonds,string.Format("{0}-reviveNeedDiamonds", path), target.reviveNeedDiamonds);
                }
                if (m_teamMemberList == null)
                {
                    if (target.m_teamMemberList != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_teamMemberList", path), "null", "not null");
                }
                else
                {
                    BattleLogicEx_Verify.VerifyOverwrite(m_teamMemberList,string.Format("{0}-m_teamMemberList", path), target.m_teamMemberList);
                }
                if (m_EntityTempIdToPosIndexList == null)
                {
                    if (target.m_EntityTempIdToPosIndexList != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_EntityTempIdToPosIndexList", path), "null", "not null");
                }
                else
                {
                    GameData.GameDataEx_Verify.VerifyOverwrite(m_EntityTempIdToPosIndexList,string.Format("{0}-m_EntityTempIdToPosIndexList", path), target.m_EntityTempIdToPosIndexList);
                }
                if (m_nLastAddEnergyFrame != target.m_nLastAddEnergyFrame)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nLastAddEnergyFrame", path), m_nLastAddEnergyFrame.ToString(), target.m_nLastAddEnergyFrame.ToString());
                }
                if (m_nLastAddEnergyFrame_NotAlive != target.m_nLastAddEnergyFrame_NotAlive)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nLastAddEnergyFrame_NotAlive", path), m_nLastAddEnergyFrame_NotAlive.ToString(), target.m_nLastAddEnergyFrame_NotAlive.ToString());
                }
                if (dict_m_nAddEnergyTimeValue == null)
                {
                    if (target.dict_m_nAddEnergyTimeValue != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-dict_m_nAddEnergyTimeValue", path), "null", "not null");
                }
                else
                {
                    GameData.GameDataEx_Verify.VerifyOverwrite(dict_m_nAddEnergyTimeValue,string.Format("{0}-dict_m_nAddEnergyTimeValue", path), target.dict_m_nAddEnergyTimeValue);
                }
                if (useSwitchSkillLastTime != target.useSwitchSkillLastTime)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-useSwitchSkillLastTime", path), useSwitchSkillLastTime.ToString(), target.useSwitchSkillLastTime.ToString());
                }
                if (bInSkillSwitch != target.bInSkillSwitch)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-bInSkillSwitch", path), bInSkillSwitch.ToString(), target.bInSkillSwitch.ToString());
                }
                // When both exist, a differing runtime type is reported instead of comparing
                // contents.
                if (teamUniteSkill == null)
                {
                    if (target.teamUniteSkill != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamUniteSkill", path), "null", "not null");
                }
                else
                {
                    if (teamUniteSkill.GetType() != target.teamUniteSkill.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-teamUniteSkill", path), "type:" + teamUniteSkill.GetType(), "type:" + target.teamUniteSkill.GetType());
                    }
                    else
                    {
                        teamUniteSkill.VerifyOverwrite(string.Format("{0}-teamUniteSkill", path), target.teamUniteSkill);
                    }
                }
                if (CollectionMaxCD != target.CollectionMaxCD)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-CollectionMaxCD", path), CollectionMaxCD.ToString(), target.CollectionMaxCD.ToString());
                }
                if (CollectionCurCD != target.CollectionCurCD)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-CollectionCurCD", path), CollectionCurCD.ToString(), target.CollectionCurCD.ToString());
                }
                if (CollectionIsInCD != target.CollectionIsInCD)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-CollectionIsInCD", path), CollectionIsInCD.ToString(), target.CollectionIsInCD.ToString());
                }
            }
            // Base fields are checked after this class's fields, even when other is not a team.
            base.VerifyOverwrite(path, other);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            // When HasOverwrite(this) reports true the method returns at once, so neither
            // base.Overwrite nor Overwrite_Custom runs.
            if (HasOverwrite(this)) return;
            if (other is LSPlayerTeam)
            {
                var target = other as LSPlayerTeam;
                getAwayAllEnergy = target.getAwayAllEnergy;
                getAwaySkillCurrentEnergy = target.getAwaySkillCurrentEnergy;
                getAwaySkillEnergyAddTimeCell = target.getAwaySkillEnergyAddTimeCell;
                PlayerName = target.PlayerName;
                nPlayerLevel = target.nPlayerLevel;
                m_iPlayerGuid = target.m_iPlayerGuid;
                bGiveUpRevive = target.bGiveUpRevive;
                can_help_revive_times = target.can_help_revive_times;
                cur_help_revive_times = target.cur_help_revive_times;
                can_revive_times = target.can_revive_times;
                revive_itemID = target.revive_itemID;
                cur_revive_times = target.cur_revive_times;
                m_iSeatIndex = target.m_iSeatIndex;
                m_iCamp = target.m_iCamp;
                m_iTeamId = target.m_iTeamId;
                // The current entity is resolved through SnapshotHelper, and its result replaces
                // m_curEntity.
                m_curEntity = SnapshotHelper.Overwrite_LSEntity(m_curEntity, target.m_curEntity);
                // A null source makes this null; otherwise the existing object is reused or a
                // parameterless one is created, and then filled from the source.
                if (target.m_cTeamAttr == null)
                {
                    m_cTeamAttr = null;
                }
                else
                {
                    if (m_cTeamAttr == null) m_cTeamAttr = new LSTeamAttr();
                    m_cTeamAttr.Overwrite(target.m_cTeamAttr);
                }
                OnProtalFinish = target.OnProtalFinish;
                if (target.reviveNeedDiamonds == null)
                {
                    reviveNeedDiamonds = null;
                }
                else
                {
                    // An existing list object is kept and handed with the source list to
                    // GameDataExtension.Overwrite; with SetReviveNeedDiamonds that object may be a
                    // caller's list.
                    if (reviveNeedDiamonds == null) reviveNeedDiamonds = new List<int>();
                    GameData.GameDataExtension.Overwrite(reviveNeedDiamonds, target.reviveNeedDiamonds);
                }
                if (target.m_teamMemberList == null)
                {
                    m_teamMemberList = null;
                }
                else
                {
                    // The roster goes through CustomExtension.Overwrite rather than the GameData
                    // helper used for the other collections.
                    if (m_teamMemberList == null) m_teamMemberList = new List<LSEntity>();
                    CustomExtension.Overwrite(m_teamMemberList, target.m_teamMemberList);
                }
                if (target.m_EntityTempIdToPosIndexList == null)
                {
                    m_EntityTempIdToPosIndexList = null;
                }
                else
                {
                    if (m_EntityTempIdToPosIndexList == null) m_EntityTempIdToPosIndexList = new Dictionary<int, int>();
                    GameData.GameDataExtension.Overwrite(m_EntityTempIdToPosIndexList, target.m_EntityTempIdToPosIndexList);
                }
                // Both energy counters are copied, so UpdateRecoverEnergy resumes from the source
                // team's progress.
                m_nLastAddEnergyFrame = target.m_nLastAddEnergyFrame;
                m_nLastAddEnergyFrame_NotAlive = target.m_nLastAddEnergyFrame_NotAlive;
                if (target.dict_m_nAddEnergyTimeValue == null)
                {
                    dict_m_nAddEnergyTimeValue = null;
                }
                else
                {
                    if (dict_m_nAddEnergyTimeValue == null) dict_m_nAddEnergyTimeValue = new Dictionary<int, int>();
                    GameData.GameDataExtension.Overwrite(dict_m_nAddEnergyTimeValue, target.dict_m_nAddEnergyTimeValue);
                }
                useSwitchSkillLastTime = target.useSwitchSkillLastTime;
                bInSkillSwitch = target.bInSkillSwitch;
                if (target.teamUniteSkill == null)
                {
                    teamUniteSkill = null;
                }
                else
                {
                    // A missing unite skill is created with the parameterless constructor, not
                    // with an entity world as the main constructor does, and then filled from the
                    // source.
                    if (teamUniteSkill == null) teamUniteSkill = new LSTeamUniteSkill();
                    teamUniteSkill.Overwrite(target.teamUniteSkill);
                }
                CollectionMaxCD = target.CollectionMaxCD;
                CollectionCurCD = target.CollectionCurCD;
                CollectionIsInCD = target.CollectionIsInCD;
            }
            // Base state is copied after this class's fields, and Overwrite_Custom runs last, even
            // when other is not a team.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
