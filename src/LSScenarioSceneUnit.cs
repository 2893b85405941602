namespace BattleLogic
{
    /// <summary>
    /// Base with empty hooks for scenario scene units. Subclasses override only what they need.
    /// </summary>
    public class LSScenarioSceneUnit
    {
        public virtual void OnUpdate()
        {
           
        }
        public virtual void OnEnd()
        {

        }
    }
}
