using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A door of a stage: the stage and position it leads to, how the hero enters and leaves
    /// through it, the conditions that open it and what plays when it opens.
    /// </summary>
    public class DoorInfo
    {
        /// <summary>Shows the open conditions while the hero is in part nShowPart.</summary>
        public class DoorOpenConditionDesc
        {
            public int nShowPart;
        }

        public int nDoorId;
        /// <summary>Stage the door leads to; 0 for none (the copy ends).</summary>
        public int nDestStageId;
        public LSVector vecDestPosition;
        public BornParam enter;
        public BornParam exit;
        public List<DoorOpenCondition> ListDoorOpenCondition = new List<DoorOpenCondition>();
        public DoorOpenConditionDesc doorOpenConditionDesc;
        /// <summary>Frames to wait after the conditions are met before the door opens.</summary>
        public int WaitOpenFrame;
        public int enterDoorScenarioID;
        /// <summary>
        /// How a hero who steps on the open door goes through it: the nodes of its
        /// AnimProcessEnterDoorManager, each "type;startTrigger;startParam;endTrigger;endParam"
        /// (AnimProcessNodeTypeEnum, AnimProcessNodeTriggerEnum), joined by '|'. A door without it
        /// cannot be entered.
        /// </summary>
        public string enterDoorAnimProto;
        public int openSceneAnimID;
    }
}
