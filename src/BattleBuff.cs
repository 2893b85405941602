/*
 * Keeps the snapshot state of battle buffs: an ability base class, one buff instance's frame,
 * stack and attribute data, condition-action containers built from a buff template, a per-buff
 * reduced-CD table and counters for shared effect usage. Each class pairs VerifyOverwrite, which
 * compares fields with another instance and pushes every mismatch to OverwriteManager under a
 * dash-joined path, with Overwrite, which copies that instance's state in and ends with the
 * Overwrite_Custom hook. Reference fields follow one pattern in both: a null source sets null,
 * otherwise a missing target object is created and then overwritten in place. LSBuffInstanceData
 * needs buffTempData set before Init or Overlay, and entityLogic set before RefreshDuration or any
 * attribute refresh. Attribute changes flow from AddAttrReason or RemoveAttr into subAttr, are
 * summed into final, and are pushed to the entity's BuffSystem under nbuffUid.
 */
using System.Collections.Generic;
using GameData;
using GFramework;
using UnityEngine;
namespace BattleLogic
{
    [DeepCopy.Snapshot]
public partial class LSSkillAbility:ISnapshotData
    {
        /// <summary>
        /// Owning entity. Init sets it; Overwrite restores it through
        /// SnapshotHelper.Overwrite_LSEntity instead of a plain reference copy.
        /// </summary>
        protected LSEntity Parent;
        protected LSGame game;
        /// <summary>
        /// Parent is checked by SnapshotHelper. game is compared by reference, and a mismatch is
        /// reported with both ToString texts.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSSkillAbility other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-Parent", this.Parent, other.Parent);
            if (this.game != other.game)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-game", this.game.ToString(), other.game.ToString());
            }
        }
        /// <summary>
        /// Only stores the two references. Update and UpdateVisual below are empty virtual hooks,
        /// so a derived ability's per-frame logic lives in its overrides.
        /// </summary>
        public virtual void Init(LSGame game, LSEntity Parent)
        {
            this.game = game;
            this.Parent = Parent;
        }
        public virtual void Update()
        {


        }
        public virtual void UpdateVisual()
        {

        }
        /// <summary>
        /// When OverwriteManager.HasOverwrite(this) is true, the method returns before anything is
        /// copied and Overwrite_Custom is not called.
        /// </summary>
        public virtual void Overwrite(LSSkillAbility other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.Parent = SnapshotHelper.Overwrite_LSEntity(this.Parent, other.Parent);
            this.game = other.game;
            this.Overwrite_Custom(other);
        }
    }

    [DeepCopy.Snapshot]
public partial class LSBuffInstanceData : ISnapshotData
    {
        /// <summary>
        /// The finalIntervalFrame getter uses this id as the key into buffAttr's reduced-CD table.
        /// </summary>
        public int buffId = 0;                                //buffid

        /// <summary>
        /// RefreshDuration reads the frame index of this entity's EntityWorld, and RefreshFinalAttr
        /// pushes attributes to its BuffSystem. Both dereference it, so it must be set first, for
        /// example through the two-argument constructor.
        /// </summary>
        public LSEntity entityLogic;  //所属实体
        /// <summary>
        /// Set only by the two-argument constructor and by Overwrite. VerifyOverwrite compares it
        /// by reference.
        /// </summary>
        private LSGame game;
        /// <summary>
        /// Init reads its condition data and CanOverlay and ReachOverlayMax read nMaxAdd, so it
        /// must be assigned before any of them run.
        /// </summary>
        public BuffTemplate buffTempData;                        //buff模版

        /// <summary>
        /// Built by Init from the template's battleConditionActionData. It stays null when the
        /// template has none.
        /// </summary>
        public RunTimeConditionActionContainer RTConditionAction;

        /// <summary>
        /// Built by Init from the template's intervalChangeAttrData, and null when the template has
        /// none.
        /// </summary>
        public RunTimeConditionActionContainer RTIntervalAttrConditionAction;

        /// <summary>
        /// The buff's effect components (LSBuff_*, built by LSBuffFactory.CreateBuff from the
        /// template's m_strAttributeEff and nMissileID), entered, updated and exited with this buff
        /// by LSBuffSystem; null when the template names none. Overwrite leaves it as it is: a
        /// BuffInstance and its components overwrite each other through LSBuffComponent.Parent
        /// with no stop, so each world keeps the components it built.
        /// </summary>
        public BuffInstance effectBuff;

        /// <summary>
        /// Destroy sets it and then treats later calls as no-ops. Overlay clears it again, so
        /// adding a stack to a buff that is being destroyed brings the buff back.
        /// </summary>
        public bool destorying = false;

        public int nStartFrame = 0;        //buff开始帧

        public int nMaxFrame = 0;          //buff持续帧

        public int nIntervalFrame = 0;     //buff间隔帧

        public int nIntervalStartFrame = 0;//上次间隔帧

        public bool bInterval = false;     //是否进入间隔

        public bool bPermanent = false;    //是否是永久性buff

        /// <summary>
        /// Private. In the code shown it is only compared in VerifyOverwrite and copied in
        /// Overwrite.
        /// </summary>
        private int accFrame = 0;          //持续时间

        /// <summary>
        /// Key under which RefreshFinalAttr hands the summed attributes to the entity's
        /// BuffSystem.AddBuffAttr.
        /// </summary>
        public int nbuffUid = 0;           //buffkey

        public long triggerNetID;              //培育主体
        public bool bIsAddSelf;              //是否添加自己

        /// <summary>
        /// Starts at 1. Overlay can raise it to the count it is passed, or by one, up to the
        /// template's nMaxAdd.
        /// </summary>
        public int overlayCount = 1;              //叠加次数

        public long nFinalDamage = 0;//计算出来的最终伤害值

        public bool bNoticeWaring = false;         //提示消失

        public bool iconBeReplace = false;         //buff图标是否被替换

        public Dictionary<int, int> m_dictAttr = new Dictionary<int, int>();   //图标属性替换

        public bool bActiveImmediately = true;     //准生效标记，用于控制buff的效果是否 “准时” 执行

        public bool bForceRemove = false;//该buff到时间时强制删除。重连的时候buff永久或者与其他服务器时间差因素可能导致的buff不消失

        /// <summary>
        /// Destroy sets it to null, after which finalIntervalFrame returns 0.
        /// </summary>
        public BuffSetsExtraAttr buffAttr;          //加成属性
        /// <summary>
        /// Frame count converted by LockStepImporter.TimeToFrame when the object is created. Here
        /// it is only compared and copied.
        /// </summary>
        private int nLeaveWaringFrame = LockStepImporter.TimeToFrame(3);

        /// <summary>
        /// One AttrDict per reason key. AddAttrReason stores the caller's object by reference, so
        /// later edits to that object show up on the next refresh.
        /// </summary>
        private Dictionary<int,AttrDict> subAttr = new Dictionary<int, AttrDict>();
        /// <summary>
        /// Sum of every subAttr entry. RefreshFinalAttr rebuilds it from scratch each time.
        /// </summary>
        private AttrDict final = new AttrDict();
        /// <summary>
        /// Scratch list that RemoveAttr replaces on each call. It is still compared and copied with
        /// the rest of the snapshot.
        /// </summary>
        private List<int> lstBuffIds = new List<int>(); 


        /// <summary>
        /// Checks every snapshotted field and keeps going after a mismatch, so one call can push
        /// many errors. entityLogic goes through SnapshotHelper, game and buffTempData are compared
        /// by reference, and primitives are compared by value. effectBuff and m_dataBuff are not
        /// checked.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSBuffInstanceData other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-entityLogic", this.entityLogic, other.entityLogic);
            if (this.game != other.game)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-game", this.game.ToString(), other.game.ToString());
            }
            if (this.buffTempData != other.buffTempData)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-buffTempData", this.buffTempData.ToString(), other.buffTempData.ToString());
            }

            // Container pattern used below: null against not-null is reported, a runtime type
            // difference is reported, and when the types match the comparison recurses with the
            // path extended by the field name.
            if (RTConditionAction == null)
            {
                if (other.RTConditionAction != null) OverwriteManager.PushErrorOverwrite($"{path}-RTConditionAction", "null", "not null");
            }
            else
            {
                if (RTConditionAction.GetType() != other.RTConditionAction.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-RTConditionAction", $"type:{RTConditionAction.GetType()}", $"type:{other.RTConditionAction.GetType()}");
                }
                else
                {
                    RTConditionAction.VerifyOverwrite($"{path}-RTConditionAction", other.RTConditionAction);
                }
            }

            if (RTIntervalAttrConditionAction == null)
            {
                if (other.RTIntervalAttrConditionAction != null) OverwriteManager.PushErrorOverwrite($"{path}-RTIntervalAttrConditionAction", "null", "not null");
            }
            else
            {
                if (RTIntervalAttrConditionAction.GetType() != other.RTIntervalAttrConditionAction.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-RTIntervalAttrConditionAction", $"type:{RTIntervalAttrConditionAction.GetType()}", $"type:{other.RTIntervalAttrConditionAction.GetType()}");
                }
                else
                {
                    RTIntervalAttrConditionAction.VerifyOverwrite($"{path}-RTIntervalAttrConditionAction", other.RTIntervalAttrConditionAction);
                }
            }

            if (buffId != other.buffId)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-buffId", buffId.ToString(), other.buffId.ToString());
            }
            if (destorying != other.destorying)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-destorying", destorying.ToString(), other.destorying.ToString());
            }
            if (nStartFrame != other.nStartFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nStartFrame", nStartFrame.ToString(), other.nStartFrame.ToString());
            }
            if (nMaxFrame != other.nMaxFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nMaxFrame", nMaxFrame.ToString(), other.nMaxFrame.ToString());
            }
            if (nIntervalFrame != other.nIntervalFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nIntervalFrame", nIntervalFrame.ToString(), other.nIntervalFrame.ToString());
            }
            if (nIntervalStartFrame != other.nIntervalStartFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nIntervalStartFrame", nIntervalStartFrame.ToString(), other.nIntervalStartFrame.ToString());
            }
            if (bInterval != other.bInterval)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bInterval", bInterval.ToString(), other.bInterval.ToString());
            }
            if (bPermanent != other.bPermanent)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bPermanent", bPermanent.ToString(), other.bPermanent.ToString());
            }
            if (accFrame != other.accFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-accFrame", accFrame.ToString(), other.accFrame.ToString());
            }
            if (nbuffUid != other.nbuffUid)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nbuffUid", nbuffUid.ToString(), other.nbuffUid.ToString());
            }
            if (triggerNetID != other.triggerNetID)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-triggerNetID", triggerNetID.ToString(), other.triggerNetID.ToString());
            }
            if (bIsAddSelf != other.bIsAddSelf)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bIsAddSelf", bIsAddSelf.ToString(), other.bIsAddSelf.ToString());
            }
            if (overlayCount != other.overlayCount)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-overlayCount", overlayCount.ToString(), other.overlayCount.ToString());
            }
            if (bNoticeWaring != other.bNoticeWaring)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bNoticeWaring", bNoticeWaring.ToString(), other.bNoticeWaring.ToString());
            }
            if (iconBeReplace != other.iconBeReplace)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-iconBeReplace", iconBeReplace.ToString(), other.iconBeReplace.ToString());
            }

            // Dictionaries and lists are compared element by element by the GameDataEx_Verify and
            // BattleLogicEx_Verify helpers rather than by reference.
            if (m_dictAttr == null)
            {
                if (other.m_dictAttr != null) OverwriteManager.PushErrorOverwrite($"{path}-m_dictAttr", "null", "not null");
            }
            else
            {
                GameDataEx_Verify.VerifyOverwrite(m_dictAttr, $"{path}-m_dictAttr", other.m_dictAttr);
            }

            if (bActiveImmediately != other.bActiveImmediately)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bActiveImmediately", bActiveImmediately.ToString(), other.bActiveImmediately.ToString());
            }
            if (bForceRemove != other.bForceRemove)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-bForceRemove", bForceRemove.ToString(), other.bForceRemove.ToString());
            }
            if (nLeaveWaringFrame != other.nLeaveWaringFrame)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nLeaveWaringFrame", nLeaveWaringFrame.ToString(), other.nLeaveWaringFrame.ToString());
            }
            if (nFinalDamage != other.nFinalDamage)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nFinalDamage", nFinalDamage.ToString(), other.nFinalDamage.ToString());
            }

            if (subAttr == null)
            {
                if (other.subAttr != null) OverwriteManager.PushErrorOverwrite($"{path}-subAttr", "null", "not null");
            }
            else
            {
                GameDataEx_Verify.VerifyOverwrite(subAttr, $"{path}-subAttr", other.subAttr);
            }

            if (final == null)
            {
                if (other.final != null) OverwriteManager.PushErrorOverwrite($"{path}-final", "null", "not null");
            }
            else
            {
                if (final.GetType() != other.final.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-final", $"type:{final.GetType()}", $"type:{other.final.GetType()}");
                }
                else
                {
                    final.VerifyOverwrite($"{path}-final", other.final);
                }
            }

            if (lstBuffIds == null)
            {
                if (other.lstBuffIds != null) OverwriteManager.PushErrorOverwrite($"{path}-lstBuffIds", "null", "not null");
            }
            else
            {
                GameDataEx_Verify.VerifyOverwrite(lstBuffIds, $"{path}-lstBuffIds", other.lstBuffIds);
            }

            if (buffAttr == null)
            {
                if (other.buffAttr != null) OverwriteManager.PushErrorOverwrite($"{path}-buffAttr", "null", "not null");
            }
            else
            {
                if (buffAttr.GetType() != other.buffAttr.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-buffAttr", $"type:{buffAttr.GetType()}", $"type:{other.buffAttr.GetType()}");
                }
                else
                {
                    buffAttr.VerifyOverwrite($"{path}-buffAttr", other.buffAttr);
                }
            }

            if (m_dictEff == null)
            {
                if (other.m_dictEff != null) OverwriteManager.PushErrorOverwrite($"{path}-m_dictEff", "null", "not null");
            }
            else
            {
                BattleLogicEx_Verify.VerifyOverwrite(m_dictEff, $"{path}-m_dictEff", other.m_dictEff);
            }

            // The four per-frame event flags are compared through their backing fields as plain
            // bools.
            if (toEnter != other.toEnter)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-toEnter", toEnter.ToString(), other.toEnter.ToString());
            }
            if (toExit != other.toExit)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-toExit", toExit.ToString(), other.toExit.ToString());
            }
            if (onStacksChange != other.onStacksChange)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-onStacksChange", onStacksChange.ToString(), other.onStacksChange.ToString());
            }
            if (onBeHit != other.onBeHit)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-onBeHit", onBeHit.ToString(), other.onBeHit.ToString());
            }
        }

        /// <summary>
        /// Read through to the global DataLayer template table on each access. It is not a field,
        /// so it is neither verified nor overwritten.
        /// </summary>
        private BuffTemplateData m_dataBuff { get { return DataLayer.Instance.buffTemplateData; } }

        public bool Destorying { get { return destorying; } }

        //获取技能冷却Frame同时考虑了技能冷却加速的效果.
        int finalIntervalFrame
        {
            get
            {
                if (buffAttr != null)
                {
                    return buffAttr.GetReducedCD(buffId);
                }
                return 0;
            }

        }
        /// <summary>
        /// Keyed by string. Destroy calls Clear on each entry and then empties the dictionary.
        /// Overwrite copies only each entry's nUseCount.
        /// </summary>
        public Dictionary<string, BuffUseEff> m_dictEff = new Dictionary<string, BuffUseEff>();

        /// <summary>
        /// Leaves game and entityLogic null, so an Overwrite has to supply them before the
        /// entity-dependent methods can run.
        /// </summary>
        public LSBuffInstanceData() { }
        public LSBuffInstanceData(LSGame game,LSEntity entity)
        {
            this.game = game;
            this.entityLogic = entity;
        }
        
        /// <summary>
        /// The four flags below are plain get/set wrappers. Nothing in the code shown sets them,
        /// except Overlay, which sets OnStacksChange.
        /// </summary>
        private bool toEnter;
        /// <summary>
        /// 这一帧执行进入
        /// </summary>
        public bool ToEnter
        {
            get { return toEnter; }
            set { toEnter = value; }
        }
        
        private bool toExit;
        /// <summary>
        /// 这一帧执行退出并移除
        /// </summary>
        public bool ToExit
        {
            get { return toExit;}
            set { toExit = value; }
        }
        
        private bool onStacksChange;
        /// <summary>
        /// 叠加层数发生改变
        /// </summary>
        public bool OnStacksChange
        {
            get { return onStacksChange;}
            set { onStacksChange = value; }
        }

        private bool onBeHit;
        /// <summary>
        /// 被【指定技能】命中
        /// </summary>
        public bool OnBeHit
        {
            get { return onBeHit; }
            set { onBeHit = value; }
        }

        /// <summary>
        /// Requires buffTempData to be set. Each call builds fresh containers, so calling it again
        /// replaces any earlier containers together with their runtime state.
        /// </summary>
        public void Init(LSGame game)
        {
            if (buffTempData.battleConditionActionData != null)
            {
                RTConditionAction = CreateRunTimeConditionAction(this.buffTempData.battleConditionActionData);
            }
            if (buffTempData.intervalChangeAttrData != null)
            {
                RTIntervalAttrConditionAction = CreateRunTimeConditionAction(this.buffTempData.intervalChangeAttrData);
            }
        }

        /// <summary>
        /// Builds one runtime cell per template cell. Each cell holds a RunTimeBattleAction that
        /// shares the template's actionParam reference and one RunTimeBattleCondition per condition
        /// param, again by reference. For example, template cells with 3 and 1 conditions give 2
        /// cells holding 3 and 1 conditions. An empty template gives an empty list, not null.
        /// </summary>
        RunTimeConditionActionContainer CreateRunTimeConditionAction(BattleConditionActionData data)
        {
            RunTimeConditionActionContainer container = new RunTimeConditionActionContainer();
            container.cells = new List<RunTimeConditionActionCell>();

            for (int i = 0; i < data.BattleConditionActions.Count; i++)
            {
                BattleConditionActionCell cell = data.BattleConditionActions[i];
                RunTimeConditionActionCell newCell = new RunTimeConditionActionCell();

                newCell.battleActionBT = new RunTimeBattleAction();
                newCell.battleActionBT.actionParam = cell.actionParam;
                newCell.battleConditionsRT = new List<RunTimeBattleCondition>();
                // The cell is added before its conditions are filled in. That works because the
                // list holds the same object that the loop below fills.
                container.cells.Add(newCell);
                //构造执行端条件类，使用条件类初始化
                for (int j = 0; j < cell.conditionsParam.Count; j++)
                {
                    // Only conditionParam is set. conditionUid, triggerFrameIndex, curTickResult
                    // and conditionCheckTimes keep their defaults, and containerParam stays null.
                    RunTimeBattleCondition conditionRT = new RunTimeBattleCondition();
                    conditionRT.conditionParam = cell.conditionsParam[j];
                    newCell.battleConditionsRT.Add(conditionRT);

                }
            }
            return container;
        }

        /// <summary>
        /// 添加一个属性原因。如果存在重复的原因，则把原来的删掉。
        /// </summary>
        /// <param name="reason"></param>
        /// <param name="attr"></param>
        public void AddAttrReason(int reason, AttrDict attr)
        {
            // Stores the caller's object by reference and rebuilds the totals at once.
            subAttr[reason] = attr;
            RefreshFinalAttr();
        }

        /// <summary>
        /// Does not delete the reason key. It writes 0 to every attribute in that reason's AttrDict
        /// through OverwriteAttr and then refreshes, so the reason remains with zero values. An
        /// unknown reason changes nothing and skips the refresh.
        /// </summary>
        public void RemoveAttr(int reason)
        {
            if (subAttr.ContainsKey(reason))
            {
                // The keys are copied into a list first, so the loop does not enumerate the
                // dictionary it writes to.
                lstBuffIds = new List<int>(subAttr[reason].GetDict().Keys);
                for (int i = 0; i < lstBuffIds.Count; i++)
                {
                    subAttr[reason].OverwriteAttr(lstBuffIds[i], 0);
                }
                RefreshFinalAttr();
            }
        }

        /// <summary>
        /// Clears final and adds each reason's AttrDict with the AttrDict + operator. For example,
        /// reason 1 with attack 10 and reason 2 with attack 5 give attack 15. The result goes to
        /// BuffSystem only when the entity has one, and entityLogic must not be null.
        /// </summary>
        void RefreshFinalAttr()
        {
            final.Clear();
            foreach (var kp in subAttr.Values)
            {
                final += kp;
            }

            if (entityLogic.BuffSystem != null)
                entityLogic.BuffSystem.AddBuffAttr(nbuffUid, final);
        }

        /// <summary>
        /// 叠加,SetBuff之前检测是否叠加
        /// </summary>
        public void Overlay(int count, long triggerNetID)
        {
            RefreshDuration();
            destorying = false;
            bNoticeWaring = false;
            // Raising to count is not limited by nMaxAdd. For example, count 5 with nMaxAdd 3
            // makes overlayCount 5, ReachOverlayMax is then true and no extra stack is added. This
            // path does not set OnStacksChange.
            if (overlayCount < count) overlayCount = count;
            if (CanOverlay())
            {
                if (!ReachOverlayMax())
                {
                    overlayCount += 1;
                    this.OnStacksChange = true;
                }
            }
            // The effect components follow with the same stacking rule (nMaxAdd).
            if (effectBuff != null) effectBuff.Overlay(count, triggerNetID);
        }
        /// <summary>
        /// A template nMaxAdd of 1 or less marks a single-stack buff, for which Overlay only
        /// refreshes duration and flags.
        /// </summary>
        bool CanOverlay()
        {
            if(this.buffTempData.nMaxAdd > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True once overlayCount is at or above nMaxAdd. For example, 3 of 3 gives true and 2 of 3
        /// gives false.
        /// </summary>
        bool ReachOverlayMax()
        {
            if(this.overlayCount < this.buffTempData.nMaxAdd)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 刷新持续时间
        /// </summary>
        public void RefreshDuration()
        {
            // Sets the start frame to the entity world's current frame index, which restarts a
            // duration counted from nStartFrame.
            nStartFrame = entityLogic.EntityWorld.GetFrameIndex();
        }
        /// <summary>
        /// 逻辑结束
        /// </summary>
        public void Destroy()
        {
            // The destorying flag makes repeat calls return at once, so effects are cleared only
            // once.
            if (destorying) return;

            destorying = true;

            // Dropping buffAttr makes finalIntervalFrame fall back to 0. subAttr, final and the
            // BuffSystem entry are left as they are.
            buffAttr = null;

            foreach (var kp in this.m_dictEff)
            {
                // Each BuffUseEff releases its effect player before the dictionary is emptied.
                kp.Value.Clear();
            }
            
            m_dictEff.Clear();
        }

        /// <summary>
        /// When OverwriteManager.HasOverwrite(this) is true, the method returns before copying.
        /// Otherwise entityLogic goes through SnapshotHelper, and the game and buffTempData
        /// references are copied as they are.
        /// </summary>
        public virtual void Overwrite(LSBuffInstanceData other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.entityLogic = SnapshotHelper.Overwrite_LSEntity(this.entityLogic, other.entityLogic);
            this.game = other.game;
            this.buffTempData = other.buffTempData;

            // Nested objects are overwritten in place when both sides have them, so other holders
            // of this instance's containers keep seeing current state. A null source makes the
            // field null.
            if (other.RTConditionAction == null)
            {
                RTConditionAction = null;
            }
            else
            {
                if (RTConditionAction == null) RTConditionAction = new RunTimeConditionActionContainer();
                RTConditionAction.Overwrite(other.RTConditionAction);
            }

            if (other.RTIntervalAttrConditionAction == null)
            {
                RTIntervalAttrConditionAction = null;
            }
            else
            {
                if (RTIntervalAttrConditionAction == null) RTIntervalAttrConditionAction = new RunTimeConditionActionContainer();
                RTIntervalAttrConditionAction.Overwrite(other.RTIntervalAttrConditionAction);
            }

            buffId = other.buffId;
            destorying = other.destorying;
            nStartFrame = other.nStartFrame;
            nMaxFrame = other.nMaxFrame;
            nIntervalFrame = other.nIntervalFrame;
            nIntervalStartFrame = other.nIntervalStartFrame;
            bInterval = other.bInterval;
            bPermanent = other.bPermanent;
            accFrame = other.accFrame;
            nbuffUid = other.nbuffUid;
            triggerNetID = other.triggerNetID;
            bIsAddSelf = other.bIsAddSelf;
            overlayCount = other.overlayCount;
            bNoticeWaring = other.bNoticeWaring;
            iconBeReplace = other.iconBeReplace;

            if (other.m_dictAttr == null)
            {
                m_dictAttr = null;
            }
            else
            {
                if (m_dictAttr == null) m_dictAttr = new Dictionary<int, int>();
                // Collections are refilled through the Overwrite extension methods rather than
                // replaced, so their instances are kept.
                m_dictAttr.Overwrite(other.m_dictAttr);
            }

            bActiveImmediately = other.bActiveImmediately;
            bForceRemove = other.bForceRemove;
            nLeaveWaringFrame = other.nLeaveWaringFrame;
            nFinalDamage = other.nFinalDamage;

            if (other.subAttr == null)
            {
                subAttr = null;
            }
            else
            {
                if (subAttr == null) subAttr = new Dictionary<int, AttrDict>();
                subAttr.Overwrite(other.subAttr);
            }

            if (other.final == null)
            {
                final = null;
            }
            else
            {
                if (final == null) final = new AttrDict();
                final.Overwrite(other.final);
            }

            if (other.lstBuffIds == null)
            {
                lstBuffIds = null;
            }
            else
            {
                if (lstBuffIds == null) lstBuffIds = new List<int>();
                lstBuffIds.Overwrite(other.lstBuffIds);
            }

            if (other.buffAttr == null)
            {
                buffAttr = null;
            }
            else
            {
                if (buffAttr == null) buffAttr = new BuffSetsExtraAttr();
                buffAttr.Overwrite(other.buffAttr);
            }

            if (other.m_dictEff == null)
            {
                m_dictEff = null;
            }
            else
            {
                if (m_dictEff == null) m_dictEff = new Dictionary<string, BuffUseEff>();
                m_dictEff.Overwrite(other.m_dictEff);
            }

            toEnter = other.toEnter;
            toExit = other.toExit;
            onStacksChange = other.onStacksChange;
            onBeHit = other.onBeHit;
            // Runs last, after all generated fields are copied, so any extra partial-class state
            // can rely on them.
            this.Overwrite_Custom(other);
        }
    }

public partial class RunTimeConditionActionContainer:ISnapshotData
    {
        /// <summary>
        /// Created with the container, whereas cells stay null until CreateRunTimeConditionAction
        /// assigns a list.
        /// </summary>
        public RunTimeConditionActionContainerParam param = new RunTimeConditionActionContainerParam();
        /// <summary>
        /// One entry per template action cell, in template order.
        /// </summary>
        public List<RunTimeConditionActionCell> cells;


        /// <summary>
        /// param is checked for null, then type, then recursively. cells are compared element by
        /// element by BattleLogicEx_Verify.
        /// </summary>
        public virtual void VerifyOverwrite(string path, RunTimeConditionActionContainer other)
        {
            if (param == null)
            {
                if (other.param != null) OverwriteManager.PushErrorOverwrite($"{path}-param", "null", "not null");
            }
            else
            {
                if (param.GetType() != other.param.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-param", $"type:{param.GetType()}", $"type:{other.param.GetType()}");
                }
                else
                {
                    param.VerifyOverwrite($"{path}-param", other.param);
                }
            }

            if (cells == null)
            {
                if (other.cells != null) OverwriteManager.PushErrorOverwrite($"{path}-cells", "null", "not null");
            }
            else
            {
                BattleLogicEx_Verify.VerifyOverwrite(cells, $"{path}-cells", other.cells);
            }
        }
        /// <summary>
        /// When OverwriteManager.HasOverwrite(this) is true, nothing is copied. Otherwise param and
        /// cells follow the null-or-overwrite-in-place pattern, and Overwrite_Custom runs last.
        /// </summary>
        public virtual void Overwrite(RunTimeConditionActionContainer other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.param == null)
            {
                param = null;
            }
            else
            {
                if (param == null) param = new RunTimeConditionActionContainerParam();
                param.Overwrite(other.param);
            }

            if (other.cells == null)
            {
                cells = null;
            }
            else
            {
                if (cells == null) cells = new List<RunTimeConditionActionCell>();
                cells.Overwrite(other.cells);
            }
            Overwrite_Custom(other);
        }
    }
    
    public partial class RunTimeBattleCondition:ISnapshotData
    {
        /// <summary>
        /// Left null by CreateRunTimeConditionAction. It is only created here when an Overwrite
        /// source carries one.
        /// </summary>
        public RunTimeConditionActionContainerParam containerParam;
        /// <summary>
        /// Points at the template's condition param when it is built by
        /// CreateRunTimeConditionAction.
        /// </summary>
        public BattleConditionParam conditionParam;
        public int conditionUid;
        public int triggerFrameIndex;
        public bool curTickResult;
        /// <summary>
        /// The four runtime values are only compared and copied in the code shown.
        /// </summary>
        public int conditionCheckTimes;
  


        /// <summary>
        /// Both param objects are checked for null, then type, then recursively, and the four value
        /// fields are compared with their ToString text.
        /// </summary>
        public virtual void VerifyOverwrite(string path, RunTimeBattleCondition other)
        {
            if (containerParam == null)
            {
                if (other.containerParam != null) OverwriteManager.PushErrorOverwrite($"{path}-containerParam", "null", "not null");
            }
            else
            {
                if (containerParam.GetType() != other.containerParam.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-containerParam", $"type:{containerParam.GetType()}", $"type:{other.containerParam.GetType()}");
                }
                else
                {
                    containerParam.VerifyOverwrite($"{path}-containerParam", other.containerParam);
                }
            }

            if (conditionParam == null)
            {
                if (other.conditionParam != null) OverwriteManager.PushErrorOverwrite($"{path}-conditionParam", "null", "not null");
            }
            else
            {
                if (conditionParam.GetType() != other.conditionParam.GetType())
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-conditionParam", $"type:{conditionParam.GetType()}", $"type:{other.conditionParam.GetType()}");
                }
                else
                {
                    conditionParam.VerifyOverwrite($"{path}-conditionParam", other.conditionParam);
                }
            }

            if (conditionUid != other.conditionUid)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-conditionUid", conditionUid.ToString(), other.conditionUid.ToString());
            }
            if (triggerFrameIndex != other.triggerFrameIndex)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-triggerFrameIndex", triggerFrameIndex.ToString(), other.triggerFrameIndex.ToString());
            }
            if (curTickResult != other.curTickResult)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-curTickResult", curTickResult.ToString(), other.curTickResult.ToString());
            }
            if (conditionCheckTimes != other.conditionCheckTimes)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-conditionCheckTimes", conditionCheckTimes.ToString(), other.conditionCheckTimes.ToString());
            }

        }
        /// <summary>
        /// The two params use the null-or-overwrite-in-place pattern. The four value fields are
        /// copied directly.
        /// </summary>
        public virtual void Overwrite(RunTimeBattleCondition other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.containerParam == null)
            {
                containerParam = null;
            }
            else
            {
                if (containerParam == null) containerParam = new RunTimeConditionActionContainerParam();
                containerParam.Overwrite(other.containerParam);
            }

            if (other.conditionParam == null)
            {
                conditionParam = null;
            }
            else
            {
                if (conditionParam == null) conditionParam = new BattleConditionParam();
                conditionParam.Overwrite(other.conditionParam);
            }

            conditionUid = other.conditionUid;
            triggerFrameIndex = other.triggerFrameIndex;
            curTickResult = other.curTickResult;
            conditionCheckTimes = other.conditionCheckTimes;
            Overwrite_Custom(other);
        }
    }
    [DeepCopy.Snapshot]
public partial class BuffSetsExtraAttr:ISnapshotData
    {
        // buffid,时间
        private Dictionary<int, int> finalReducedCDs= new Dictionary<int, int>();   // 源CD爲基準,四捨五入的相加


        public virtual void VerifyOverwrite(string path, BuffSetsExtraAttr other)
        {
            if (finalReducedCDs == null)
            {
                if (other.finalReducedCDs != null) OverwriteManager.PushErrorOverwrite($"{path}-finalReducedCDs", "null", "not null");
            }
            else
            {
                GameDataEx_Verify.VerifyOverwrite(finalReducedCDs, $"{path}-finalReducedCDs", other.finalReducedCDs);
            }
        }
        /// <summary>
        /// Returns 0 for an unknown id, so callers need no existence check.
        /// </summary>
        public int GetReducedCD(int buffid)
        {
            int RD = 0;
            if (finalReducedCDs.ContainsKey(buffid))
            {
                RD = finalReducedCDs[buffid];
            }
            return RD;
        }

        /// <summary>
        /// Adds value to an existing entry and clamps the result at 0. For example, 10 plus -15
        /// gives 0. For an unknown id a negative value is ignored, and 0 or more creates the entry,
        /// so -5 does nothing and 5 stores 5.
        /// </summary>
        public void ModifyReducedCD(int buffid, int value)
        {
            if (finalReducedCDs.ContainsKey(buffid))
            {
                finalReducedCDs[buffid] += value;
                if (finalReducedCDs[buffid] < 0) finalReducedCDs[buffid] = 0;
            }
            else
            {
                if (value >= 0)
                    finalReducedCDs.Add(buffid, value);
            }
        }

        /// <summary>
        /// Replaces or creates the entry. A negative value is ignored completely and leaves any
        /// existing entry unchanged.
        /// </summary>
        public void OverwriteReducedCD(int buffid, int value)
        {
            if (value >= 0)
            {
                if (finalReducedCDs.ContainsKey(buffid))
                {
                    finalReducedCDs[buffid] = value;
                }
                else
                {
                    finalReducedCDs.Add(buffid, value);
                }
            }
        }
        /// <summary>
        /// Removing an unknown id is a no-op.
        /// </summary>
        public void ClearReducedCD(int buffid)
        {
            if (finalReducedCDs.ContainsKey(buffid))
            {
                finalReducedCDs.Remove(buffid);
            }
        }
        /// <summary>
        /// When OverwriteManager.HasOverwrite(this) is true, nothing is copied. Otherwise the table
        /// is refilled in place, or set to null when the source has none.
        /// </summary>
        public virtual void Overwrite(BuffSetsExtraAttr other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.finalReducedCDs == null)
            {
                finalReducedCDs = null;
            }
            else
            {
                if (finalReducedCDs == null) finalReducedCDs = new Dictionary<int, int>();
                finalReducedCDs.Overwrite(other.finalReducedCDs);
            }
            Overwrite_Custom(other);
        }
    }

    public partial class RunTimeConditionActionContainerParam:ISnapshotData
    {
        /// <summary>
        /// Compared and copied field by field with no nested objects.
        /// </summary>
        public int uid;
        public long triggerSourceNetId;//触发者网络Id
        public int triggerSourceKind;//触发者实体种类



        /// <summary>
        /// The three values are compared with their ToString text.
        /// </summary>
        public virtual void VerifyOverwrite(string path, RunTimeConditionActionContainerParam other)
        {
            if (uid != other.uid)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-uid", uid.ToString(), other.uid.ToString());
            }
            if (triggerSourceNetId != other.triggerSourceNetId)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-triggerSourceNetId", triggerSourceNetId.ToString(), other.triggerSourceNetId.ToString());
            }
            if (triggerSourceKind != other.triggerSourceKind)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-triggerSourceKind", triggerSourceKind.ToString(), other.triggerSourceKind.ToString());
            }

        }
        /// <summary>
        /// When OverwriteManager.HasOverwrite(this) is true, nothing is copied. Otherwise the three
        /// values are copied and Overwrite_Custom runs.
        /// </summary>
        public virtual void Overwrite(RunTimeConditionActionContainerParam other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            uid = other.uid;
            triggerSourceNetId = other.triggerSourceNetId;
            triggerSourceKind = other.triggerSourceKind;
            Overwrite_Custom(other);
        }
    }

    public partial class BuffUseEff : ISnapshotData
    {
        public LSEffect effPlayer = null;     //当前使用的特效
        public int nUseCount = 0;             //特效使用计数,用来检查能不能释放特效
        /// <summary>
        /// Only nUseCount is compared. effPlayer is left out of both comparison and Overwrite, so
        /// each world keeps its own effect object.
        /// </summary>
        public virtual void VerifyOverwrite(string path, BuffUseEff other)
        {
            if (nUseCount != other.nUseCount)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-nUseCount", nUseCount.ToString(), other.nUseCount.ToString());
            }

        }
        /// <summary>
        /// Does something only when an effect player exists: the player is set to auto-stop,
        /// removed from EffectManager, released, and the count is reset. With no player, nUseCount
        /// keeps its value.
        /// </summary>
        public void Clear()
        {
            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                AbstractVisual.EffectManager.Instance().RemoveEffect(effPlayer);
                effPlayer = null;
                nUseCount = 0;
            }
        }
        /// <summary>
        /// The count has no bounds on either side.
        /// </summary>
        public void InCreaseEffCount()
        {
            ++nUseCount;
        }
        public void ReduceEffCount()
        {
            // Can go below zero. For example, one increase and two reductions give -1.
            --nUseCount;
        }
        public bool CanRemove()
        {
            // True at zero or below. For example, two increases and one reduction leave 1 and give
            // false.
            return nUseCount <= 0;
        }
        /// <summary>
        /// Copies only nUseCount and skips the copy when OverwriteManager.HasOverwrite(this) is
        /// true.
        /// </summary>
        public virtual void Overwrite(BuffUseEff other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            nUseCount = other.nUseCount;
            Overwrite_Custom(other);
        }
    }
}
