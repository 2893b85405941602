/*
 * Applies joystick control, frame by frame, during a skill act. An act stores a DirControlInput
 * config in the entity's AbilityData_ControlInput. While the config is active, Update counts
 * frames against its duration and feeds any stored input direction into DirectInput. Once the
 * duration passes, Update ends control and zeroes velocity. DirectInput turns a direction into
 * velocity in one of three ways: a velocity locked at the first input of an attack step, a
 * velocity that follows the stick, or an angle mapped through an input-to-output table. All
 * ability state lives in the data object, which Overwrite copies for snapshots.
 */
using GameData;
using libLockstep;
using DeepCopy;
using GFramework;
namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_ControlInput : LSSkillAbility
    {
        /// <summary>
        /// Filled lazily from Parent; Overwrite may set it to null, and the next access then
        /// fetches it again.
        /// </summary>
        AbilityData_ControlInput m_data;

        AbilityData_ControlInput data
        {
            get { return m_data ?? (m_data = Parent.GetSkillAbilityData<AbilityData_ControlInput>()); }
        }

        public override void Update()
        {
            UpdateDirControlInput();
        }
        void UpdateDirControlInput()
        {
            AbilityData_ControlInput kData = data;
            if (kData.DirControlInput != null)
            {
                // The counter rises before the check, so a duration of 3 accepts input on frames 1
                // to 3 and ends control on frame 4.
                kData.DirControlTime++;
                if (kData.DirControlInput.m_nDuration < kData.DirControlTime)
                {
                    DirControlInputEnd();
                }
                else
                {
                    if (kData.IsHaveInputDir)
                    {
                        DirectInput(kData.InputDir);
                        // The flag is cleared so a stored direction is applied once, not on every
                        // frame.
                        kData.IsHaveInputDir = false;
                    }
                }
            }
        }
        void DirControlInputEnd()
        {
            AbilityData_ControlInput kData = data;
            // Does nothing when no control is active; otherwise it clears DirControl and zeroes
            // the velocity.
            if (kData.DirControlInput != null)
            {
                kData.DirControlInput = null;
                kData.DirControlTime = 0;
                Parent.Transform.DirControl = false;
                Parent.Transform.SetVelAndDir(LSVector.Zero, false);
            }
        }
        public void DirectInput(LSVector dir)
        {
            // During a brother switch, input is accepted only in the ESS_Switch_End or
            // ESS_BrotherSkillCasting child state.
            if (Parent.SwitchBrother != null && Parent.SwitchBrother.m_bInSkillSwitch)
            {
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.ESS_Switch_End && Parent.Behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.ESS_BrotherSkillCasting)
                    return;
            }

            AbilityData_ControlInput kData = data;
            LSSkillLogicComponent kComp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            // A new attack step discards the locked vector, so each combo step locks its own
            // direction from its first input.
            if (kData.DirControlAttackStep != kComp.nAttackStep)
            {
                kData.LockVector = LSVector.Zero;
            }
            kData.DirControlAttackStep = kComp.nAttackStep;
            if (kData.DirControlInput != null)
            {
                // IsLockFace is read from the config again on every call, not only when control
                // begins.
                kData.IsLockFace = kData.DirControlInput.m_bIsLockDir;
                // The locked path needs a nonzero direction, a locking config and an empty angle
                // table.
                if (dir != LSVector.Zero && kData.IsLockFace && kData.DirControlInput.m_oDirControlInputAngles.Count == 0)
                {//有摇杆操作，1修改朝向（不会根据移动方向进行修改） 2.锁定角度
                    if (kData.LockVector != LSVector.Zero)
                    {
                        Parent.Transform.SetVelAndDir(kData.LockVector, kData.DirControlInput.m_bIsChangeFace);
                    }
                    else
                    {
                        LSVector fChangeVel = kData.DirControlInput.m_vecChangeVel;
                        // Example: if fChangeVel.x is 100 after the division and dir.x is 5000, x
                        // becomes 50; y takes the config's vertical speed, not scaled by
                        // direction.
                        fChangeVel /= LSDefine.LS_FRAME_RATE;
                        LSVector vector = LSVector.Zero;
                        vector = dir;
                        vector.y = fChangeVel.y;
                        vector.x = (dir.x * fChangeVel.x) / 10000;
                        vector.z = (dir.z * fChangeVel.z) / 10000;
                        // Stored so that later inputs in the same attack step reuse this exact
                        // velocity wherever the stick points.
                        kData.LockVector = vector;
                        Parent.Transform.SetVelAndDir(kData.LockVector, kData.DirControlInput.m_bIsChangeFace);
                    }
                }
                else if ((kData.DirControlInput.m_oDirControlInputAngles == null || kData.DirControlInput.m_oDirControlInputAngles.Count == 0) && dir != LSVector.Zero && !kData.IsLockFace)
                {//有摇杆操作，不根据摇杆移动方向来修改朝向
                    // Same formula as the locked path, but recomputed on each call so the velocity
                    // follows the stick.
                    LSVector fChangeVel = kData.DirControlInput.m_vecChangeVel;
                    fChangeVel /= LSDefine.LS_FRAME_RATE;
                    LSVector vector = LSVector.Zero;
                    vector = dir;
                    vector.y = fChangeVel.y;
                    vector.x = (dir.x * fChangeVel.x) / 10000;
                    vector.z = (dir.z * fChangeVel.z) / 10000;
                    Parent.Transform.SetVelAndDir(vector, kData.DirControlInput.m_bIsChangeFace);
                }
                // Releasing the stick stops motion only when m_bDirControlBreak is set; otherwise
                // this method leaves the last velocity unchanged.
                if (dir == LSVector.Zero && kData.DirControlInput.m_bDirControlBreak)
                {//摇杆放开，技能中断
                    Parent.Transform.SetVelAndDir(LSVector.Zero, false);
                }
                //有摇杆操作，根据输入方向偏移移动方向
                if (kData.DirControlInput.m_oDirControlInputAngles.Count > 0)
                {
                    // Entries are scanned in order and the first whose m_nInput is at least the
                    // input angle gives the output: with entries 90→45 and 180→135, an input of
                    // 120 gives 135, and an angle above every entry keeps 0.
                    int nInputAngle = LSAccurateTrigon.CalAngle(dir);
                    int nOutPutAngle = 0;
                    foreach (XplActTemplate.StructActTemplate.FrameData.Event.DirControlInput.DirControlInputAngle diai in kData.DirControlInput.m_oDirControlInputAngles)
                    {
                        if (diai.m_nInput >= nInputAngle)
                        {
                            nOutPutAngle = diai.m_nOutPut;
                            break;
                        }
                    }
                    // When facing is not changed and the entity faces left, the output angle is
                    // mirrored about the vertical axis: 30 becomes 150 and 200 becomes 340.
                    if (!kData.DirControlInput.m_bIsChangeFace)
                    {
                        if (!Parent.Transform.FaceRight)
                        {
                            if (nOutPutAngle <= 180)
                            {
                                nOutPutAngle = (180 - nOutPutAngle);
                            }
                            else
                            {
                                nOutPutAngle = (360 - nOutPutAngle) + 180;
                            }
                        }
                    }
                    LSVector vecNewControlInput = LSVector.Zero;
                    // Cos and Sin are scaled by TRIGON_BASE; the negative factor flips the
                    // direction, and Normalize(10000) brings the vector to length 10000 so the
                    // same per-axis speed formula applies.
                    vecNewControlInput.x = (-100 * LSAccurateTrigon.Cos(nOutPutAngle)) / LSAccurateTrigon.TRIGON_BASE;
                    vecNewControlInput.z = (-100 * LSAccurateTrigon.Sin(nOutPutAngle)) / LSAccurateTrigon.TRIGON_BASE;
                    vecNewControlInput.Normalize(10000);
                    LSVector fChangeVel = kData.DirControlInput.m_vecChangeVel;
                    fChangeVel /= LSDefine.LS_FRAME_RATE;
                    LSVector vector = LSVector.Zero;
                    vector = vecNewControlInput;
                    vector.y = fChangeVel.y;
                    vector.x = (vecNewControlInput.x * fChangeVel.x) / 10000;
                    vector.z = (vecNewControlInput.z * fChangeVel.z) / 10000;
                    Parent.Transform.SetVelAndDir(vector, kData.DirControlInput.m_bIsChangeFace);
                }
            }
            // Regardless of any control config, once running is freed any nonzero input sends the
            // entity to the ESS_SkillCasting sub-state with that direction.
            if (kComp.IsRunFree && dir != LSVector.Zero)
            {
                Parent.Behavior.StateMain.GotoSubState(LSEntityStateType.ESS_SkillCasting, dir);
            }
        }
        public override void Overwrite(LSSkillAbility other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;

            if (other is SkillAbility_ControlInput)
            {
                var o = other as SkillAbility_ControlInput;
                // A null source clears the local cache, so the getter fetches from Parent again;
                // otherwise the data is copied into a local instance, which is created if needed.
                if (o.m_data == null)
                {
                    m_data = null;
                }
                else
                {
                    if (m_data == null)
                        m_data = new AbilityData_ControlInput();
                    m_data.Overwrite(o.m_data);
                }
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
