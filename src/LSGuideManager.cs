using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Bridge from battle events to the tutorial guide. The battle holds no guide tables, so there
    /// is no entity, skill or pick-up trigger data to hand out; guide events go to the guide as an
    /// EVENT_TO_GUIDE broadcast, as a scenario guide step sends them.
    /// </summary>
    public class LSGuideManager : LSBase
    {
        public LSGuideManager(LSGame game)
            : base(game)
        {
        }

        public void BroadCastGuidEvent(int eventID)
        {
            Broadcast(DgMsgID.EVENT_TO_GUIDE, eventID);
        }

        /// <summary>
        /// Guide triggers on entering an area of the scene; null, as there are none.
        /// </summary>
        public List<EntityTriggerData> GetEntityTriggerData(int type, int sceneID)
        {
            return null;
        }

        /// <summary>
        /// Guide triggers on finishing a skill; null, as there are none.
        /// </summary>
        public List<SkillFinishTriggerData> GetSkillTriggerData()
        {
            return null;
        }

        /// <summary>
        /// Guide triggers on picking up an item; null, as there are none.
        /// </summary>
        public List<PickUpItmeTriggerData> GetPickUpItemTriggerData()
        {
            return null;
        }
    }
}
