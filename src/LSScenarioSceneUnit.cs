namespace BattleLogic
{
    /// <summary>
    /// A scene performed during a scenario (ScenarioAction_SceneShow): the client's unit plays it and
    /// tells its end (DgMsgID.SCENE_PERFORM_END). This base plays nothing, so with no renderer its
    /// performance ends at its first update, as LSScenePreLoad ends a load it has nothing to load for.
    /// </summary>
    public class LSScenarioSceneUnit
    {
        private LSGame game;

        public LSScenarioSceneUnit()
        {
        }

        public LSScenarioSceneUnit(LSGame game, GameData.PerformSceneData data)
        {
            this.game = game;
        }

        public virtual void OnUpdate()
        {
            if (game != null)
                game.GameMessenger.Broadcast(DgMsgID.SCENE_PERFORM_END);
        }
        public virtual void OnEnd()
        {

        }
    }
}
