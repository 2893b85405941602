using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Builds the logic action for a scenario actor unit's entity show type (the types that
    /// ScenarioActionFactory hands to ScenarioAction_LSEntityAction).
    /// </summary>
    class LSScenarioActionFactory
    {
        /// <summary>
        /// Returns null for a show type with no logic on entities.
        /// </summary>
        public static LSScenarioAction CreateScenarioAction(LSGame game, ShowType type)
        {
            switch (type)
            {
                case ShowType.eVisual_Run:
                case ShowType.eVisual_RunAct:
                case ShowType.eVisual_Jump:
                    return new LSScenarioAction_EntityPath(game);
                case ShowType.eVisual_Play:
                case ShowType.eVisual_Born:
                    return new LSScenarioAction_EntityAct(game);
                case ShowType.eVisual_Stand:
                case ShowType.eVisual_Idle:
                case ShowType.eVisual_FadeIn:
                    // Shows the actor in pose with its AI paused or resumed.
                    return new LSScenarioAction_PauseAI(game);
                case ShowType.eVisual_Turn:
                    return new LSScenarioAction_FaceRight(game);
                case ShowType.eVisual_FadeOut:
                    return new LSScenarioAction_EntityDisappear(game);
                case ShowType.eVisual_Defeat:
                    return new LSScenarioAction_EntityKillSelf(game);
                case ShowType.eVisual_Victory:
                    // A victory pose is a pose skill.
                    return new LSScenarioAction_UseSkill(game);
                default:
                    return null;
            }
        }
    }
}
