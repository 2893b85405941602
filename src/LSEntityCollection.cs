/*
 * Keeps the battlefield's entities in one list per category and gives lookup and bulk-control
 * operations over them. Players and monsters also go into a shared entityList, and only AddPlayer
 * and AddMonster write to it; every other kind lives in its own list alone. The add and remove
 * methods keep the lists in step and send messages only for players, monsters and dropped items.
 * The bulk methods each walk a chosen subset of the lists, and Clear empties them all without
 * sending any message; Destroy calls Clear before the base teardown.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSEntityCollection : LSBase_Entity
    {
        /// <summary>
        /// Each property returns the backing list itself, so adding or removing through it skips
        /// the category syncing and broadcasts that the Add/Remove methods perform.
        /// </summary>
        public List<LSEntity> EntityList => entityList;
        public List<LSEntity> Player => player;
        public List<LSEntity> WatchPlayer => watchPlayer;
        public List<LSEntity> Monsters => monster;
        /// <summary>
        /// Filled by AddMonster from Attribute.IsBoss; since the three boss flags are read
        /// independently, one monster can sit in several boss lists at once.
        /// </summary>
        public List<LSEntity> Bosses => boss;
        /// <summary>
        /// 大BOSS列表
        /// </summary>
        public List<LSEntity> BigBoss => bigBoss;
        /// <summary>
        /// 小BOSS列表
        /// </summary>
        public List<LSEntity> LittleBoss => littleBoss;
        public List<LSEntity> JumpPoints => jumpPoint;
        public List<LSEntity> Pits => pitList;
        public List<LSEntity> Brokens => brokenList;
        public List<LSEntity> DropedItems => DropedItemList;
        public List<LSEntity> Npcs => npcList;
        public List<LSEntity> Commanders => commanderList;
        public List<LSEntity> Auras => auraList;
        public List<LSEntity> Summons => summonList;
        public List<LSEntity> MissileList => missileList;
        
        private List<LSEntity> player = new List<LSEntity>();
        /// <summary>
        /// Watch players are kept only here, so no lookup, pause, enable or god call in this class
        /// reaches them.
        /// </summary>
        private List<LSEntity> watchPlayer = new List<LSEntity>(); // 替身列表
        private List<LSEntity> monster = new List<LSEntity>();
        private List<LSEntity> jumpPoint = new List<LSEntity>();
        /// <summary>
        /// Holds only entities added through AddPlayer or AddMonster; the other kinds are searched
        /// or walked separately where needed.
        /// </summary>
        private List<LSEntity> entityList = new List<LSEntity>();
        private List<LSEntity> boss = new List<LSEntity>();
        private List<LSEntity> bigBoss = new List<LSEntity>();
        private List<LSEntity> littleBoss = new List<LSEntity>();
        private List<LSEntity> pitList = new List<LSEntity>();
        private List<LSEntity> brokenList = new List<LSEntity>();
        private List<LSEntity> npcList = new List<LSEntity>();
        private List<LSEntity> DropedItemList = new List<LSEntity>();
        private List<LSEntity> commanderList = new List<LSEntity>();
        private List<LSEntity> missileList = new List<LSEntity>();
        private List<LSEntity> auraList = new List<LSEntity>();        
        private List<LSEntity> summonList = new List<LSEntity>();        

        public LSEntityCollection() : base()
        {
        }

        /// <summary>
        /// The world passed here is read later by RemoveMonster for its visual-world check and by
        /// SetAllEntityAIPause for missile collision.
        /// </summary>
        public LSEntityCollection(LSEntityWorld entityWorld) : base(entityWorld)
        {

        }

        /// <summary>
        /// 添加玩家
        /// </summary>
        /// <param name="e"></param>
        public void AddPlayer(LSEntity e)
        {
            // There is no duplicate check: adding the same entity twice stores two references, and
            // one later Remove takes out only the first.
            player.Add(e);
            entityList.Add(e);

            // Broadcast runs after both lists are updated, so a listener that reads the lists
            // already sees the new player.
            Broadcast(EntityMessage.PlayerAdd, e);
        }

        /// <summary>
        /// 移除玩家
        /// </summary>
        /// <param name="e"></param>
        public void RemovePlayer(LSEntity e)
        {
            // List.Remove returns false when e is absent, and the PlayerRemove message is sent
            // either way.
            player.Remove(e);
            entityList.Remove(e);
            Broadcast(EntityMessage.PlayerRemove, e);
        }

        /// <summary>
        /// 获取玩家
        /// </summary>
        /// <param name="buddyId"></param>
        /// <returns></returns>
        public LSEntity GetPlayer(long buddyId)
        {
            // Linear scan of players only; the first match wins and null comes back when none
            // matches. The loop variable hides the field of the same name inside the loop.
            foreach (var player in player)
            {
                if (player.BuddyID == buddyId) return player;
            }

            return null;
        }

        /// <summary>
        /// 添加替身
        /// </summary>
        /// <param name="e"></param>
        public void AddWatchPlayer(LSEntity e)
        {
            watchPlayer.Add(e);
        }

        /// <summary>
        /// 移除替身
        /// </summary>
        /// <param name="e"></param>
        public void RemoveWatchPlayer(LSEntity e)
        {
            watchPlayer.Remove(e);
        }

        /// <summary>
        /// 增加怪物
        /// </summary>
        /// <param name="e">目标</param>
        public void AddMonster(LSEntity e)
        {
            monster.Add(e);
            entityList.Add(e);
            
            // Example: a monster with IsBoss and IsBigBoss both true ends up in monster,
            // entityList, boss and bigBoss, but not littleBoss.
            if (e.Attribute.IsBoss) boss.Add(e);
            if (e.Attribute.IsBigBoss) bigBoss.Add(e);
            if (e.Attribute.IsLittltBoss) littleBoss.Add(e);
  
            // MonsterUpdate is sent without an entity first, then MonsterAdd carries the new one.
            Broadcast(EntityMessage.MonsterUpdate);
            Broadcast(EntityMessage.MonsterAdd,e);
        }

        /// <summary>
        /// 移除怪物
        /// </summary>
        /// <param name="e">目标</param>
        public void RemoveMonster(LSEntity e)
        {
            monster.Remove(e);
            entityList.Remove(e);
            // The removal targets every boss list without re-reading the flags; removing from a
            // list that does not hold e does nothing.
            boss.Remove(e);
            bigBoss.Remove(e);
            littleBoss.Remove(e);
            
            Broadcast(EntityMessage.MonsterUpdate);
            // MonsterUpdate always goes out, but MonsterRemove is sent only when the world reports
            // itself as visual.
            if (EntityWorld.IsVisualWorld())
            {
                Broadcast(EntityMessage.MonsterRemove, e);
            }
        }

        /// <summary>
        /// 增加出口
        /// </summary>
        /// <param name="e">出口物件</param>
        public void AddJumpPoint(LSEntity e)
        {
            // Jump points are not in entityList, so GetEntityByBuddyID and the bulk methods never
            // see them.
            jumpPoint.Add(e);
        }

        /// <summary>
        /// 删除出口
        /// </summary>
        /// <param name="e">出口物件</param>
        public void RemoveJumpPoint(LSEntity e)
        {
            jumpPoint.Remove(e);
        }

        /// <summary>
        /// 加入机关
        /// </summary>
        /// <param name="e">目标</param>
        public void AddPit(LSEntity e)
        {
            // Pits are searched last by GetEntityByBuddyID and are included in pause, AI enable
            // and god changes.
            pitList.Add(e);            
        }

        /// <summary>
        /// 移除机关
        /// </summary>
        /// <param name="e">目标</param>
        public void RemovePit(LSEntity e)
        {
            pitList.Remove(e);            
        }

        /// <summary>
        /// 加入破坏物
        /// </summary>
        /// <param name="e">目标</param>
        public void AddBroken(LSEntity e)
        {
            // Broken objects are stored only here; no lookup or bulk method in this class reads
            // this list.
            brokenList.Add(e);
        }

        /// <summary>
        /// 移除破坏物
        /// </summary>
        /// <param name="e">目标</param>
        public void RemoveBroken(LSEntity e)
        {
            brokenList.Remove(e);
        }

        /// <summary>
        /// 加入Npc
        /// </summary>
        /// <param name="e">目标</param>
        public void AddNpc(LSEntity e)
        {
            npcList.Add(e);

        }

        /// <summary>
        /// 移除Npc
        /// </summary>
        /// <param name="e">目标</param>
        public void RemoveNpc(LSEntity e)
        {
            npcList.Remove(e);
        }

        public void AddDropedItem(LSEntity e)
        {
            DropedItemList.Add(e);
            // The message is sent after the item joins the list.
            Broadcast(EntityMessage.DropedItemAdd, e);
        }

        public void RemoveDropedItem(LSEntity e)
        {
            DropedItemList.Remove(e);
            Broadcast(EntityMessage.DropedItemRemove,e);
        }

        public void AddCommander(LSEntity e)
        {
            // Commanders are stored only here and are otherwise reported only by CheckLeak.
            commanderList.Add(e);
        }

        public void RemoveCommander(LSEntity e)
        {
            commanderList.Remove(e);
        }
        
        public void AddMissile(LSEntity e)
        {
            // Missiles are found by GetEntityByBuddyID when includeMissile is true, and their
            // collision is toggled by SetAllEntityAIPause.
            missileList.Add(e);
        }

        public void RemoveMissile(LSEntity e)
        {
            missileList.Remove(e);
        }
        
        public void AddAura(LSEntity e)
        {
            auraList.Add(e);
        }

        public void RemoveAura(LSEntity e)
        {
            if (auraList.Contains(e))
            {
                auraList.Remove(e);
            }
        }
                
        public void AddSummon(LSEntity e)
        {
            // Summons are not in entityList; pause and AI enable handle them in their own loops.
            summonList.Add(e);
        }

        public void RemoveSummon(LSEntity e)
        {
            if (summonList.Contains(e))
            {
                summonList.Remove(e);
            }
        }

        /// <summary>
        /// 切换兄弟
        /// </summary>
        /// <param name="heroEntity"></param>
        /// <param name="restEntity"></param>
        public void SwitchBrother(LSEntity heroEntity, LSEntity restEntity)
        {
            // Auras owned by heroEntity are sent into battle and auras owned by restEntity are
            // rested; all others stay as they are. If both arguments are the same entity, only
            // GoBattle runs because that branch is checked first.
            for (int i = 0; i < auraList.Count; i++)
            {
                LSEntity entity = auraList[i];
                if (entity != null)
                {
                    // The 'as' cast yields null when the entity's behaviour is some other kind,
                    // and such entities are skipped.
                    LSAuraBehavior auraBehavior = entity.GetComponent<LSBehavior>() as LSAuraBehavior;
                    if (auraBehavior != null)
                    {
                        if (entity.Owner == heroEntity)
                        {
                            auraBehavior.GoBattle();
                        }
                        else if (entity.Owner == restEntity)
                        {
                            auraBehavior.Rest();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取怪物个数
        /// </summary>
        /// <returns>怪物个数</returns>
        public int GetMonsterCount()
        {
            // Bosses are also in the monster list, so they are included in this count.
            return monster.Count;
        }

        /// <summary>
        /// 根据唯一ID获取实体
        /// </summary>
        /// <param name="buddyID">唯一ID</param>
        /// <returns>实体</returns>
        public LSEntity GetEntityByBuddyID(long buddyID,bool includeMissile = true)
        {
            // Search order is entityList, then missiles, auras and pits; the first hit wins. Watch
            // players, jump points, broken objects, NPCs, dropped items, commanders and summons
            // are never searched.
            for (int i = 0; i < entityList.Count; i++)
            {
                if (entityList[i].BuddyID == buddyID)
                {
                    return entityList[i];
                }
            }

            if (includeMissile)
            {
                for (int i = 0; i < missileList.Count; i++)
                {
                    if (missileList[i].BuddyID == buddyID)
                    {
                        return missileList[i];
                    }
                }
            }

            for (int i = 0; i < auraList.Count; i++)
            {
                // An aura with an owner is matched on the owner's BuddyID, not its own. Example:
                // asking for 7 where player 7 owns an aura returns the player, since entityList is
                // searched first.
                if ((auraList[i].Owner != null ? auraList[i].Owner.BuddyID:auraList[i].BuddyID) == buddyID)
                {
                    return auraList[i];
                }
            }

            for (int i = 0; i < pitList.Count; i++)
            {
                if (pitList[i].BuddyID == buddyID)
                {
                    return pitList[i];
                }
            }

            // Null means no searched list held the ID.
            return null;
        }

        /// <summary>
        /// 暂停所有实体的AI
        /// </summary>
        /// <param name="pause">是否暂时</param>
        public void SetAllEntityAIPause(bool pause)
        {
            // Players and monsters get all three steps; pits below skip StopSkillEff.
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                
                entity.Transform.StopPhysicalTranslate();
                entity.AISystem.Pause = pause;
                entity.Behavior.StopSkillEff();
            }
            
            for (int i = 0; i < pitList.Count; i++)
            {
                LSEntity entity = pitList[i];
                
                entity.Transform.StopPhysicalTranslate();
                entity.AISystem.Pause = pause;
            }

            // Missile collision is turned off while paused and back on when resumed, and the hurt
            // list is cleared on both calls.
            for (int i = 0; i < missileList.Count; i++)
            {
                LSEntity entity = missileList[i];
                EntityWorld.CollisionManager.SetCollisionEnable(entity, !pause);
                EntityWorld.CollisionManager.ClearCollisionHurtList(entity);
            }
            
            for (int i = 0; i < summonList.Count; i++)
            {
                LSEntity entity = summonList[i];
                // Summons stop translating only when pausing; on resume their movement is left
                // alone.
                if(pause) entity.Transform.StopPhysicalTranslate();
                entity.AISystem.Pause = pause;
            }
        }

        /// <summary>
        /// 自动实体AI是否继续工作
        /// </summary>
        /// <param name="enable">是否继续工作</param>
        public void SetAllEntityAIEnbale(bool enable)
        {
            // Uses SetEnableAI rather than the Pause flag, and unlike pausing it does not touch
            // missiles or stop skill effects.
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                
                entity.Transform.StopPhysicalTranslate();
                entity.AISystem.SetEnableAI(enable);
            }
            
            for (int i = 0; i < pitList.Count; i++)
            {
                LSEntity entity = pitList[i];
                
                entity.Transform.StopPhysicalTranslate();
                entity.AISystem.SetEnableAI(enable);
            }

            for (int i = 0; i < summonList.Count; i++)
            {
                LSEntity entity = summonList[i];
                // Here summons stop translating only when enable is true, the reverse of the pause
                // case above.
                if(enable) entity.Transform.StopPhysicalTranslate();
                entity.AISystem.SetEnableAI(enable);
            }
        }

        public void HideAllMagicHud()
        {
            // Only players are walked, and those without a HUD component are skipped.
            foreach (var player in player)
            {
                if (player.HudComp != null)
                {
                    player.HudComp.CloseBattleSelectMagicHud();
                }
            }
        } 
        
        /// <summary>
        /// 设置所有实体无敌，教学关使用，因为要停止ai，需要无敌才能避免报错
        /// </summary>
        /// <param name="god"></param>
        public void SetAllEntityMakeGod(bool god)
        {
            // God mode is forced on players, monsters and pits; summons, missiles and the other
            // lists are not changed.
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                entity.GodComp.ForceSetGod(god);
            }
            
            for (int i = 0; i < pitList.Count; i++)
            {
                LSEntity entity = pitList[i];
                entity.GodComp.ForceSetGod(god);
            }
        }
        
        /// <summary>
        /// 设置所有实体的地表碰撞开关。临时开启一个关卡中的怪物等
        /// </summary>
        /// <param name="enable">开还是关</param>
        /// <param name="exclude">排除的实体，如果是开关比较乱的阵营，则可以传入排除项目</param>
        public void SetAllEntityEnableGroundBlockExpect(bool enable,LSEntity exclude = null)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                // Example: exclude is a player in camp A; it and every camp-A character are
                // skipped, while camp-A non-characters and all camp-B entities get the new value.
                // A null exclude sets every entity.
                if(exclude != null && exclude == entity) continue;
                if(exclude != null && exclude.Camp == entity.Camp && entity.IsCharacter) continue;
                entity.Transform.EnableGroundBlock = enable;
            }
        }

        public void CheckLeak()
        {
            // Builds one line per non-empty list; watchPlayer and summonList are not checked, and
            // entityList overlaps the player and monster counts.
            string errorMsg = "";
            if (player.Count > 0)
            {
                errorMsg += "所有玩家列表:" + player.Count.ToString() + " \r\n";
            }

            if (monster.Count > 0)
            {
                errorMsg += "所有怪物列表:" + monster.Count.ToString() + " \r\n";
            }

            if (jumpPoint.Count > 0)
            {
                errorMsg += "所有跳转门列表:" + jumpPoint.Count.ToString() + " \r\n";
            }

            if (entityList.Count > 0)
            {
                errorMsg += "所有玩家+怪物列表:" + entityList.Count.ToString() + " \r\n";
            }

            if (boss.Count > 0)
            {
                errorMsg += "所有BOSS列表:" + boss.Count.ToString() + " \r\n";
            }

            if (bigBoss.Count > 0)
            {
                errorMsg += "所有大BOSS列表：" + bigBoss.Count.ToString() + " \r\n";
            }

            if (littleBoss.Count > 0)
            {
                errorMsg += "所有小BOSS列表:" + littleBoss.Count.ToString() + " \r\n";
            }

            if (pitList.Count > 0)
            {
                errorMsg += "所有机关列表:" + pitList.Count.ToString() + " \r\n";
            }

            if (brokenList.Count > 0)
            {
                errorMsg += "所有破碎物件列表:" + brokenList.Count.ToString() + " \r\n";
            }

            if (npcList.Count > 0)
            {
                errorMsg += "所有NPC列表:" + npcList.Count.ToString() + " \r\n";
            }

            if (DropedItemList.Count > 0)
            {
                errorMsg += "所有掉落道具列表:" + DropedItemList.Count.ToString() + " \r\n";
            }

            if (commanderList.Count > 0)
            {
                errorMsg += "所有Commander列表:" + commanderList.Count.ToString() + " \r\n";
            }

            if (missileList.Count > 0)
            {
                errorMsg += "所有missile列表:" + missileList.Count.ToString();
            }

            if (auraList.Count > 0)
            {
                errorMsg += "所有auraList列表:" + auraList.Count.ToString();
            }

            // Logs only when at least one checked list still holds entities, so a call right after
            // Clear logs nothing.
            if (errorMsg != "")
            {
                errorMsg = "内存EntityCollection泄露报错:" + errorMsg;
                LSLog.LogError(errorMsg);
            }
        }

        /// <summary>
        /// 清理战场物件
        /// </summary>
        public void Clear()
        {

            // Lists are emptied without broadcasting remove messages and without touching the
            // entities they held.
            player.Clear();
            watchPlayer.Clear();
            monster.Clear();
            jumpPoint.Clear();
            entityList.Clear();
            boss.Clear();
            bigBoss.Clear();
            littleBoss.Clear();
            pitList.Clear();
            brokenList.Clear();
            npcList.Clear();
            DropedItemList.Clear();
            commanderList.Clear();
            missileList.Clear();
            auraList.Clear();
            summonList.Clear();
        }

        public override void Destroy()
        {
            // Because Clear broadcasts nothing, destroying the collection sends no per-entity
            // remove messages.
            Clear();
            base.Destroy();
        }
    }
}
