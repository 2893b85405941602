/*
 * Maps each player GUID to its own BattleCopyItemDynaData and forwards item queries and updates to
 * it, returning null, 0 or false for an unknown player. InitCopyItemData builds one entry per seed
 * record, keeping the first for a repeated GUID. The PVM-end message and Destroy empty the map.
 * TryPickUpItem asks the player's pool whether an item fits, and PicUpCopyMagicItemByPlayer adds
 * it, only for m_nType 3. It also derives a slot count from level thresholds in config and lists
 * object states.
 */
using System.Collections.Generic;
using GameData;
using protocol;

namespace BattleLogic
{
	public class PlayerBattleCopyItemDynaData : LSBase
	{
		public PlayerBattleCopyItemDynaData(LSGame game) : base(game)
		{
			m_dictAllBattleCopyItemData = new Dictionary<long, BattleCopyItemDynaData>();
			// Subscribed here and removed in Destroy. OnPVMEnd empties the map, so every
			// per-player lookup misses until InitCopyItemData runs again.
			AddListener((DgMsgID)eDgncy.eDgncy_PVMEnd, OnPVMEnd);
		}

		public override void Destroy()
		{
			base.Destroy();
			RemoveListener((DgMsgID)eDgncy.eDgncy_PVMEnd, OnPVMEnd);
			// Each per-player pool is destroyed before the map is cleared; OnPVMEnd calls Clear on
			// them instead.
			foreach (var pair in m_dictAllBattleCopyItemData)
			{
				pair.Value.Destroy();
			}
			m_dictAllBattleCopyItemData.Clear();
		}

		void OnPVMEnd()
		{
			foreach (var pair in m_dictAllBattleCopyItemData)
			{
				pair.Value.Clear();
			}
			m_dictAllBattleCopyItemData.Clear();
		}

        public void UpdatePickUpUseItem(long nPlayerID, BattleCopyItem copyItemData)
        {
            if (copyItemData != null)
            {
                BattleCopyItemDynaData magicData = null;
                if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
                {
                    magicData.UpdatePickUpUseItem(copyItemData);
                }
            }
        }

		public void InitCopyItemData(List<LSPlayerSeedData> listPlayerSeedData)
		{
			BattleCopyItemDynaData itemData = null;
			foreach (LSPlayerSeedData playData in listPlayerSeedData)
			{
				// The pool is built and filled before the duplicate check. The first entry for a
				// GUID is kept, and later ones are logged and not stored.
				itemData = new BattleCopyItemDynaData(game);
				itemData.InitCopyItemData(playData);

				if (!m_dictAllBattleCopyItemData.ContainsKey(playData.playerGuid))
				{
					m_dictAllBattleCopyItemData.Add(playData.playerGuid, itemData);
				}
				else
				{
					LSLog.LogErrorFormat("PlayerBattleCopyItemDynaData InitCopyItemData data.playerGuid:{0} is exist", playData.playerGuid);
				}
			}
		}

		public bool IsCopyItemOnly(BattleCopyItem itemData, int nTemplateID)
		{
			if (itemData.heroOwnerId.Count > 0)
			{
				//如果不属于这个兵种
				if (!itemData.heroOwnerId.Contains(nTemplateID))
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// isFull is the inverse of the pool's answer, so an item refused for its type also reports
		/// full. An unknown player returns false with isFull false.
		/// </summary>
		public bool TryPickUpItem(LSEntity entity, BattleCopyItem itemData, out bool isFull)
		{
			BattleCopyItemDynaData data = null;
			if (m_dictAllBattleCopyItemData.TryGetValue(entity.PlayerGUID, out data))
			{
				isFull = !data.TryPickUpItem(itemData, entity.TemplateID, entity.BuddyID, entity.PosIndex);
				return !isFull;
			}
			isFull = false;
			return false;
		}

		public bool IsRelicCopyItemOnly(BattleCopyItem itemData, int nTemplateID)
		{
			if (itemData.heroOwnerId.Count > 0)
			{
				//如果不属于这个兵种
				if (!itemData.heroOwnerId.Contains(nTemplateID))
				{
					return false;
				}
			}
			return true;
		}

		public BattleCopyItem UnitCopyItemData(DropItem Dropdata)
		{
			BattleCopyItem itemdata = null;

			bool isActive = GetIsMagic(Dropdata.template_id);
			if (isActive)
			{
				CopyItemData.AddData<BattleCopyItem>(Dropdata, ref itemdata);
			}
			else
			{
				CopyItemData.AddData<BattleCopyItem>(Dropdata, ref itemdata);
			}
			return itemdata;
		}
		/// <summary>
		/// True when copyItemDevData has dev info for the given ID.
		/// </summary>
		public bool GetIsMagic(int m_nItemID)
		{
			//确定当前类型, 主动被动遗物
			CopyItemDevInfo devdata = DataLayer.Instance.copyItemDevData.GetDevInfo(m_nItemID);
			return devdata != null;
		}

		//拾取道具后，如果是魔道加入自己的数据中去,如果是玩家会显示自己魔力池数据,如果是角色,会显示英雄的魔力池数据
		public void PicUpCopyMagicItemByPlayer(long nPlayerID, long buddyId, BattleCopyItem data, ref bool bNtfUpdate)
		{
			// Only items with m_nType 3 reach the pool; other types and unknown players leave
			// bNtfUpdate untouched.
			if (data.m_nType == 3)
			{
				BattleCopyItemDynaData magicData = null;
				if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
				{
					//Split到方法里面，提供给其他方使用
					magicData.PicUpCopyMagicItem(buddyId, data, ref bNtfUpdate);
				}
			}
		}

		/// <summary>
		/// Thresholds are checked from highest down, so the first one met wins. Example: unlock
		/// values 5, 10, 20 and 30 with level 22 give 3, and level 4 gives 0.
		/// </summary>
		public int GetBagLockStateNum(int nPlayerLevel)//通过玩家等级得到格子数量
		{
			//等级范围
			int unlock1 = gameConfigModel.GetAttrById(eGameConfig.eGameConfig_3Type);//解锁第一种道具（角色携带）
			int unlock2 = gameConfigModel.GetAttrById(eGameConfig.eGameConfig_4Type);//解锁第二种道具（玩家携带）
			int unlock3 = gameConfigModel.GetAttrById(eGameConfig.eGameConfig_5Type);//解锁第三种道具（玩家携带）
			int unlock4 = gameConfigModel.GetAttrById(eGameConfig.eGameConfig_6Type);//解锁第四种道具（玩家携带）

			int nStateNum = 0;
			if (nPlayerLevel >= unlock4)
				nStateNum = 4;
			else if (nPlayerLevel >= unlock3)
				nStateNum = 3;
			else if (nPlayerLevel >= unlock2)
				nStateNum = 2;
			else if (nPlayerLevel >= unlock1)
				nStateNum = 1;
			return nStateNum;
		}

        //军师当前装备魔力池数据
        public BattleCopyItem GetCopyMagicEquipItemData(long nPlayerID)
        {
            BattleCopyItemDynaData magicData = null;
            if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
            {
                return magicData.GetCopyMagicEquipItemData();
            }
            return null;
        }

        /// <summary>
        /// Unknown players get 0, which is a valid slot index, not the -1 the pool uses for none.
        /// </summary>
        public short GetCopyMagicEquipItemDataIndex(long nPlayerID)
        {
            BattleCopyItemDynaData magicData = null;
            if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
            {
                return magicData.EquipItemIndex;
            }
            return 0;
        }

        public short GetCopyMagicCurSelectIndex(long nPlayerID)
        {
            BattleCopyItemDynaData magicData = null;
            if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
            {
                return magicData.SelectItemIndex;
            }
            return 0;
        }

        /// <summary>
        /// Copies the selected slot into the equipped slot, so a selection of -1 makes equipped -1
        /// too.
        /// </summary>
        public void SetEquipCopyMagic(long nPlayerID)
        {
            BattleCopyItemDynaData magicData = null;
            if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
            {
                magicData.EquipItemIndex = magicData.SelectItemIndex;
            }
        }

        public short GetCopyMagicNextSelectIndex(long nPlayerID)
        {
            BattleCopyItemDynaData magicData = null;
            if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
            {
                return magicData.NextItemIndex;
            }
            return 0;
        }

        //只有真正切换装备时使用
        public void SetSelectCopyMagic(long nPlayerID, short selectIndex)
		{
			BattleCopyItemDynaData magicData = null;
			if(m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
			{
				// Selecting an empty slot is ignored; selectIndex is used directly as an array
				// index and must be 0 to 5.
				if (magicData.copyItemArry[selectIndex] != null)
				{
					magicData.SelectItemIndex = selectIndex;
				}
			}
		}

		public BattleCopyItem GetCopyMagicItemDataByIndex(long nPlayerID, short selectIndex)
		{
			BattleCopyItemDynaData magicData = null;
			if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
			{
				return magicData.GetCopyMagicItemDataByIndex(selectIndex);
			}
			return null;
		}

		public List<BattleCopyItem> GetCopyMagicList(long nPlayerID)
		{
			BattleCopyItemDynaData magicData = null;
			if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
			{
				return magicData.GetCopyMagicList();
			}
			return null;
		}

		public BattleCopyItemDynaData GetBattleCopyItemDynaData(long nPlayerID)
		{
			BattleCopyItemDynaData magicData = null;
			if (m_dictAllBattleCopyItemData.TryGetValue(nPlayerID, out magicData))
			{
				return magicData;
			}
			return null;
		}

		private Dictionary<long, BattleCopyItemDynaData> m_dictAllBattleCopyItemData = null;
		private GameConfigData m_dataGameConfig = null;
		/// <summary>
		/// Fetched from DataLayer on first use and cached after that.
		/// </summary>
		private GameConfigData gameConfigModel
		{
			get
			{
				if (m_dataGameConfig == null)
				{
					m_dataGameConfig = DataLayer.Instance.gameConfigData;
				}
				return m_dataGameConfig;
			}
		}

		/// <summary>
		/// True for any listed ObjState value or the raw IDs 38 and 13; all other IDs return false.
		/// </summary>
		public static bool CanControlMagicState(int stateId)
		{
			if(stateId == (int)GameData.ObjState.Stun || 
				stateId == (int)GameData.ObjState.Petrified ||
				stateId == (int)GameData.ObjState.Frozen ||
				stateId == (int)GameData.ObjState.Death ||
				stateId == (int)GameData.ObjState.Unyielding ||
				stateId == (int)GameData.ObjState.Hibernate ||
				stateId == (int)GameData.ObjState.UnableMove ||
				stateId == (int)GameData.ObjState.UnableFight||
				stateId == (int)GameData.ObjState.UnableMagic   ||
				stateId == (int)GameData.ObjState.UnableStateAdd   ||
				stateId == (int)GameData.ObjState.UnableStateFilter ||
				stateId == (int)GameData.ObjState.UnableAction ||
                stateId == (int)GameData.ObjState.Confinement ||
                stateId == (int)GameData.ObjState.TURN_RIGHT ||
                stateId == (int)GameData.ObjState.TURN_LEFT ||
                stateId == (int)GameData.ObjState.TURN_AROUND ||
				stateId == (int)GameData.ObjState.SOOT ||
				stateId == 38 ||
				stateId == 13
				)
				return true;
			return false;
		}
    }

}
