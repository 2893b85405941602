/*
 * Tracks two timed changes to an entity's animation speed, a slow-down and a hit acceleration.
 * SlowDown and BehitAccAnim each set a flag and a duration and push a speed into Parent.Model
 * under their own AnimSpeedModifyType slot. StopSlowDown and StopAnimAcc clear the flag, zero the
 * duration and clear that slot. Reset, OverrideData and Overwrite handle only the stored fields,
 * not the model.
 */
using GFramework;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 顿帧数据
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_SlowDown : BehaviorDataBase
    {
        private bool slowDown = false;
        private int m_nSlowDownDuration = 0;
        /// <summary>
        /// No method of this class writes this counter except Reset, OverrideData and Overwrite.
        /// </summary>
        private int m_nSlowDownCount = 0;
        public bool bBehitAcc = false;
        private int m_nBehitAccDuration = 0;

        public bool bSlowDown
        {
            get { return slowDown; }
            set { slowDown = value; }
        }

        public int SlowDownDuration
        {
            get { return m_nSlowDownDuration; }
            set { m_nSlowDownDuration = value; }
        }

        public int nSlowDownCount
        {
            get { return m_nSlowDownCount; }
            set { m_nSlowDownCount = value; }
        }

        public int BehitAccDuration
        {
            get { return m_nBehitAccDuration; }
            set { m_nBehitAccDuration = value; }
        }

        /// <summary>
        /// 设置顿帧
        /// </summary>
        public void SlowDown(int durate, int slowSpeed)
        {
            // A zero duration returns before any logging or state change. Negative values are not
            // filtered and go through.
            if (durate == 0)
            {
                return; 
            }

            // When predict command logging is on, records the duration and speed of this request
            // against this entity.
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("顿帧 durate: {0} slowSpeed:{1}", durate, slowSpeed));
            }

            bSlowDown = true;
            m_nSlowDownDuration = durate;
            // Unlike BehitAccAnim, this does not clear the SlowDown slot first, so how a new speed
            // combines with an earlier one depends on ModifyAnimSpeed.
            Parent.Model.ModifyAnimSpeed((int) AnimSpeedModifyType.SlowDown, slowSpeed);
        }

        public void BehitAccAnim(int durate, int speed)
        {
            if (durate == 0)
            {
                return;
            }

            bBehitAcc = true;
            m_nBehitAccDuration = durate;
            Parent.Model.ClearAnimSpeed((int) AnimSpeedModifyType.HitAcc);
            Parent.Model.ModifyAnimSpeed((int) AnimSpeedModifyType.HitAcc, speed);
        }


        /// <summary>
        /// 停止顿帧
        /// </summary>
        public void StopSlowDown()
        {
            bSlowDown = false;
            m_nSlowDownDuration = 0;
            Parent.Model.ClearAnimSpeed((int) AnimSpeedModifyType.SlowDown);
        }

        public void StopAnimAcc()
        {
            bBehitAcc = false;
            m_nBehitAccDuration = 0;
            // Only this stop checks Parent.Model for null. StopSlowDown dereferences it directly,
            // so it needs a model to be present.
            if (Parent.Model != null)
                Parent.Model.ClearAnimSpeed((int) AnimSpeedModifyType.HitAcc);
        }


        public override void Reset()
        {
            base.Reset();
            slowDown = false;
            m_nSlowDownDuration = 0;
            m_nSlowDownCount = 0;
            bBehitAcc = false;
            m_nBehitAccDuration = 0;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            var data = componentData as BehaviorData_SlowDown;
            slowDown = data.slowDown;
            m_nSlowDownDuration = data.m_nSlowDownDuration;
            m_nSlowDownCount = data.m_nSlowDownCount;
            bBehitAcc = data.bBehitAcc;
            m_nBehitAccDuration = data.m_nBehitAccDuration;
        }

        public override void Overwrite(EntityComponentData other)
        {
            // Returns at once when LSBase.HasOverwrite(this) is true. A source of another type
            // gets only the base and custom overwrite steps.
            if (LSBase.HasOverwrite(this))return;

            if (other is BehaviorData_SlowDown)
            {
                var data = other as BehaviorData_SlowDown;
                slowDown = data.slowDown;
                m_nSlowDownDuration = data.m_nSlowDownDuration;
                m_nSlowDownCount = data.m_nSlowDownCount;
                bBehitAcc = data.bBehitAcc;
                m_nBehitAccDuration = data.m_nBehitAccDuration;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
