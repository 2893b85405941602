using System.Collections.Generic;

namespace GameData
{
    /// <summary>One step of a scenario: the actor actions played together.</summary>
    public class StepUnit
    {
        public List<ActorUnit> listActorUnit = new List<ActorUnit>();
    }
}
