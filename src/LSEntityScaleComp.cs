/*
 * Animates entity scale in integer units, where 10000 is the resting value that the component
 * starts from and returns to. A scale message or a direct OnSizeChange call stores the durations
 * and target, and CalFrameChange precomputes per-frame steps. Update then ramps CurScale over
 * ScaleTime frames, holds for KeepTime, steps back over the restore window, and finally sets 10000
 * and stops. Every change of CurScale calls Parent.Transform.RefreshEntityScale.
 */
using protocol;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSEntityScaleComp : LSLogicComponent
    {
        private int KeepTime;
        private int ScaleTime;
        private int ChangeScale;
        private int RestoreScaleTime;
        private bool activeEffect = false;
        private int curFrame = 0;

        private int CurScale = 10000;
        private int perFrameChange = 0;
        private int perFrameChangeOnRestore = 0;

        public int EntityScale
        {
            get { return CurScale; }
        }

        /// <summary>
        /// Copies the same fields as Overwrite, but without the HasOverwrite guard.
        /// </summary>
        public void OverrideData(LSEntityScaleComp data)
        {
            KeepTime = data.KeepTime;
            ScaleTime = data.ScaleTime;
            ChangeScale = data.ChangeScale;
            RestoreScaleTime = data.RestoreScaleTime;
            activeEffect = data.activeEffect;
            curFrame = data.curFrame;
            CurScale = data.CurScale;
            perFrameChange = data.perFrameChange;
            perFrameChangeOnRestore = data.perFrameChangeOnRestore;
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            RegisterMsg<XplCommon.ScaleChange>((int)BattleMsgID.BATTLE_BASE_COMMAND_SCALE_CHANGE, OnSizeChange);

            activeEffect = false;
            curFrame = 0;
        }

        public override void InitOnGetFromPool(object param)
        {
            // Reused components start at the resting scale with no active effect, and the
            // transform is refreshed right away.
            CurScale = 10000;
            activeEffect = false;
            curFrame = 0;

            Parent.Transform.RefreshEntityScale();
        }

        public override void ResetOnRecycleByPool()
        {
        }

        public override void Update()
        {
            if (!activeEffect)
                return;
            if (Parent.EntityWorld.EntityManager == null)
                return;

            curFrame++;

            // With ScaleTime 3, KeepTime 2 and RestoreScaleTime 4, frames 1-3 scale, 4-5 hold, 6-8
            // restore and frame 9 sets 10000. The restore phase therefore takes one step fewer
            // than RestoreScaleTime, and the final assignment covers what remains.
            if (curFrame <= ScaleTime)
            {
                if (perFrameChange != 0)
                {
                    CurScale += perFrameChange;
                    Parent.Transform.RefreshEntityScale();
                }
            }
            else if (curFrame > ScaleTime && curFrame <= ScaleTime + KeepTime)
            {
                //保持时间
            }
            else if (curFrame > ScaleTime + KeepTime
                && curFrame < ScaleTime + KeepTime + RestoreScaleTime)
            {
                //恢复时间
                if (perFrameChangeOnRestore != 0)
                {
                    CurScale += perFrameChangeOnRestore;
                    Parent.Transform.RefreshEntityScale();
                }
            }
            else if (curFrame >= ScaleTime + KeepTime + RestoreScaleTime)
            {
                //标记完成
                CurScale = 10000;
                Parent.Transform.RefreshEntityScale();
                activeEffect = false;
            }
        }

        public void OnSizeChange(XplCommon.ScaleChange sizeChange)
        {
            KeepTime = sizeChange.m_nKeepTime;
            ScaleTime = sizeChange.m_nScaleTime;
            ChangeScale = sizeChange.m_nChangeScale;
            RestoreScaleTime = sizeChange.m_nRestoreTime;

            CalFrameChange();
        }

        public void OnSizeChange(int keepTime, int scaleTime, int changeScale, int restoreScaleTime = 0)
        {
            KeepTime = keepTime;
            ScaleTime = scaleTime;
            ChangeScale = changeScale;
            RestoreScaleTime = restoreScaleTime;

            CalFrameChange();
        }

        private void CalFrameChange()
        {
            activeEffect = true;
            curFrame = 0;

            // Differences under 500 units are not ramped: the step is 0 and CurScale holds through
            // the scale phase.
            if (LSMathUtil.Abs(CurScale - ChangeScale) >= 500)
            {
                if (ScaleTime == 0)
                {
                    ScaleTime = 1;
                }
                // Integer division drops the remainder. For example, going from 10000 to 15000
                // over 3 frames steps 1666 per frame and reaches 14998. A ScaleTime of 0 is stored
                // as 1, so the whole change happens in one frame.
                perFrameChange = (ChangeScale - CurScale) / ScaleTime;
            }
            else
            {
                perFrameChange = 0;
            }

            if (LSMathUtil.Abs(10000 - ChangeScale) >= 500)
            {
                if (RestoreScaleTime > 0)
                {
                    // The restore step is based on ChangeScale, not on the scale actually reached.
                    // Any gap is closed by the final assignment of 10000.
                    perFrameChangeOnRestore = (10000 - ChangeScale) / RestoreScaleTime;
                }
            }
            else
            {
                perFrameChangeOnRestore = 0;
            }
        }

        /// <summary>
        /// Targets 10000 over scaleTime frames, with no hold, and keeps the previous
        /// RestoreScaleTime. Because the target is 10000, the restore step is 0, so those frames
        /// pass unchanged before the effect ends.
        /// </summary>
        public void ResetSize(int scaleTime = 0)
        {
            KeepTime = 0;
            ScaleTime = scaleTime;
            ChangeScale = 10000;
            CalFrameChange();
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSEntityScaleComp)
            {
                LSEntityScaleComp comboComp = other as LSEntityScaleComp;

                KeepTime = comboComp.KeepTime;
                ScaleTime = comboComp.ScaleTime;
                ChangeScale = comboComp.ChangeScale;
                RestoreScaleTime = comboComp.RestoreScaleTime;
                activeEffect = comboComp.activeEffect;
                curFrame = comboComp.curFrame;
                CurScale = comboComp.CurScale;
                perFrameChange = comboComp.perFrameChange;
                perFrameChangeOnRestore = comboComp.perFrameChangeOnRestore;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
