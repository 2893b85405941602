/*
 * Drives a buff's UI from a BuffInstance held as Parent and its template. On enter and time reset,
 * CheckUIShow decides whether to broadcast an icon and whether to refresh the counter or show a
 * floating tip. Ticks and stack changes broadcast update messages, and stack changes also refresh
 * the counter. On exit it hides HUD views and broadcasts icon removal by buffId. The class keeps
 * no fields, so its Overwrite only defers to the base.
 */
using System;
using GameData;

namespace BattleLogic{
    [DeepCopy.Snapshot]
    public class LSBuff_UIVisual : LSBuffComponent{
        public override void OnInit(LSGame game, string[] param){
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            // 检查buff UI显示
            CheckUIShow();
        }
        
        /// <summary>
        /// The owner check compares EntitySelf.BuddyID with the instance's nNetID, and nothing
        /// happens without an EntitySelf. Matching entities broadcast for the five side and top
        /// locations; other entities broadcast only for nShowType 1. Characters send themselves
        /// with the BuffInstance, and non-character bosses send the ToSelf message with only the
        /// instance.
        /// </summary>
        public void CheckUIShow()
        {
            if (Parent.EntityWorld.EntitySelf == null) return;

            if (Parent.EntityWorld.EntitySelf.BuddyID == Parent.nNetID)
            {
                switch (Parent.buffTempData.ebuffLocation)
                {
                    case eBuffLocation.LeftBottom:
                    case eBuffLocation.RightBottom:
                    case eBuffLocation.LeftMiddle:
                    case eBuffLocation.RightMiddle:
                    case eBuffLocation.LeftTop:
                        if (EntityLogic.IsCharacter)
                        {
                            // UI显示buff
                            this.Broadcast<LSEntity, BuffInstance>(GameMessageDefine_BuffSys.OnPerformBuffToShowIcon, this.EntityLogic, Parent);
                        }
                        else if (EntityLogic.Attribute.IsBoss)
                        {
                            this.Broadcast<BuffInstance>(GameMessageDefine_BuffSys.OnPerformBuffToShowIconToSelf, Parent);
                        }
                        break;
                    case eBuffLocation.Head:
                        if (EntityLogic.HudComp != null)
                        {
                        }
                        break;
                }
            }
            else
            {
                switch (Parent.buffTempData.nShowType)
                {
                    case 1:
                        if (EntityLogic.IsCharacter)
                        {
                            // UI显示buff
                            this.Broadcast<LSEntity, BuffInstance>(GameMessageDefine_BuffSys.OnPerformBuffToShowIcon, this.EntityLogic, Parent);
                        }
                        else if (EntityLogic.Attribute.IsBoss)
                        {
                            this.Broadcast<BuffInstance>(GameMessageDefine_BuffSys.OnPerformBuffToShowIconToSelf, Parent);
                        }
                        break;
                    case 2:
                        if (EntityLogic.HudComp != null)
                        {
                        }
                        break;
                    case 3:
                        if (EntityLogic.HudComp != null)
                        {
                            if (EntityLogic.IsCharacter)
                            {
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // nIsFloat 2 refreshes the counter from overlayCount. Any other non-zero value shows a
            // floating tip with strShowDescription, only for the local player.
            if(Parent.buffTempData.nIsFloat == 2)
            {
                RefreshCounter();
            } else if (Parent.buffTempData.nIsFloat != 0)
            {
                if (EntityLogic.IsLocalPlayer)
                {
                    this.Broadcast<LVector3, string>(UnityGameEventDefine_BuffSys.ShowBuffFlowTips,
                        GameData.LSDataHelper.LSVector2U3DVector(EntityLogic.Transform.Pos),
                        Parent.buffTempData.strShowDescription);
                }
            }
        }
        public override void OnUpdate()
        {
        }

        public override void OnResetTime()
        {
            // 检查buff UI显示
            CheckUIShow();
        }

        /// <summary>
        /// Added stacks, released stacks and every tick broadcast the update message; only the two
        /// stack changes also refresh the counter.
        /// </summary>
        public override void OnAddCount()
        {
            NfyUIToUpdateBuff();
            RefreshCounter();
        }

        public override void OnTick()
        {
            NfyUIToUpdateBuff();
        }
        
        public override void OnReleaseCount()
        {
            NfyUIToUpdateBuff();
            RefreshCounter();
        }

        /// <summary>
        /// Clean-up keys on template fields alone, without the owner check. Show types 2 and 3 hide
        /// the view by strShowDescription, and type 3 also hides the character's head icon. A Head
        /// location hides the head view, and nIsFloat 2 hides the counter. Icon removal is then
        /// broadcast with buffId.
        /// </summary>
        public override void OnExit()
        {
            if (Parent.buffTempData.nShowType == 3)
            {
                if (EntityLogic.HudComp != null)
                {
                    if (EntityLogic.IsCharacter)
                    {
                        // 隐藏头顶buff ui宿主下的
                        this.EntityLogic.HudComp.HideBuffIcon(Parent.buffId);
                    }
                }
            }

            if (Parent.buffTempData.nShowType == 2 ||
                Parent.buffTempData.nShowType == 3)
            {
                if (EntityLogic.HudComp != null)
                {
                    this.EntityLogic.HudComp.HideBuffView(Parent.buffTempData.strShowDescription);
                }
            }

            if (Parent.buffTempData.ebuffLocation == eBuffLocation.Head)
            {
                if (EntityLogic.HudComp != null)
                {
                    this.EntityLogic.HudComp.HideHeadBuffView(Parent.buffTempData.nBuffID);
                }
            }
            if(Parent.buffTempData.nIsFloat == 2)
            {
                if(EntityLogic != null && EntityLogic.HudComp != null)
                this.EntityLogic.HudComp.ShowEffectNumCounter(false);
            }
            if (EntityLogic.IsCharacter)
            {
                this.Broadcast(GameMessageDefine_BuffSys.RemoveBuffIconData, this.EntityLogic, Parent.buffId);
            }
            else if(EntityLogic.Attribute.IsBoss)
            {
                this.Broadcast(GameMessageDefine_BuffSys.RemoveBuffIconDataToSelf, EntityLogic.BuddyID, Parent.buffId);
            }
        }
        /// <summary>
        /// Bosses send a second update message that carries their BuddyID.
        /// </summary>
        void NfyUIToUpdateBuff()
        {
            this.Broadcast(GameMessageDefine_BuffSys.OnPerformBuffToUpdate, Parent.buffId);
            if (EntityLogic.Attribute.IsBoss)
            {
                this.Broadcast(GameMessageDefine_BuffSys.OnPerformBuffToUpdateToSelf, EntityLogic.BuddyID, Parent.buffId);
            }
        }

        /// <summary>
        /// Returns without effect when any link to the HUD is null, so callers run it without
        /// checks.
        /// </summary>
        void RefreshCounter()
        {
            if (Parent == null || Parent.buffTempData == null || EntityLogic == null || EntityLogic.HudComp == null) { return; }
            if (Parent.buffTempData.nIsFloat == 2)
            {
                EntityLogic.HudComp.SetEffectNumCounter(Parent.overlayCount);
            }
        }


        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_UIVisual) {
                var orig_other = other as LSBuff_UIVisual;

            }

            base.Overwrite(other);
            Overwrite_Custom(other);

        }
    };
}
