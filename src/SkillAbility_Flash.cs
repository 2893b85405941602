/*
 * Makes the owning entity vanish for a number of frames and then reappear at a computed position
 * and facing. While it is hidden, its rendering and its role as a collidee are switched off, god
 * mode is forced on and its animation speed is frozen under the Player_Flash key. Update handles a
 * pending clear, then a pending start, then the countdown, which can blink the model. When the
 * countdown ends, the FlashParamData overload of OnDoFlash plays the end effects, restores the
 * entity and places it through SetVanishEndPostionAndFace. The missile overload only converts
 * missile parameters into CurParamFlash for a later start.
 */
using DeepCopy;
using GameData;
using GFramework;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_Flash : LSSkillAbility
    {
        private AbilityData_Flash m_skillAbilityData_Flash;
        /// <summary>
        /// Fetched lazily from the parent and cached. Overwrite may null the field, which forces a
        /// fresh fetch on the next access.
        /// </summary>
        private AbilityData_Flash skillAbilityData_Flash
        {
            get
            {
                if (m_skillAbilityData_Flash == null)
                    m_skillAbilityData_Flash = Parent.GetSkillAbilityData<AbilityData_Flash>();
                return m_skillAbilityData_Flash;
            }
        }
        /// <summary>
        /// Cancels a flash without playing end effects or moving the entity. VanishTime is zeroed
        /// even when no flash is running, but the restore steps run only while IsFlashing is set.
        /// </summary>
        private void ClearFlashAndMove()
        {
            skillAbilityData_Flash.VanishTime = 0;
            if (skillAbilityData_Flash.IsFlashing)
            {
                Parent.SetRender(true);
                Parent.GodComp.ForceSetGod(false);
                Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, true);
                skillAbilityData_Flash.IsFlashing = false;
                Parent.Model.ClearAnimSpeed((int)XPlayerType.Player_Flash);
            }
        }
        /// <summary>
        /// Clear is processed before start, so a clear and a start in the same frame end the old
        /// flash and then begin the new one.
        /// </summary>
        public override void Update()
        {
            if (skillAbilityData_Flash.IsToClear)
            {
                ClearFlashAndMove();
                skillAbilityData_Flash.IsToClear = false;
            }
            if (skillAbilityData_Flash.IsToStart)
            {
                PlayFlash(skillAbilityData_Flash.CurParamFlash);
                skillAbilityData_Flash.IsToStart = false;
            }
            if (skillAbilityData_Flash.IsFlashing)
            {
                // The first decrement happens on the same Update that started the flash. With
                // VanishTime 3, the counter reads 2, then 1, then 0, so the entity reappears on
                // the third Update. A VanishTime of 0 or 1 ends the flash on the start frame
                // itself.
                if (--skillAbilityData_Flash.VanishTime <= 0)
                {
                    skillAbilityData_Flash.IsFlashing = false;
                    skillAbilityData_Flash.VanishTime = 0;
                    // The end step is given no assign target, so a HomingMissileCenter trace on
                    // this path finds no target.
                    OnDoFlash(skillAbilityData_Flash.CurParamFlash, null);
                }
                else
                {
                    if (skillAbilityData_Flash.CurParamFlash.m_bBlink)
                    {
                        // Blinking toggles rendering each time VanishTime is a multiple of
                        // flashFreq. It passes IsRender and then flips it, so visibility
                        // alternates between toggles.
                        if (skillAbilityData_Flash.VanishTime % AbilityData_Flash.flashFreq == 0)
                        {
                            Parent.SetRender(skillAbilityData_Flash.IsRender);
                            skillAbilityData_Flash.IsRender = !skillAbilityData_Flash.IsRender;
                        }
                    }
                }
            }
        }
        public void PlayFlash(XplActTemplate.StructActTemplate.FrameData.FlashParamData paramFlash)
        {
            // A null or non-auto parameter only logs an error. Update still clears IsToStart, so
            // the request is dropped.
            if (paramFlash != null && paramFlash.m_bAuto)
            {


                // Each of these four changes is reversed in OnDoFlash and in ClearFlashAndMove.
                // ClearAnimSpeed uses the same Player_Flash key as the freeze here.
                Parent.SetRender(false);
                Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, false);
                Parent.GodComp.ForceSetGod(true);
                Parent.Model.ModifyAnimSpeed((int)XPlayerType.Player_Flash, 0);
                // The countdown in Update reads this value. The start effects and sound below play
                // immediately.
                skillAbilityData_Flash.VanishTime = paramFlash.m_nVanishTime;

                if (paramFlash.m_oStartEffects != null)
                {
                    for (int i = 0; i < paramFlash.m_oStartEffects.Count; i++)
                    {
                        Parent.Behavior.ActiveSkillEffect(paramFlash.m_oStartEffects[i], null, null);
                    }
                }
                if (paramFlash.m_oStartSound != null && !string.IsNullOrEmpty(paramFlash.m_oStartSound.m_strSoundID))
                {
                    Parent.Audio.PlayAudioByID(paramFlash.m_oStartSound.m_strSoundID, true);
                }
                skillAbilityData_Flash.IsFlashing = true;
            }
            else
            {
                LSLog.LogError("curParamFlash null ");
            }
        }
        /// <summary>
        /// Converts missile flash settings into a FlashParamData with zero vanish time and stores
        /// it as CurParamFlash. It does not start the flash; a later IsToStart uses it, and with
        /// zero vanish time the flash ends on that same Update.
        /// </summary>
        public void OnDoFlash(XplMissileLaunch.StructMissileLaunch.MissileParamData.OwnerFlash paramFlashData, LSEntity assignTarget)
        {
            if (paramFlashData == null)
                return;

            XplActTemplate.StructActTemplate.FrameData.FlashParamData flashData = new XplActTemplate.StructActTemplate.FrameData.FlashParamData();

            flashData.m_nTraceType = (int)paramFlashData.m_emTraceType;
            flashData.m_vecRelatPos = paramFlashData.m_vecRelatPos;
            flashData.m_nLockArea = paramFlashData.m_nLockArea;
            flashData.m_nLockAreaX = paramFlashData.m_nLockAreaX;
            flashData.m_nLockAreaZ = paramFlashData.m_nLockAreaZ;
            flashData.m_bChangFace = paramFlashData.m_bChangFace;
            flashData.m_ntraceEndFace = paramFlashData.m_tTraceEndFace;
            flashData.m_nVanishTime = 0;
            flashData.m_bAuto = true; // 子弹主角闪现 m_bAuto = true

            skillAbilityData_Flash.CurParamFlash = flashData;
        }




        /// <summary>
        /// Restores visibility, god mode, collision and animation speed before positioning. The
        /// position step therefore runs on an entity that has already reappeared.
        /// </summary>
        public virtual void OnDoFlash(XplActTemplate.StructActTemplate.FrameData.FlashParamData paramFlash, LSEntity assignTarget)
        {
            if (paramFlash == null)
                return;
            if (paramFlash.m_oEndEffects != null)
            {
                for (int i = 0; i < paramFlash.m_oEndEffects.Count; i++)
                {
                    Parent.Behavior.ActiveSkillEffect(paramFlash.m_oEndEffects[i], null, null);
                }
            }
            if (paramFlash.m_oEndSound != null && !string.IsNullOrEmpty(paramFlash.m_oEndSound.m_strSoundID))
            {
                Parent.Audio.PlayAudioByID(paramFlash.m_oEndSound.m_strSoundID, true);
            }


            Parent.SetRender(true);
            Parent.GodComp.ForceSetGod(false);
            Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, true);
            Parent.Model.ClearAnimSpeed((int)XPlayerType.Player_Flash);

            SetVanishEndPostionAndFace(paramFlash, assignTarget);
        }

        /// <summary>
        /// Two families of trace types. Facing, ForceMoveCustomDirection and JoystickDirection
        /// offset the entity from its own position. All other types resolve a target position, or
        /// for RightPositionNum an absolute position, and can also set the facing.
        /// </summary>
        private void SetVanishEndPostionAndFace(XplActTemplate.StructActTemplate.FrameData.FlashParamData paramFlash, LSEntity assignTarget)
        {
            if (paramFlash == null)
                return;

            LSVector StartPos = LSVector.Zero;
            eTraceType eTraceEnum = (eTraceType)paramFlash.m_nTraceType;
            if (eTraceEnum == eTraceType.Facing ||
                eTraceEnum == eTraceType.ForceMoveCustomDirection ||
                eTraceEnum == eTraceType.JoystickDirection)
            {
                StartPos = Parent.Transform.Pos;
                LSVector tEndPos = LSVector.Zero;
                tEndPos = paramFlash.m_vecRelatPos;
                // Same mirroring as elsewhere: x is negated when FaceRight is set, then the offset
                // is added to the current position.
                tEndPos.x = Parent.Transform.FaceRight ? -tEndPos.x : tEndPos.x;
                tEndPos += StartPos;
                // For this trace, y becomes the configured value as an absolute height instead of
                // an offset, and vertical velocity is zeroed.
                if (eTraceEnum == eTraceType.ForceMoveCustomDirection)
                {
                    tEndPos.y = paramFlash.m_vecRelatPos.y;
                    Parent.Transform.SetVelY(0);
                }
                else if (eTraceEnum == eTraceType.JoystickDirection)
                {
                    tEndPos.y = paramFlash.m_vecRelatPos.y;
                    Parent.Transform.SetVelY(0);
                    short tempAgnle = 0;
                    // moveAngle is bucketed. 0 to 45, 135 to 225 and 315 to 360 keep x and drop z.
                    // Values between 45 and 135 move only along the negated z offset. Values
                    // between 225 and 315 move only along the z offset. -1 behaves like the
                    // horizontal bucket. Any other value keeps the position computed above.
                    // Example: angle 90 with offset (200, 0, 50) gives start plus (0, y, -50).
                    tempAgnle = Parent.CommandHandler.moveAngle;
                    if (tempAgnle >= 0 && tempAgnle <= 45
                     || tempAgnle >= 135 && tempAgnle <= 225
                     || tempAgnle >= 315 && tempAgnle <= 360)
                    {
                        tEndPos = paramFlash.m_vecRelatPos;
                        tEndPos.z = 0;
                        tEndPos.x = Parent.Transform.FaceRight ? -tEndPos.x : tEndPos.x;
                        tEndPos += StartPos;
                    }
                    else if (tempAgnle < 135 && tempAgnle > 45)
                    {
                        tEndPos = paramFlash.m_vecRelatPos * -1;
                        tEndPos.x = 0;
                        tEndPos.x = Parent.Transform.FaceRight ? -tEndPos.x : tEndPos.x;
                        tEndPos += StartPos;
                    }
                    else if (tempAgnle > 225 && tempAgnle < 315)
                    {
                        tEndPos = paramFlash.m_vecRelatPos;
                        tEndPos.x = 0;
                        tEndPos.x = Parent.Transform.FaceRight ? -tEndPos.x : tEndPos.x;
                        tEndPos += StartPos;
                    }
                    else if (tempAgnle == -1)
                    {
                        tEndPos = paramFlash.m_vecRelatPos;
                        tEndPos.z = 0;
                        tEndPos.x = Parent.Transform.FaceRight ? -tEndPos.x : tEndPos.x;
                        tEndPos += StartPos;
                    }
                    // Whatever bucket was taken, y ends as the configured absolute value, which
                    // overrides the negation applied in the 45 to 135 bucket.
                    tEndPos.y = paramFlash.m_vecRelatPos.y;
                }
                // Facing flips only after the end position has been computed, so the mirroring
                // above used the facing from before the flip.
                if (paramFlash.m_bChangFace)
                {
                    Parent.Transform.FaceRight = !Parent.Transform.FaceRight;
                }

                LSVector NewPos = StartPos;

                // FixNextPos may adjust the end point through its ref parameter, and the entity is
                // placed at whatever tEndPos it leaves.
                game.GroundPickManager.FixNextPos(ref StartPos, ref tEndPos);
                NewPos = tEndPos;
                Parent.Transform.SetPos(NewPos);
            }
            else
            {
                bool hasTarget = false;
                LSVector assignPos = LSVector.Zero;
                bool bIsFaceRight = false;
                if (eTraceEnum == eTraceType.AllFoeCenter ||
                    eTraceEnum == eTraceType.AllFoeCenterAndStopInFrontOfTarget ||
                    eTraceEnum == eTraceType.LockAreaFoeCenter)
                {
                    int nLockArea = paramFlash.m_nLockArea;
                    int nLockAreaX = paramFlash.m_nLockAreaX;
                    int nLockAreaZ = paramFlash.m_nLockAreaZ;

                    // The return value decides hasTarget, and the target's position and facing
                    // arrive through the ref parameters.
                    hasTarget = Parent.EntityWorld.EntitySeekHelper.FindEntityBySkillFlash(Parent, ref assignPos, ref bIsFaceRight, eTraceEnum, nLockArea, nLockAreaX, nLockAreaZ);
                }
                else if (eTraceEnum == eTraceType.HomingMissileCenter || eTraceEnum == eTraceType.ToCanHomingMissile)
                {
                    LSEntity target = null;
                    // Only the caller-supplied target counts here, which is null when the flash
                    // ends from Update.
                    if (eTraceEnum == eTraceType.HomingMissileCenter)
                    {
                        target = assignTarget;
                    }
                    else if (eTraceEnum == eTraceType.ToCanHomingMissile)
                    {
                        target = Parent.MissileLauncher.GetCanFlashToMissile();
                    }
                    if (target != null)
                    {
                        assignPos = target.Transform.Pos;
                        bIsFaceRight = target.Transform.FaceRight;
                        hasTarget = true;
                    }
                }
                // RightPositionNum never sets hasTarget, so it always lands here and treats the
                // configured vector as an absolute position. Other traces without a target keep
                // the current position.
                if (!hasTarget)
                {
                    StartPos = Parent.Transform.Pos;
                    if (eTraceEnum == eTraceType.RightPositionNum)
                    {
                        StartPos = paramFlash.m_vecRelatPos;
                    }
                }
                else
                {
                    // x and z are placed relative to the target. y stays the configured value
                    // unless SetToTarget adds the target's height. Any other XZ type leaves x and
                    // z as the raw configured values.
                    StartPos = paramFlash.m_vecRelatPos;
                    if (paramFlash.m_emFlashRelatePosXZType == FlashRelatePosXZType.Default)
                    {
                        // Example: offset x 100 and a target at x 500 with FaceRight set gives x
                        // 400.
                        StartPos.x = bIsFaceRight ? -StartPos.x : StartPos.x;
                        StartPos.x += assignPos.x;
                        StartPos.z += assignPos.z;
                    }
                    else if (paramFlash.m_emFlashRelatePosXZType == FlashRelatePosXZType.DirRlativel)
                    {
                        // The offset keeps its sign when the entity is right of the target and is
                        // negated otherwise, so the entity lands on the side it came from.
                        // Example: entity at 800, target at 500 and offset 100 give 600; entity at
                        // 200 gives 400.
                        LSVector compX = Parent.Transform.Pos - assignPos;
                        if (compX.x > 0)
                        {
                            StartPos.x = StartPos.x;
                        }
                        else
                        {
                            StartPos.x = -StartPos.x;
                        }
                        StartPos.x += assignPos.x;
                        StartPos.z += assignPos.z;
                    }
                    if (paramFlash.m_emFlashRelatePosYType == FlashRelatePosYType.SetToTarget)
                    {
                        StartPos.y += assignPos.y;
                    }
                }
                // The target-relative cases do nothing without a target. The entity has not moved
                // yet at this point, so TargetLeft and TargetRight compare its pre-flash position
                // with the target.
                switch ((FlashTargetFaceType)paramFlash.m_ntraceEndFace)
                {
                    case FlashTargetFaceType.Default: //= 0,
                                                      //noting to do .
                        break;
                    case FlashTargetFaceType.FaceRight: //= 1,
                        Parent.Transform.FaceRight = !Parent.Transform.FaceRight;
                        break;
                    case FlashTargetFaceType.FaceRightYes: //= 2, //朝右
                        Parent.Transform.FaceRight = false;
                        break;
                    case FlashTargetFaceType.FaceLeftYes: //= 3, //朝左
                        Parent.Transform.FaceRight = true;
                        break;
                    case FlashTargetFaceType.ToTargetSame: //= 4, //相同方向
                        if (hasTarget)
                            Parent.Transform.FaceRight = bIsFaceRight;
                        break;
                    case FlashTargetFaceType.ToTargetOpposite: //= 5, //相反方向
                        if (hasTarget)
                            Parent.Transform.FaceRight = !bIsFaceRight;
                        break;
                    case FlashTargetFaceType.TargetLeft: //= 6, //当其在目标的左边时朝左方，反之则朝右方
                        if (hasTarget)
                        {
                            LSVector compX = Parent.Transform.Pos - assignPos;
                            Parent.Transform.FaceRight = compX.x >= 0;
                        }
                        break;
                    case FlashTargetFaceType.TargetRight: // = 7, //当其在目标的右边时朝左方，反之则朝右方
                        if (hasTarget)
                        {
                            LSVector sub = Parent.Transform.Pos - assignPos;
                            Parent.Transform.FaceRight = sub.x < 0;
                        }
                        break;
                }
                // RightPositionNum skips both the bound test and FixNextPos, so its absolute
                // position is applied unchanged.
                if (eTraceEnum != eTraceType.RightPositionNum)
                    game.GroundPickManager.TestOutBound(ref StartPos);

                LSVector OldPos = Parent.Transform.Pos;
                LSVector NewPos = OldPos;

                if (eTraceEnum != eTraceType.RightPositionNum)
                    game.GroundPickManager.FixNextPos(ref OldPos, ref StartPos);
                NewPos = StartPos;
                Parent.Transform.SetPos(NewPos);
                // InAir is only ever set here, never cleared, when the new position is above
                // ground height.
                if (Parent.Transform.Pos.y > Parent.Transform.GroundHeight)
                {
                    Parent.Transform.InAir = true;
                }
            }
        }

        /// <summary>
        /// Same data-mirroring pattern as the other abilities: a null source clears the local data,
        /// otherwise the local data is allocated if needed and overwritten from the source.
        /// </summary>
        public override void Overwrite(LSSkillAbility other)
        {
            if (IsOverwrote) return;
            if (other is SkillAbility_Flash)
            {
                var tOwner = other as SkillAbility_Flash;
                if (tOwner.m_skillAbilityData_Flash == null)
                {
                    m_skillAbilityData_Flash = null;
                }
                else
                {
                    if (m_skillAbilityData_Flash == null) m_skillAbilityData_Flash = new AbilityData_Flash();
                    m_skillAbilityData_Flash.Overwrite(tOwner.m_skillAbilityData_Flash);
                }

            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
