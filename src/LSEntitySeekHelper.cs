/*
 * Answers target queries for battle logic against the world's shared entity collections. It finds
 * the nearest aura by owner template, builds traced or locked target lists, picks single targets
 * for flash and missile skills, counts allies and enemies, looks entities up by buddy id and
 * selects entities for auras. Most searches sort a list from EntityWorld.EntityCollection in
 * place, by distance or hp, and then walk it, so each query also changes the order of that shared
 * list. JusticeEntityToUse is the common filter: the target must be alive, aimable, in range and
 * in the wanted camp relation. JusticeRadiusAffect plays the same role for auras, adding buff
 * checks. FallEnemyAround applies hits directly through each target's behavior.
 */
using System;
using System.Collections.Generic;
using GameData;
using static GameData.XplMissileLaunch;
using DeepCopy;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntitySeekHelper : LSBase_Entity
    {
        public LSEntitySeekHelper()
        {
        }
        public LSEntitySeekHelper(LSEntityWorld entityWorld) : base(entityWorld)
        {
        }
        /// <summary>
        /// Returns the closest aura whose owner's TemplateID appears in entityIds. It returns null
        /// for an empty id array, an empty aura list or no match.
        /// </summary>
        public LSEntity FindNearestAuraEntity(LSVector pos, int[] entityIds)
        {
            if (entityIds == null || entityIds.Length == 0)
                return null;

            List<LSEntity> tempEntityList = EntityWorld.EntityCollection.Auras;
            if (0 == tempEntityList.Count)
                return null;

            // Squared distances keep the same order as plain distances without a square root. The
            // shared aura list itself is reordered.
            LSUtils.Sort(tempEntityList, (p1, p2) =>
            {
                return (int)((p1.Transform.Pos - pos).sqrMagnitude - (p2.Transform.Pos - pos).sqrMagnitude);
            });

            for (int i = 0; i < tempEntityList.Count; i++)
            {
                // Auras without an owner are skipped and can never be returned.
                if (tempEntityList[i].Owner != null)
                {
                    for (int j = 0; j < entityIds.Length; j++)
                    {
                        if (tempEntityList[i].Owner.TemplateID == entityIds[j])
                        {
                            return tempEntityList[i];
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Clears lstFind, reorders the shared entity list (the pit list for Pit lock) by traceType,
        /// then collects up to findCount matches. Returns true if at least one entity was added.
        /// </summary>
        public bool TraceEntity(LSEntity sponsor, List<LSEntity> lstFind, eTraceType traceType = eTraceType.NoTrace, eTraceLockType lockType = eTraceLockType.None, int radius = 0, int findCount = 1)
        {
            // bResult turns true on the first entity added, so false means lstFind ended up empty.
            bool bResult = false;
            lstFind.Clear();
            if (traceType == eTraceType.NoTrace)
                return false;

            LSVector pos = sponsor.Transform.Pos;
            // Pits are kept in their own list, not in the entity list of characters and monsters.
            List<LSEntity> lstEntity = lockType == eTraceLockType.Pit ? EntityWorld.EntityCollection.Pits : EntityWorld.EntityCollection.EntityList;
            // Each branch sorts the shared list in place. The comparer casts the difference of the
            // two distances to int, and the sign of that value sets the order.
            if (traceType == eTraceType.NearFirst)
            {
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return (int)((p1.Transform.Pos - pos).magnitude - (p2.Transform.Pos - pos).magnitude);
                });
            }
            else if (traceType == eTraceType.FarFirst)
            {
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return -(int)((p1.Transform.Pos - pos).magnitude - (p2.Transform.Pos - pos).magnitude);
                });
            }
            else if (traceType == eTraceType.HpLowFirst)
            {
                // Lower hp comes first; equal hp compares as equal.
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    long pDamage = p1.Attribute.GetHp() - p2.Attribute.GetHp();
                    return pDamage > 0 ? 1 : (pDamage < 0 ? -1 : 0);
                });
            }
            else if (traceType == eTraceType.Random)
            {
                // Each comparison draws two indices from GameRandom, so the resulting order comes
                // from the game's random stream and advances it once per comparison.
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    int index1 = EntityWorld.GameRandom.Range(0, lstEntity.Count);
                    int index2 = EntityWorld.GameRandom.Range(0, lstEntity.Count);
                    return (index1 - index2) >= 0 ? -1 : 1;
                });
            }
            // Self lock ignores radius, camp and findCount: it adds the first entity carrying the
            // sponsor's PlayerGUID and stops.
            if (lockType == eTraceLockType.Self)
            {
                for (int i = 0; i < lstEntity.Count; i++)
                {
                    LSEntity e = lstEntity[i];
                    if (e.PlayerGUID == sponsor.PlayerGUID)
                    {
                        lstFind.Add(e);
                        bResult = true;
                        findCount = 0;
                        break;
                    }
                }
            }
            else
            {
                // Every other lock applies its type filter and then JusticeEntityToUse with
                // MeEnemy and radius. findCount drops by one for each accepted entity, so
                // findCount 2 stops right after the second match.
                for (int i = 0; i < lstEntity.Count; i++)
                {
                    LSEntity e = lstEntity[i];

                    if (lockType == eTraceLockType.Character && !e.IsCharacter)
                        continue;

                    // Monster lock keeps only monsters.
                    if (lockType == eTraceLockType.Monster && !e.IsMonster)
                        continue;

                    if (lockType == eTraceLockType.Boss && !e.Attribute.IsBoss)
                        continue;

                    if (lockType == eTraceLockType.LittleBoss && !e.Attribute.IsLittltBoss)
                        continue;

                    // Pit lock keeps only pits.
                    if (lockType == eTraceLockType.Pit && !e.IsPit)
                        continue;

                    if (JusticeEntityToUse(sponsor, e, eTargetType.MeEnemy, radius))
                    {
                        lstFind.Add(e);
                        bResult = true;
                        findCount--;
                    }

                    // An entity skipped by a type filter never reaches this check. A findCount
                    // below zero never reaches 0, so every match is collected.
                    if (findCount == 0)
                    {
                        break;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Collects up to findCount enemy targets for a lock type, and each one must also sit at or
        /// below lockMaxY. With the default of 0, only entities at height 0 or lower pass. Lock
        /// types not handled below return false and leave lstFind empty.
        /// </summary>
        public bool FindEntitys(LSEntity sponsor, List<LSEntity> lstFind, eLockType lockType, int radius = 0, int lockMaxY = 0, int findCount = 1)
        {
            bool bResult = false;
            lstFind.Clear();
            // OnlyBoss and BossFirst share this branch. The monster list is walked in its stored
            // order without sorting, and non-boss monsters are skipped without touching findCount.
            if (lockType == eLockType.OnlyBoss || lockType == eLockType.BossFirst)
            {
                List<LSEntity> lstEntity = EntityWorld.EntityCollection.Monsters;
                for (int j = 0; j < lstEntity.Count; j++)
                {
                    LSEntity e = lstEntity[j];
                    if (e.Attribute.IsBoss)
                    {
                        if (JusticeEntityToUse(sponsor, e, eTargetType.MeEnemy, radius))
                        {
                            // An entity above lockMaxY is left out even when it is in range and
                            // hostile.
                            if (lockMaxY >= e.Transform.Pos.y)
                            {
                                lstFind.Add(e);
                                findCount--;
                                bResult = true;
                            }
                        }

                        if (findCount == 0)
                        {
                            break;
                        }
                    }
                }
            }
            else if (lockType == eLockType.NearbyMonster || lockType == eLockType.NearbyMonsterToMe)
            {
                // Both nearby locks sort the whole entity list by distance to the sponsor, so the
                // nearest valid targets fill lstFind first.
                LSVector pos = sponsor.Transform.Pos;
                List<LSEntity> lstEntity = EntityWorld.EntityCollection.EntityList;
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return (int)((p1.Transform.Pos - pos).magnitude - (p2.Transform.Pos - pos).magnitude);
                });
                for (int j = 0; j < lstEntity.Count; j++)
                {
                    if (JusticeEntityToUse(sponsor, lstEntity[j], eTargetType.MeEnemy, radius))
                    {
                        if (lockMaxY >= lstEntity[j].Transform.Pos.y)
                        {
                            lstFind.Add(lstEntity[j]);
                            findCount--;
                            bResult = true;
                        }
                    }

                    if (findCount == 0)
                    {
                        break;
                    }
                }
            }
            else if (lockType == eLockType.MissileList)
            {
                LSVector pos = sponsor.Transform.Pos;

                List<LSEntity> lstEntity = EntityWorld.EntityCollection.MissileList;
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return (int)((p1.Transform.Pos - pos).magnitude - (p2.Transform.Pos - pos).magnitude);
                });
                for (int j = 0; j < lstEntity.Count; j++)
                {
                    if (JusticeEntityToUse(sponsor, lstEntity[j], eTargetType.MissileList, radius))
                    {
                        if (lockMaxY >= lstEntity[j].Transform.Pos.y)
                        {
                            lstFind.Add(lstEntity[j]);
                            findCount--;
                            bResult = true;
                        }
                    }

                    if (findCount == 0)
                    {
                        break;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Returns true only when every check passes. The target must be present, alive and
        /// aimable. If the missile has an adsorb force, the target must not resist adsorption. It
        /// must be within range and in the camp relation that mode asks for.
        /// </summary>
        public bool JusticeEntityToUse(LSEntity sponsor, LSEntity target, eTargetType mode, int radius = 0, int radiusX = 0, int radiusZ = 0, GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch =null)
        {
            if (target == null)
            {
                return false;
            }

            if (!target.Attribute.IsAlive)
            {
                return false;
            }

            if (target.Attribute != null && !target.Attribute.IsCanbeAimed())
            {
                return false;
            }

            // These three exclusions apply only to missiles with an adsorb force. Broken adsorb,
            // god state or count protection each rule the target out.
            if (missileLaunch != null && missileLaunch.m_oAdsorbForce != null)
            {
                if (target.Visual != null && target.Visual.GetBrokenAdsorb())
                    return false;

                if (target.GodComp != null && target.GodComp.IsGod())
                    return false;

                if (target.CountProtectComp != null && target.CountProtectComp.IsInProtect())
                    return false;
            }

            // A positive radius uses straight-line distance and ignores radiusX and radiusZ.
            // Otherwise the two form a box on the x and z axes, and y is ignored. Example: radius
            // 0, radiusX 300, radiusZ 0 rejects any target whose z differs from the sponsor's,
            // because any nonzero gap exceeds 0. All three at zero means no range check at all.
            if (radius > 0)
            {
                int distance = (int)(target.Transform.Pos - sponsor.Transform.Pos).magnitude;
                if (distance > radius)
                {
                    return false;
                }
            }
            else
            {
                if (radiusX > 0 || radiusZ > 0)
                {
                    int distance = 0;
                    distance = (int)Math.Abs(target.Transform.Pos.x - sponsor.Transform.Pos.x);
                    if (distance > radiusX)
                    {
                        return false;
                    }
                    distance = (int)Math.Abs(target.Transform.Pos.z - sponsor.Transform.Pos.z);
                    if (distance > radiusZ)
                    {
                        return false;
                    }
                }
            }

            // The relation is looked up from the sponsor's camp toward the target's camp.
            eCampRelationship camp = BattleInfoDefine.GetCampRelationShip((eCampKind)sponsor.Camp, (eCampKind)target.Camp);
            bool bIsMe = sponsor == target;
            bool bTargetCampResult = false;
            // MeEnemy needs the Enemy relation. OtherAlly accepts anyone except the sponsor,
            // whatever the camp. Any accepts all, and MissileList needs Ally. Any other mode
            // leaves the result false.
            switch (mode)
            {
                case eTargetType.MeEnemy:
                    bTargetCampResult = camp == eCampRelationship.Enemy;
                    break;
                case eTargetType.OtherAlly:
                    bTargetCampResult = !bIsMe;
                    break;
                case eTargetType.Any:
                    bTargetCampResult = true;
                    break;
                case eTargetType.MissileList:
                    bTargetCampResult = camp == eCampRelationship.Ally;
                    break;
                default:
                    break;
            }

            if (!bTargetCampResult)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Linear search of the monster list by BuddyID. The first match wins; when nothing
        /// matches, a warning is logged and null is returned.
        /// </summary>
        public LSEntity GetMonsterByEntityID(int eID)
        {
            List<LSEntity> monList = EntityWorld.EntityCollection.Monsters;
            for (int i = 0; i < monList.Count; i++)
            {
                if (monList[i].BuddyID == eID)
                    return monList[i];
            }
            LSLog.LogWarning("error not find entity eid:" + eID.ToString());
            return null;
        }

        /// <summary>
        /// Same search as GetMonsterByEntityID, over the npc list.
        /// </summary>
        public LSEntity GetNpcByEntityID(int eID)
        {
            List<LSEntity> npcList = EntityWorld.EntityCollection.Npcs;
            for (int i = 0; i < npcList.Count; i++)
            {
                if (npcList[i].BuddyID == eID)
                    return npcList[i];
            }
            LSLog.LogWarning("error not find entity eid:" + eID.ToString());
            return null;
        }

        /// <summary>
        /// Same search over the pit list.
        /// </summary>
        public LSEntity GetPitByEntityID(int eID)
        {
            List<LSEntity> pitList = EntityWorld.EntityCollection.Pits;
            for (int i = 0; i < pitList.Count; i++)
            {
                if (pitList[i].BuddyID == eID)
                    return pitList[i];
            }
            LSLog.LogWarning("error not find entity eid:" + eID.ToString());
            return null;
        }

        /// <summary>
        /// Same search over the list of broken objects.
        /// </summary>
        public LSEntity GetBrokenByEntityID(int eID)
        {
            List<LSEntity> brokenList = EntityWorld.EntityCollection.Brokens;
            for (int i = 0; i < brokenList.Count; i++)
            {
                if (brokenList[i].BuddyID == eID)
                    return brokenList[i];
            }
            LSLog.LogWarning("error not find entity eid:" + eID.ToString());
            return null;
        }

        /// <summary>
        /// Routes a skill unit type to the matching lookup. SkillUnitSelf returns EntitySelf and
        /// ignores nActorID; unknown unit types return null without a warning.
        /// </summary>
        public LSEntity GetActorByID(int nUnitType, int nActorID)
        {
            LSEntity monster = null;
            switch ((UnitType)nUnitType)
            {
                case UnitType.SkillUnitSelf:
                    {
                        monster = EntityWorld.EntitySelf;
                    }
                    break;
                case UnitType.SkillUnitMons:
                    {
                        monster = GetMonsterByEntityID(nActorID);
                    }
                    break;
                case UnitType.SkillUnitNpc:
                    {
                        monster = GetNpcByEntityID(nActorID);
                    }
                    break;
                case UnitType.SkillUnitPit:
                    {
                        monster = GetPitByEntityID(nActorID);
                    }
                    break;
                case UnitType.SkillUnitBroken:
                    {
                        monster = GetBrokenByEntityID(nActorID);
                    }
                    break;
                default:
                    break;
            }
            return monster;
        }

        /// <summary>
        /// 获得友军数目
        /// </summary>
        public int GetFriendNum(LSEntity e)
        {
            int num = 0;
            List<LSEntity> EntityList = EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < EntityList.Count; i++)
            {
                LSEntity f = EntityList[i];
                // An ally counts only if it is a different object from e, alive, aimable and in
                // the Ally relation seen from e's camp. If e is the only member of its camp, the
                // result is 0.
                if (f != e && f.Attribute.IsAlive && f.Attribute.IsCanbeAimed()
                    && BattleInfoDefine.GetCampRelationShip((eCampKind)e.Camp, (eCampKind)f.Camp) == eCampRelationship.Ally)
                    num++;
            }
            return num;
        }

        /// <summary>
        /// Counts entities that IsEnemy accepts relative to e. There is no reference check on e
        /// here, so the camp relation alone decides whether e counts.
        /// </summary>
        public int GetEnemyNum(LSEntity e)
        {
            int num = 0;
            List<LSEntity> EntityList = EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < EntityList.Count; i++)
            {
                if (IsEnemy(EntityList[i], e))
                    num++;
            }
            return num;
        }

        /// <summary>
        /// Unlike JusticeEntityToUse, this also rejects targets flagged CanNotBeAttack and applies
        /// no range limit.
        /// </summary>
        public bool IsEnemy(LSEntity target, LSEntity self)
        {
            if (!target.Attribute.IsAlive)
            {
                return false;
            }

            if (target.Attribute.CanNotBeAttack)
            {
                return false;
            }

            if (!target.Attribute.IsCanbeAimed())
            {
                return false;
            }

            eCampRelationship campResult = BattleInfoDefine.GetCampRelationShip((eCampKind)self.Camp, (eCampKind)target.Camp);
            if (campResult != eCampRelationship.Enemy)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as one monster is alive; an empty monster list gives false.
        /// </summary>
        public bool IsAnyMonsActive()
        {
            List<LSEntity> monList = EntityWorld.EntityCollection.Monsters;
            for(int i =0; i < monList.Count; i++)
            {
                if (monList[i].Attribute.IsAlive == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Picks one enemy for a flash skill and writes its position and facing into the ref
        /// arguments; they stay unchanged when nothing is found. The list is sorted near-first or
        /// far-first and then scanned in priority order: characters, big bosses, little bosses,
        /// then monsters. A distant character therefore beats a nearby monster.
        /// </summary>
        public virtual bool FindEntityBySkillFlash(LSEntity relaEntity, ref LSVector targetPos, ref bool targetFaceRight,
                                         eTraceType traceType, int nArea = 0, int nAreaX = 0, int nAreaZ = 0)
        {

            LSEntity targetEntity = null;
            bool bIsFind = false;

            if (relaEntity == null)
                return bIsFind;

            if (traceType == eTraceType.NoTrace)
                return bIsFind;

            // DefaultNearFirst, like NoTrace, returns false here without searching.
            if (traceType == eTraceType.DefaultNearFirst)
                return bIsFind;
            if (traceType == eTraceType.SkillTarget)
            {
                // SkillTarget tries only the first entry of the entity's target list, with the
                // same area limits. If that entry fails, the search continues as NearFirst.
                if (relaEntity.BehaviorData.TargetList.Count > 0)
                {
                    if (JusticeEntityToUse(relaEntity, relaEntity.BehaviorData.TargetList[0], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                    {
                        targetEntity = relaEntity.BehaviorData.TargetList[0];
                        targetPos = targetEntity.Transform.Pos;
                        targetFaceRight = targetEntity.Transform.FaceRight;
                        return true;
                    }
                }
                traceType = eTraceType.NearFirst;
            }

            List<LSEntity> lstEntity = EntityWorld.EntityCollection.EntityList;
            var vecPos = relaEntity.Transform.Pos;
            if (traceType == eTraceType.NearFirst)
            {
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return (int)((p1.Transform.Pos - vecPos).magnitude - (p2.Transform.Pos - vecPos).magnitude);
                });
            }
            else
            {
                LSUtils.Sort(lstEntity, (p1, p2) =>
                {
                    return -(int)((p1.Transform.Pos - vecPos).magnitude - (p2.Transform.Pos - vecPos).magnitude);
                });
            }

            int nMax = lstEntity.Count;

            for (int index = 0; index < nMax; index++)
            {
                if (lstEntity[index].IsCharacter)
                {
                    if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                    {
                        targetEntity = lstEntity[index];
                        bIsFind = true;
                        break;
                    }
                }
            }

            // Each later pass runs only when the earlier ones found nothing, and reuses the same
            // sorted order.
            if (!bIsFind)
            {
                nMax = lstEntity.Count;

                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].Attribute.IsBigBoss)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            targetEntity = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
            }

            if (!bIsFind)
            {
                nMax = lstEntity.Count;

                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].Attribute.IsLittltBoss)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            targetEntity = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
            }
            if (!bIsFind)
            {
                nMax = lstEntity.Count;

                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].IsMonster)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            targetEntity = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
            }
            // targetEntity is set only on a successful find, so the ref outputs change only when
            // true is returned.
            if (targetEntity != null)
            {
                targetPos = targetEntity.Transform.Pos;
                targetFaceRight = targetEntity.Transform.FaceRight;
            }
            return bIsFind;
        }
        /// <summary>
        /// Writes the nearest acceptable enemy for the lock type into FindRes and leaves it
        /// unchanged when none is found. OnlyBoss tries big bosses, then any character or monster.
        /// AllBossFirst puts little bosses between those two passes. NearbyMonsterToMe takes the
        /// nearest character or monster. Other lock types sort the list but find nothing.
        /// </summary>
        public bool FindEntityBySkillMissile(LSEntity relaEntity, ref LSEntity FindRes, eLockType lockType, int nArea = 0, int nAreaX = 0, int nAreaZ = 0)
        {

            bool bIsFind = false;

            if (relaEntity == null)
                return bIsFind;

            List<LSEntity> lstEntity = EntityWorld.EntityCollection.EntityList;
            var vecPos = relaEntity.Transform.Pos;
            // One near-first sort serves every pass below, so within a pass the closest qualifying
            // entity wins.
            LSUtils.Sort(lstEntity, (p1, p2) =>
            {
                return (int)((p1.Transform.Pos - vecPos).magnitude - (p2.Transform.Pos - vecPos).magnitude);
            });

            int nMax = lstEntity.Count;

            if (lockType == eLockType.OnlyBoss)
            {
                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].Attribute.IsBigBoss)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            FindRes = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
                if (!bIsFind)
                {
                    for (int index = 0; index < nMax; index++)
                    {
                        if (lstEntity[index].IsCharacter || lstEntity[index].IsMonster)
                        {
                            if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                            {
                                FindRes = lstEntity[index];
                                bIsFind = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (lockType == eLockType.NearbyMonsterToMe)
            {
                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].IsCharacter || lstEntity[index].IsMonster)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            FindRes = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
            }
            else if (lockType == eLockType.AllBossFirst)
            {
                for (int index = 0; index < nMax; index++)
                {
                    if (lstEntity[index].Attribute.IsBigBoss)
                    {
                        if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                        {
                            FindRes = lstEntity[index];
                            bIsFind = true;
                            break;
                        }
                    }
                }
                if (!bIsFind)
                {
                    for (int index = 0; index < nMax; index++)
                    {
                        if (lstEntity[index].Attribute.IsLittltBoss)
                        {
                            if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                            {
                                FindRes = lstEntity[index];
                                bIsFind = true;
                                break;
                            }
                        }
                    }
                }
                if (!bIsFind)
                {
                    for (int index = 0; index < nMax; index++)
                    {
                        if (lstEntity[index].IsCharacter || lstEntity[index].IsMonster)
                        {
                            if (JusticeEntityToUse(relaEntity, lstEntity[index], eTargetType.MeEnemy, nArea, nAreaX, nAreaZ))
                            {
                                FindRes = lstEntity[index];
                                bIsFind = true;
                                break;
                            }
                        }
                    }
                }
            }
            return bIsFind;
        }

        /// <summary>
        /// Hits every character or monster in a camp different from the falling entity and strictly
        /// closer than nRadius. Camps are compared for inequality here, not through
        /// GetCampRelationShip. Nothing happens when the damage data has no physical data.
        /// </summary>
        public void FallEnemyAround(LSEntity fallingEntity, int nRadius)
        {
            var physData = fallingEntity.Attribute.DamageData.sPhysData;
            if (physData == null)
                return;
            List<LSEntity> curEntityList = EntityWorld.EntityCollection.EntityList;
            foreach(var entity in curEntityList)
            {
                //根据自身位置获得伤害列表，下落碎石不受友军伤害
                bool canHit = false;
                if (entity.IsCharacter || entity.IsMonster)
                {
                    if (entity.Camp != fallingEntity.Camp)
                    {
                        // The strict less-than means an entity exactly at nRadius is not hit.
                        if (LSVector.Distance(entity.Transform.Pos, fallingEntity.Transform.Pos) < nRadius)
                        {
                            // 是否破物：如果碎石是破物伤害，所有敌军受到伤害；如果碎石不是破物伤害，判定破钢条是否溢出
                            if(physData.m_bBrokenSteady)
                                canHit = true;// 破物伤害
                            else if(entity.SteadyComp != null && entity.SteadyComp.GetSteady() > 0)
                                canHit = false;// 非破物伤害
                            else if (entity.BehaviorData.InSkillState && !entity.Behavior.StateMain.GetCurrentChildState()._m_bAckFree)
                                canHit = fallingEntity.Attribute.DamageData.JudgeSkillClass(entity.Attribute.SkillClass, entity.BehaviorData.AttackFrameBegin, false);
                            else
                                canHit = true;
                        }
                    }
                }

                //对每个目标调用被击
                if (canHit)
                {
                    bool bIsThitFlyDir = false;
                    // The falling entity acts as attacker, and its own damage data drives the hit.
                    entity.Behavior.BeAttack_Common(fallingEntity, fallingEntity.Attribute.DamageData, bIsThitFlyDir);
                }
            }
        }

        /// <summary>
        /// 寻找目标周围最近的敌军
        /// </summary>
        public LSEntity GetNeareastEnemy(LSEntity targetEntity, int nRadius = 0)
        {
            List<LSEntity> curEntityList = EntityWorld.EntityCollection.EntityList;
            // -1 marks that no candidate has been taken yet. The first entity inside the radius,
            // or any entity when the radius is 0, becomes the starting point. Later entities
            // replace it only when strictly closer, so a tie keeps the earlier one. Example:
            // radius 500 and enemies at 600, 300 and 200 in list order: 600 is skipped, 300 is
            // taken, then 200 replaces it.
            long minDistance = -1;
            LSEntity neareastEntity = null;
            foreach (var entity in curEntityList)
            {
                // An enemy here is any character or monster in a different camp; alive and aimable
                // state are not checked, and null is returned when none qualifies.
                if (entity.IsCharacter || entity.IsMonster)
                {
                    if (entity.Camp!= targetEntity.Camp)
                    {
                        if (nRadius > 0)
                        {
                            if (minDistance == -1 && LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos) < nRadius)
                            {
                                minDistance = LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos);
                                neareastEntity = entity;
                                continue;
                            }

                            if (LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos) < minDistance && LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos) < nRadius)
                            {
                                minDistance = LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos);
                                neareastEntity = entity;
                            }
                        }
                        else
                        {
                            if (minDistance == -1)
                            {
                                minDistance = LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos);
                                neareastEntity = entity;
                                continue;
                            }

                            if (LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos) < minDistance)
                            {
                                minDistance = LSVector.Distance(entity.Transform.Pos, targetEntity.Transform.Pos);
                                neareastEntity = entity;
                            }
                        }
                    }
                }
            }
            return neareastEntity;
        }

        /// <summary>
        /// Scans the entity list and then the npc list with JusticeRadiusAffect. RangeAll collects
        /// every match. RangeStrongest keeps a single entity, replacing it when a match has a
        /// smaller MonsterPos attribute. The return value counts every match whatever auraRange is,
        /// so it can exceed listAffact.Count; other auraRange values leave the list empty while the
        /// count still grows. A null owner returns 0 before listAffact is cleared.
        /// </summary>
        public int FindEntityByAuraAffactMode(LSEntity auraOwner, eTargetType mode, eAuraRange auraRange, int nNeedBuffType, int nRadius, List<LSEntity> listAffact, eBuffAttachMode attachMode = eBuffAttachMode.ETH)
        {
            if (auraOwner == null)
            {
                return 0;
            }

            int Count = 0;
            listAffact.Clear();
            List<LSEntity> lstEntity = EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < lstEntity.Count; i++)
            {
                if (JusticeRadiusAffect( lstEntity[i], auraOwner, mode, nNeedBuffType, nRadius, attachMode))
                {
                    switch (auraRange)
                    {
                        case eAuraRange.RangeAll:
                            listAffact.Add(lstEntity[i]);
                            break;
                        case eAuraRange.RangeStrongest:
                            {
                                // The first match fills the single slot. Example: a kept entity
                                // with MonsterPos 3 is replaced by a later match with 2, but not
                                // by another with 3, so ties keep the earlier entity.
                                if (listAffact.Count <= 0)
                                {
                                    listAffact.Add(lstEntity[i]);
                                }
                                else
                                {
                                    //越小越强
                                    if (listAffact[0].Attribute.GetAttr((AttrID)eExAttributeIndex.MonsterPos) > lstEntity[i].Attribute.GetAttr((AttrID)eExAttributeIndex.MonsterPos))
                                    {
                                        listAffact[0] = lstEntity[i];
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    Count++;
                }
            }

            // Npcs go through the same filter and range rule. For RangeStrongest they compete with
            // the entity kept from the first loop, so the single strongest across both lists
            // remains.
            List<LSEntity> lstEntityNpc = EntityWorld.EntityCollection.Npcs;
            for (int i = 0; i < lstEntityNpc.Count; i++)
            {
                if (JusticeRadiusAffect(lstEntityNpc[i], auraOwner, mode, nNeedBuffType, nRadius, attachMode))
                {
                    switch (auraRange)
                    {
                        case eAuraRange.RangeAll:
                            listAffact.Add(lstEntityNpc[i]);
                            break;
                        case eAuraRange.RangeStrongest:
                            {
                                if (listAffact.Count <= 0)
                                {
                                    listAffact.Add(lstEntityNpc[i]);
                                }
                                else
                                {
                                    if (listAffact[0].Attribute.GetAttr((AttrID)eExAttributeIndex.MonsterPos) > lstEntityNpc[i].Attribute.GetAttr((AttrID)eExAttributeIndex.MonsterPos))
                                    {
                                        listAffact[0] = lstEntityNpc[i];
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    Count++;
                }
            }
            return Count;
        }
        /// <summary>
        /// Aura filter, applied in this order: buff attachability for attachMode, distance to the
        /// owner no greater than nRadius, the camp relation for mode as in JusticeEntityToUse, and,
        /// when nNeedBuffType is nonzero, a buff of that type. Unlike JusticeEntityToUse it does
        /// not check alive or aimable state.
        /// </summary>
        private bool JusticeRadiusAffect(LSEntity entity, LSEntity auraOwner, eTargetType mode, int nNeedBuffType, int nRadius, eBuffAttachMode attachMode = eBuffAttachMode.ETH)
        {
            if (entity == null)
            {
                return false;
            }

            // An entity without a BuffSystem skips the attachability check.
            if (entity.BuffSystem != null)
            {
                if (!entity.BuffSystem.IsBuffCanAttach(attachMode, true))
                {
                    return false;
                }
            }

            long distance = LSVector.Distance(entity.Transform.Pos, auraOwner.Transform.Pos);
            // A distance exactly equal to nRadius still counts as inside.
            if (distance > nRadius)
            {
                return false;
            }

            eCampRelationship camp = BattleInfoDefine.GetCampRelationShip((eCampKind)auraOwner.Camp, (eCampKind)entity.Camp);
            bool bIsMe = auraOwner == entity;
            bool bTargetCampResult = false;
            switch (mode)
            {
                case eTargetType.MeEnemy:
                    bTargetCampResult = camp == eCampRelationship.Enemy;
                    break;
                case eTargetType.OtherAlly:
                    bTargetCampResult = !bIsMe;
                    break;
                case eTargetType.Any:
                    bTargetCampResult = true;
                    break;
                case eTargetType.MissileList:
                    bTargetCampResult = camp == eCampRelationship.Ally;
                    break;
                default:
                    break;
            }

            if (!bTargetCampResult)
            {
                return false;
            }

            // An entity with no LSBuff component passes the buff requirement, because the check
            // runs only when the component exists.
            if (nNeedBuffType != 0 && entity.GetComponent<LSBuff>() != null)
            {
                if (entity.GetComponent<LSBuff>().HasBuffWithType(nNeedBuffType))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
