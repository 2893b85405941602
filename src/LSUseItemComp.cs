/*
 * Handles a player entity's dropped and carried battle items: picking up drops, using items,
 * equipping copy-magic items and cycling the equipped one. Inputs arrive as lockstep commands
 * through OnCommand, which is registered per seat when the entity joins a world. A use started
 * from the UI is itself sent as a command, so the use runs when that command comes back. Picking
 * up goes from the drop's id to the dropped entity, then either auto-uses the item or stores it in
 * the game's copy-item data, and the drop is destroyed when it counts as used. DoUseItem applies
 * the effect, reports the use for the local player, lowers the count and toggles relics.
 */
using GameData;
using ProtoBuf;
using protocol;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSUseItemComp : LSLogicComponent
    {
        /// <summary>
        /// Whether the click-next hint is showing; while it is true, Update counts frames in
        /// nCurClickNextLastTime up to nClickNextCloseHudTime, which defaults to LS_FRAME_RATE
        /// frames.
        /// </summary>
        bool bClickNextStart = false;
        int nClickNextCloseHudTime = LSDefine.LS_FRAME_RATE;
        int nCurClickNextLastTime = 0;

        /// <summary>
        /// Init and InitOnGetFromPool clear the hint flag, while ResetOnRecycleByPool restores the
        /// two timer values, so a pooled component starts with the hint off and the default
        /// timeout.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            bClickNextStart = false;
        }

        public override void InitOnGetFromPool(System.Object param)
        {
            bClickNextStart = false;
        }

        public override void ResetOnRecycleByPool()
        {
            nClickNextCloseHudTime = LSDefine.LS_FRAME_RATE;
            nCurClickNextLastTime = 0;
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            // Only entities with a seat index of 0 or more receive commands; DetachFromWorld
            // unregisters the same handler under the same condition.
            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.RegistCommandHandler(Parent.SeatIndex, OnCommand);
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.UnregisterCommandHandler(Parent.SeatIndex, OnCommand);
            }
        }

        public override void Update()
        {
            // Each allowed SwithEquipItem press sets the count back to 0, so the hint closes
            // nClickNextCloseHudTime updates after the last press, for example 30 updates with a
            // frame rate of 30.
            if (bClickNextStart)
            {
                nCurClickNextLastTime++;
                if (nCurClickNextLastTime >= nClickNextCloseHudTime)
                {
                    bClickNextStart = false;
                    nCurClickNextLastTime = 0;
                    Parent.ProcessMsg(MsgID.ShowPickupTips, MsgDispatchDir.ToVisual, null);
                }
            }

            base.Update();
        }

        public void OnCommand(GameData.Command inputCommand)
        {
            // Commands are dropped while command handling is off or the entity is dead.
            if (!Parent.CommandHandler.EnableCommandHandler)
                return;

            if (!Parent.Attribute.IsAlive)
                return;

            // A press of the Defend input doubles as the pick-up request.
            if (inputCommand.type == (uint)GameData.eCommandType.PressDown && ((uint)eCommandInput.Defend == inputCommand.input))
            {
                Parent.Behavior.CheckHasPickDropItem();
            }
            else if (inputCommand.type == (uint)GameData.eCommandType.UseItem)
            {
                // This is where a use started by UseItemByUI lands after the command round trip.
                UseItemByBroadCast(inputCommand);
            }
            else if (inputCommand.type == (int)GameData.eCommandType.EquipCopyItem)
            {
                game.battleDataLayer.mCopyItemDynaData.SetEquipCopyMagic(Parent.PlayerGUID);
                Parent.ProcessMsg(MsgID.ShowPickupTips, MsgDispatchDir.ToVisual, null);
                Broadcast(DgMsgID.PlayerTeamEquipMagic);
            }
            else if (inputCommand.type == (int)GameData.eCommandType.UnEquipCopyItem)
            {
                // With a selected index (anything but -1), the equipped copy item is set and then
                // used at once; ShowPickupTips and the broadcast are sent either way.
                if (inputCommand.selectMagicIndex != -1)
                {
                    game.battleDataLayer.mCopyItemDynaData.SetEquipCopyMagic(Parent.PlayerGUID);
                    BattleCopyItem magic = PlayerBattleCopyItemData.GetCopyMagicEquipItemData(Parent.PlayerGUID);
                    DoUseItem(magic);
                }             
                Parent.ProcessMsg(MsgID.ShowPickupTips, MsgDispatchDir.ToVisual, null);
                Broadcast(DgMsgID.PlayerTeamEquipMagic);
            }
            else if (inputCommand.type == (int)GameData.eCommandType.SwithEquipItem)
            {
                // Switching is honoured only in states that CanControlMagicState allows. The first
                // press only shows the hint, and a press while it shows moves to the next index.
                // Every allowed press resets the hint timer and re-applies the equipped item.
                if (PlayerBattleCopyItemDynaData.CanControlMagicState(Parent.Behavior.StateMain.CurSubState.StateID))
                {
                    nCurClickNextLastTime = 0;
                    if (!bClickNextStart)
                    {
                        bClickNextStart = true;
                        Parent.ProcessMsg(MsgID.SetClickNextShow, true, MsgDispatchDir.ToVisual, null);
                    }
                    else
                    {
                        // A negative index leaves both the selection and the hint unchanged.
                        short selectIndex = game.battleDataLayer.mCopyItemDynaData.GetCopyMagicNextSelectIndex(Parent.PlayerGUID);
                        if (selectIndex >= 0)
                        {
                            Parent.ProcessMsg(MsgID.SetClickNextShow, false, MsgDispatchDir.ToVisual, null);
                            game.battleDataLayer.mCopyItemDynaData.SetSelectCopyMagic(Parent.PlayerGUID, selectIndex);
                        }
                    }
                    game.battleDataLayer.mCopyItemDynaData.SetEquipCopyMagic(Parent.PlayerGUID);
                }
                Broadcast(DgMsgID.PlayerTeamEquipMagic);
            }
        }

        public void OnSwitchHero()
        {
            Parent.ProcessMsg(MsgID.RefreshPickupHudByDelay, MsgDispatchDir.ToVisual, null);
        }

        /// <summary>
        /// OnPickupItem and ReqPickupItem go straight to PickUpSucces with the drop's pid, so no
        /// server round trip happens here.
        /// </summary>
        public void OnPickupItem(GameData.BattleCopyItem itemData)
        {
            ReqPickupItem(itemData);
        }

        public void ReqPickupItem(BattleCopyItem data)
        {
            PickUpSucces(Parent.PlayerGUID, data.pid);
        }

        /// <summary>
        /// Server callback for a pick request: an error is logged with its code and info, and a
        /// missing response ends the call.
        /// </summary>
        public void ResPickupItem(IExtensible requestStub, IExtensible responseStub, IExtensible errorStub)
        {
            C2GPickDropItemRequest request = null;
            C2GPickDropItemResponse response = null;
            if (errorStub != null)
            {
                protocol.Error error = errorStub as protocol.Error;
                LSLog.LogError(error.code + " ResPickupItem " + error.info);
                return;
            }

            if (responseStub == null)
                return;
            try
            {
                request = requestStub as C2GPickDropItemRequest;
                response = responseStub as C2GPickDropItemResponse;
            }
            catch (System.Exception e)
            {
                LSLog.LogException(e);
            }
        }

        /// <summary>
        /// Works on the dropped entity itself; a null entity, or one whose itemData is not a
        /// BattleCopyItem, does nothing.
        /// </summary>
        public void PickUpSucces(long nPlayerID, LSEntity lsentity)
        {
            int pid = null != lsentity ? (int)lsentity.BuddyID : 0;
            LSEntity entity = lsentity;
            if (null != entity)
            {
                BattleCopyItem copy_item = entity.Attribute.itemData as BattleCopyItem;
                if(null != copy_item)
                {
                    game.ProcessGameMsg(Parent.EntityWorld, DgMsgID.PlayerPickupItem, copy_item, nPlayerID);

                    bool bUsed = false;
                    // Auto-use items count as used only when CheckCanUseItem and DoUseItem both
                    // succeed, so a failed auto-use leaves the drop in the world. Other items are
                    // stored and always count as used.
                    if (copy_item.bAutoUse)
                    {
                        bUsed = AutoUseItemByPickUp(copy_item);
                    }
                    else
                    {

                        if (copy_item.isMagic)
                            Parent.EntityWorld.OnPickMagicWeapon(ref copy_item);

                        PickupItem(copy_item, entity);
                        Parent.ProcessMsg(MsgID.RefreshItemToUI, copy_item, MsgDispatchDir.ToVisual, null);

                        PickUpItemTrigger(copy_item);

                        bUsed = true;
                    }

                    // Team point packages are announced whether or not the item counted as used.
                    if (copy_item.m_nType == (int)eItemType.PACKAGE_TEAMPOINT)
                    {
                        game.ProcessGameMsg(Parent.EntityWorld, DgMsgID.TeamPoint, copy_item);
                    }

                    // In these scene types a positive pick-up score is shown as floating text one
                    // unit above the picker.
                    if ((game.seedType == CopyAndSceneType.pvm 
                        || game.seedType == CopyAndSceneType.team_mythic
                        || game.seedType == CopyAndSceneType.team_mythic_elimit
                        || game.seedType == CopyAndSceneType.abyss) 
                        || game.seedType == CopyAndSceneType.boss_war
                        )
                    {
                        if (copy_item.pickUpScore > 0)
                            Broadcast(DgMsgID.ShowFloatingText, Parent, new object[] { ShowDamageLabType.BalckNumber,
                                                                     Parent.Visual.GetU3DPos() + new LVector3(0f, 1f, 0f),copy_item.pickUpScore});
                    }
                    
                    

                    GameData.EntityTempData entityMgr = GameData.DataLayer.Instance.entityTempData;
                    EntityTplData entityTplData = entityMgr.GetEntityTempByID(copy_item.m_nItemID);

                    // The pick-up sound plays only when the item's template is a DropedTplData.
                    if (entityTplData != null && entityTplData is DropedTplData)
                    {
                        Parent.Audio.PlayActionAudio((entityTplData as DropedTplData).strPickSoundID);
                    }

                    // A used drop shows its tip and effect, notifies the game delegate, leaves its
                    // owner's summon list and is destroyed.
                    if (bUsed)
                    {
                        ((LSDropedItemBehavior)entity.Behavior).ShowGetTip(copy_item, nPlayerID);
                        ((LSDropedItemBehavior)entity.Behavior).DropEffect(copy_item,Parent);
                        if (game.GameDelegate != null)
                        {
                            if (game.GameDelegate.OnSomeOneUseCopyItemOk != null)
                            {
                                game.GameDelegate.OnSomeOneUseCopyItemOk(Parent, copy_item.m_nItemID);
                            }
                        }

                        if (null != entity.Owner && null != entity.Owner.SummonComp)
                            entity.Owner.SummonComp.RemoveMember(entity);

                        entity.Destroy();
                    }
                }
            }
        }

        /// <summary>
        /// When no dropped item matches the id, the entity overload gets null and does nothing.
        /// </summary>
        public void PickUpSucces(long nPlayerID, long nPID)
        {
            LSEntity ICE = null;

            ICE = GetDropedItem(nPID);
            PickUpSucces(nPlayerID,ICE);
        }

        /// <summary>
        /// Linear search over the world's dropped items by BuddyID; returns the first match.
        /// </summary>
        LSEntity GetDropedItem(long nPID)
        {
            foreach (LSEntity entity in Parent.EntityWorld.EntityCollection.DropedItems)
            {
                if (entity.BuddyID == nPID)
                    return entity;
            }
            return null;
        }

        /// <summary>
        /// Fires the guide event of each trigger entry whose item id matches, so one pick-up can
        /// fire several events.
        /// </summary>
        void PickUpItemTrigger(BattleCopyItem itemData)
        {
            List<PickUpItmeTriggerData> plisttrigger = game.GuideManager.GetPickUpItemTriggerData();
            if (plisttrigger != null)
            {
                for (int index = 0; index < plisttrigger.Count; ++index)
                {
                    if (itemData.m_nCopyItemID == plisttrigger[index].nItemID)
                    {
                        game.GuideManager.BroadCastGuidEvent(plisttrigger[index].nEventID);
                    }
                }
            }
        }

        public void PickupItem(BattleCopyItem itemData, LSEntity itemEntity)
        {
            bool bTips = false;
            // bTips is set by the data layer; the first-person pickup animation is only shown for
            // the local player while the game is still running. The copy items are the game's, not
            // a world's: the predict world's pick-up, run again after each rollback, adds none.
            if (!Parent.EntityWorld.IsPredictWorld())
                game.battleDataLayer.mCopyItemDynaData.PicUpCopyMagicItemByPlayer(Parent.PlayerGUID, Parent.BuddyID, itemData, ref bTips);

            if (bTips && Parent.IsLocalPlayer && game.gameResult == LSGame.GameOverResult.none)
            {
                if (game.BattleSeedData.selfView == RoomAngleOfView.First)
                {
                    Broadcast<BattleCopyItem, object>(DgMsgID.PlayerPickupMagicItem, itemData, itemEntity.Visual.MainObj);
                }
            }

            // The copy equip display is refreshed in every world, including the predict world.
            Parent.ProcessMsg(MsgID.RefreshCopyEquip, MsgDispatchDir.ToVisual, null);
        }

        /// <summary>
        /// Tells whether a recover item would have any effect right now, skipping attributes of 0
        /// or less. Example: positive CHP and CEnergyd on a player at full HP and full MP gives
        /// false, while a positive CEnergy alone always gives true.
        /// </summary>
        bool CheckReover(BattleCopyItem item)
        {
            bool bRecover = false;
            if (null == Parent)
                return bRecover;
            List<AttrID> lstAttrData = item.attrs;
            for (int index = 0; index < lstAttrData.Count; index++)
            {
                AttrID attrID = lstAttrData[index];
                long nValue = item.GetAttrDouble(attrID);
                if (nValue <= 0)
                    continue;

                if (attrID == AttrID.CHP)
                {
                    if (Parent.Attribute.GetHp() < Parent.Attribute.GetMaxHP())
                    {
                        bRecover = true;
                    }
                }
                else if (attrID == AttrID.CEnergy)
                {
                    bRecover = true;
                }
                else if (attrID == AttrID.CEnergyd)
                {
                    if (Parent.Attribute.GetMP() < Parent.Attribute.GetMaxMP())
                    {
                        bRecover = true;
                    }
                }
            }

            return bRecover;
        }

        /// <summary>
        /// 检查是否能使用该道具(拾取道具后)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool CheckCanUseItem(BattleCopyItem item)
        {
            // A relic is usable only if the copy-item data allows it for this entity's template,
            // and a touch-auto-pickup recover item needs CheckReover to pass. Any other item is
            // usable.
            if (item.m_nSubType == (int)CopyItemSubType.Relic)
            {
                return game.battleDataLayer.mCopyItemDynaData.IsRelicCopyItemOnly(item, Parent.TemplateID);
            }
            else if (item.touch_autoPickup)
            {
                if (CopyItemUseType.PRE_ENTITY_RECOVER == (CopyItemUseType)item.m_nUseType)//回复道具，检查能回复了才拾取
                {
                    return CheckReover(item);
                }
                return true;
            }

            return true;
        }

        public bool AutoUseItemByPickUp(BattleCopyItem itemData)
        {
            if (!CheckCanUseItem(itemData))
                return false;

            return DoUseItem(itemData);
        }

        /// <summary>
        /// Does not use the item here: it puts a UseItem command for this seat into the lockstep
        /// input, which comes back through OnCommand and UseItemByBroadCast.
        /// </summary>
        public void UseItemByUI()
        {
            BroadCastToUseItem();
        }
        void BroadCastToUseItem()
        {
            Command command = default(Command);
            command.type = (uint)GameData.eCommandType.UseItem;
            command.seatIndex = (byte)Parent.SeatIndex;

            game.lsFramework.InputCommand(command);
        }

        void UseItemByBroadCast(GameData.Command input)
        {
            // The equipped item is looked up through the team at this seat and that team's player
            // GUID.
            LSPlayerTeam playerTeam = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatIndex((ushort)Parent.SeatIndex);
            GameData.BattleCopyItem itemData = PlayerBattleCopyItemData.GetCopyMagicEquipItemData(playerTeam.PlayerGuid);
            DoUseItem(itemData);
        }

        /// <summary>
        /// 回合神器
        /// </summary>
        /// <returns></returns>
        public GameData.BattleCopyItem GetCopyMagicEquipItemData()
        {
            return PlayerBattleCopyItemData.GetCopyMagicEquipItemData(Parent.PlayerGUID);
        }

        /// <summary>
        /// Returns whether the use went through; only then are the count, messages, server request
        /// and relic handled. CALL_COMMON_BUDDY and PRE_CREATE_MASERY have no handling here but
        /// still count as used, as does any type the switch does not list.
        /// </summary>
        bool DoUseItem(BattleCopyItem itemData)
        {
            if (itemData == null)
                return false;

            bool ok = true;
            switch ((CopyItemUseType)itemData.m_nUseType)
            {
                case CopyItemUseType.PRE_ENTITY_RECOVER:
                case CopyItemUseType.RECOVER_ENERGY:
                    ok = TryUseRecover(itemData);//使用回复
                    if (ok)
                        UseItemEffect(Parent,itemData);

                    // The buff with id m_nUseValue is added whether or not the recovery succeeded;
                    // a value of 0 or less adds none.
                    if (itemData.m_nUseValue > 0)
                    {
                        SBuffAddContext ctxAdd = SBuffAddContext.New();
                        ctxAdd.nBuffID = itemData.m_nUseValue;
                        ctxAdd.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                        ctxAdd.eTypeUse = eUseType.UugeBossItem;
                        ctxAdd.addPath = new List<eSrcPath>();
                        ctxAdd.addPath.Add(SBuffPathCollect.BPC_BUFFER_FROM_COPY_ITEM_TYPE);
                        ctxAdd.triggerNetID = Parent.BuddyID;
                        ctxAdd.nBufferDamage = 0;
                        ctxAdd.nOrgAllDamage = 0;
                        ctxAdd.defaultOverlayCount = 0;
                        if (Parent.BuffSystem != null)
                            Parent.BuffSystem.AddBuff(ctxAdd);
                    }
                    break;
                case CopyItemUseType.USE_SKILL:
                    ok = TryUseSkill(itemData);
                    break;
                case CopyItemUseType.CALL_COMMON_BUDDY://召唤物
                    break;
                case CopyItemUseType.PRE_CREATE_MASERY://结界或兵符
                    break;
            }

            if (ok)
            {
                itemData.SetAttrAddition();
                if (Parent.IsLocalPlayer)
                {
                    // ReqUseDropItem runs before the count is lowered, so an item with a count of
                    // 1 is still reported; no request or score log is made for other players.
                    ReqUseDropItem(itemData);

                    if (GameLogManager.canLogBySever)
                    {
                        LSGameScoreManager.index++;
                        string str = LSGameScoreManager.index + "\t UseItem \t" + itemData.m_nCopyItemID;
                        if(game.gameLogManager!=null)
                        {
                            game.gameLogManager.LogScore(str);
                        }                        
                    }
                }

                // The count never goes below 0; a count of 0 stays 0.
                itemData.pCount -= 1;
                if (itemData.pCount < 0)
                    itemData.pCount = 0;

                game.ProcessGameMsg(Parent.EntityWorld, DgMsgID.UseCopyItem, itemData, Parent.PlayerGUID);
                PlayerBattleCopyItemData.UpdatePickUpUseItem(Parent.PlayerGUID, itemData);
                Parent.ProcessMsg(MsgID.RefreshCopyEquip, MsgDispatchDir.ToVisual, null);
                if (Parent.IsLocalPlayer)
                {
                    Broadcast(DgMsgID.BattleCopyItemUseOk, Parent.PlayerGUID, itemData);
                }

                switch (itemData.m_nSubType)
                {
                    case (int)CopyItemSubType.Relic:
                        {
                            // Each use toggles the relic on or off: switched on, it puts on the
                            // god weapon and gives its skills; switched off, its skills are locked
                            // and EquipRelic false tells the client to take the weapon off.
                            itemData.bIsRelicUsing = !itemData.bIsRelicUsing;

                            Tableload.StrucCTblArtifactBuddy artifactBuddyData = null;
                            // The table rows for this template are scanned for the artifact id in
                            // m_nUseValue, and the last match wins. With no match, only the
                            // toggled flag changes.
                            List<Tableload.StrucCTblArtifactBuddy> buddyData = tablemgr.Instance.g_oTblArtifactBuddy.Get(Parent.TemplateID);
                            if (null != buddyData)
                            {                               
                                for (int i = 0; i < buddyData.Count; i++)
                                {
                                    if (buddyData[i].m_nArtifactId == itemData.m_nUseValue)
                                    {
                                        artifactBuddyData = buddyData[i];
                                    }
                                }
                            }
                            if (null != artifactBuddyData)
                            {
                                if (itemData.bIsRelicUsing)
                                    Parent.Avatar.ChangeSetGodWeapon(artifactBuddyData);
                            
                                int relicSkillId = artifactBuddyData.m_nSkillId;
                                int sprintSkillId= artifactBuddyData.m_nSprintSkillId;
                            
                                // Both relic skills are added at level 1 with a cooldown of 0 and
                                // are locked while the relic is off; each gets a hotkey and its
                                // passive and gift buffs.
                                int relicSkillLevel = 1;
                                int relicSkillCD = 0;

                                MatchType matchType = game.GameModel.matchType;
                                SkillLevelTempData skillLvData = GameData.DataLayer.Instance.skillLevelTplata;
                                SkillLevelBaseData data = skillLvData.GetSkillLevelBaseData(relicSkillId, matchType);
                                LSBaseSkill skill = Parent.LsSkill.AddSkill(relicSkillId, 0, relicSkillLevel, data);
                                if (skill != null)
                                {
                                    skill.StartCoolDownByParam(relicSkillCD);
                                    skill.IsLocked = !itemData.bIsRelicUsing;
                                }


                                Parent.LsSkill.PutHotkey(relicSkillId, data);

                                Parent.LsSkill.ParsePassiveAndGiftBuff(data);

                                SkillLevelBaseData dataSprint = skillLvData.GetSkillLevelBaseData(sprintSkillId, matchType);
                                LSBaseSkill skillSprint = Parent.LsSkill.AddSkill(sprintSkillId, 0, relicSkillLevel, dataSprint);
                                if (skillSprint != null)
                                {
                                    skillSprint.StartCoolDownByParam(relicSkillCD);
                                    skillSprint.IsLocked = !itemData.bIsRelicUsing;
                                }

                                Parent.LsSkill.PutHotkey(sprintSkillId, dataSprint);

                                Parent.LsSkill.ParsePassiveAndGiftBuff(dataSprint);

                                game.ProcessGameMsg<bool, object>(Parent.EntityWorld, DgMsgID.EquipRelic, itemData.bIsRelicUsing, Parent);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return ok;
        }
        /// <summary>
        /// Plays the item's use effect, which follows the entity from one unit above its position,
        /// then the item's pick-up sound; the template is cast straight to DropedTplData.
        /// </summary>
        void UseItemEffect(LSEntity entity, BattleCopyItem itemData)
        {
            LVector3 itemPos = entity.Visual.GetU3DPos();
            itemPos.y++;

            GameData.EntityTempData entityTemp = GameData.DataLayer.Instance.entityTempData;
            DropedTplData entityTplData = (DropedTplData)entityTemp.GetEntityTempByID(itemData.m_nCopyItemID);
            string pickSoundPath = entityTplData.strPickSoundID;
            string useEffectPath = entityTplData.strUseEffID;
            sEffectInit effInit = sEffectInit.Clear;
            effInit.bFollow = true;
            effInit.transFollowTarg = entity.Visual.MainTrans;
            effInit.vecPos = itemPos;
            AbstractVisual.EffectManager.Instance().ActiveEffect(useEffectPath, entity, ref effInit);

            //播放掉落物拾取声音                   
            entity.Audio.PlayActionAudio(pickSoundPath);
        }

        /// <summary>
        /// Recover and buff items always pass and skill items depend on the entity's state. Summon
        /// and structure types give false, and so does any unlisted type.
        /// </summary>
        public bool CanUseItem(BattleCopyItem itemData)
        {
            switch ((CopyItemUseType)itemData.m_nUseType)
            {
                case CopyItemUseType.PRE_ENTITY_RECOVER:
                case CopyItemUseType.RECOVER_ENERGY:
                    return true;
                case CopyItemUseType.USE_SKILL:
                    // 技能
                    return CanUseSkillItem(itemData);
                case CopyItemUseType.CALL_COMMON_BUDDY:
                    // 召唤物
                    return CanUseCallupItem(itemData);
                case CopyItemUseType.PRE_CREATE_MASERY:
                    return CanUsePawnStructureItem(itemData);
                case CopyItemUseType.AttachBuff:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Skill items can't be used while the entity is in any of these dying, dead, reviving or
        /// diving child states.
        /// </summary>
        bool CanUseSkillItem(BattleCopyItem itemData)
        {
            int stateId = (int)Parent.Behavior.StateMain.GetCurrentChildStateID();
            if (stateId == (int)eState_Child.STATE_OF_SoulDied ||
               stateId == (int)eState_Child.STATE_OF_PreDying ||
               stateId == (int)eState_Child.STATE_OF_Dying ||
               stateId == (int)eState_Child.STATE_OF_EstrangeLoss ||
               stateId == (int)eState_Child.STATE_OF_ZapSouled ||
               stateId == (int)eState_Child.STATE_OF_Revive ||
               stateId == (int)eState_Child.STATE_OF_Diving)
                return false;

            return true;
        }

        bool CanUseCallupItem(BattleCopyItem itemData)
        {
            return false;
        }

        bool CanUsePawnStructureItem(BattleCopyItem itemData)
        {
            return false;
        }

        bool CanUseBuffItem(BattleCopyItem itemData)
        {
            return false;
        }

        /// <summary>
        /// Applies every positive attribute of the item and returns true whenever Parent is set,
        /// even if nothing changed.
        /// </summary>
        bool TryUseRecover(BattleCopyItem itemData)
        {
            if (null == Parent)
                return false;

            List<AttrID> lstAttrData = itemData.attrs;
            for (int index = 0; index < lstAttrData.Count; index++)
            {
                AttrID attrID = lstAttrData[index];
                long nValue = itemData.GetAttrDouble(attrID);
                if (nValue <= 0)
                    continue;

                if (attrID == AttrID.CHP)//恢复总生命百分比
                {
                    // CHP is in ten-thousandths of maximum HP; for example 2500 with MaxHP 8000
                    // gives 8000 * 2500 / 10000 = 2000 HP.
                    nValue = Parent.Attribute.GetAttr(AttrID.MaxHP) * nValue / 10000;
                    Parent.Attribute.ChangeCurHp(nValue, true);
                }
                else if (attrID == AttrID.CEnergy)
                {                                       
                    Parent.Attribute.ModifyTeamCurRage((int)nValue);
                }
                else if (attrID == AttrID.CEnergyd)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("TryUseRecover SeatID {0} TemplateID {1} AddEnergy {2}", Parent.SeatIndex, Parent.TemplateID, (int)nValue), Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    Parent.Attribute.ModifyTeamCurEnergy((int)nValue);
                }
                //处理Hud
                if (nValue > 0 && attrID != AttrID.CHP)
                {
                    Broadcast(DgMsgID.ShowAttrFloatingText, Parent, attrID, Parent.Visual.GetU3DPos(), nValue);
                }
            }

            return true;
        }

        /// <summary>
        /// Needs a usable state and a skill component, then leaves the decision to the skill
        /// component.
        /// </summary>
        bool TryUseSkill(BattleCopyItem itemData)
        {
            bool used = CanUseSkillItem(itemData);
            if (!used)
                return false;

            if (Parent.LsSkill == null)
                return false;

            return Parent.LsSkill.OnUseItemSkill(itemData);
        }

        /// <summary>
        /// 使用道具上传给服务器
        /// </summary>
        /// <param name="ItemData"></param>
        public void ReqUseDropItem(BattleCopyItem ItemData)
        {
            // Nothing is sent for an item with no count left or without a battle server
            // connection; each request reports one use.
            if (ItemData.pCount <= 0)
                return;

            if (!RpcNet.Instance.IsConnect() || !RpcNet.Instance.bConnectBattle)
                return;

            C2GUseDropItemRequest request = new C2GUseDropItemRequest();
            request.user_id = Parent.PlayerGUID;
            request.buddy_guid = Parent.BuddyID;
            request.droppid = ItemData.m_nItemID;
            request.skillid = ItemData.m_nUseValue;
            request.use_count = 1;

            if (RpcNet.stubBS != null)
            {
                RpcNet.stubBS.CopyUseDropItem(RpcNet.Instance.SetCallBack(ResUseDropItem), request);
            }
        }

        /// <summary>
        /// A server error is shown to the player as a message box with the error code.
        /// </summary>
        public void ResUseDropItem(IExtensible requestStub, IExtensible responseStub, IExtensible errorStub)
        {
            if (errorStub != null)
            {
                protocol.Error error = errorStub as protocol.Error;
                Broadcast<string, object>(DgMsgID.BattleShowMessageBox, "UGUI_Prompt_TipsCtrl", error.code);
                return;
            }

            if (responseStub == null)
            {
                return;
            }

            C2GUseDropItemRequest request = null;
            C2GUseDropItemResponse response = null;
            try
            {
                request = requestStub as C2GUseDropItemRequest;
                response = responseStub as C2GUseDropItemResponse;
            }
            catch (System.Exception e)
            {
                LSLog.LogException(e);
            }
        }

        public void Destroy(bool bRemoveAsset = false)
        {

        }

        /// <summary>
        /// Fetched from the game's battle data layer on first read and cached; Overwrite does not
        /// copy the cache.
        /// </summary>
        private PlayerBattleCopyItemDynaData PlayerBattleCopyItemData
        {
            get {
                if (null == m_dataPlayerBattleCopyItem)
                    m_dataPlayerBattleCopyItem = game.battleDataLayer.mCopyItemDynaData;

                return m_dataPlayerBattleCopyItem;
            }
        }

        PlayerBattleCopyItemDynaData m_dataPlayerBattleCopyItem = null;

        /// <summary>
        /// Copies the click-next hint state from the other world's component before the base and
        /// custom copies run.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            LSUseItemComp otherComp = other as LSUseItemComp;
            if (otherComp != null)
            {
                bClickNextStart = otherComp.bClickNextStart;
                nClickNextCloseHudTime = otherComp.nClickNextCloseHudTime;
                nCurClickNextLastTime = otherComp.nCurClickNextLastTime;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);     
        }

        public LSUseItemComp() : base()
        {
        }
    }
}
