/*
 * Keeps one player's six-slot pool of picked-up copy items, plus two slot indices, equipped and
 * selected, that start at -1. InitCopyItemData fills slots from seed data at battle start.
 * TryPickUpItem decides whether an item may be taken. PicUpCopyMagicItem then stacks it onto the
 * slot with the same item ID or puts it in the first empty slot. UpdatePickUpUseItem writes counts
 * back after use; at zero it empties the slot and moves both indices to the first filled slot.
 * GetNextItemIndex and GetCopyMagicList walk the array circularly, starting from the selected
 * slot.
 */
using System.Collections.Generic;
using GameData;
using protocol;


namespace BattleLogic
{
	
	public class BattleCopyItemDynaData : LSBase
	{
		/// <summary>
		/// A null entry is an empty slot; every loop bounds on Length, and InitCopyItemData skips
		/// entries whose pos_index is not below it.
		/// </summary>
		public BattleCopyItem[] copyItemArry = new BattleCopyItem[6];
        
		/// <summary>
		/// Slot returned by GetCopyMagicEquipItemData, where -1 means none; the setter does no
		/// range check.
		/// </summary>
		private short equipItemIndex = -1;
		public short EquipItemIndex
		{
			get { return equipItemIndex;}
			set { equipItemIndex = value;}
		}

		/// <summary>
		/// Slot that the circular walks start from; -1 makes GetNextItemIndex return -1 and
		/// GetCopyMagicList return null.
		/// </summary>
		private short selectItemIndex = -1;
		public short SelectItemIndex
		{
			get { return selectItemIndex; }
			set { selectItemIndex = value; }
		}

		public short NextItemIndex
		{
			get { return GetNextItemIndex(); }
		}

		List<BattleCopyItem> copyAllMagicEquipItems;

		public BattleCopyItemDynaData(LSGame game) : base(game)
		{
			copyAllMagicEquipItems = new List<BattleCopyItem>();
		}

		public override void Destroy()
		{
			base.Destroy();
		}

		public void Clear()
		{
            
		}

		/// <summary>
		/// Returns false only when the item lists owner IDs and nTemplateID is not among them; an
		/// empty owner list lets any template take it.
		/// </summary>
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

        //拾取到一个道具，道具发生使用后更新
        public void UpdatePickUpUseItem(BattleCopyItem copyItemData)
        {
            // Matches by m_nItemID and copies the count over rather than adding, so the caller's
            // item carries the new total. Example: slot 2 holds the item with count 3, and an
            // update with count 0 clears slot 2.
            for (int i = 0; i < copyItemArry.Length; i++)
            {
                if (copyItemArry[i] != null && copyItemArry[i].m_nItemID == copyItemData.m_nItemID)
                {
                    copyItemArry[i].pCount = copyItemData.pCount;
                    if (copyItemArry[i].pCount == 0)
                    {
                        copyItemArry[i] = null;
                        // This runs even when the cleared slot was not the equipped one, so both
                        // indices jump to the lowest filled slot, or to -1 when all six are empty.
                        EquipFirstMagic();
                    }
                    return;
                }
            }
            //没找到
        }

        private void EquipFirstMagic()
        {
            for (short i = 0; i < copyItemArry.Length; i++)
            {
                if (copyItemArry[i] != null)
                {
                    EquipItemIndex = i;
                    selectItemIndex = i;
                    return;
                }
            }
            EquipItemIndex = -1;
            selectItemIndex = -1;
        }


        //拾取
        public bool TryPickUpItem(BattleCopyItem itemData, int nTemplateID, long buddyID, int nPosID)
		{
			//判断类型
			switch (itemData.m_nType)
			{
				// Only these types can be picked up; any other type falls through to the final
				// return false.
				case 2:
				case 3:
				case 4:
				case 9:
				case 10:
				case 17:
				case 27:
				case 31:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 41:
					// Non-magic items of these types are always accepted; magic ones must either
					// stack below their cap or find an empty slot.
					if (itemData.isMagic)
					{
						//更新血蓝格子,如果没有，则新加一个
						bool hasExist = false;
						for (int i = 0; i < copyItemArry.Length; i++)
						{
							if (copyItemArry[i] != null && copyItemArry[i].m_nItemID == itemData.m_nItemID)
							{
								hasExist = true;
								// A full stack refuses the pickup. Example: pCount 5 with
								// pveMaxCount 5 returns false, while pCount 4 passes.
								if (copyItemArry[i].pCount >= copyItemArry[i].pveMaxCount)
								{
									return false;
								}
							}
						}
						// A new item ID needs at least one null slot; with all six filled the
						// pickup is refused.
						if (!hasExist)
						{
							//是否放的进去
							bool bChoseFull = true;
							for (int i = 0; i < copyItemArry.Length; i++)
							{
								if (copyItemArry[i] == null)
								{
									bChoseFull = false;
									break;
								}
							}
							if (bChoseFull)
								return false;
						}
					}
					return true;
			}
			return false;
		}
        /// <summary>
        /// Does nothing and leaves bNtfUpdate unset when data is null or when no matching or empty
        /// slot exists.
        /// </summary>
        public void PicUpCopyMagicItem(long buddyId, BattleCopyItem data, ref bool bNtfUpdate)
        {
            if (data == null)
                return;

            //更新魔力池状态
            for (int i = 0; i < copyItemArry.Length; i++)
            {
                //找到更新,个数加一
                if (copyItemArry[i] != null && copyItemArry[i].m_nItemID == data.m_nItemID)
                {
                    // Adds one per pickup without checking pveMaxCount; that cap is checked in
                    // TryPickUpItem.
                    copyItemArry[i].pCount += 1;
                    bNtfUpdate = true;
                    return;
                }
            }

            //新增加一个
            for (int i = 0; i < copyItemArry.Length; i++)
            {
                if (copyItemArry[i] == null)
                {
                    //新数据一定是初始，不需要从外部拷贝
                    data.pCount = 1;

                    copyItemArry[i] = data;

                    bNtfUpdate = true;
                    // Indices are set automatically only when the new item lands in slot 0 and the
                    // selection is 0 or less. An item placed in slot 3 with nothing selected
                    // leaves both at -1.
                    if (selectItemIndex <= 0 && i == 0)
                    {
                        EquipItemIndex = 0;
                        selectItemIndex = 0;
                    }
                    return;
                }
            }

            //魔道道具孔满了，应该不会走到这
        }

        public void InitCopyItemData(LSPlayerSeedData playData)
        {
            // pvp, offlinepk, moba and pvr modes pass isOnlyShowData to the item builder; all
            // other modes pass false.
            CopyAndSceneType typ = (CopyAndSceneType)game.BattleSeedData.type;
            bool isOnlyShowData = false;
            if (typ == CopyAndSceneType.pvp || typ == CopyAndSceneType.offlinepk || typ == CopyAndSceneType.moba || typ == CopyAndSceneType.pvr)
            {
                isOnlyShowData = true;
            }

            List<GateItemInfo> list = playData.listGateItemInfo;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    //客户端要求限制。不超过己方魔力池上限
                    if (list[i].pos_index < copyItemArry.Length)
                    {
                        BattleCopyItem copyItemData = null;
                        CopyItemData.AddData<BattleCopyItem>(list[i], ref copyItemData, isOnlyShowData);
                        copyItemArry[list[i].pos_index] = copyItemData;
                        // An entry whose status equals its own pos_index marks the slot that
                        // becomes both equipped and selected.
                        if (list[i].pos_index == list[i].status)
                        {
                            // The slot position is stored, so list order does not matter.
                            EquipItemIndex = (short)list[i].pos_index;
                            selectItemIndex = (short)list[i].pos_index;
                        }
                    }
                }
            }
        }

        public short GetNextItemIndex()
        {//from这个位置的下一个位置

            //没装备场上删怪物会报错
            if (selectItemIndex < 0)
                return selectItemIndex;
            // Example: selected 4, with slots 0 and 4 filled. Slot 5 is empty, the next step wraps
            // to 0, which is filled, so 0 is returned. If only slot 4 is filled, the loop returns
            // to 4 and gives 4.
            short nextIndex = selectItemIndex;
            // The loop ends on a filled slot or once it is back at the start, so the selected
            // slot itself is checked last.
            do
            {
                nextIndex++;
                if (nextIndex >= copyItemArry.Length)
                {
                    nextIndex = 0;
                }
                if (copyItemArry[nextIndex] != null)
                {
                    break;
                }
            } while (nextIndex != selectItemIndex);
            return nextIndex;
        }
        /// <summary>
        /// equipItemIndex is used directly as an array index, so it must be -1 or 0 to 5.
        /// </summary>
        public BattleCopyItem GetCopyMagicEquipItemData()
        {
            if (equipItemIndex == -1)
                return null;
            return copyItemArry[equipItemIndex];
        }

        /// <summary>
        /// No bounds check: index must be 0 to 5, and an empty slot yields null.
        /// </summary>
        public BattleCopyItem GetCopyMagicItemDataByIndex(short index)
        {
            return copyItemArry[index];
        }

        /// <summary>
        /// Returns the filled slots in circular order from the selected one. Example: selected 3
        /// with slots 1, 3 and 5 filled gives 3, 5, 1.
        /// </summary>
        public List<BattleCopyItem> GetCopyMagicList()
        {
            if (SelectItemIndex < 0)
                return null;

            List<BattleCopyItem> listItem = new List<BattleCopyItem>();
            int nIndex = SelectItemIndex;
            do
            {
                if (copyItemArry[nIndex] != null)
                {
                    listItem.Add(copyItemArry[nIndex]);
                }
                
                ++nIndex;
                if (nIndex >= copyItemArry.Length)
                {
                    nIndex = 0;
                }
            } while (nIndex != SelectItemIndex);
            return listItem;
        }

	}
}
