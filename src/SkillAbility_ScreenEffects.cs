/*
 * Darkens the screen through CameraManager when a skill asks for it and lifts the darkening after
 * a wait. The logic Update consumes the clear, start and skill-end flags. UpdateVisual counts
 * WaitTime down by the model's deltaTime and restores the scene colour once the wait reaches zero.
 * IsStartWait marks a pending wait, and IsDoDark marks that the camera is currently darkened.
 */
using DeepCopy;
using GameData;
using GFramework;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_ScreenEffects : LSSkillAbility
    {
        private AbilityData_ScreenEffects m_screenEffects;
        private AbilityData_ScreenEffects screenEffects
        {
            get
            {
                if (m_screenEffects == null)
                    m_screenEffects = Parent.GetSkillAbilityData<AbilityData_ScreenEffects>();
                return m_screenEffects;
            }
        }

        public override void Update()
        {
            // Clear runs before start, so a clear and a start in the same frame still leave the
            // new darkening active.
            if (screenEffects.IsToClear)
            {
                OnEndDarkScreen();
                screenEffects.IsToClear = false;
            }
            if (screenEffects.IsToStart)
            {
                DoDarkScreen(true, screenEffects.actingDarkScreen);
                screenEffects.IsToStart = false;
            }
            // Checked after start. If start and skill end are flagged in the same Update, the
            // darkening that just began is lifted at once because IsStartWait is already set.
            if (screenEffects.IsToDoOnSkillEnd)
            {
                OnEndDarkScreen();
                screenEffects.IsToDoOnSkillEnd = false;
            }
        }

        public override void UpdateVisual()
        {
            UpdateDarkScreen();
        }





        private void UpdateDarkScreen()
        {
            if (screenEffects.IsStartWait)
            {
                // The countdown uses the visual frame's deltaTime, so it follows rendered time
                // rather than logic frames.
                screenEffects.WaitTime -= game.GameModel.deltaTime;
                if (screenEffects.WaitTime <= 0.0f)
                {
                    screenEffects.IsStartWait = false;
                    DoDarkScreen(false, null);
                }
            }
        }
        private void DoDarkScreen(bool isDo, XplCommon.ActingDarkScreen actingDarkScreen)
        {
            if (!isDo)
            {
                // Lifting acts only while IsDoDark is set, so repeated end calls have no further
                // effect.
                if (screenEffects.IsDoDark)
                {
                    screenEffects.IsDoDark = false;
                    CameraManager.Instance.ReSumeSceneColor();
                    CameraManager.Instance.ShowDarkEffect(false, LColor.white, null);
                }
            }
            else
            {
                screenEffects.IsStartWait = true;
                screenEffects.WaitTime = actingDarkScreen.m_fWaitDuration;
                screenEffects.IsDoDark = true;
                CameraManager.Instance.ShowDarkEffect(true, actingDarkScreen.m_cUseColor, actingDarkScreen);
            }
        }


        private void OnEndDarkScreen()
        {
            // Once the wait has run out, the darkening was already lifted by UpdateDarkScreen, so
            // this does nothing.
            if (screenEffects.IsStartWait)
            {
                screenEffects.IsStartWait = false;
                DoDarkScreen(false, null);
            }
        }







        public override void Overwrite(LSSkillAbility other)
        {
            // No ability data is copied for this type; only the base and custom overwrites run.
            if (IsOverwrote) return;
            if (other is SkillAbility_ScreenEffects)
            {
                var tOwner = other as SkillAbility_ScreenEffects;

            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
