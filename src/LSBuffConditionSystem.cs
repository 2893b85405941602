/*
 * Holds two buff systems. LSBuffConditionSystem registers a buff's runtime condition actions with
 * the owner's LSBattleConditionComponentData on enter and removes the same objects on exit, so
 * both calls must see the same RTConditionAction and RTIntervalAttrConditionAction instances.
 * LSBuffUIVisualSystem turns a buff's template settings into broadcasts and HUD calls. It shows
 * icons or head views on enter and on time reset, and sends update messages and counter values on
 * stack changes. On exit it hides what was shown and broadcasts icon removal. Neither class adds
 * fields, so their Overwrite methods only defer to the base.
 */
using System;
using GameData;
using Vector2 = GameData.Vector2;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuffConditionSystem : LSBuffBaseSystem {

        /// <summary>
        /// Each block is gated by a template field, not by the runtime object. A template with
        /// battleConditionActionData registers RTConditionAction, one with intervalChangeAttrData
        /// registers RTIntervalAttrConditionAction, and one with both registers both. Before
        /// registering, each action's param is stamped with the buff's triggerNetID and a source
        /// kind of 1. The component is found through m_parent, so OnInit must have run first.
        /// </summary>
        public override void OnEnter(LSBuffInstanceData buffData) {
            if (buffData.buffTempData.battleConditionActionData != null)
            {
                var conditionActionsData =
                    m_parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType
                        .LSConditionActionComponent);
                buffData.RTConditionAction.param.triggerSourceNetId = buffData.triggerNetID;
                buffData.RTConditionAction.param.triggerSourceKind = 1;
                conditionActionsData.AddBattleConditionActionData(buffData.RTConditionAction);
            }
            if (buffData.buffTempData.intervalChangeAttrData != null)
            {
                var conditionActionsData =
                    m_parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType
                        .LSConditionActionComponent);
                buffData.RTIntervalAttrConditionAction.param.triggerSourceNetId = buffData.triggerNetID;
                buffData.RTIntervalAttrConditionAction.param.triggerSourceKind = 1;
                conditionActionsData.AddBattleConditionActionData(buffData.RTIntervalAttrConditionAction);
            }
        }

        public override void OnStacksChange(LSBuffInstanceData buffData) {
        }

        public override void OnTick() {
     
        }

        /// <summary>
        /// This mirrors OnEnter: the same template fields pick which runtime actions to remove.
        /// Each removal is skipped when that runtime action is null, so exiting a buff whose action
        /// was never built never reaches RemoveBattleConditionActionData.
        /// </summary>
        public override void OnExit(LSBuffInstanceData buffData) {
            if (buffData.buffTempData.battleConditionActionData != null)
            {
                var conditionActionsData =
                    m_parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType
                        .LSConditionActionComponent);
                if (buffData.RTConditionAction != null)
                    conditionActionsData.RemoveBattleConditionActionData(buffData.RTConditionAction);
            }
            if (buffData.buffTempData.intervalChangeAttrData != null)
            {
                var conditionActionsData =
                    m_parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType
                        .LSConditionActionComponent);
                if (buffData.RTIntervalAttrConditionAction != null)
                    conditionActionsData.RemoveBattleConditionActionData(buffData.RTIntervalAttrConditionAction);
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuffConditionSystem) {
                var orig_other = other as LSBuffConditionSystem;

            }

            base.Overwrite(other);
            Overwrite_Custom(other);

        }
    }
    
    [DeepCopy.Snapshot]
    public class LSBuffUIVisualSystem : LSBuffBaseSystem {
        public override void OnEnter(LSBuffInstanceData buffData) {
            // 检查buff UI显示
            CheckUIShow(buffData);
        }
        
        /// <summary>
        /// Nothing at all happens when the world has no EntitySelf, and that includes the counter
        /// and floating-tip step at the end. For the entity whose BuddyID matches EntitySelf,
        /// placement follows ebuffLocation; for any other entity, nShowType decides.
        /// </summary>
        public void CheckUIShow(LSBuffInstanceData buffData)
        {
            if (m_parent.EntityWorld.EntitySelf == null) return;

            // Here the local buddy ID is compared with the owner's buddy ID.
            if (m_parent.EntityWorld.EntitySelf.BuddyID == EntityLogic.BuddyID)
            {
                // Locations not listed here fall through the switch and show nothing for the
                // owner's own entity. For the listed side and top locations, a character
                // broadcasts itself with the buff, while a non-character boss gets the ToSelf
                // message with only the buff.
                switch (buffData.buffTempData.ebuffLocation)
                {
                    case eBuffLocation.LeftBottom:
                    case eBuffLocation.RightBottom:
                    case eBuffLocation.LeftMiddle:
                    case eBuffLocation.RightMiddle:
                    case eBuffLocation.LeftTop:
                        if (EntityLogic.IsCharacter)
                        {
                            // UI显示buff
                            this.Broadcast<LSEntity, LSBuffInstanceData>(GameMessageDefine_BuffSys.OnPerformBuffToShowIcon, this.EntityLogic, buffData);
                        }
                        else if (EntityLogic.Attribute.IsBoss)
                        {
                            this.Broadcast<LSBuffInstanceData>(GameMessageDefine_BuffSys.OnPerformBuffToShowIconToSelf, buffData);
                        }
                        break;
                    case eBuffLocation.Head:
                        if (EntityLogic.HudComp != null)
                        {
                            this.EntityLogic.HudComp.ShowHeadBuffView(buffData);
                        }
                        break;
                }
            }
            else
            {
                // Value 1 broadcasts the same way as the side locations above, and 2 shows the
                // head view the way Head does. Value 3 shows the head view only for characters,
                // and any other value shows nothing.
                switch (buffData.buffTempData.nShowType)
                {
                    case 1:
                        if (EntityLogic.IsCharacter)
                        {
                            // UI显示buff
                            this.Broadcast<LSEntity, LSBuffInstanceData>(GameMessageDefine_BuffSys.OnPerformBuffToShowIcon, this.EntityLogic, buffData);
                        }
                        else if (EntityLogic.Attribute.IsBoss)
                        {
                            this.Broadcast<LSBuffInstanceData>(GameMessageDefine_BuffSys.OnPerformBuffToShowIconToSelf, buffData);
                        }
                        break;
                    case 2:
                        if (EntityLogic.HudComp != null)
                        {
                            this.EntityLogic.HudComp.ShowHeadBuffView(buffData);
                        }
                        break;
                    case 3:
                        if (EntityLogic.HudComp != null)
                        {
                            if (EntityLogic.IsCharacter)
                            {
                                this.EntityLogic.HudComp.ShowHeadBuffView(buffData);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // This runs after either branch. nIsFloat 2 sets the HUD counter to the stack count.
            // Any other non-zero value sends a floating tip with strShowDescription at the
            // entity's position, but only for the local player. A value of 0 does neither.
            if(buffData.buffTempData.nIsFloat == 2)
            {
                RefreshCounter(buffData);
            } else if (buffData.buffTempData.nIsFloat != 0)
            {
                if (EntityLogic.IsLocalPlayer)
                {
                    this.Broadcast<LVector3, string>(UnityGameEventDefine_BuffSys.ShowBuffFlowTips,
                        GameData.LSDataHelper.LSVector2U3DVector(EntityLogic.Transform.Pos),
                        buffData.buffTempData.strShowDescription);
                }
            }
        }
        
        /// <summary>
        /// The whole show check reruns, so a time reset repeats the show broadcasts and head-view
        /// call and, for nIsFloat 2, refreshes the counter.
        /// </summary>
        public override void OnResetTime(LSBuffInstanceData buffData)
        {
            // 检查buff UI显示
            CheckUIShow(buffData);
        }

        /// <summary>
        /// The update message is broadcast first, then the counter is set from overlayCount; the
        /// counter is only touched when nIsFloat is 2.
        /// </summary>
        public override void OnStacksChange(LSBuffInstanceData buffData) {
            NfyUIToUpdateBuff(buffData);
            RefreshCounter(buffData);
        }

        public override void OnTick() {
       
        }

        /// <summary>
        /// Clean-up keys on template fields alone and does not repeat the owner check. Show types 2
        /// and 3 hide the buff view by strShowDescription, and type 3 also hides the character's
        /// head icon by buffId. A Head location hides the head view by nBuffID, and nIsFloat 2
        /// hides the counter. Removal is then broadcast with nbuffUid, either with the entity for
        /// characters or with BuddyID for non-character bosses.
        /// </summary>
        public override void OnExit(LSBuffInstanceData buffData) {
            if (buffData.buffTempData.nShowType == 3)
            {
                if (EntityLogic.HudComp != null)
                {
                    if (EntityLogic.IsCharacter)
                    {
                        // 隐藏头顶buff ui宿主下的
                        this.EntityLogic.HudComp.HideBuffIcon(buffData.buffId);
                    }
                }
            }

            if (buffData.buffTempData.nShowType == 2 ||
                buffData.buffTempData.nShowType == 3)
            {
                if (EntityLogic.HudComp != null)
                {
                    this.EntityLogic.HudComp.HideBuffView(buffData.buffTempData.strShowDescription);
                }
            }

            if (buffData.buffTempData.ebuffLocation == eBuffLocation.Head)
            {
                if (EntityLogic.HudComp != null)
                {
                    this.EntityLogic.HudComp.HideHeadBuffView(buffData.buffTempData.nBuffID);
                }
            }
            if(buffData.buffTempData.nIsFloat == 2)
            {
                if(EntityLogic != null && EntityLogic.HudComp != null)
                this.EntityLogic.HudComp.ShowEffectNumCounter(false);
            }
            if (EntityLogic.IsCharacter)
            {
                this.Broadcast(GameMessageDefine_BuffSys.RemoveBuffIconData, this.EntityLogic, buffData.nbuffUid);
            }
            else if(EntityLogic.Attribute.IsBoss)
            {
                this.Broadcast(GameMessageDefine_BuffSys.RemoveBuffIconDataToSelf, EntityLogic.BuddyID, buffData.nbuffUid);
            }
        }
        /// <summary>
        /// Every entity sends OnPerformBuffToUpdate keyed by buffId; bosses also send the ToSelf
        /// variant carrying their BuddyID.
        /// </summary>
        void NfyUIToUpdateBuff(LSBuffInstanceData buffData)
        {
            this.Broadcast(GameMessageDefine_BuffSys.OnPerformBuffToUpdate, buffData.buffId);
            if (EntityLogic.Attribute.IsBoss)
            {
                this.Broadcast(GameMessageDefine_BuffSys.OnPerformBuffToUpdateToSelf, EntityLogic.BuddyID, buffData.buffId);
            }
        }

        /// <summary>
        /// Returns quietly when the buff, its template, the entity or its HUD is missing, so
        /// callers run it without checks of their own.
        /// </summary>
        void RefreshCounter(LSBuffInstanceData buffData)
        {
            if (buffData == null || buffData.buffTempData == null ||EntityLogic == null || EntityLogic.HudComp == null) { return; }
            if (buffData.buffTempData.nIsFloat == 2)
            {
                EntityLogic.HudComp.SetEffectNumCounter(buffData.overlayCount);
            }
        }
    }
    
    
}
