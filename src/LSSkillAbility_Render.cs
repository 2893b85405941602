/*
 * Holds three render flags: use of the current ground shader, camera control and a skin change.
 * Reset clears only these three and leaves the inherited flags. OverrideData is inherited and so
 * copies only the base flags, while Overwrite copies all three before calling the base.
 */
using DeepCopy;

namespace BattleLogic 
{
    [Snapshot]
    public class LSSkillAbility_Render : LSSkillAbilityData
    {
        private bool isUseCurGroundShader = false;
        /// <summary>
        /// 是否在使用当前地面Shader,in Playable View
        /// </summary>
        public bool IsUseCurGroundShader
        {
            get
            {
                return isUseCurGroundShader;
            }
            set
            {
                isUseCurGroundShader = value;
            }
        }
        /// <summary>
        /// 是否控制镜头,in Playable View
        /// </summary>
        protected bool isControlCameraNew = false;

        public bool IsControlCameraNew
        {
            get
            {
                return isControlCameraNew;
            }
            set
            {
                isControlCameraNew = value;
            }
        }

        protected bool hasChangeSkin = false;
        public bool HasChangeSkin
        {
            get
            {
                return hasChangeSkin;
            }
            set
            {
                hasChangeSkin = value;
            }
        }
        /// <summary>
        /// base.Reset is not called, so IsToStart, IsToClear and IsToDoOnSkillEnd keep their
        /// values.
        /// </summary>
        public override void Reset()
        {
            IsUseCurGroundShader = false;
            isControlCameraNew = false;
            hasChangeSkin = false;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            // The three flags are copied only when other is an LSSkillAbility_Render;
            // base.Overwrite then handles the inherited flags.
            if (other is LSSkillAbility_Render)
            {
                LSSkillAbility_Render data = other as LSSkillAbility_Render;
                isUseCurGroundShader = data.isUseCurGroundShader;
                isControlCameraNew = data.isControlCameraNew;
                hasChangeSkin = data.hasChangeSkin;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
