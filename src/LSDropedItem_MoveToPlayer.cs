/*
 * Homing phase of a dropped item. On entry LSFlyComp is aimed at the local player at the
 * template's fly speed. When the move-end event arrives, the item's data is passed to the player's
 * UseItemComp as a pickup. Two helpers play the template's pickup effect at the item's position
 * and the pickup sound.
 */
using UnityEngine;
using Debug = Debugger.Debug;

using System;
using GF = GameFramework;
using GameData;
using DeepCopy;
using AbstractVisual;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_MoveToPlayer : LSEntityMainState
    {

        LSDropedItemBehavior itemBehavior;
        public LSDropedItem_MoveToPlayer() : base()
        {
        }

        public LSDropedItem_MoveToPlayer(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }
        protected override void OnStateInit()
        {
            // Cached at init, before any entry. OnStateBegin and the effect and sound helpers read
            // the template through this field.
            itemBehavior = Parent.GetComponent<LSBehavior>() as LSDropedItemBehavior;
            RegisterMsg((int)AbstractVisual.EventDef.EventMoveEnd, OnEventMoveEnd);
        }
        protected override void OnStateBegin(object[] parameter)
        {

            // The speed has a floor of 5. A template speed of 3 becomes 5, while 8 stays 8.
            float flySpeed = Math.Max((float)itemBehavior.m_dataDropedTpl.flySpeed, 5f);
            Parent.GetComponent<LSFlyComp>().SetTarget(Parent.EntityWorld.EntitySelf);
            Parent.GetComponent<LSFlyComp>().SetFlySpeed(flySpeed);
            Parent.GetComponent<LSFlyComp>().StartFly();
        }

        void OnEventMoveEnd()
        {
            GetDropItem();
        }
        /// <summary>
        /// The behaviour is fetched again. The pickup happens only if the behaviour is an
        /// LSDropedItemBehavior and the local player has a UseItemComp.
        /// </summary>
        private void GetDropItem()
        {
            LSDropedItemBehavior dropItemBehavior = Parent.GetComponent<LSBehavior>() as LSDropedItemBehavior;
            if (dropItemBehavior != null
                && Parent.EntityWorld.EntitySelf.UseItemComp != null)
            {
                Parent.EntityWorld.EntitySelf.UseItemComp.OnPickupItem(dropItemBehavior.m_dataItem);
            }

        }

        private void PlayGetEffect()
        {
            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos);
            AbstractVisual.EffectManager.Instance().ActiveEffect(itemBehavior.m_dataDropedTpl.strPickEffID, Parent, ref pos);
        }
        public void PlayGetAudio()
        {
            Parent.Audio.PlayAudioByID(itemBehavior.m_dataDropedTpl.strPickSoundID, true);
        }
        /// <summary>
        /// The behaviour is copied into this state's own instance, created if missing, rather than
        /// sharing the source's reference.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_MoveToPlayer)
            {
                LSDropedItem_MoveToPlayer overValue = other as LSDropedItem_MoveToPlayer;
                if (overValue.itemBehavior == null)
                {
                    itemBehavior = null;
                }
                else
                {
                    if (itemBehavior == null) itemBehavior = new LSDropedItemBehavior();
                    itemBehavior.Overwrite(overValue.itemBehavior);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
