/*
 * Shared base for every skill ability data, holding three lifecycle flags: IsToStart, IsToClear
 * and IsToDoOnSkillEnd. Reset clears them, OnSkillEnd raises the last, and OverrideData, Overwrite
 * and VerifyOverwrite copy or compare them with another instance.
 */
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public abstract class LSSkillAbilityData : EntityComponentData
    {
        /// <summary>
        /// 是否开始
        /// </summary>
        private bool isToStart = false;
        
        /// <summary>
        /// 是否清除
        /// </summary>
        private bool isToClear = false;

        /// <summary>
        /// 是否在技能结束时做处理
        /// </summary>
        private bool isToDoOnSkillEnd = false;

        public bool IsToStart
        {
            get
            {
                return isToStart;
            }
            // Raising IsToStart clears IsToClear and IsToDoOnSkillEnd, so a fresh start drops a
            // pending clear or skill-end step; lowering it leaves both alone. For example, after
            // OnSkillEnd sets IsToDoOnSkillEnd true, IsToStart = true turns it back to false.
            set
            {
                isToStart = value;
                if (value == true)
                {
                    isToClear = false;
                    isToDoOnSkillEnd = false;
                }
            }
        }
        /// <summary>
        /// 是否清除
        /// </summary>
        public bool IsToClear
        {
            get
            {
                return isToClear;
            }
            set
            {
                isToClear = value;
            }
        }

        /// <summary>
        /// 是否在技能结束时做处理
        /// </summary>
        public bool IsToDoOnSkillEnd
        {
            get
            {
                return isToDoOnSkillEnd;
            }
            set
            {
                isToDoOnSkillEnd = value;
            }
        }

        /// <summary>
        /// 回池前处理
        /// </summary>
        public virtual void Reset()
        {
            isToClear = false;
            isToStart = false;
            isToDoOnSkillEnd = false;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            // Copies the raw fields, so the IsToStart setter's clearing does not happen here.
            // componentData must be an LSSkillAbilityData or the field reads throw. The
            // EntityComponentData base is not called.
            LSSkillAbilityData skillAbilitydata = componentData as LSSkillAbilityData;
            this.isToStart = skillAbilitydata.isToStart;
            this.isToClear = skillAbilitydata.isToClear;
            this.isToDoOnSkillEnd = skillAbilitydata.isToDoOnSkillEnd;
        }

        /// <summary>
        /// 技能动作结束或者提前终止或者打断
        /// </summary>
        public virtual void OnSkillEnd()
        {
            isToDoOnSkillEnd = true;
        }

        public override void VerifyOverwrite(string path, EntityComponentData other)
        {
            if (other is LSSkillAbilityData)
            {
                LSSkillAbilityData data = other as LSSkillAbilityData;
                // Each differing flag is reported under path plus its field name, with this
                // instance's value first and the other's second; the base check runs after all
                // three.
                if (this.isToStart != data.isToStart)
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-isToStart", this.isToStart.ToString(), data.isToStart.ToString());
                }
                if (this.isToClear != data.isToClear)
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-isToClear", this.isToClear.ToString(), data.isToClear.ToString());
                }
                if (this.isToDoOnSkillEnd != data.isToDoOnSkillEnd)
                {
                    OverwriteManager.PushErrorOverwrite($"{path}-isToDoOnSkillEnd", this.isToDoOnSkillEnd.ToString(), data.isToDoOnSkillEnd.ToString());
                }
            }
            base.VerifyOverwrite(path, other);
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSSkillAbilityData)
            {
                LSSkillAbilityData skillAbilitydata = other as LSSkillAbilityData;
                this.isToStart = skillAbilitydata.isToStart;
                this.isToClear = skillAbilitydata.isToClear;
                this.isToDoOnSkillEnd = skillAbilitydata.isToDoOnSkillEnd;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

}
