/*
 * Watches a rectangular area around a broken item and tracks which entities stand inside it,
 * acting on one born-parameter event taken in SetEvent. With the set-trigger-move event, entities
 * in the area become candidates to push the item: CheckCanTriggerPushEvent checks them, DoPush
 * starts the push, and an effect is kept at the trigger offset. With the check-can-push event, any
 * monster, character or broken item in the area sets the linked push entity's BrokenCanMove to
 * false until the area empties. Messages add entities and pause or end the trigger, and each
 * Update drops entities that have left the bounds.
 */
using System;
using System.Collections.Generic;
using AbstractVisual;
using DeepCopy;
using GameData;
namespace BattleLogic
{
    [Snapshot]
    public class LSBrokenEntityTriggerCheck : LSLogicComponent
    {
        /// <summary>
        /// Copies all tracked state from another instance. The event is rebuilt as the same runtime
        /// type with Activator before its own Overwrite fills it; effectPushItem is not copied, so
        /// each instance keeps its own effect handle.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSBrokenEntityTriggerCheck)
            {
                var o = other as LSBrokenEntityTriggerCheck;
                if (o.lstEntitysInMe == null)
                {
                    lstEntitysInMe = null;
                }
                else
                {
                    if (lstEntitysInMe == null)
                        lstEntitysInMe = new List<LSEntity>();
                    CustomExtension.Overwrite(lstEntitysInMe, o.lstEntitysInMe);
                }
                minPosX = o.minPosX;
                minPosZ = o.minPosZ;
                maxPosX = o.maxPosX;
                maxPosZ = o.maxPosZ;
                if (o.bornParamEventBase == null)
                {
                    bornParamEventBase = null;
                }
                else
                {
                    if (bornParamEventBase == null)
                        bornParamEventBase = Activator.CreateInstance(o.bornParamEventBase.GetType()) as BornParamEventBase;
                    bornParamEventBase.Overwrite(o.bornParamEventBase);
                }
                isMove = o.isMove;
                isFinish = o.isFinish;
                delayCheckBuddyId = o.delayCheckBuddyId;
                delayCheckTime = o.delayCheckTime;
                curDelayCheckTime = o.curDelayCheckTime;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        /// <summary>
        /// Area bounds on world X and Z, taken from the ground footprint and widened by offset on
        /// every side.
        /// </summary>
        private long minPosX;
        private long minPosZ;
        private long maxPosX;
        private long maxPosZ;
        /// <summary>
        /// Margin added around the footprint, so an entity standing just outside the footprint
        /// still counts as inside.
        /// </summary>
        private const long offset = 100;
        /// <summary>
        /// Entities currently inside the area. Only OnSomeoneInMeMove adds entries; they are
        /// removed when the entity leaves the bounds or its buddy is paused.
        /// </summary>
        private List<LSEntity> lstEntitysInMe = new List<LSEntity>();
        private BornParamEventBase bornParamEventBase;
        private bool isMove = false;
        private bool isFinish = false;
        /// <summary>
        /// BuddyID that OnSomeoneInMeMove ignores for a short time after a pause message; 0 means
        /// none.
        /// </summary>
        private long delayCheckBuddyId = 0;

        // 延时检测一下
        private int delayCheckTime = LSDefine.LS_FRAME_RATE/2;
        /// <summary>
        /// Frames counted since the last pause message; it advances only while Check passes.
        /// </summary>
        private int curDelayCheckTime = 0;

        private LSEffect effectPushItem;
        /// <summary>
        /// Subscribes to the entry, move, finish, pause and close messages that drive the trigger.
        /// Most handlers do nothing useful until SetEvent supplies an event, because Check needs
        /// one.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            RegisterMsg<LSEntity>(MessageID.ID_ENTITY_ENTER_RANGE, OnSomeoneInMe);
            RegisterMsg(MessageID.ID_BROKEN_ITEM_TRIGGER_PUSH_MOVE_FINISH, OnBrokenItemMove);
            RegisterMsg(MessageID.ID_BROKEN_ITEM_TRIGGER_PUSH_FINISH, OnBrokenItemPushFinish);
            RegisterMsg<long>(MessageID.ID_BROKEN_ITEM_TRIGGER_PUSH_BUDDY_PAUSE_CHECK, OnBrokenItemPushPause);
            RegisterMsg(MessageID.ID_BROKEN_ITEM_TRIGGER_PUSH_CLOSE, OnBrokenItemPushClose);
        }

        /// <summary>
        /// Resets the flags and the pause timer for a pooled instance; ResetOnRecycleByPool has
        /// already cleared the list, the effect and the event.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            isMove = false;
            isFinish = false;
            delayCheckBuddyId = 0;
            delayCheckTime = LSDefine.LS_FRAME_RATE/2;
            curDelayCheckTime = 0;
        }

        public override void ResetOnRecycleByPool()
        {
            lstEntitysInMe.Clear();
            if (effectPushItem != null)
            {
                effectPushItem.DestroyImm();
                effectPushItem = null;
            }
            bornParamEventBase = null;
        }

        /// <summary>
        /// Does nothing once finished or before an event is set. The pause filter lasts
        /// delayCheckTime frames: if LS_FRAME_RATE were 30 the limit would be 15, and the BuddyID
        /// would be cleared on the 16th update after the pause.
        /// </summary>
        public override void Update()
        {
            if (!Check())
                return;
            curDelayCheckTime++;
            if (delayCheckBuddyId != 0 && curDelayCheckTime > delayCheckTime)
            {
                delayCheckBuddyId = 0;
            }
            UpdateBrokenEffect();
            CheckRemoveEntityInMe();
            CheckTiggerFinish();
        }

        /// <summary>
        /// Only the set-trigger-move event shows an effect. The first call creates it at the
        /// trigger offset plus the parent position, and later calls move it there, so the effect
        /// follows the item.
        /// </summary>
        private void UpdateBrokenEffect()
        {
            if (bornParamEventBase != null && bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_SetTiggerMoveEvent)
            {
                var setTiggerMoveEvent = bornParamEventBase as BPE_SetTiggerMoveEvent;
                if (effectPushItem != null)
                {
                    ((EffectPlayer)effectPushItem).SetPos(LSDataHelper.LSVector2U3DVector(setTiggerMoveEvent.triggerOffset + Parent.Transform.Pos));
                }
                else
                {
                    LVector3 pos = LSDataHelper.LSVector2U3DVector(setTiggerMoveEvent.triggerOffset + Parent.Transform.Pos);
                    sEffectInit param = sEffectInit.Clear;
                    param.vecPos = pos;
                    param.bFaceRight = false;
                    effectPushItem = EffectManager.Instance().ActiveEffect("EFF_buff_eff_tui", Parent, ref param);
                }
            }
        }

        /// <summary>
        /// Registers the item's footprint, cover width by cover length, with the ground pick
        /// manager and derives the bounds from the matrix extents. For example, a MinX of 500 gives
        /// a minPosX of 400, and a MaxY of 900 gives a maxPosZ of 1000; the matrix Y axis maps to
        /// world Z.
        /// </summary>
        public override void AttachToWorld()
        {
            if (!Check())
                return;
            base.AttachToWorld();
            Matrix2x2 value = new Matrix2x2();
            int x = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_WIDTH);
            int y = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_LENGTH);
            game.GroundPickManager.AddGroundEntity(Parent, x, y, value, default(LSVector));
            minPosX = value.MinX - offset;
            minPosZ = value.MinY - offset;
            maxPosX = value.MaxX + offset;
            maxPosZ = value.MaxY + offset;
        }

        /// <summary>
        /// Repeats the footprint registration after the item has moved, so the bounds follow its
        /// new position; unlike AttachToWorld, it runs even when Check fails.
        /// </summary>
        private void OnBrokenItemMove()
        {
             Matrix2x2 value = new Matrix2x2();
            int x = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_WIDTH);
            int y = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_LENGTH);
            game.GroundPickManager.AddGroundEntity(Parent, x, y, value, default(LSVector));
            minPosX = value.MinX - offset;
            minPosZ = value.MinY - offset;
            maxPosX = value.MaxX + offset;
            maxPosZ = value.MaxY + offset;
        }
        /// <summary>
        /// Setting isFinish makes Check fail, which stops Update, entry handling and push checks
        /// until the instance is taken from the pool again.
        /// </summary>
        private void OnBrokenItemPushFinish()
        {
            isFinish = true;
            if (effectPushItem != null)
            {
                effectPushItem.DestroyImm();
                effectPushItem = null;
            }
        }

        /// <summary>
        /// Has the same effect as a push finish: the trigger ends and any push effect is removed.
        /// </summary>
        private void OnBrokenItemPushClose()
        {
            isFinish = true;
           
            if (effectPushItem != null)
            {
                effectPushItem.DestroyImm();
                effectPushItem = null;
            }
        }

        /// <summary>
        /// Starts the pause window for this buddy and removes at most one entity with that BuddyID,
        /// searching from the end of the list.
        /// </summary>
        private void OnBrokenItemPushPause(long buddyId)
        {
            delayCheckBuddyId = buddyId;
            curDelayCheckTime = 0;
            for (int i = lstEntitysInMe.Count - 1; i >= 0; i--)
            {
                if (lstEntitysInMe[i].BuddyID == buddyId)
                {
                    lstEntitysInMe.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Unregisters the same width-by-length footprint that AttachToWorld added.
        /// </summary>
        public override void DetachFromWorld()
        {
            if (!Check())
                return;
            base.DetachFromWorld();
            int x = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_WIDTH);
            int y = (int)Parent.Attribute.GetAttr(AttrID.AID_COVER_LENGTH);
            game.GroundPickManager.RemoveGroundEntity(Parent, x, y, default(LSVector));
        }

        /// <summary>
        /// Entities whose AI is enabled and not paused are ignored, so only entities with AI off or
        /// paused can enter the area.
        /// </summary>
        private void OnSomeoneInMe(LSEntity e)
        {
            if (e.AISystem.GetEnableAI() && e.AISystem.Pause == false)
                return;
            if (!Check())
                return;

            if (bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_SetTiggerMoveEvent ||
                bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_CheckCanPushMoveEvent)
                OnSomeoneInMeMove(e);
        }

        private void CheckTiggerFinish()
        {
            if (!Check())
            {
            }
        }
        
        /// <summary>
        /// Walks the list backwards so that RemoveAt does not skip entries. Under the
        /// check-can-push event, the push entity is allowed to move again once the last entity has
        /// left.
        /// </summary>
        private void CheckRemoveEntityInMe()
        {
            if (!Check())
                return;
            if (lstEntitysInMe.Count == 0)
                return;

            for (int i = lstEntitysInMe.Count - 1; i >= 0; i--)
            {
                long targetPosX = lstEntitysInMe[i].Transform.Pos.x; //player.X
                long targetPosZ = lstEntitysInMe[i].Transform.Pos.z; // player.Y
                if (targetPosX < minPosX || targetPosX > maxPosX || targetPosZ < minPosZ ||
                    targetPosZ > maxPosZ)
                {
                    lstEntitysInMe.RemoveAt(i);
                    if (bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_CheckCanPushMoveEvent)
                    {
                        if (lstEntitysInMe.Count == 0)
                        {
                            var pushMoveEvent = bornParamEventBase as BPE_CheckCanPushMoveEvent;
                            var pushEntity = Parent.EntityWorld.GetEntity(pushMoveEvent.triggerTemplateId);
                            pushEntity.BrokenCanMove = true;
                        }  
                    }   
                }
            }
        }

        /// <summary>
        /// Skips the paused buddy and any entity already listed, so each entity is added only once.
        /// Under check-can-push, only monsters, characters and broken items count; each one blocks
        /// the push entity and points its LSPushComponent at this item.
        /// </summary>
        private void OnSomeoneInMeMove(LSEntity e)
        {
            if (e.BuddyID == delayCheckBuddyId)
                return;
            if (lstEntitysInMe.Contains(e))
                return;
            if (bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_CheckCanPushMoveEvent)
            {
                if (e.IsMonster || e.IsCharacter || e.IsBrokenItem)
                {
                    lstEntitysInMe.Add(e);
                    var pushMoveEvent = bornParamEventBase as BPE_CheckCanPushMoveEvent;
                    var pushEntity = Parent.EntityWorld.GetEntity(pushMoveEvent.triggerTemplateId);
                    pushEntity.BrokenCanMove = false;
                    pushEntity.GetComponent<LSPushComponent>().SetCheckBrokenEntity(Parent);
                }
            }
            else if (bornParamEventBase.eventType == eBornParamEvent.BornParamEvent_SetTiggerMoveEvent)
            {
                lstEntitysInMe.Add(e);
            }
        }

        /// <summary>
        /// Relies on the event being a BPE_SetTiggerMoveEvent, which CheckCanTriggerPushEvent
        /// confirms. If the target entity exists and is alive, the pusher's current state switches
        /// to the push-move state, with the target and this item as arguments; otherwise only
        /// isMove changes.
        /// </summary>
        public void DoPush(LSEntity pusher)
        {
            isMove = false;
            var moveEvent = bornParamEventBase as BPE_SetTiggerMoveEvent;
            LSEntity pushEntity = Parent.EntityWorld.GetEntity(moveEvent.triggerTemplateId);
            if (pushEntity != null && pushEntity.Attribute.IsAlive)
            {
                pusher.Behavior.StateMain.GetCurrentChildState().GotoBrotherState(
                    (int) LSEntityStateType.ST_BROKEN_ITEM_TRIGGER_PUSH_MOVE,
                    new object[] {pushEntity, Parent});
            }
        }

        /// <summary>
        /// The trigger is active only after an event is set and before a finish or close message
        /// arrives.
        /// </summary>
        private bool Check()
        {
            return bornParamEventBase != null && isFinish == false;
        }

        /// <summary>
        /// Returns true only when the trigger is active with the set-trigger-move event, the pusher
        /// is alive and inside the area, and its current state is move, push or basic attack.
        /// </summary>
        public bool CheckCanTriggerPushEvent(LSEntity pusher)
        {
            if (!Check() || bornParamEventBase.eventType != eBornParamEvent.BornParamEvent_SetTiggerMoveEvent)
            {
                return false;
            }
            if (!pusher.Attribute.IsAlive)
                return false;
            if (!lstEntitysInMe.Contains(pusher))
                return false;
            LSBehavior behavior = pusher.GetComponent<LSBehavior>();
            if (behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.ST_MOVE &&
                behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.ST_BROKEN_ITEM_TRIGGER_PUSH &&
                behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.ST_BASIC_ATTACK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prefers the set-trigger-move event and falls back to check-can-push. In the fallback
        /// case, the item is linked to the push entity's LSPushComponent at once. A null collection
        /// leaves the current event in place.
        /// </summary>
        public void SetEvent(BornParamEventCollection eventCollection)
        {
            if (eventCollection == null)
                return;
            bornParamEventBase = eventCollection.GetEvent<BornParamEventBase>(eBornParamEvent.BornParamEvent_SetTiggerMoveEvent);
            if (bornParamEventBase == null)
            {
                bornParamEventBase =
                    eventCollection.GetEvent<BornParamEventBase>(
                        eBornParamEvent.BornParamEvent_CheckCanPushMoveEvent);
                if (bornParamEventBase != null)
                {
                    var pushEvent = bornParamEventBase as BPE_CheckCanPushMoveEvent;
                    var pushEntity = Parent.EntityWorld.GetEntity(pushEvent.triggerTemplateId);
                    pushEntity.GetComponent<LSPushComponent>().SetCheckBrokenEntity(Parent);
                }
            }
        }

        /// <summary>
        /// Destroys any active push effect immediately along with the component.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            if (effectPushItem != null)
            {
                effectPushItem.DestroyImm();
            }
        }
    }
}
