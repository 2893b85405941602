/*
 * Keeps a list of skill replacements for an entity's skill slots and reverts them when they expire
 * or are cleared. OnChangeSkill turns a ChangeSkillBySortData message into ChangeSkillInfo records
 * and passes them to ChangeSkill. ChangeSkill either refreshes the duration of a record with the
 * same targetSkill and skillSort, or appends a new one, stores the slot's current skill and calls
 * Parent.LsSkill.ChangeSkillBySort with false. Update counts frames for timed records and, on
 * expiry, calls ResetChangeSkill, which calls ChangeSkillBySort with true, and then drops the
 * record. Reset and OnSwitchHero do this for every record at once.
 */
using System;
using System.Collections.Generic;
using protocol;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class ChangeSkillInfo : GFramework.ISnapshotData
    {
        public int                          targetSkill;     //要替换成的技能
        public int                          skillSort;       // 要替换的技能的排序
        public int                          sourceSkill;     // 原始技能ID
        public RechangeSkillCDType          rechangeSkillCDType = RechangeSkillCDType.COMMON;   //0----cd共享 1-----初始化cd，2-----差值
        public int                          changeLastTime;  //逻辑帧为单位
        /// <summary>
        /// Frames elapsed since the record was added, counted up by Update. ChangeSkill replaces
        /// only changeLastTime on a repeat, so this count keeps running: with changeLastTime 60 and
        /// 40 frames elapsed, a refresh to 60 expires 20 frames later.
        /// </summary>
        public int                          curChangeLastTime = 0;

        public ChangeSkillInfo() { }
        /// <summary>
        /// Builds a record from template data. sourceSkill stays 0 until ChangeSkill adds the
        /// record, and curChangeLastTime starts at 0.
        /// </summary>
        public ChangeSkillInfo(GameData.XplActTemplate.StructActTemplate.FrameData.Event.ChangeSkillBySortData.ChangeSkillInfo actingData)
        {
            targetSkill = actingData.m_nTargetSkill;
            skillSort = actingData.m_nSkillSort;
            rechangeSkillCDType = (RechangeSkillCDType)actingData.m_nSkillCDType;
            changeLastTime = actingData.m_nChangeLastTime;
        }
        #region only server data
        /// <summary>
        /// Copies every field for snapshot restore, unless OverwriteManager reports this instance
        /// as already overwritten.
        /// </summary>
        public virtual void Overwrite(ChangeSkillInfo other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;

            targetSkill = other.targetSkill;
            skillSort = other.skillSort;
            sourceSkill = other.sourceSkill;
            rechangeSkillCDType = other.rechangeSkillCDType;
            changeLastTime = other.changeLastTime;
            curChangeLastTime = other.curChangeLastTime;

            Overwrite_Custom(other);
        }
        #endregion
    }

    /// <summary>
    /// 进入锁定变身技能状态
    /// </summary>
    public class LSChangeSkill : LSLogicComponent
    {
        /// <summary>
        /// Active replacements in insertion order. Every loop that removes entries walks it
        /// backwards so that removals do not shift the entries still to be visited.
        /// </summary>
        List<ChangeSkillInfo> m_changeSkillInfoList= new List<ChangeSkillInfo>();

        public List<ChangeSkillInfo> ChangeSkillInfoList
        {
            get { return m_changeSkillInfoList; }
        }

        #region Comp Method

        public override void Init(LSGame game, object obj)
        {
            // The handler is registered before base.Init, so the message route exists by the time
            // base initialisation runs.
            RegisterMsg<GameData.XplActTemplate.StructActTemplate.FrameData.Event.ChangeSkillBySortData>((int)BattleMsgID.BATTLE_BASE_COMMAND_CHANGE_SKILL_BY_SORT, OnChangeSkill);    
            base.Init(game, obj);
        }

        public override void InitOnGetFromPool(object obj)
        {
            // Taking the component from the pool only empties the list and does not call
            // ChangeSkillBySort. Reverting happens in ResetOnRecycleByPool instead.
            m_changeSkillInfoList.Clear();
        }

        public override void ResetOnRecycleByPool()
        {
            Reset();
        }

        /// <summary>
        /// Reverts and removes every record, timed or not. ResetChangeSkill looks records up by
        /// targetSkill, so two records sharing a targetSkill in different slots both resolve to the
        /// first one in the list.
        /// </summary>
        public void Reset()
        {
            for (int i = m_changeSkillInfoList.Count -1;i >=0; i-- )
            {
                ResetChangeSkill(m_changeSkillInfoList[i].targetSkill);
                m_changeSkillInfoList.Remove(m_changeSkillInfoList[i]);
            }
        }

        public override void Update()
        {
            if (m_changeSkillInfoList == null || m_changeSkillInfoList.Count <= 0)
                return;

            for (int i = m_changeSkillInfoList.Count -1;i >=0; i-- )
            {
                // Records whose changeLastTime is zero or below never expire here. Only Reset,
                // OnSwitchHero or Overwrite remove them.
                if (m_changeSkillInfoList[i].changeLastTime > 0 )
                {
                    m_changeSkillInfoList[i].curChangeLastTime++;

                    // With changeLastTime 3, the count goes 1, 2, 3, and on the third Update 3 <=
                    // 3 holds, so the skill is reverted and the record removed.
                    if (m_changeSkillInfoList[i].changeLastTime <= m_changeSkillInfoList[i].curChangeLastTime)
                    {
                        ResetChangeSkill(m_changeSkillInfoList[i].targetSkill);
                        m_changeSkillInfoList.Remove(m_changeSkillInfoList[i]);
                    }
                }
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public void OnSwitchHero()
        {
            for (int i = m_changeSkillInfoList.Count - 1; i >= 0; i--)
            {
                ResetChangeSkill(m_changeSkillInfoList[i].targetSkill);
                m_changeSkillInfoList.Remove(m_changeSkillInfoList[i]);
            }
        }

        #endregion
        /// <summary>
        /// Finds the first record whose targetSkill matches and calls ChangeSkillBySort with true.
        /// It does nothing when nothing matches or LsSkill is null. It does not remove the record;
        /// every caller in this class removes it right after.
        /// </summary>
        public void ResetChangeSkill( int skillID)
        {
            if (m_changeSkillInfoList == null || m_changeSkillInfoList.Count <= 0)
                return;

            ChangeSkillInfo  changeSkill = null;
            for (int i = 0; i < m_changeSkillInfoList.Count; i++)
            {
                if (skillID == m_changeSkillInfoList[i].targetSkill)
                {
                    changeSkill = m_changeSkillInfoList[i];
                    break;
                }
            }

            if (changeSkill != null)
            {             

                if ( Parent.LsSkill != null)
                {
                    Parent.LsSkill.ChangeSkillBySort(changeSkill,true, CheckCanRestCD(changeSkill));
                }
            }
        }

        /// <summary>
        /// Only the COMMON cd type yields true. ChangeSkill passes the same condition when
        /// applying, so applying and reverting use the same flag for a record.
        /// </summary>
        public bool CheckCanRestCD( ChangeSkillInfo changeSkill)
        {
            if (changeSkill.rechangeSkillCDType == RechangeSkillCDType.COMMON)
            {
                return true;
            }
            return false;
        }

        private void OnChangeSkill(GameData.XplActTemplate.StructActTemplate.FrameData.Event.ChangeSkillBySortData changeData )
        {
            List<ChangeSkillInfo> infoList = new List<ChangeSkillInfo>(changeData.m_oChangeSkillInfos.Count);
            for (int i=0; i < changeData.m_oChangeSkillInfos.Count; i++)
            {
                ChangeSkillInfo info = new ChangeSkillInfo(changeData.m_oChangeSkillInfos[i]);
                infoList.Add(info);
            }
            ChangeSkill( infoList);
        }

        /// <summary>
        /// If the list is null, the incoming records are adopted as-is: ChangeSkillBySort is not
        /// called and sourceSkill is not set.
        /// </summary>
        public void ChangeSkill(List<ChangeSkillInfo> infoList)
        {
            if (m_changeSkillInfoList == null)
                m_changeSkillInfoList = new List<ChangeSkillInfo>(infoList);
            else
            {
                
                for (int i = 0; i < infoList.Count; i++)
                {
                    bool isExsit = false;
                    for (int j = 0; j <m_changeSkillInfoList.Count; j++)
                    {
                        // A match needs both targetSkill and skillSort. The inner loop does not
                        // break, so every matching record gets the new duration, and a matching
                        // record is never re-applied.
                        if(infoList[i].targetSkill == m_changeSkillInfoList[j].targetSkill &&
                          infoList[i].skillSort == m_changeSkillInfoList[j].skillSort)
                        {
                            m_changeSkillInfoList[j].changeLastTime = infoList[i].changeLastTime;
                            isExsit = true;
                        }
                    }
                    if (!isExsit)
                    {
                        m_changeSkillInfoList.Add(infoList[i]);
                        // This must run before ChangeSkillBySort so that the skill currently on
                        // this hotkey is recorded before it is replaced. Duplicates inside one
                        // infoList are added once, since the second copy then matches the first.
                        infoList[i].sourceSkill = Parent.LsSkill.GetSkillIDByHotKey(infoList[i].skillSort);  //记录原技能
                        Parent.LsSkill.ChangeSkillBySort(infoList[i], false, infoList[i].rechangeSkillCDType == RechangeSkillCDType.COMMON );
                    }
                }
            }
        }

        /// <summary>
        /// A null list on the other side is copied as null; otherwise the existing list, or a newly
        /// created one, is overwritten element-wise from the other list.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSChangeSkill)
            {
                LSChangeSkill Comp = other as LSChangeSkill;

                if (Comp.m_changeSkillInfoList == null)
                    this.m_changeSkillInfoList = null;
                else
                {
                    if (m_changeSkillInfoList == null) this.m_changeSkillInfoList = new List<ChangeSkillInfo>();
                    this.m_changeSkillInfoList.Overwrite(Comp.m_changeSkillInfoList);
                }

            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }
}
