/*
 * Numbers the scenario actions: the eLogic_ and eVisual_ prefixes split logic steps from
 * performance-only steps, and the values run 0 to 34 without gaps.
 */
namespace GameData
{
    /// <summary>
    /// Scenario action types: eLogic_* run in logic, eVisual_* are performances.
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// Values are explicit, so inserting a member does not shift numbers already stored.
        /// </summary>
        eLogic_Dialog = 0,
        eLogic_Classics_TAB_Dialog = 1,
        eLogic_Title = 2,
        eLogic_bubbleTalk = 3,
        eLogic_PlaySound = 4,
        /// <summary>
        /// eVisual_Effect sits among logic values, so the prefix, not the number range, tells the
        /// kind.
        /// </summary>
        eVisual_Effect = 5,
        eLogic_CameraFocus = 6,
        eLogic_PauseGame = 7,
        eLogic_ShowUI = 8,
        eLogic_CameraAnim = 9,
        eLogic_CameraMove = 10,
        eVisual_SceneAnim = 11,
        eLogic_ShowSceneBrief = 12,
        eLogic_HideSceneUI = 13,
        eLogic_CameraShake = 14,
        eLogic_ClassicsDialog = 15,
        eLogic_ShowChangeName = 16,
        eLogic_RealNameAuth = 17,
        eLogic_BossShow = 18,
        eLogic_BlackScreen = 19,
        eVisual_SceneShow = 20,
        eVisual_Jump = 21,
        eVisual_Stand = 22,
        eVisual_Turn = 23,
        eVisual_Idle = 24,
        eVisual_Run = 25,
        eVisual_RunAct = 26,
        eVisual_Play = 27,
        eVisual_Born = 28,
        eVisual_FadeIn = 29,
        eVisual_FadeOut = 30,
        eVisual_Victory = 31,
        eVisual_Defeat = 32,
        eLogic_PopView = 33,
        /// <summary>
        /// The last value, and the only one with neither prefix.
        /// </summary>
        DialogType = 34,
    }
}
