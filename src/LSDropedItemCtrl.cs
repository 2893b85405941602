/*
 * Turns drop announcements into drop-item entities on the ground grid. Lockstep commands arrive in
 * groups: a DropItemStart command opens a DropGroup with an expected item count and a resolved
 * landing position, and DropItem commands fill its list. Once the count is reached, DoDrop spawns
 * everything and the group is closed. Local and event messages skip grouping and go straight to
 * DoDrop or DropItem. Landing cells come from GroundPickManager, CheckCanDropItem decides which
 * grid cells can hold an item, and DropItem builds the ObjInfo, plays the drop sound and adds the
 * entity to the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libLockstep;
using Tableload;
using protocol;
using GameData;
using AbstractVisual;

namespace BattleLogic
{
	public class LSDropedItemCtrl : LSBase
	{
		/// <summary>
		/// Items are collected for one group id until nItemCount of them have arrived; vecDropPos
		/// is already moved to a droppable cell's position when the group opens.
		/// </summary>
		private struct DropGroup
		{
			public int nItemCount;
			public LSVector vecDropPos;
			public List<DropItem> listAllDrop;
		}
		
		/// <summary>
		/// Open groups keyed by the command's group byte; an entry exists from its DropItemStart
		/// until the group completes.
		/// </summary>
		private Dictionary<byte, DropGroup> m_dictAllDrop;
		/// <summary>
		/// Running counter mixed into ids by GetGrooupID; as a byte it wraps from 255 back to 0.
		/// </summary>
		private byte m_byteGroupID = 0;
		/// <summary>
		/// 构造方法.
		/// </summary>
		public LSDropedItemCtrl(LSGame game) : base(game)
		{
			// Every listener registered here has to be removed in Destroy with the same message id
			// and handler type.
			game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnDropItem;
			AddListener<S2CPickDropItemNtf>((DgMsgID)S2C_Protocol.S2CPickDropItemNtf, OnNtfPickUpRefreshData);
			AddListener<G2CPickDropNtf>((DgMsgID)S2C_Protocol.G2CPickDropNtf, OnNtfPickUp);
            AddListener<List<DropItem>, LSVector, bool>((DgMsgID)S2C_RawData.S2CLocalDropItem, OnLoaclDropItem);

             AddListener<DropItemData> ((DgMsgID)S2C_RawData.S2CLocalDropEventItem, OnEventDropItem);
            AddListener<List<DropItemData>>((DgMsgID)S2C_RawData.S2CLocalDropEventItems, OnEventDropItems);
            
            m_dictAllDrop =  new Dictionary<byte, DropGroup>();
		}
		
		#region LSDropedItemCtrl析构方法
		/// <summary>
		/// 析构方法.
		/// </summary>
		public void Destroy()
		{
			game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnDropItem;
			RemoveListener<S2CPickDropItemNtf>((DgMsgID)S2C_Protocol.S2CPickDropItemNtf, OnNtfPickUpRefreshData);
			RemoveListener<G2CPickDropNtf>((DgMsgID)S2C_Protocol.G2CPickDropNtf, OnNtfPickUp);
			RemoveListener<List<DropItem>, LSVector, bool>((DgMsgID)S2C_RawData.S2CLocalDropItem, OnLoaclDropItem);
			RemoveListener<DropItemData>((DgMsgID)S2C_RawData.S2CLocalDropEventItem, OnEventDropItem);
			RemoveListener<List<DropItemData>>((DgMsgID)S2C_RawData.S2CLocalDropEventItems, OnEventDropItems);
			m_dictAllDrop.Clear();
            m_dictAllDrop = null;
            
            
		}
		#endregion

		#region LSDropedItemCtrl执行方法
		/// <summary>
		/// 帧数更新.
		/// </summary>
		public void UpdateLockstep()
		{
			
		}
		#endregion

		#region LSDropedItemCtrl
		/// <summary>
		/// 掉落物
		/// </summary>
		private void OnDropItem(int nSeatIndex, Command inputCommand)
		{
			if (inputCommand.type == (int)OneTimeCommandType.DropItemStart)
			{
				DropGroup cDopGroup;
				cDopGroup.listAllDrop = new List<DropItem>();
				cDopGroup.nItemCount = inputCommand.totleCount;
				LSVector vecPos = new LSVector((long)inputCommand.posX, (long)inputCommand.posY, (long)inputCommand.posZ);
				// The raw command position is resolved to a droppable cell now, so every item of
				// the group later lands around that same point.
				cDopGroup.vecDropPos = GetDropItemPos(vecPos);
				 
				// A second DropItemStart for a group id that is still open is ignored, so the
				// first group's count and position stay in effect.
				if (!m_dictAllDrop.ContainsKey(inputCommand.group))
					m_dictAllDrop.Add(inputCommand.group, cDopGroup);
			}
			else if (inputCommand.type == (int)OneTimeCommandType.DropItem)
			{
				DropGroup cDopGroup;
				// DropGroup is a struct, so TryGetValue hands back a copy; adding to listAllDrop
				// still changes the stored group because the list is a shared reference, while the
				// count is only read. Items for an unknown or already closed group are ignored.
				if (m_dictAllDrop.TryGetValue(inputCommand.group, out cDopGroup))
				{
					DropItem cs=new DropItem();
					cs.pid=inputCommand.pID;
					cs.template_id =inputCommand.dropItemID;
					cs.count=inputCommand.count;
					cs.pos=(int)inputCommand.pos;
					cDopGroup.listAllDrop.Add(cs);
					
					// Example: a group opened with totleCount 3 spawns on its third DropItem
					// command, and the boss check uses the pID of that last command.
					if (cDopGroup.listAllDrop.Count >= cDopGroup.nItemCount)
					{
						DoDrop(cDopGroup.listAllDrop,cDopGroup.vecDropPos,IsPvmBossByPID(inputCommand.pID));
						cDopGroup.listAllDrop.Clear();
						// Removing the entry frees the group id for a later DropItemStart.
						m_dictAllDrop.Remove(inputCommand.group);
					}
				}
			}else if(inputCommand.type==(int)OneTimeCommandType.PvpDropItem){
				// PvP items carry a prize id in drop_id, which DropItem uses to choose the
				// template; they are appended to an open group with the same id.
				DropItem cs=new DropItem();
				cs.template_id =inputCommand.dropItemID;
				cs.pid=inputCommand.pID;
				cs.drop_id=inputCommand.prizeId;
				DropGroup cDopGroup;
				if (m_dictAllDrop.TryGetValue(inputCommand.group, out cDopGroup))
				{
					cDopGroup.listAllDrop.Add(cs);
				}
			}
		}
		/// <summary>
		/// Resolves a world position to the position of a droppable grid cell. It tries the cell
		/// under the point first, then the first droppable cell on the way toward the nearest
		/// living ally player, then that player's cell, and finally returns the original cell
		/// whatever its state.
		/// </summary>
		private LSVector GetDropItemPos(LSVector vecPos)
		{
			int indexx, indexy;
			game.GroundPickManager.PointToIndex(vecPos, out indexx, out indexy);
			if(CheckCanDropItem( indexx,  indexy))
			{
				return (game.GroundPickManager.GetPointInfo(indexx, indexy).vecPos);  //掉落物品的位置
			}
			LSVector vecPlayerPos;
			vecPlayerPos = GetClosestPlayerPos(vecPos);     //找最近得玩家的位置
			int playerIndex1,playerIndex2;
			game.GroundPickManager.PointToIndex(vecPlayerPos,out playerIndex1,out playerIndex2);
			// Steps t = 0.1, 0.2 … 1.0 between the two cells and truncates each coordinate to int;
			// e.g. from cell (0,0) toward a player at (10,20), j=1 tests (1,2) and j=5 tests
			// (5,10).
			for (int j = 1; j <= 10; ++j)       //从特殊掉落平均分为10分，找出最近可掉落点
            {
                float t = j *1f/ 10f;
                var lerpX = (int)LSMathUtil.Lerp(indexx, playerIndex1, t);
                var lerpY = (int)LSMathUtil.Lerp(indexy, playerIndex2, t); 
                if (CheckCanDropItem(lerpX, lerpY))
				{
					return game.GroundPickManager.GetPointInfo(lerpX, lerpY).vecPos;   //当前最近掉落点
				}
            }
			if(CheckCanDropItem( playerIndex1,  playerIndex2))   //说明各种检查没有找到，用最近位置的玩家
			{
					return (game.GroundPickManager.GetPointInfo(playerIndex1, playerIndex2).vecPos);  //掉落物品的位置
			}
			return (game.GroundPickManager.GetPointInfo(indexx, indexy).vecPos);  //掉落物品的位置
		}
		/// <summary>
		/// Linear scan of ally player teams for the nearest current entity that is not dead and is
		/// alive. If no entity qualifies, or none is closer than 99999999, the input position comes
		/// back unchanged.
		/// </summary>
		private LSVector GetClosestPlayerPos(LSVector vecPos)
		{
			LSEntity cCloestEntity=null; 
			long lDistance = 99999999; 
			
			List<LSPlayerTeam> listPlayers = game.Main_EntityWorld.PlayerTeamManager.AllyPlayerTeams;

			
			
			foreach (var item in listPlayers)
			{	
				if (item.CurEntity == null)
					continue;
					
					if (item.CurEntity.Attribute.IsDead)
					{
						continue;
					}

                    if (!item.CurEntity.Attribute.IsAlive)
                    {
                        continue;
                    }
                    
					if (  (item.CurEntity.Transform.Pos - vecPos).magnitude < lDistance)
					{
						cCloestEntity = item.CurEntity;
						lDistance = (item.CurEntity.Transform.Pos - vecPos).magnitude;
					}
				}

			if (cCloestEntity == null)
				return vecPos;

			return cCloestEntity.Transform.Pos;
		}


		/// <summary>
		/// Local drops bypass grouping and the boss lookup; the caller supplies isBoss.
		/// </summary>
		private void OnLoaclDropItem(List<DropItem> listDropItem, LSVector vecPos, bool isBoss)
		{
			DoDrop(listDropItem, vecPos, isBoss);
			
		}

		/// <summary>
		/// 活动掉落
		/// </summary>
		/// <param name="itemData"></param>
		private void OnEventDropItem(DropItemData itemData)
		{
			DoDropItem(itemData);
		}
        
		private void OnEventDropItems(List<DropItemData> itemDatas)
		{
						DoDropItems(itemDatas);
		}
		
		#endregion
		#region Handle Net Message
		/// <summary>
		/// 玩家发送请求拾取物品.
		/// </summary>
		/// <param name="ntf">得到的数据.</param>
		private void OnNtfPickUpRefreshData(S2CPickDropItemNtf ntf)
		{
			if (ntf != null)
			{
				// Passes the profile from the pick-up notice on as a RefreshPlayerIDData
				// broadcast.
				Broadcast<PlayerProfile>((DgMsgID)C2S_RawData.RefreshPlayerIDData, ntf.profile);
			}
		}
		private void OnNtfPickUp(G2CPickDropNtf response)
		{

		}
		#endregion
		#region PrivateFunction
		public byte GetGrooupID()
		{
			// Builds a group id from the local seat and the running counter; e.g. seat 2 with
			// counter 5 gives 2*40+5 = 85. The cast keeps only the low 8 bits, so seat 6 with
			// counter 30 gives 270, stored as 14.
			byte groupid=(byte)(game.Main_EntityWorld.EntitySelf.SeatIndex*40+m_byteGroupID);
			m_byteGroupID++;
			return groupid;
		}
		public void DoDropItem(DropItemData itemData)
		{
			DropItem(itemData.dropPos, itemData.item);
		}
		
		
		
		
		public void DoDropItems(List<DropItemData> listDropItem)
		{
					foreach (var listItem in listDropItem)
						DropItem(listItem.dropPos, listItem.item);
					
		}
		
		
		public void DoDrop(List<DropItem> listDropItem, LSVector vecPos, bool isBoss)
		{
			// Boss drops, and drops of two or more items, are scattered over candidate cells
			// around vecPos. A single ordinary item falls at vecPos itself, with its list index
			// passed on as dropIndex. Three or more items also play the boss drop effect at
			// vecPos.
			if (listDropItem != null)
			{
				DropItem aaa = null;
				if (isBoss || listDropItem.Count >= 2)
				{
					var dropPos = CalculateDropPos(vecPos);

					for (int i = 0; i < listDropItem.Count; ++i)
					{
						aaa = listDropItem[i];
						var changePos = vecPos;
						// Each item takes a random candidate and removes it, except that the last
						// remaining candidate is kept and shared. E.g. with 3 candidates and 4
						// items, items one and two take distinct cells, and items three and four
						// both land on the last cell. With no candidates the item stays at vecPos.
						int index =game.GlobalRandom.Range(0, dropPos.Count);
						if ((int)(index) < dropPos.Count)
						{
							LSGroundPickInfo info = game.GroundPickManager.GetPointInfo((int)dropPos[index].x, (int)dropPos[index].y);
							changePos = info.vecPos;

							if (dropPos.Count > 1)
							{
								dropPos.RemoveAt(index);
							}
						}
						DropItem(changePos, aaa);
					}
				}
				else
				{
					for (int i = 0; i < listDropItem.Count; ++i)   //造型上是1个物品类型掉落 客户端目前需要循环掉落 部分类型会修改
					{
						aaa = listDropItem[i];
						DropItem(vecPos, aaa, i);
					}
				}
				LVector3 vDropEff =GameData.LSDataHelper.LSVector2U3DVector(vecPos);
				if (listDropItem.Count >= 3)
				{
					AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_boss_diaoluo_01",null,ref vDropEff, false, true);
				}
			}
		}
		/// <summary>
		/// Returns grid indices, not world positions: first the cell under vecPos if it is
		/// droppable, then every droppable cell offset by an entry of GlobleDefine.bossDropPos, in
		/// table order. The list may be empty.
		/// </summary>
		public List<LSVector2> CalculateDropPos(LSVector vecPos)
		{
			int index_x, index_y;
			game.GroundPickManager.PointToIndex(vecPos, out index_x, out index_y);
			List<LSVector2> dropPosList=new List<LSVector2>();
			if(CheckCanDropItem( index_x,  index_y))
			{
				dropPosList.Add(new LSVector2(index_x,index_y));
			}
			for(int i=0;i<GameData.GlobleDefine.bossDropPos.Length;i++)
                { 

					GameData.Vector2_My aaa=GameData.GlobleDefine.bossDropPos[i];
                    LSVector2 modifyPos=new LSVector2(index_x+aaa.x,index_y+aaa.y);

                    if(CheckCanDropItem( (int)modifyPos.x, (int)modifyPos.y))
                    {
                        dropPosList.Add(modifyPos);
						//是可以掉落的
                    }
            }
			return dropPosList;
		}
		/// <summary>
		/// A cell can take an item only if GroundPickManager returns info for it, the cell is not
		/// blocked and no jump-point entity occupies it.
		/// </summary>
		private  bool CheckCanDropItem(int indexX, int indexY)
		{
			LSGroundPickInfo pointInfo = game.GroundPickManager.GetPointInfo(indexX, indexY);
			if (pointInfo == null)
				return false;
			
			if (pointInfo.blocked)
				return false;


			LSEntity block = game.GroundPickManager.GetHasJumpPointEntity(indexX, indexY);
			if (block != null)
				return false;
				
			return true;
		}
		/// <summary>
		/// PVM掉落要过滤下是Boss
		/// </summary>
		/// <param name="nPID"></param>
		/// <returns></returns>
		public bool IsPvmBossByPID(int nPID)
		{
			// Finds the entity's template id by searching every stage batch of the current scene
			// config for nPID. The entity counts as a boss when the buddy table marks that
			// template as E_NPC_BOSS or E_NPC_CLIENT_BOSS. A missing part info, an unknown pid or
			// a missing buddy row all give false.
			PartInfo cInfo = sceneConfigData.GetPartInfo(game.CurScene.SceneID, game.CurScene.CurPartID) as PartInfo;
			if (cInfo != null)
			{
				int nTemplateID = -1;
				foreach (StageBatch item in game.CurScene.SceneConfig.dictStageBatch.Values)
				{
					if (item.dictEntityInfo.ContainsKey(nPID))
					{
						nTemplateID = item.dictEntityInfo[nPID].nTemplateID;
						break;
					}
				}
                
                if (nTemplateID == -1)
                {
                    return false;
                }
                
				Tableload.StrucCTblBuddy buddyData=tablemgr.Instance.g_oTblBuddy.Get(nTemplateID);
				if (buddyData != null)
				{
					if (buddyData.m_nNPCtype ==(int)E_NPCTYPE.E_NPC_BOSS|| buddyData.m_nNPCtype == (int)E_NPCTYPE.E_NPC_CLIENT_BOSS)
					{
						return true;
					}
                    else
                    {
						return false;
                    }
				}
			}
            
			return false;
		}
		
		/// <summary>
		/// Reads the scene config data from DataLayer on first use and caches it in
		/// m_cSceneConfigData.
		/// </summary>
		public GameData.SceneConfigData sceneConfigData
		{
			get
			{
				if (m_cSceneConfigData == null)
					m_cSceneConfigData = GameData.DataLayer.Instance.sceneConfigData;

				return m_cSceneConfigData;
			}
		}
		
		private GameData.SceneConfigData m_cSceneConfigData = null;  
		
		/// <summary>
		/// 播放掉落物音效
		/// </summary>
		/// <param name="data"></param>
		/// <param name="nTempID"></param>
		public void PlayDropAudio(GameData.EntityTempData data, int nTempID)
		{
			// The cast is direct, so a template of another type throws instead of reaching the
			// null check; a missing template is only logged, and no sound plays.
			GameData.DropedTplData templateData = (GameData.DropedTplData)data.GetEntityTempByID(nTempID);
			if (templateData == null)
			{
				LSLog.LogError("DropItem play sound filed! tempID = " + nTempID);
				return;
			}

			LSSingleton<AudioManager>.Instance.PlayAudioByID(templateData.strDropSoundID);
		}
		/// <summary>
		/// Spawns one drop entity. The template comes from the prize mapping of drop_id when that
		/// gives a nonzero id, otherwise from the copy item id. The entity's object id is the
		/// item's pid, and its scale and rotation come from the template.
		/// </summary>
		public void DropItem(LSVector vecPos, DropItem itemData = null, int dropIndex = 0)
		{
			GameData.BattleCopyItem copyItemData = game.battleDataLayer.mCopyItemDynaData.UnitCopyItemData(itemData);
			copyItemData.dropIndex = dropIndex;

			ObjInfo cObjInfo = new ObjInfo();
			cObjInfo.vecPos = vecPos;

			int tplId = GameData.DataLayer.Instance.entityTempData.GetDropTemplateByPrize(itemData.drop_id);
            if (tplId!= 0)
            {
                cObjInfo.nTemplateID =tplId;
            }
            else
            {
                cObjInfo.nTemplateID = copyItemData.m_nCopyItemID;  
            }
            
			GameData.EntityTempData cTempData = GameData.DataLayer.Instance.entityTempData;
			GameData.EntityTplData cTemplate = cTempData.GetEntityTempByID(cObjInfo.nTemplateID);
			// The sound is tried before the template check, so a missing template is logged both
			// in PlayDropAudio and in the else branch below.
			PlayDropAudio(cTempData, cObjInfo.nTemplateID);
			if (cTemplate != null)
			{
				DropedTplData cDropItem = cTemplate as DropedTplData;

				cObjInfo.nObjID = itemData.pid;
				cObjInfo.bScale = true;
				cObjInfo.vecScale = cDropItem.vecScale;
				cObjInfo.bRotation = true;
				cObjInfo.vecRotaion = cDropItem.vecRotat;
				cObjInfo.nPicker = copyItemData.nPicker;
				cObjInfo.strCustom = copyItemData.strCustom;
				cObjInfo.itemData = copyItemData;

				game.AddEntity(LSEntityFactory.CreateDropItemEntity(game.Main_EntityWorld, cObjInfo));
			}
			else
			{
				LSLog.LogError("droped entity's template data is not exist:" + cObjInfo.nTemplateID+"物品ID："+ copyItemData.m_nItemID+"名字:"+copyItemData.m_strName);
			}
		}
		#endregion

	}
}
