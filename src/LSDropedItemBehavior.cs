/*
 * Handles an item dropped in the world. Init registers for entity-enter messages and builds the
 * drop state machine, and InitData loads the template effect, the item data and the picker
 * restriction. The first entity to enter becomes the current checker, and each Update clears it
 * once that entity leaves the drop area. A pickup only succeeds while a checker exists.
 * OnPickUpItem runs TryPickUpItem; a failed item goes to PreDeath with a prompt for the local
 * player, and a successful one is handed to the hero's use-item component.
 */
namespace BattleLogic
{
    using System;
    using GameData;
    using DeepCopy;

    [Snapshot]
    public class LSDropedItemBehavior : LSBehavior
    {
        public string m_nMainEffectID = "";

        public LVector3 m_vecNextPos = LVector3.zero;

        /// <summary>
        /// The entity that entered first and is still inside the drop area; null means nobody is
        /// there, which makes TryPickUpItem fail.
        /// </summary>
        private LSEntity m_curCheckEntity = null;

        public BattleCopyItem m_dataItem = null;

        public DropedTplData m_dataDropedTpl = null;

        /// <summary>
        /// Picker restriction copied from the object info.
        /// </summary>
        public int m_nPicker = 0;

        public AbstractVisual.EffectPlayer effect = null;

        private LanguageData _languageData;

        public LSDropedItemBehavior()
        {}

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            this.RegisterMsg<LSEntity>((int)DgMsgID.InEntity, OnSomeoneInMe);

            LSEntityMainState main = new LSDropEntityState(game, 0, null, this);
            AddEntityState(LSStateType.Main, main);
            main.Init();
            this.PlugInMsgPipe(main);
            InitData(obj);
        }

        private void InitData(object obj)
        {
            if (obj == null)
                return;
            // obj is expected to be an ObjInfo; its fields are read without a further null check.
            var objInfo = obj as GameData.ObjInfo;

            m_nPicker = objInfo.nPicker;
 
            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
            EntityTplData entityTempByID = entityTempData.GetEntityTempByID(objInfo.nTemplateID);
            // When no template is found, the earlier effect ID and template are kept.
            if (entityTempByID != null)
            {
                m_dataDropedTpl = (DropedTplData) entityTempByID;
                m_nMainEffectID = m_dataDropedTpl.strMainEffID;
            }

            this.m_dataItem = objInfo.itemData as BattleCopyItem;

            // The sub-state is only set when the state machine exists; Init creates it before
            // calling InitData.
            if(this.StateMain != null)
                this.StateMain.GotoSubState((int)eEntityDropEntitySubState.Normal);
            
        }

        public override void InitOnGetFromPool(object param)
        {
            InitData(param);
        }

        public override void ResetOnRecycleByPool()
        {
            // Returns every field set by InitData and by pickup tracking to its default, so a
            // pooled instance does not carry them over.
            AbstractVisual.EffectManager.Instance().RemoveEffect(effect);
            effect = null;
            m_nMainEffectID = "";
            m_vecNextPos = LVector3.zero;
            m_curCheckEntity = null;
            this.m_dataItem = null;
            this.m_dataDropedTpl = null;
            this.m_nPicker = 0;
        }

        public override void PreloadPostInit()
        {
            base.PreloadPostInit ();
            // Moves the visual onto the "UnColEntity" layer once preloading is done.
            LSSingleton<AbstractVisual.LSVisualhelper>.Instance.SetLayer("UnColEntity", Parent.Visual.MainObj);
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            Parent.EntityWorld.EntityCollection.AddDropedItem(this.Parent);

            if (game.GameDelegate != null && game.GameDelegate.OnSpawnedDropedItem != null)
            {
                // The spawn callback receives the item ID and is only invoked when both the game
                // delegate and its handler are set.
                game.GameDelegate.OnSpawnedDropedItem(((ItemData) this.m_dataItem).m_nItemID);
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.EntityCollection.RemoveDropedItem(this.Parent);
            // Also removes the block attribute from the entity when it leaves the world.
            Parent.Attribute.RemoveBlockAttr();
        }

        public override void Update()
        { 
            base.Update();
            // Runs every frame so the checker is dropped as soon as it leaves the area.
            CheckEntityIsInArea();
        }

        /// <summary>
        /// The base Destroy is not called; only the message pipe and the effect are released here.
        /// </summary>
        public override void Destroy()
        {
            this.PullOutMsgPipe(this.StateMain);
            AbstractVisual.EffectManager.Instance().RemoveEffect(effect);
            effect = null;
        }
            
        public void SetHeroInMe(LSEntity entity)
        {
            m_curCheckEntity = entity;
        }

        public void OnSomeoneInMe(LSEntity objEntity)
        {
            if (this.m_dataItem == null)
                return;
            
            // The HUD is told about every entrant, but only the first one becomes the checker.
            this.Parent.HudComp.OnSomeoneInMe(objEntity);

            if (m_curCheckEntity != null)
                return;

            LSEntity heroEntity = objEntity;
            this.SetHeroInMe(heroEntity);

            // Items set to pick up on touch are collected at once by the entering hero.
            if (this.m_dataItem.touch_autoPickup)
            {
                heroEntity.UseItemComp.PickUpSucces(heroEntity.BuddyID, this.Parent);
            }

        }

        public void OnPickUpItem(LSEntity objEntity)
        {
            LSEntity hero = objEntity;
            bool isFull;
            bool success = TryPickUpItem(hero, out isFull);
            if (success == false)
            {
                // A failed pickup sends the item to its PreDeath sub-state. The prompt appears
                // only when the picker is the local player, and its text depends on whether the
                // limit was reached.
                this.StateMain.GotoSubState((int)eEntityDropEntitySubState.PreDeath);
                if (hero.PlayerGUID == Parent.EntityWorld.EntitySelf.PlayerGUID)
                {
                    if (isFull) //拾取数量达到上限
                    {
                        this.Broadcast((DgMsgID)DgMsg.RefreshPromptMsg, "UIScreenPromptCtrl", GameData.DataExtension.GetLanguageStr("key_fabao_desc6"));
                    }
                    else
                    {
                        this.Broadcast((DgMsgID)DgMsg.RefreshPromptMsg, "UIScreenPromptCtrl", GameData.DataExtension.GetLanguageStr("key_fabao_desc7"));
                    }
                }
                return;
            }

            // On success the hero's use-item component receives the item.
            if(hero.UseItemComp != null)
                hero.UseItemComp.OnPickupItem(this.m_dataItem);
        }

        public bool TryPickUpItem(LSEntity entity, out bool isFull)
        {  
            bool pickUpSuccess = false;
            isFull = false;
            if (this.m_dataItem == null)
                LSLog.LogError("Error： TryPickUpItem  m_dataItem  null");

            // Fails while nobody is inside the drop area; isFull stays false.
            if (m_curCheckEntity == null)
            {
                return false;
            }

            //检查是否是该玩家的专属道具
            if (m_dataItem.nPicker > 0 && entity.PosIndex != m_dataItem.nPicker)
            {
                // With nPicker 2, only a hero whose PosIndex is 2 gets past this check; 0 lets
                // anyone pick the item up.
                return false;
            }
            //自动激活
            if (m_dataItem.bAutoUse)
            {
                // Auto-use items count as picked up when the hero's use-item component reports it
                // can use them; isFull is never set on this path.
                pickUpSuccess = TryUseDropItem(m_dataItem, entity);
                return pickUpSuccess;
            }
            // Otherwise the battle's dynamic item data decides, and it also reports whether the
            // hero's capacity is full.
            pickUpSuccess = this.game.battleDataLayer.mCopyItemDynaData.TryPickUpItem(entity, m_dataItem, out isFull);
            return pickUpSuccess;
        }

        /// <summary>
        /// Fails when there is no entity or it has no use-item component.
        /// </summary>
        private bool TryUseDropItem(BattleCopyItem itemData, LSEntity entity = null)
        {
            if (entity == null)
                return false;

            if (entity.UseItemComp == null)
                return false;

            return entity.UseItemComp.CanUseItem(itemData);
        }

        /// <summary>
        /// Splits strCustom on '|'. Field 1, with quotes stripped, is parsed as a missile ID and
        /// launched only when the entity is not a god. Field 0, also without quotes, is what the
        /// god-weapon component checks. For example, "w1"|"12" launches missile 12 and checks w1.
        /// </summary>
        private bool TryPickUpGodWeapon(BattleCopyItem itemData, LSEntity entity = null)
        {
            string[] cusTom = m_dataItem.strCustom.Split('|');
            if (!entity.GodComp.IsGod())
            {
                if (cusTom.Length >= 2)
                {
                    // int.Parse throws if the field is not a whole number.
                    int launchMissileID = int.Parse(cusTom[1].Replace("\"", ""));
                    Parent.MissileLauncher.LaunchMissile(launchMissileID, null, null, 0);
                }
            }
            if (cusTom.Length >= 1)
            {
                if (Parent.LSPickUpGodWeapon.CheckCanPickUp(cusTom[0].Replace("\"", "")) )
                {
                    return true;
                }
            }
            return false;
        }

        public void DropEffect(BattleCopyItem dataPickUpItem, LSEntity picker)
        {
            // The pick effect ID comes from the drop template, which must be loaded.
            string effID = m_dataDropedTpl.strPickEffID;
            // No effect plays when the picker has no visual or main transform; otherwise the
            // effect is attached to that transform.
            if (picker != null && picker.Visual != null)
            {
                if (picker.Visual.MainTrans != null)
                {
                    picker.EffectVisual.PlayEffect(effID, picker.Visual.GetU3DPos(),  true, picker.Visual.MainTrans, 1f);
                }
            }
        }

        public void ShowGetTip(BattleCopyItem dataPickUpItem, long playerId)
        {
            // Tips are skipped when the template disables them or the item is missing, and only
            // the local player sees one.
            if (!m_dataDropedTpl.showPickUpTip)
                return;
            if (dataPickUpItem == null)
            {
                return;
            }

            //成就道具和法宝不显示
            if (dataPickUpItem.m_nUseType == 1)
                return;

            if (Parent.EntityWorld.EntitySelf != null && Parent.EntityWorld.EntitySelf.PlayerGUID == playerId)
            {
                ShowPromptUI(dataPickUpItem);
            }
        }

        public void ShowPromptUI(BattleCopyItem dataPickUpItem)
        {
            // Builds a rich-text line from the "YouGet" prompt, the item name wrapped in a colour
            // tag chosen by quality, then 'X' and the count; the quality must index into
            // FontUGUIColors.
            string strPromptMsg = languageData.AppendString(new object[] {
                GameData.PromptData.GetPrompt("YouGet"), "<color=#",
                GameData.FWFontStyle.FontUGUIColors[ m_dataItem.m_nQuality],">", m_dataItem.m_strName, "</color>",
                'X', m_dataItem.count
            });

            sCopyInfo m_copyInfo = null;
            DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(this.game.BattleSeedData.copyID, out m_copyInfo);
            // A magic item that matches the current copy's unlock weapon gets a screen prompt
            // instead of the pop-up tip.
            if (dataPickUpItem.isMagic && m_copyInfo != null && dataPickUpItem.m_nItemID == m_copyInfo.copyTbl.unLockMagicWeapon)
            {
                this.Broadcast((DgMsgID)DgMsg.RefreshPromptMsg, "UIScreenPromptCtrl", "通关本关将解锁法宝" + GameData.DataExtension.GetLanguageStr(dataPickUpItem.m_strName));
            }
            else
            {
                this.Broadcast ((DgMsgID)DgEvent.DS_ShowPopMessageTips, strPromptMsg);
            }
        }

        /// <summary>
        /// Bounds are inclusive, and z is compared against MinY and MaxY. For X 0..100 and Y 0..50,
        /// an entity at (100, 60) fails on z, so the checker is cleared and false is returned.
        /// </summary>
        public bool CheckEntityIsInArea()
        {
            bool ret = false;
            if (m_curCheckEntity != null)
            {
                long entityPosX = m_curCheckEntity.Transform.Pos.x;
                long entityPosZ = m_curCheckEntity.Transform.Pos.z;

                GameData.Matrix2x2 m_DropedArea = Parent.Attribute.DropedArea;
                if (entityPosX >= m_DropedArea.MinX && entityPosX <= m_DropedArea.MaxX && 
                    entityPosZ >= m_DropedArea.MinY && entityPosZ <= m_DropedArea.MaxY)
                {
                    ret = true;
                }
                else
                {
                    m_curCheckEntity = null;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// These getters read the item data without a null check.
        /// </summary>
        public string GetPickUpShowName()
        {
            return m_dataItem.m_strPickUpShowName;
        }

        public int GetDropItemType()
        {
            return m_dataItem.m_nType;
        }

        public bool IsDropItemAutoPickup()
        {
            return m_dataItem.touch_autoPickup;
        }

        public int GetDropIndex()
        {
            return m_dataItem.dropIndex;
        }
        /// <summary>
        /// Looked up once, then cached.
        /// </summary>
        private GameData.LanguageData languageData
        {
            get
            {
                if (_languageData == null)
                {
                    _languageData = GameData.DataLayer.Instance.languageData;
                }
                return _languageData;
            }
        }


        /// <summary>
        /// The item data is deep-copied into this instance's own object, while the template is
        /// shared by reference; the effect and the cached language data are not copied.
        /// </summary>
        public override void Overwrite (LSComponent other)
        {
            if (HasOverwrite(this))
				return;
			if(other is LSDropedItemBehavior)
			{
				LSDropedItemBehavior _other = other as LSDropedItemBehavior;
                this.m_nMainEffectID =  _other.m_nMainEffectID ;
                this.m_vecNextPos = m_vecNextPos.Overwrite(_other.m_vecNextPos);
                this.m_curCheckEntity = SnapshotHelper.Overwrite_LSEntity(this.m_curCheckEntity,_other.m_curCheckEntity);
                if(_other.m_dataItem == null)
                {
                    m_dataItem = null;
                }
                else
                {
                    if(this.m_dataItem == null)
                        m_dataItem =  new BattleCopyItem();
                    m_dataItem.Overwrite(_other.m_dataItem);
                }
                this.m_dataDropedTpl =  _other.m_dataDropedTpl ;
                this.m_nPicker =  _other.m_nPicker ;
            }
			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
