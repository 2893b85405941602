/*
 * Builds runtime buff objects from buff table data and an add context, and maintains the attribute
 * bonuses that buffs grant. LSBuffFactory.CreateBuff fills a BuffInstance with its timing, stack
 * and damage fields. It then attaches the visual components, a base-attribute component when the
 * template lists attributes, a missile component, and one effect component for each entry parsed
 * from the template's effect string. CreateBuffInstance builds the data-driven LSBuffInstanceData
 * and calls its Init; when the template names effects or a missile, it also nests a BuffInstance
 * made by CreateBuff to run them. LSBuffBaseAttrSystem and LSBuff_BaseAttr recompute stack-scaled
 * attribute values and register them on their buff under the BEVT_BaseAttr reason key. Their
 * Overwrite methods copy state from another object of the same type for snapshots.
 */
using System.Collections.Generic;
using System.Linq;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Has only static members and keeps no state, so each call stands on its own.
    /// </summary>
    internal class LSBuffFactory
    {
        /// <summary>
        /// Builds a buff from table data and the add context, then attaches components. The buffTemp
        /// given is the buff's own copy of the table's template (BuffTemp.FromTemplate), so the
        /// context's eTypeUse written into it stays with this buff.
        /// </summary>
        public static BuffInstance CreateBuff(LSEntityWorld entityWorld, BuffTemp buffTemp,
            ref SBuffAddContext context, LSEntity e)
        {
            var data = new BuffInstance(entityWorld);
            data.entityLogic = e;
            data.triggerNetID = context.triggerNetID;
            data.bIsAddSelf = context.bIsAddSelf;
            data.buffTempData = buffTemp;
            data.buffTempData.eTypeUse = context.eTypeUse;
            data.nNetID = context.nBuffUID;
            data.buffId = context.nBuffID;
            // A positive defaultOverlayCount from the context wins, and zero or less falls back to
            // the template. For example, a context value of 3 gives 3 stacks, while a context
            // value of 0 with nDefaultAdd 1 gives 1.
            data.overlayCount = context.defaultOverlayCount > 0 ?  context.defaultOverlayCount :  buffTemp.nDefaultAdd;
            data.nStartFrame = context.nStartFrame;
            data.nOrgAllDamage = context.nOrgAllDamage;
            // Cleared so that BuffInstance.Update can raise the near-expiry warning once.
            data.bNoticeWaring = false;
            data.iconBeReplace = buffTemp.bIconBeReplace;
            // The duration and the tick interval are the template's; a duration of 0 makes the buff
            // untimed and permanent, an interval of 0 leaves the ticks off.
            data.nMaxFrame = buffTemp.rvDuration.nValue.Value;
            data.nIntervalFrame = buffTemp.nIntervalFrame;
            if (data.nMaxFrame == 0)
            {
                data.bNotTime = true;
                data.bPermanent = true;
            }

            // A duration of an hour or more (3600 seconds of LS_FRAME_RATE frames) is also
            // untimed: nMaxFrame drops to 0 and bNotTime is set, but bPermanent stays false,
            // unlike the zero-duration case.
            if (data.nMaxFrame >= (3600 * LSDefine.LS_FRAME_RATE))
            {
                data.nMaxFrame = 0;
                data.bNotTime = true;
            }

            // The interval clock starts at the context's start frame. BuffInstance.Update ticks
            // once the frames since nIntervalStartFrame reach nIntervalFrame minus any reduced CD.
            if (data.nIntervalFrame != 0)
            {
                data.nIntervalStartFrame = context.nStartFrame;
                data.bInterval = true;
            }

            // nLevel_Attr is not assigned in this method, so the parse uses the value the instance
            // already holds; its field initializer gives 1.
            data.m_dictAttr = buffTemp.ParseAttr(buffTemp.listAttr, buffTemp.listAttrAdd, data.nLevel_Attr);

            // A nonzero context damage marks the buff's damage as coming from a skill part. A zero
            // damage leaves bDamgeFromSkillPart false and nBuffDamage at its default.
            if (context.nBufferDamage != 0)
            {
                data.bDamgeFromSkillPart = true;
                data.nBuffDamage = context.nBufferDamage;
            }

            data.nFinalDamage = context.nFinalDamage;
            data.bActiveImmediately = buffTemp.bActiveImmediately;
            data.AddComponent<LSBuff_EffectVisual>();
            data.AddComponent<LSBuff_UIVisual>();
            // The base-attribute component is added only when there is at least one attribute to
            // compute, so its parse loops never see a null or empty listAttr from this path.
            if(data.buffTempData.listAttr != null && data.buffTempData.listAttr.Count > 0)
                data.AddComponent<LSBuff_BaseAttr>();
            if (buffTemp.nMissileID > 0)
                data.AddComponent<LSBuff_LaunchMissile>();
            
            // Each parsed entry picks a component by its attrId and hands over the remaining
            // fields as string parameters. A repeated id calls AddComponent again for each
            // occurrence.
            List<BuffEffects> buffEffects = ParseBuffEffects(buffTemp.m_strAttributeEff);
            if(buffEffects.Count > 0){
                for(int i = 0; i < buffEffects.Count; ++i){
                    int id = buffEffects[i].attrId;
                    // Most cases map an id to the component with the same suffix. Three differ:
                    // FinalDamagePercentPerSec goes to LSBuff_DMG_FinalDamagePercentPerSec,
                    // CountToRemove to LSBuff_BuffRemove, and AttrAdd_BySelfMaxHpLose to
                    // LSBuff_ExchangeAttr. BEVT_BaseAttr has no case here, because it comes from
                    // listAttr instead.
                    switch (id)
                    {
                        case (int)Lockstep.BuffEffectDefines.BEVT_FreezeMovement:
                            data.AddComponent<LSBuff_FreezeMovement>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Steady:
                            data.AddComponent<LSBuff_Steady>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Dizzy:
                            data.AddComponent<LSBuff_Dizzy>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Silence:
                            data.AddComponent<LSBuff_Silence>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Scale:
                            data.AddComponent<LSBuff_Scale>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Shrink:
                            data.AddComponent<LSBuff_Shrink>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_SufferedPhysicalAddHp:
                            data.AddComponent<LSBuff_SufferedPhysicalAddHp>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_BeDamageAddHp:
                            data.AddComponent<LSBuff_BeDamageAddHp>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_ChangeSpeed:
                            data.AddComponent<LSBuff_ChangeSpeed>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_ForceWalk:
                            data.AddComponent<LSBuff_ForceWalk>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Hypnotism:
                            data.AddComponent<LSBuff_Hypnotism>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Invisible:
                            data.AddComponent<LSBuff_Invisible>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_TaiQingDanJing:
                            data.AddComponent<LSBuff_TaiQingDanJing>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_TrappedForHelp:
                            data.AddComponent<LSBuff_TrappedForHelp>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DamagePerSecond:
                            data.AddComponent<LSBuff_DamagePerSecond>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoHPPerSecond:
                            data.AddComponent<LSBuff_RedoHPPerSecond>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoMPPerSecond:
                            data.AddComponent<LSBuff_RedoMPPerSecond>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoMaxHPPercentSec:
                            data.AddComponent<LSBuff_RedoMaxHPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoMaxMPPercentSec:
                            data.AddComponent<LSBuff_RedoMaxMPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_God:
                            data.AddComponent<LSBuff_God>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DamageMaxHPPercentSec:
                            data.AddComponent<LSBuff_DamageMaxHPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoRagePerSecond:
                            data.AddComponent<LSBuff_RedoRagePerSecond>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoMaxRagePercentSec:
                            data.AddComponent<LSBuff_RedoMaxRagePercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoCurRagePercentSec:
                            data.AddComponent<LSBuff_RedoCurRagePercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoCurHPPercentSec:
                            data.AddComponent<LSBuff_RedoCurHPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RedoCurMPPercentSec:
                            data.AddComponent<LSBuff_RedoCurMPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DamageCurHPPercentSec:
                            data.AddComponent<LSBuff_DamageCurHPPercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_ZongDamagePercentSec:
                            data.AddComponent<LSBuff_ZongDamagePercentSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Berserk:
                            data.AddComponent<LSBuff_Berserk>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_UnDead:
                            data.AddComponent<LSBuff_UnDead>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_UseSkillAddBuff:
                            data.AddComponent<LSBuff_UseSkillAddBuff>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_UseSkillEndCD:
                            data.AddComponent<LSBuff_UseSkillEndCD>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_UseSkillRecoverEnergy:
                            data.AddComponent<LSBuff_UseSkillRecoverEnergy>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Shield_MaxHP:
                            data.AddComponent<LSBuff_Shield_MaxHP>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Shield_CD:
                            data.AddComponent<LSBuff_Shield_CD>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Shield_Bomb:
                            data.AddComponent<LSBuff_Shield_Bomb>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Curse:
                            data.AddComponent<LSBuff_Curse>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_HitBuffEnemy:
                            data.AddComponent<LSBuff_HitBuffEnemy>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_OilFire:
                            data.AddComponent<LSBuff_OilFire>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_HitLaunchMissile:
                            data.AddComponent<LSBuff_HitLaunchMissile>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_Frost:
                            data.AddComponent<LSBuff_Frost>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_EnhanceHurricane:
                            data.AddComponent<LSBuff_EnhanceHurricane>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DebuffLasting_DamageIgnor:
                            data.AddComponent<LSBuff_DebuffLasting_DamageIgnor>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DebuffExit_AddBuff:
                            data.AddComponent<LSBuff_DebuffExit_AddBuff>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_FinalDamagePercentPerSec:
                            data.AddComponent<LSBuff_DMG_FinalDamagePercentPerSec>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_ResistBuffByType:
                            data.AddComponent<LSBuff_ResistBuffByType>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_AttackRefreshDuration:
                            data.AddComponent<LSBuff_AttackRefreshDuration>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_TimesCountEnd:
                            data.AddComponent<LSBuff_TimesCountEnd>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_ImmuneSkillAttack:
                            data.AddComponent<LSBuff_ImmuneSkillAttack>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_CountToRemove:
                            data.AddComponent<LSBuff_BuffRemove>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_AttrChangeTrigger:
                            data.AddComponent<LSBuff_AttrChangeTrigger>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_HitBuffEnemy_BySkillKind:
                            data.AddComponent<LSBuff_HitBuffEnemy_BySkillKind>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_SkillCDCostReduce:
                            data.AddComponent<LSBuff_SkillCDCostReduce>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_AttrAdd_BySelfMaxHpLose:
                            data.AddComponent<LSBuff_ExchangeAttr>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RecoverCollectEnergy:
                            data.AddComponent<LSBuff_RecoverCollectEnergy>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_RecoverCollectEnergyPerSecond:
                            data.AddComponent<LSBuff_RecoverCollectEnergyPerSecond>(id, buffEffects[i].parms); break;
                        case (int)Lockstep.BuffEffectDefines.BEVT_DecreaseSkillCD:
                            data.AddComponent<LSBuff_DecreaseSkillCD>(id, buffEffects[i].parms); break;
                        // An id with no case is skipped without adding anything.
                        default:;break;
                    }
               } 
            }
            return data;
        }
        
        /// <summary>
        /// Splits the effect string into entries at '|' and each entry into fields at ';'. The
        /// first field is the integer effect id, and the rest stay as strings. For example,
        /// "12;5;30|7" gives (12, ["5","30"]) and (7, []). A null, empty or "0" string gives an
        /// empty list. An entry whose first field is not an integer, including an empty one, makes
        /// int.Parse throw a FormatException.
        /// </summary>
        static List<BuffEffects> ParseBuffEffects(string s)
        {
            List<BuffEffects> buffEffects = new List<BuffEffects>();
            
            if(string.IsNullOrEmpty(s) || s.Equals("0"))
                return buffEffects;

            string[] strs = s.Split('|');

            for(int i = 0; i < strs.Length; ++i){
                string[] subStrs = strs[i].Split(';');
                // Declared without new, which compiles only because BuffEffects is a struct and
                // both of its fields are assigned before use; Add stores a copy.
                BuffEffects effect;
                effect.attrId = int.Parse(subStrs[0]);
                // An entry holding only an id gets an empty parameter array, not null.
                effect.parms = subStrs.Skip(1).ToArray();
                buffEffects.Add(effect);
            }
            return buffEffects;
        }
        
        /// <summary>
        /// Builds the data-driven instance type. Unlike CreateBuff, this calls Init at the end.
        /// </summary>
        public static LSBuffInstanceData CreateBuffInstance(LSGame game, BuffTemplate buffTemp,
            SBuffAddContext context, LSEntity e)
        {
            var data = new LSBuffInstanceData(game, e);
            data.triggerNetID = context.triggerNetID;
            data.bIsAddSelf = context.bIsAddSelf;
            data.buffTempData = buffTemp;
            data.buffId = context.nBuffID;
            data.overlayCount = context.defaultOverlayCount > 0 ?  context.defaultOverlayCount :  buffTemp.nDefaultAdd;
            data.nStartFrame = context.nStartFrame;
            // A zero duration marks the buff permanent; there is no bNotTime assignment on this
            // path.
            data.nMaxFrame = buffTemp.DurationTime;
            data.bNoticeWaring = false;
            data.iconBeReplace = buffTemp.bIconBeReplace;
            if (data.nMaxFrame == 0)
            {
                data.bPermanent = true;
            }

            // An hour or more, as in CreateBuff, is treated as having no time limit.
            if (data.nMaxFrame >= (3600 * LSDefine.LS_FRAME_RATE))
            {
                data.nMaxFrame = 0;
                data.bPermanent = true;
            }

            data.nIntervalFrame = buffTemp.DurationTime;
            if (data.nIntervalFrame != 0)
            {
                data.nIntervalStartFrame = context.nStartFrame;
                data.bInterval = true;
            }

            // Uses the single-list overload, so unlike CreateBuff there is no level term and no
            // listAttrAdd term.
            data.m_dictAttr = buffTemp.ParseAttr(buffTemp.listAttr);
            data.nFinalDamage = context.nFinalDamage;
            // Init runs after all the fields above are set and before effectBuff is assigned, so
            // Init sees no nested effect buff.
            data.Init(game);

            // The effect components the template names (m_strAttributeEff, nMissileID) run on a
            // BuffInstance built for this buff; the buff's time and layers stay with data.
            if ((!string.IsNullOrEmpty(buffTemp.m_strAttributeEff) && buffTemp.m_strAttributeEff != "0") || buffTemp.nMissileID > 0)
                data.effectBuff = CreateBuff(e.EntityWorld, BuffTemp.FromTemplate(buffTemp), ref context, e);

            return data;
        }
    }

    /// <summary>
    /// System-style base-attribute logic for LSBuffInstanceData: entering and every stack change
    /// recompute the values, and exiting withdraws them under the same reason key.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuffBaseAttrSystem : LSBuffBaseSystem
    {
        GameData.AttrDict attr = new GameData.AttrDict();
        /// <summary>
        /// The reason key is the same one LSBuff_BaseAttr uses on BuffInstance.
        /// </summary>
        int buffAttrID = (int)Lockstep.BuffEffectDefines.BEVT_BaseAttr;

        public override void OnEnter(LSBuffInstanceData buffData)
        {
            ParseBuffBaseAttr(buffData);
        }

        public override void OnExit(LSBuffInstanceData buffData)
        {
            // Withdraws what ParseBuffBaseAttr registered under buffAttrID.
            buffData.RemoveAttr(buffAttrID);
        }

        /// <summary>
        /// The values scale with overlayCount, so any stack change needs a fresh parse.
        /// </summary>
        public override void OnStacksChange(LSBuffInstanceData buffData)
        {
            ParseBuffBaseAttr(buffData);
        }

        /// <summary>
        /// The value is (value + ratio) * stacks, with no level term. Each call builds the buff its
        /// own attr dict, registered under one reason key, so later calls replace earlier ones; the
        /// buff keeps the dict by reference, so one dict shared by the system would credit every
        /// buff of the entity with the attributes of the last one parsed.
        /// </summary>
        void ParseBuffBaseAttr(LSBuffInstanceData buffData)
        {
            GameData.AttrDict attr = new GameData.AttrDict();
            List<AttrCube> attrs = buffData.buffTempData.listAttr;
            for (int i = 0; i < attrs.Count; i++)
            {
                AttrCube originalAttr = attrs[i];
                // For example, nAttrValue 50, nRatio 10 and 3 stacks give (50 + 10) * 3 = 180.
                int value = (originalAttr.nAttrValue + originalAttr.nRatio) * buffData.overlayCount;
                attr.OverwriteAttr(originalAttr.nAttrID, value);
            }           
            buffData.AddAttrReason(buffAttrID, attr);
        }
        /// <summary>
        /// Returns at once when LSBase.HasOverwrite reports this object as handled. Otherwise it
        /// copies attr and buffAttrID from a source of the same type, then the base fields, then
        /// Overwrite_Custom. A null source attr nulls ours; otherwise ours is created if missing
        /// and filled from the source, so it stays a separate object.
        /// </summary>
        public override void Overwrite(LSBase_Entity other) {
            if (LSBase.HasOverwrite(this))
		    {
		        return;   
		    }
		    else
		    {
		        // A source of another type skips the field copy, but the base and custom
		        // overwrites still run.
		        if(other is LSBuffBaseAttrSystem)
		        {
		            var data = other as LSBuffBaseAttrSystem;
		            if(data.attr == null) {
		                attr = null;
		            } else {
		                if(attr == null) attr = new GameData.AttrDict();
		                attr.Overwrite(data.attr);
		            };
		            buffAttrID = data.buffAttrID;
		        }
		        base.Overwrite(other);
			    Overwrite_Custom(other);
		    }
        }
    }

    /// <summary>
    /// Component form for BuffInstance. It recomputes the attributes on enter, on each stack added
    /// or released and on every interval tick, and zeroes them on exit.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_BaseAttr : LSBuffComponent
    {
        /// <summary>
        /// Unlike the system, this dict is a field reused across calls. BuffInstance.AddAttrReason
        /// stores the reference, so later parses change the registered dict in place, and
        /// Parent.RemoveAttr zeroes this same object.
        /// </summary>
        GameData.AttrDict attr = new GameData.AttrDict();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // buffAttrID is set only here, so OnInit must run before any other callback, or the
            // reason key is 0.
            buffAttrID = (int)Lockstep.BuffEffectDefines.BEVT_BaseAttr;
        }
        int buffAttrID;
        public override void OnEnter()
        {
            ParseBuffBaseAttr();
        }

        public override void OnExit()
        {
            Parent.RemoveAttr(buffAttrID);
        }

        public override void OnAddCount()
        {
            ParseBuffBaseAttr();
        }

        public override void OnReleaseCount()
        {
            ParseBuffBaseAttr();
        }

        /// <summary>
        /// Re-parsing each tick picks up any change to nLevel_Attr or overlayCount made since the
        /// last call.
        /// </summary>
        public override void OnTick()
        {
            ParseBuffBaseAttr();
        }

        void ParseBuffBaseAttr()
        {
            List<AttrCube> attrs = Parent.buffTempData.listAttr;
            List<AttrCube> attrAdds = Parent.buffTempData.listAttrAdd;
            for (int i = 0; i < attrs.Count; i++)
            {
                AttrCube originalAttr = attrs[i];
                int value = 0;
                // listAttrAdd is read at listAttr's index. When it is non-empty, it needs at least
                // as many entries as listAttr, or the index throws ArgumentOutOfRangeException.
                if(attrAdds != null && attrAdds.Count > 0){
                    value = (attrAdds[i].nAttrValue) * Parent.nLevel_Attr;
                }
                // Unlike the system, nRatio scales with the level here. For example, nAttrValue
                // 100, nRatio 10, an add of 5, level 3 and 2 stacks give 5 * 3 = 15, then (100 +
                // 30 + 15) * 2 = 290.
                value = (originalAttr.nAttrValue + originalAttr.nRatio * Parent.nLevel_Attr + value) * Parent.overlayCount;
                attr.OverwriteAttr(originalAttr.nAttrID, value);
            }           
            Parent.AddAttrReason(buffAttrID, attr);
        }
        /// <summary>
        /// Same pattern as the system's Overwrite, except that buffAttrID is not copied; it keeps
        /// the value this object's own OnInit set.
        /// </summary>
        public override void Overwrite(LSBase_Entity other) {
            if (LSBase.HasOverwrite(this))
		    {
		        return;   
		    }
		    else
		    {
		        if(other is LSBuff_BaseAttr)
		        {
		            var data = other as LSBuff_BaseAttr;
		            if(data.attr == null) {
		                attr = null;
		            } else {
		                if(attr == null) attr = new GameData.AttrDict();
		                attr.Overwrite(data.attr);
		            };
		        }
		        base.Overwrite(other);
			    Overwrite_Custom(other);
		    }
        }
    }
}
