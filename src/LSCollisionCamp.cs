/*
 * Collision boxes of one camp, split into attack boxes (collider) and be-hit boxes (collidee).
 * CheckCollide tests another camp's enabled attack boxes against this camp's be-hit boxes when the
 * two camps may hit each other. CheckSameCampCollide does the same within one camp for character
 * or healing owners. Pairs are dropped when disabled, zero-scaled, already in the attacker's hurt
 * list or clearly apart on x; the remaining pairs get an oriented-box intersection, and each hit
 * is passed to CollisionManager.OnTriggerEnter. Register, Unregister and the Set methods maintain
 * the lists, and Overwrite and VerifyOverwrite serve snapshot rollback and checking.
 */
using System;
using System.Collections.Generic;
using GameData;
using System.Text;
using DeepCopy;



namespace BattleLogic
{
    public class LSCollisionCamp : LSBase_Entity
    {
        /// <summary>
        /// Cast to eCampKind when CanHitByCamp decides whether two camps may hit each other.
        /// </summary>
        public int Camp;
        /// <summary>
        /// Attack boxes. Their owners are the attackers in CheckCollide and CheckSameCampCollide.
        /// </summary>
        public List<LSCollisionBox> collider = new List<LSCollisionBox>();
        /// <summary>
        /// Be-hit boxes tested against the other camp's attack boxes.
        /// </summary>
        public List<LSCollisionBox> collidee = new List<LSCollisionBox>();

        [DeepCopy.IgnoreSnapshotAttribute]
        private StringBuilder sb;

        /// <summary>
        /// Fixed-point unit vectors in which 10000 is one unit, the same scale the division by
        /// 10000L after each cross product removes. CrossOpt compares against v00_1, v010 and v001.
        /// </summary>
        private LSVector v100 = new LSVector(10000, 0, 0);
        private LSVector v00_1 = new LSVector(0, 0, -10000);
        private LSVector v_100 = new LSVector(-10000, 0, 0);
        private LSVector v001 = new LSVector(0, 0, 10000);
        private LSVector v010 = new LSVector(0, 10000, 0);
        /// <summary>
        /// Scratch z axes rebuilt for each tested pair before the intersection. They are still
        /// copied and verified with the snapshot.
        /// </summary>
        private LSVector cbox_zAxis;
        private LSVector collidee_zAxis;

        /// <summary>
        /// Leaves sb null, so LogColliderInfo needs an instance built with the camp constructor.
        /// </summary>
        public LSCollisionCamp() { }
        public LSCollisionCamp(LSEntityWorld entityWorld, int camp):base(entityWorld)
        {
            this.Camp = camp;
            sb = new StringBuilder();
        }

        /// <summary>
        /// Writes every attack box first and then every be-hit box, each with its owner's ids and
        /// enable flag. It returns early when debug logging is off or no debug logger exists.
        /// </summary>
        public void PrintCollision()
        {
            if (LSLogger.ENABLE_DEBUGLOG)
            {
                if (game.DebugLogger == null)
                {
                    return;
                }

                for (int i = 0; i < collider.Count; i++)
                {
                    LSCollisionBox cBox = collider[i];
                    game.DebugLogger.LogDebug(string.Format("collider owner playerGuid:{0} buddyID:{1} enable:{2} {3}", cBox.owner.PlayerGUID, cBox.owner.BuddyID, cBox.Enable, cBox.box.ToString()), EntityWorld, GameLogModule.lockstep);
                }

                for (int i = 0; i < collidee.Count; i++)
                {
                    LSCollisionBox cBox = collidee[i];
                    game.DebugLogger.LogDebug(string.Format("collider owner playerGuid:{0} buddyID:{1} enable:{2} {3}", cBox.owner.PlayerGUID, cBox.owner.BuddyID, cBox.Enable, cBox.box.ToString()), EntityWorld, GameLogModule.lockstep);
                }
            }
        }


        /// <summary>
        /// The direction matters: otherCamp supplies the attackers and this camp supplies the
        /// targets. Checking both directions means calling this on both camps.
        /// </summary>
        public void CheckCollide(LSCollisionCamp otherCamp, bool isPredict)
        {
            if (!GameData.BattleInfoDefine.CanHitByCamp((eCampKind)Camp, (eCampKind)otherCamp.Camp))
                return;

            for (int i = 0; i < otherCamp.collider.Count; i++)
            {
                LSCollisionBox cBox = otherCamp.collider[i];
                // Disabled or zero-scale attack boxes are skipped before the inner loop, so none
                // of their pairs are tested.
                if (!cBox.Enable)
                {
                    continue;
                }

                if (cBox.box.realScale.IsZero())
                {
                    continue;
                }
                for (int j = 0; j < collidee.Count; j++)
                {

                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format(
"***[CheckCollide]***\n" +
" 攻击盒 owner:{0} cBox[{1}]***\n{2} cbox_zAxis:{3} Enable:{4} \n" +
"受击盒 owner:{5} collidee[{6}]***\n{7} collidee_zAxis:{8} Enable:{9}",
                                cBox.owner.BuddyID, i, cBox.box.ToString(), cbox_zAxis.ToString(), cBox.Enable, collidee[j].owner.BuddyID, i, collidee[j].box.ToString(), collidee_zAxis.ToString(), collidee[j].Enable), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    if (!collidee[j].Enable)
                    {
                        if (LSLogger.ENABLE_DEBUGLOG)
                        {
                            if (game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(
                    "[CheckCollide] 受击盒 Enable == false", EntityWorld, GameLogModule.lockstep);
                            }
                        }
                        continue;
                    }


                    if (collidee[j].box.realScale.IsZero())
                    {
                        if (LSLogger.ENABLE_DEBUGLOG)
                        {
                            if (game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(
                   "[CheckCollide] 受击盒 realScale.IsZero", EntityWorld, GameLogModule.lockstep);
                            }
                        }
                        continue;
                    }


                    // An attacker that already has this target in its hurt list is skipped. A
                    // target therefore counts once until ClearCollisionHurtList empties that list.
                    if (cBox.owner.EntityHurtList.CheckHurtList(collidee[j].owner))
                    {
                        if (LSLogger.ENABLE_DEBUGLOG)
                        {
                            if (game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(
                  "[CheckCollide] 受击盒已在受击列表中", EntityWorld, GameLogModule.lockstep);
                            }
                        }
                        continue;
                    }

                    // Cheap rejection on the x axis before the full box test. It runs only when
                    // CollisionDetect.preDetect is on.
                    if (CollisionDetect.preDetect && PreDetectCollision(cBox.box, collidee[j].box))
                    {
                        if (LSLogger.ENABLE_DEBUGLOG)
                        {
                            if (game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(
                  "[CheckCollide] CollisionDetect.preDetect", EntityWorld, GameLogModule.lockstep);
                            }
                        }
                        continue;
                    }
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(
              "[CheckCollide] Intersects before!", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, cBox.owner, "[CheckCollide] Intersects before!");
                    }

                    bool res = false;

                    // The optimised path builds z axes with CrossOpt and calls Intersects2. The
                    // other path always takes the full cross product and calls
                    // LSBoxIntersects.Intersects.
                    if (CollisionDetect.optCollisionDetect)
                    {
                        CrossOpt(ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis);
                        CrossOpt(ref collidee[j].box._xAxis, ref collidee[j].box._yAxis, ref collidee_zAxis);
                        res = CollisionDetect.Intersects2(ref cBox.box._center, ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis, ref cBox.box._extents,
                        ref collidee[j].box._center, ref collidee[j].box._xAxis, ref collidee[j].box._yAxis, ref collidee_zAxis, ref collidee[j].box._extents);
                    }
                    else
                    {
                        string ignore = "";
                        cbox_zAxis = LSVector.Cross(cBox.box._xAxis, cBox.box._yAxis) / 10000L;
                        collidee_zAxis = LSVector.Cross(collidee[j].box._xAxis, collidee[j].box._yAxis) / 10000L;
                        res = LSBoxIntersects.Intersects(
                            ref cBox.box._center, ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis, ref cBox.box._extents,
                            ref collidee[j].box._center, ref collidee[j].box._xAxis, ref collidee[j].box._yAxis, ref collidee_zAxis, ref collidee[j].box._extents,
                            ref ignore);
                    }


                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format(
              "[CheckCollide].Intersects after:{0}", res), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, cBox.owner, string.Format("[CheckCollide].Intersects after:{0}", res));
                    }

                    if (res)
                    {
                        if (LSLogger.ENABLE_DEBUGLOG)
                        {
                            if (game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(string.Format(
                "检测碰撞... attacker:{0} target:{1}", cBox.owner.BuddyID, collidee[j].owner.BuddyID), EntityWorld, GameLogModule.lockstep);
                            }
                        }
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, cBox.owner, string.Format("检测碰撞... attacker:{0} target:{1}", cBox.owner.BuddyID, collidee[j].owner.BuddyID));
                        }


                        // OnTriggerEnter decides whether the hit takes effect. Its result only
                        // changes what is logged here.
                        if (EntityWorld.CollisionManager.OnTriggerEnter(cBox.owner, collidee[j].owner, cBox.box))
                        {
                            if (PredictLogManager.GetInstance().PredictCommandLog)
                            {
                                PredictLogManager.GetInstance().AddData(game, cBox.owner, string.Format("碰撞成功！ attacker:{0} target:{1}", cBox.owner.BuddyID, collidee[j].owner.BuddyID));
                            }
                            if (LSLogger.ENABLE_DEBUGLOG)
                            {
                                if (game.DebugLogger != null)
                                {
                                    game.DebugLogger.LogDebug(string.Format(
                "碰撞成功！ attacker:{0} target:{1}", cBox.owner.BuddyID, collidee[j].owner.BuddyID), EntityWorld, GameLogModule.lockstep);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void RecordError(bool res, LSBox a, ref LSVector az, LSBox b, ref LSVector bz)
        {
        }


        /// <summary>
        /// True when the centres are more than twice the sum of each box's largest extent apart
        /// along x, which makes the caller skip the pair. For example, centres at x 0 and 50000
        /// with largest extents 10000 and 5000 give 50000 &gt; 30000, so the pair is skipped. y and
        /// z are not compared.
        /// </summary>
        bool PreDetectCollision(LSBox boxA, LSBox boxB)
        {
            long dis = Math.Abs(boxA._center.x - boxB._center.x);
            long lenA = (long)Math.Max(boxA._extents.x, Math.Max(boxA._extents.y, boxA._extents.z));
            long lenB = (long)Math.Max(boxB._extents.x, Math.Max(boxB._extents.y, boxB._extents.z));

            return dis > (lenA + lenB) * 2;
            
        }

        /// <summary>
        /// For b equal to (0,0,-10000), (0,10000,0) or (0,0,10000), the product after scaling
        /// reduces to swapping and negating a's components, so no multiply or divide is needed. For
        /// example, a = (10000,0,0) and b = (0,10000,0) give c = (0,0,10000), the same as Cross(a,
        /// b) / 10000L.
        /// </summary>
        private void CrossOpt(ref LSVector a, ref LSVector b, ref LSVector c)
        {
            if (LSVectorEqual(ref b, ref v00_1))
            {
                c.x = -a.y;
                c.y = a.x;
                c.z = 0;
            }
            else if (LSVectorEqual(ref b, ref v010))
            {
                c.x = -a.z;
                c.y = 0;
                c.z = a.x;
            }
            else if (LSVectorEqual(ref b, ref v001))
            {
                c.x = a.y;
                c.y = -a.x;
                c.z = 0;
            }
            else
            {
                c = LSVector.Cross(a, b) / 10000L;
            }
        }

        /// <summary>
        /// Exact component equality, so a vector off by 1 in any component falls through to the
        /// general cross product.
        /// </summary>
        private bool LSVectorEqual(ref LSVector a, ref LSVector b)
        {
            return (a.x == b.x) && (a.y == b.y) && (a.z == b.z);
        }


        /// <summary>
        /// Flattens the vectors into x, y, z triples in order, so two vectors give six longs.
        /// </summary>
        private long[] GetLongArray(params LSVector[] vs)
        {
            var listRet = new List<long>();
            for (int k = 0; k < vs.Length; k++)
            {
                listRet.Add(vs[k].x);
                listRet.Add(vs[k].y);
                listRet.Add(vs[k].z);
            }
            return listRet.ToArray();
        }

        /// <summary>
        /// Reuses sb after clearing it, then appends the entity's ids, transform, skill,
        /// animations, state, buffs and protection flags, each behind a null check. A null entity
        /// still produces the end marker. game.DebugLogger must be non-null, since it is not
        /// checked here.
        /// </summary>
        private void LogColliderInfo(LSEntity entity)
        {
            if (entity != null)
            {
                sb.Remove(0, sb.Length);

                sb.AppendFormat("======LogColliderInfo Start====== \r\n");
                sb.AppendFormat("[SeatID] {0} \r\n", entity.SeatIndex);
                sb.AppendFormat("[posIndex] {0} \r\n", entity.PosIndex);
                sb.AppendFormat("[TemplateID] {0} \r\n", entity.TemplateID);
                sb.AppendFormat("[BuddyID] {0} \r\n", entity.BuddyID);
                if (entity.Transform != null)
                {
                    sb.AppendFormat("[Position] X {0} Y {1} Z {2} \r\n", entity.Transform.Pos.x, entity.Transform.Pos.y, entity.Transform.Pos.z);
                    sb.AppendFormat("[FaceRight] {0} \r\n", entity.Transform.FaceRight);
                }
                if (entity.LsSkill != null)
                {
                    sb.AppendFormat("[UsingSkillID] {0} \r\n", entity.LsSkill.UsingSkillID);
                    if (entity.Model != null)
                    {
                        List<LSAnimator> listLsAnimator = entity.Model.GetLstCurrentAnim();
                        for (int l=0;l<listLsAnimator.Count;l++)
                        {
                            sb.AppendFormat("[LSAnimator] AnimName:{0} FrameIndex {1}\r\n", listLsAnimator[l].AnimName, listLsAnimator[l].currentAnimFrameIndex);
                        }
                        sb.Append(entity.Model.LogBoxData());
                    }
                }

                if (entity.Behavior != null && entity.Behavior.StateMain != null)
                {
                    sb.AppendFormat("[StateID] {0} \r\n", entity.Behavior.StateMain.GetCurrentChildStateID());
                    sb.AppendFormat("[AniName] {0} \r\n", entity.BehaviorData.ModelAniName);
                }
                if (entity.Model != null)
                {
                    sb.AppendFormat("[Factor] {0} \r\n", entity.Model.FactorsStr);
                }
                if (entity.BuffSystem != null)
                {
                    sb.AppendFormat("[Buff] {0} \r\n", entity.BuffSystem.ToString());
                }

                if (entity.Behavior != null)
                {
                    sb.AppendFormat("[Halt] {0} \r\n", entity.Behavior.Halt);
                }

                if (entity.GodComp != null)
                {
                    sb.AppendFormat("[God] {0} \r\n", entity.GodComp.IsGod());
                }

                if (entity.SteadyComp != null)
                {
                    sb.AppendFormat("[Steady] {0} \r\n", entity.SteadyComp.GetSteady());
                }

                if (entity.CountProtectComp != null)
                {
                    sb.AppendFormat("[CountProtect] {0}  {1} {2} \r\n", entity.CountProtectComp.IsProtect(), entity.CountProtectComp.IsInProtectedTime(), entity.CountProtectComp.IsInForceProtectedTime());
                }

                if (entity.PlayerAutoFightComp != null)
                {
                    sb.AppendFormat("[is_autofight] {0} \r\n", entity.PlayerAutoFightComp.AutoFight);
                }
                if (entity.AISystem != null)
                {
                    sb.AppendFormat("[AI] {0} \r\n", entity.AISystem.GetEnableAI());
                }
                sb.AppendFormat("[IsCurEntityInUse] {0} \r\n", entity.IsCurEntityInUse);
            }

            sb.AppendFormat("======LogColliderInfo End====== \r\n");
            sb.Append("\r\n");
            game.DebugLogger.LogDebug(sb.ToString(), EntityWorld, GameLogModule.lockstep);
        }

        /// <summary>
        /// Runs only when both camps are the same. Attack boxes must be enabled and have a non-zero
        /// scale. Be-hit boxes are filtered by zero scale, hurt list and pre-detect. The result of
        /// OnTriggerEnter is not used.
        /// </summary>
        public void CheckSameCampCollide(LSCollisionCamp otherCamp)
        {
            if (this.Camp != otherCamp.Camp) return;
            for (int i = 0; i < otherCamp.collider.Count; i++)
            {
                LSCollisionBox cBox = otherCamp.collider[i];
                if (!cBox.Enable)
                {
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format("CheckSameCampCollide !cBox.Enable owner:{0}", cBox.owner.BuddyID), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    continue;
                }

                if (cBox.box.realScale.IsZero())
                {
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format("CheckSameCampCollide cBox.box.realScale.IsZero() owner:{0}", cBox.owner.BuddyID), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    continue;
                }

                // A character owner passes at once. A non-character owner needs Attribute and
                // sAttackPower to be non-null and nHealWeight above 0; for example, nHealWeight 0
                // on a non-character skips the box.
                if (!cBox.owner.IsCharacter && (cBox.owner.Attribute == null || cBox.owner.Attribute.DamageData.sAttackPower == null || cBox.owner.Attribute.DamageData.sAttackPower.nHealWeight <= 0))
                {
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            // This log prints "null" for nHealWeight when Attribute or sAttackPower
                            // was the null that caused the skip.
                            game.DebugLogger.LogDebug(string.Format("CheckSameCampCollide cBox.owner.Attribute.DamageData.sAttackPower.nHealWeight <= 0 owner:{0} nHealWeight:{1}", cBox.owner.BuddyID, (cBox.owner.Attribute == null || cBox.owner.Attribute.DamageData.sAttackPower == null) ? "null" : cBox.owner.Attribute.DamageData.sAttackPower.nHealWeight.ToString()), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    continue;
                }

                for (int j = 0; j < collidee.Count; j++)
                {
                    LSCollisionBox collideeBox = collidee[j];
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format(
"***[CheckSameCampCollide]***\n" +
" 攻击盒 owner:{0} cBox[{1}]***\n{2} cbox_zAxis:{3} Enable:{4} \n" +
"受击盒 owner:{5} collidee[{6}]***\n{7} collidee_zAxis:{8} Enable:{9}",
                                cBox.owner.BuddyID, i, cBox.box.ToString(), cbox_zAxis.ToString(), cBox.Enable, collideeBox.owner.BuddyID, i, collideeBox.box.ToString(), collidee_zAxis.ToString(), collideeBox.Enable), EntityWorld, GameLogModule.lockstep);
                        }
                    }

                    if (collideeBox.box.realScale.IsZero())
                    {
                        continue;
                    }


                    if (cBox.owner.EntityHurtList.CheckHurtList(collideeBox.owner))
                    {
                        continue;
                    }

                    if (CollisionDetect.preDetect && PreDetectCollision(cBox.box, collideeBox.box))
                        continue;

                    bool res = false;

                    if (CollisionDetect.optCollisionDetect)
                    {
                        CrossOpt(ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis);
                        CrossOpt(ref collideeBox.box._xAxis, ref collideeBox.box._yAxis, ref collidee_zAxis);
                        res = CollisionDetect.Intersects2(ref cBox.box._center, ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis, ref cBox.box._extents,
                        ref collideeBox.box._center, ref collideeBox.box._xAxis, ref collideeBox.box._yAxis, ref collidee_zAxis, ref collideeBox.box._extents);
                    }
                    else
                    {
                        string ignore = "";
                        cbox_zAxis = LSVector.Cross(cBox.box._xAxis, cBox.box._yAxis) / 10000L;
                        collidee_zAxis = LSVector.Cross(collideeBox.box._xAxis, collideeBox.box._yAxis) / 10000L;
                        res = LSBoxIntersects.Intersects(
                           ref cBox.box._center, ref cBox.box._xAxis, ref cBox.box._yAxis, ref cbox_zAxis, ref cBox.box._extents,
                           ref collideeBox.box._center, ref collideeBox.box._xAxis, ref collideeBox.box._yAxis, ref collidee_zAxis, ref collideeBox.box._extents,
                           ref ignore);
                    }


                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(
              string.Format("CheckSameCampCollide 检测碰撞... attacker:{0} target:{1}", cBox.owner.BuddyID, collideeBox.owner.BuddyID), EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    if (res)
                    {
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, cBox.owner, string.Format("CheckSameCampCollide... attacker:{0} target:{1}]", cBox.owner.BuddyID, collideeBox.owner.BuddyID));
                        }

                        EntityWorld.CollisionManager.OnTriggerEnter(cBox.owner, collideeBox.owner, cBox.box);
                    }
                }
            }
        }

        /// <summary>
        /// A new be-hit box starts enabled. A new attack box keeps the bool default, false, so it
        /// stays inactive until SetEnable turns it on, and the visual is told to hide it right
        /// after registering it.
        /// </summary>
        public void Register(LSEntity owner, LSBox box, LSCollideBoxType type, ILSCollsionVisual visual)
        {
            // A rollback copies the camp's boxes before an entity it brings back attaches to the
            // world again, so a box already held for its owner is not held twice.
            List<LSCollisionBox> held = type == LSCollideBoxType.Collidee ? this.collidee : this.collider;
            for (int i = 0; i < held.Count; i++)
            {
                if (held[i].owner == owner && held[i].box != null && held[i].box.boxName == box.boxName)
                    return;
            }
            LSCollisionBox reg = new LSCollisionBox();
            reg.box = box;
            reg.owner = owner;
            if (type == LSCollideBoxType.Collidee)
            {
                this.collidee.Add(reg);
                reg.Enable = true;
                if (visual != null)
                {
                    visual.OnBoxRegisted(box, type);
                }
            }
            else
            {
                this.collider.Add(reg);
                if (visual != null)
                {
                    visual.OnBoxRegisted(box, type);
                    visual.OnShowOrHideBox(box, reg.Enable);
                }
            }
        }

        /// <summary>
        /// Iterates backwards so RemoveAt does not shift unvisited entries and skip one. The visual
        /// is told about each box before the box leaves the list.
        /// </summary>
        public void Unregister(LSEntity entity, ILSCollsionVisual visual)
        {
            for (int i = this.collider.Count - 1; i >= 0; i--)
            {
                if (this.collider[i].owner == entity)
                {
                    if (visual != null)
                    {
                        visual.OnBoxUnregisterd(this.collider[i].box);
                    }
                    this.collider.RemoveAt(i);
                }
            }

            for (int i = this.collidee.Count - 1; i >= 0; i--)
            {
                if (this.collidee[i].owner == entity)
                {
                    if (visual != null)
                    {
                        visual.OnBoxUnregisterd(this.collidee[i].box);
                    }
                    this.collidee.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Touches be-hit boxes alone; attack boxes are switched with SetEnable.
        /// </summary>
        public void SetCollideeEnable(LSEntity entity, bool enable)
        {
            for (int i = this.collidee.Count - 1; i >= 0; i--)
            {
                if (this.collidee[i].owner == entity)
                {
                    this.collidee[i].Enable = enable;
                }
            }
        }

        /// <summary>
        /// Switches attack boxes and updates the visual. Disabling the box with that fixed name
        /// also zeroes its realScale, so the zero-scale checks keep skipping it even after
        /// re-enabling, until its scale is set again.
        /// </summary>
        public void SetEnable(LSEntity entity, bool enable, ILSCollsionVisual visual)
        {
            for (int i = this.collider.Count - 1; i >= 0; i--)
            {
                if (this.collider[i].owner == entity)
                {
                    this.collider[i].Enable = enable;
                    if (!enable && this.collider[i].box.boxName == "PenZhuang_Box_02")
                    {
                        this.collider[i].box.realScale = LSVector.Zero;
                    }

                    if (visual != null)
                    {
                        visual.OnShowOrHideBox(this.collider[i].box, enable);
                    }
                }
            }
        }

        /// <summary>
        /// The hurt list belongs to the owner, so an entity with several attack boxes has the same
        /// list cleared once per box; the outcome is the same as a single clear.
        /// </summary>
        public void ClearCollisionHurtList(LSEntity entity)
        {
            for (int i = this.collider.Count - 1; i >= 0; i--)
            {
                if (this.collider[i].owner == entity)
                {
                    this.collider[i].owner.EntityHurtList.ClearHurtList();
                }
            }
        }


        /// <summary>
        /// Matches owners by BuddyID rather than by reference, unlike the other methods, and sets
        /// the flag on both attack and be-hit boxes.
        /// </summary>
        public void SetInPredict(LSEntity entity, bool isInPredict)
        {
            for (int i = this.collider.Count - 1; i >= 0; i--)
            {
                if (this.collider[i].owner.BuddyID == entity.BuddyID)
                {
                    this.collider[i].IsInPredict = isInPredict;
                }
            }

            for (int i = this.collidee.Count - 1; i >= 0; i--)
            {
                if (this.collidee[i].owner.BuddyID == entity.BuddyID)
                {
                    this.collidee[i].IsInPredict = isInPredict;
                }
            }

        }



        /// <summary>
        /// Compares each field with the other camp and pushes one error per mismatch, tagged with
        /// path plus the field name. A null list on this side reports only when the other side's is
        /// non-null. The base class checks run afterwards.
        /// </summary>
        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            if (other is LSCollisionCamp)
            {
                LSCollisionCamp T = other as LSCollisionCamp;
                if (!(this.Camp == T.Camp)) OverwriteManager.PushErrorOverwrite(string.Format("{0}-Camp", path), this.Camp.ToString(), T.Camp.ToString());
                if (this.collider == null){
                    if (T.collider != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-collider", path), "null", "not null");
                }else{
                    BattleLogicEx_Verify.VerifyOverwrite(this.collider, string.Format("{0}-collider", path), T.collider);
                }
                if (this.collidee == null){
                    if (T.collidee != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-collidee", path), "null", "not null");
                }else{
                    BattleLogicEx_Verify.VerifyOverwrite(this.collidee, string.Format("{0}-collidee", path), T.collidee);
                }
                GameData.GameDataEx_Verify.VerifyOverwrite(this.cbox_zAxis, string.Format("{0}-cbox_zAxis", path), T.cbox_zAxis);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.collidee_zAxis, string.Format("{0}-collidee_zAxis", path), T.collidee_zAxis);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.v100, string.Format("{0}-v100", path), T.v100);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.v00_1, string.Format("{0}-v00_1", path), T.v00_1);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.v_100, string.Format("{0}-v_100", path), T.v_100);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.v001, string.Format("{0}-v001", path), T.v001);
                GameData.GameDataEx_Verify.VerifyOverwrite(this.v010, string.Format("{0}-v010", path), T.v010);
                
            }
            base.VerifyOverwrite(path, other);
        }
    
        /// <summary>
        /// The HasOverwrite guard stops repeat work on the same camp. Box lists are set to null
        /// when the source's is null; otherwise they are created if missing and overwritten. The z
        /// axes and unit vectors take the source values.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSCollisionCamp)
            {
                LSCollisionCamp T = other as LSCollisionCamp;
                this.Camp = T.Camp;
                if (T.collider == null)
                {
                    this.collider = null;
                }
                else
                {
                    if (this.collider == null) this.collider = new List<LSCollisionBox>();
                    this.collider.Overwrite(T.collider);
                }
                if (T.collidee == null)
                {
                    this.collidee = null;
                }
                else
                {
                    if (this.collidee == null) this.collidee = new List<LSCollisionBox>();
                    this.collidee.Overwrite(T.collidee);
                }
                this.cbox_zAxis = this.cbox_zAxis.Overwrite(T.cbox_zAxis);
                this.collidee_zAxis = this.collidee_zAxis.Overwrite(T.collidee_zAxis);
                this.v100 = this.v100.Overwrite(T.v100);
                this.v00_1 = this.v00_1.Overwrite(T.v00_1);
                this.v_100 = this.v_100.Overwrite(T.v_100);
                this.v001 = this.v001.Overwrite(T.v001);
                this.v010 = this.v010.Overwrite(T.v010);
                
            }
            base.Overwrite(other);
            Overwrite_Custom(other);

        }
    
    }

    /// <summary>
    /// One registered box with its owner and flags. box is left out of snapshots and rebound by
    /// name in Overwrite_Custom.
    /// </summary>
    public class LSCollisionBox : GFramework.ISnapshotData
    {
        [IgnoreSnapshotAttribute]
        public LSBox box;
        public LSEntity owner;
        public bool Enable;

        public bool IsInPredict;


        /// <summary>
        /// Finds the box by name on the owner's model: the body box first, then the attack boxes,
        /// so an attack box with the same name replaces the body-box match. With no match, box
        /// keeps its previous object. this.owner must already be set, which Overwrite does before
        /// calling this.
        /// </summary>
        public override void Overwrite_Custom(GFramework.ISnapshotData other)
        {
            base.Overwrite_Custom(other);
            LSCollisionBox T = other as LSCollisionBox;
            if (T.box == null)
            {
                this.box = null;
            }
            else
            {
                if (this.owner.Model.BodyBox != null && T.box.boxName == this.owner.Model.BodyBox.boxName) this.box = this.owner.Model.BodyBox;
                foreach (LSBox iter in this.owner.Model.dictAttackBoxes.Values)
                {
                    if (iter.boxName == T.box.boxName)
                    {
                        this.box = iter;
                        break;
                    }
                }
            }
        }
    
        /// <summary>
        /// Compares owner, Enable and IsInPredict. The box itself is not compared, since it is
        /// rebound rather than copied.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSCollisionBox other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-owner", path), this.owner, other.owner);
            if (!(this.Enable == other.Enable)) OverwriteManager.PushErrorOverwrite(string.Format("{0}-Enable", path), this.Enable.ToString(), other.Enable.ToString());
            if (!(this.IsInPredict == other.IsInPredict)) OverwriteManager.PushErrorOverwrite(string.Format("{0}-IsInPredict", path), this.IsInPredict.ToString(), other.IsInPredict.ToString());
            
        }
        /// <summary>
        /// owner is overwritten before Overwrite_Custom runs, because Overwrite_Custom looks up the
        /// box through this.owner.Model.
        /// </summary>
        public virtual void Overwrite(LSCollisionBox other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.owner = SnapshotHelper.Overwrite_LSEntity(this.owner, other.owner);
            this.Enable = other.Enable;
            this.IsInPredict = other.IsInPredict;
            Overwrite_Custom(other);

        }
    }
}
